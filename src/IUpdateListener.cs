namespace cg
{
	/** This interface should be implemented by any 
	 * Entity subclass that needs designated "Update cycles."
	 * These active entities receive input and produce output
	 * during the Update cycle, and they receive an time parameter,
	 * the number of elapsed milliseconds.

	 * @see UpdateNotifier
	 */
	public interface IUpdateListener
	{
		/** The Registry keeps a collection of Entities that
		 * are interested in receiving Update cycle notifications. 
		 * When Notify is called, these methods are invoked.
		 * Overridden methods should implement the entity's semantics, 
		 * and they are certainly not limited to manipulating its 
		 * internal state.  A typical Update() method is the place to
		 * sense and respond to the environment.
		 * @param The number of milliseconds that have transpired since the
		 * last Update cycle.
		 *
		 */
		void Update(long elapsed_millis);
	}
}
