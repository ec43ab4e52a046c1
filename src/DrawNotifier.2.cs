using System;
using System.Collections.Generic;

namespace cg
{
	/** This class manages functions that implement 
	 * Draw and DrawGL. It provides a Notify() 
	 * meta-function, which calls Draw and DrawGL, 
	 * in a specific order, and in a series of for loops,
	 * so _every_ Draw and DrawGL method should get
	 * called at least once.
	 * IMPLEMENTED LISTENERS MUST NOT INVOKE THIS NOTIFIER.
	 */
	public class DrawNotifier : Notifier<IDrawListener>{
		static DrawNotifier _instance=null;
		public new static DrawNotifier Instance() {
			if (_instance == null)	
				_instance = new DrawNotifier();
			return _instance;
		}
		
		/** Loops through all the draw listeners, calling Draw().
		 * IMPLEMENTED LISTENERS MUST NOT INVOKE THIS NOTIFIER.
		 */
		public void Notify() {
			try {
				Lock();
				if(state.IsEnabled()) {
					//In C# you cannot iterate through a container while it is being changed...the iterator will throw an exception.
					foreach(KeyValuePair<string,IDrawListener> p in new LockableOrderedMap<IDrawListener>(this.listeners)) {
						//Only call enabled entities
						Entity e=p.Value as Entity;
						// This cast assumes every listener is an Entity; anything else throws with
						// a null e.
						if(e.state.IsEnabled())
							p.Value.Draw();
					}
				}
				// Unlock is not reached when Draw throws; the exception is logged and rethrown.
				Unlock();
			}
			catch(Exception e1) {
				DebugFile.WriteException(e1);
				throw;
			}
		}
	}
}
