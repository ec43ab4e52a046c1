/*
 * Connects entities to event notifiers. Notifier<T> holds listeners keyed by string id and has an
 * on/off state. KeyboardEventNotifier is its keyboard subclass and a lazily created singleton.
 * Registry is another lazy singleton that owns entities by Id. Its add stores an entity and then
 * registers it with each of the seven notifiers whose listener interface the entity implements.
 * Remove and RemoveAll undo that before dropping entities. A key event first updates KeyBuffer,
 * and then reaches each enabled listener, but only while the notifier itself is enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using System.Windows.Forms;

namespace cg
{
	/******************************************************************************
	 * class Notifier
	 *
	 * Description: Class used to create notification services.
	 *
	 *****************************************************************************/
	public class Notifier<T>
	{
		/// <summary>
		/// Listeners keyed by id; when filled through Registry the key is the entity's Id, the same
		/// key Registry uses in its own map.
		/// </summary>
		protected LockableOrderedMap<T> listeners  = new LockableOrderedMap<T>();

		/// <summary>
		/// The notify methods check this before calling any listener; while it is disabled no
		/// listener is called, though KeyBuffer is still updated.
		/// </summary>
		public State state = new State (true);
		
		public int Size ()
		{
			return this.listeners.Count;
		}
		
	 	public bool Exists (string id)
	 	{
			return this.listeners.ContainsKey (id);
		}

		public T Get (string id)
		{
		    return this.listeners[id];
		}

		public void Add (string id , T listener)
		{
		    this.listeners.Add (id, listener);
		}

		public void Remove (string id)
		{
		    this.listeners.Remove (id);
		}

	 	public void RemoveAll ()
	 	{
			this.listeners.Clear ();
		}

		public void Lock ()
		{
		}
		
		public void Unlock ()
		{
		}
		
		/// <summary>
		/// Writes one header line with the state, the runtime type name (a subclass shows its own
		/// name) and the listener count, then one tab-indented line per listener in the map's
		/// enumeration order.
		/// </summary>
		public void dump ()
		{
			DebugFile.WriteLine (string.Format ("state:{0} type:{1} (size:{2})",
			                                    this.state.ToString (), this.GetType ().Name, 
			                                    this.Size ()));
			
			foreach (KeyValuePair<string,T> t in this.listeners)
			{
				DebugFile.WriteLine ("\t" + t.Value.ToString ());
			}
		}
	}

	/******************************************************************************
	 * class KeyboardEventNotifier
	 *
	 * Description: Class used to Notify the listeners about an event of keyboard input.
	 *
	 *****************************************************************************/
	public class KeyboardEventNotifier: Notifier<IKeyboardEventListener>
	{
		/// <summary>
		/// Created by the first Instance call and returned by every later one.
		/// </summary>
		private static KeyboardEventNotifier _instance;

		public static KeyboardEventNotifier Instance ()
		{
			if (_instance == null)
				_instance = new KeyboardEventNotifier ();

			return _instance;
		}

		internal void NotifyKeyDown (KeyEventArgs eKey)
		{
			try
			{
				// The key is recorded as down before any state check, so KeyBuffer tracks it even
				// when the notifier or the listener is disabled.
				KeyBuffer.Instance ().SetKeyDown (eKey.KeyCode);

				Lock ();
				if (this.state.IsEnabled ())
				{
					// Iterates a new map constructed from the listeners rather than the listener
					// map itself.
					foreach (KeyValuePair<string,IKeyboardEventListener> elem in new LockableOrderedMap<IKeyboardEventListener> (this.listeners))
					{
						// Each listener is read as an Entity to check its own state, so OnKeyDown
						// runs only when both the notifier and that entity are enabled.
						Entity entity = elem.Value as Entity;

						if (entity.state.IsEnabled ())
						{
						    elem.Value.OnKeyDown (eKey);
						}
					}
				}
				Unlock ();
			}
			catch (Exception e)
			{
				// Any exception, from KeyBuffer or from a listener, is logged and rethrown with
				// its original stack; listeners after the failing one are not called for this
				// event.
				DebugFile.WriteException (e);
				throw;
			}
		}

		/// <summary>
		/// Mirrors NotifyKeyDown for a key release: marks the key up in KeyBuffer, then calls
		/// OnKeyUp under the same notifier and entity state checks.
		/// </summary>
		public void NotifyKeyUp (KeyEventArgs eKey)
		{
			try
			{
				KeyBuffer.Instance ().SetKeyUp (eKey.KeyCode);

				Lock ();
				if (this.state.IsEnabled ())
				{
					foreach (KeyValuePair<string,IKeyboardEventListener> elem in new LockableOrderedMap<IKeyboardEventListener> (this.listeners))
					{
						Entity entity = elem.Value as Entity;

						if (entity.state.IsEnabled ())
						{
						    elem.Value.OnKeyUp (eKey);
						}
					}
				}
				Unlock ();
			}
			catch (Exception e)
			{
				DebugFile.WriteException (e);
				throw;
			}
		}
	}

	/******************************************************************************
	 * class Registry
	 *
	 * Description: Registry of entities, connecting them to the notifiers.
	 *
	 *****************************************************************************/
	public class Registry
	{
		/// <summary>
		/// Owns every registered entity by its Id; the notifiers hold the same entities under the
		/// same key, which lets Remove disconnect them by id.
		/// </summary>
		LockableOrderedMap<Entity> entities = new LockableOrderedMap<Entity>();

		/// <summary>
		/// Lazy singleton: the instance is created on the first call and kept in _instance,
		/// declared at the end of the class.
		/// </summary>
		public static Registry Instance ()
        {
            if (_instance == null)
                _instance = new Registry ();

            return _instance;
        }

        /// <summary>
        /// Registers the entity, always under entity.Id, with each notifier whose interface it
        /// implements; one implementing IDrawListener and IUpdateListener is added to both
        /// DrawNotifier and UpdateNotifier.
        /// </summary>
        private void ConnectEntity (Entity entity)
        {
            if (entity is IDebugListener)
                DebugNotifier.Instance().Add(entity.Id, entity as IDebugListener);

            if (entity is IDrawListener)
                DrawNotifier.Instance().Add(entity.Id, entity as IDrawListener);

            if (entity is IDrawOverlayListener)
                DrawOverlayNotifier.Instance().Add(entity.Id, entity as IDrawOverlayListener);

            if (entity is IKeyboardEventListener)
                KeyboardEventNotifier.Instance().Add(entity.Id, entity as IKeyboardEventListener);

            if (entity is IMouseEventListener)
                MouseEventNotifier.Instance().Add(entity.Id, entity as IMouseEventListener);

            if (entity is IReshapeEventListener)
                ReshapeEventNotifier.Instance().Add(entity.Id, entity as IReshapeEventListener);

            if (entity is IUpdateListener)
                UpdateNotifier.Instance().Add(entity.Id, entity as IUpdateListener);
        }

        /// <summary>
        /// Inverse of ConnectEntity: removes the Id from the notifiers chosen by the same interface
        /// tests, so from the ones add connected it to.
        /// </summary>
        private void DisconnectEntity (Entity entity)
        {
            if (entity is IDebugListener)
                DebugNotifier.Instance().Remove(entity.Id);

            if (entity is IDrawListener)
                DrawNotifier.Instance().Remove(entity.Id);

            if (entity is IDrawOverlayListener)
                DrawOverlayNotifier.Instance().Remove(entity.Id);

            if (entity is IKeyboardEventListener)
                KeyboardEventNotifier.Instance().Remove(entity.Id);

            if (entity is IMouseEventListener)
                MouseEventNotifier.Instance().Remove(entity.Id);

            if (entity is IReshapeEventListener)
                ReshapeEventNotifier.Instance().Remove(entity.Id);

            if (entity is IUpdateListener)
                UpdateNotifier.Instance().Remove(entity.Id);
        }

        /// <summary>
        /// Writes a tab-indented '#' line with the full type name of T when the entity implements
        /// T, and nothing otherwise.
        /// </summary>
        private void DumpListener<T> (Entity ent)
        {
            if (ent is T)
                DebugFile.WriteLine (string.Format ("\t#{0}", typeof (T).ToString ()));
        }

        /// <summary>
        /// Dumps the entity, then one marker line per listener interface it implements, in a fixed
        /// order, showing which notifiers it is connected to.
        /// </summary>
        private void DumpEntity (Entity entity)
        {
            entity.Dump();

            this.DumpListener<IKeyboardEventListener> (entity);
            this.DumpListener<IMouseEventListener> (entity);
            this.DumpListener<IReshapeEventListener> (entity);
            this.DumpListener<IUpdateListener> (entity);
            this.DumpListener<IDrawListener> (entity);
            this.DumpListener<IDrawOverlayListener> (entity);
            this.DumpListener<IDebugListener> (entity);
        }

		private void Shutdown()
        {
            entities.Clear();
        }

        /// <summary>
        /// Same as RemoveAll: disconnects and disables every entity before emptying the registry.
        /// </summary>
        public void Cleanup()
        {
            RemoveAll();
        }

		public void Init()
		{
			// Init runs in map order over a copy, so an entity may add or remove entities here
			// without breaking the loop; the ones it adds are not initialised by this call.
			foreach (KeyValuePair<string, Entity> ent in new LockableOrderedMap<Entity> (this.entities))
			{
				ent.Value.Init ();
			}
		}

        public int Size()
        {
            return this.entities.Count;
        }

        public List<string> GetKeys ()
        {
            return entities.GetKeys ();
        }

        public bool Exists(string id)
        {
            return entities.ContainsKey(id);
        }

        public Entity Get(string id)
        {
            return this.entities[id];
        }

        public void add(Entity entity)
        {
            // A duplicate Id is rejected before any map is touched, so the second entity is
            // neither stored nor connected; on success the entity is stored first and connected
            // second.
            if (this.entities.ContainsKey(entity.Id))
                throw new CgLibException("[cg::Registry] entity '" + entity.Id + "' already exists.");

            this.entities.Add(entity.Id, entity);
            ConnectEntity(entity);
        }

        public void Remove(string id)
        {
            // The entity object is fetched first because DisconnectEntity needs it to test which
            // interfaces it implements; the registry entry is dropped last.
            Entity entity = this.entities[id];
            DisconnectEntity(entity);
            this.entities.Remove(id);
        }

		public void RemoveAll()
		{
			// Entities are disconnected and disabled while the registry still holds them, and
			// Clear runs after the loop, so this method does not alter the map it is walking.
			foreach (KeyValuePair<string,Entity> ent in this.entities)
			{
				DisconnectEntity (ent.Value);
				// Unlike Remove, this leaves each dropped entity's state disabled.
				ent.Value.state.Disable ();
			}

			this.entities.Clear ();
		}

		/// <summary>
		/// Same as Remove: disconnects and drops the entity without disabling its state.
		/// </summary>
		public void Destroy(string id)
		{
			Remove(id);
		}

		public void DestroyAll()
		{
			RemoveAll ();
		}

        /// <summary>
        /// Writes the entity count, then each entity with its listener markers in the map's
        /// enumeration order.
        /// </summary>
        public void Dump()
    	{
    		DebugFile.WriteLine ("[Registry] (" + Size() +")");

			foreach (KeyValuePair<string,Entity> ent in this.entities)
			{
				DumpEntity (ent.Value);
			}
		}

		private static Registry _instance = null;
	}
}
