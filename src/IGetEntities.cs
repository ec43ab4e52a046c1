namespace cg
{
	/** The Registry class is the only implementation. 
	 * <b><i>Data Model for Simulation (and Story-level sim) Components</i></b>
	 * 
	 * This interface is a mixin for any class that includes a named collection of child objects that need to be managed.
	 * This is just one method interface that returns all of the entities in the subclass. One example is an Entity,
	 * which is a parent that idealy maintains behavior components. If you subclass Entity and provide for this behavior,
	 * you'll be able to extend the registry iterating and additional capabilities.
	 */
	public interface IGetEntities
	{
		/** Returns a pointer to the (linked list or vector?) of Entities. */
		LockableOrderedMap<Entity> GetEntities();
	}
}
