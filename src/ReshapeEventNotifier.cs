using System;
using System.Collections.Generic;

namespace cg
{
	/** Manages the collection of IReshapeEventListeners and notification 
	 * to them.  Note that its Notify function takes the width and height 
	 * of the current graphics window as parameters.
	 */
	public class ReshapeEventNotifier : Notifier<IReshapeEventListener> {
		static ReshapeEventNotifier _instance=null;
        
		public static ReshapeEventNotifier Instance() {
			if (_instance == null)	
				_instance = new ReshapeEventNotifier();
			return _instance;
		}
        
		//Calls all listeners when a reshape event occurs.
		public void Notify(int width, int height) {
			try {
				Lock();
				if(state.IsEnabled()) {
					// The loop walks a copy of the listeners, so a listener can add or remove
					// listeners while notifications run.
					foreach(KeyValuePair<string,IReshapeEventListener> p in new LockableOrderedMap<IReshapeEventListener>(this.listeners)) {
						//Make sure supposed Entity is enabled.
						Entity e=p.Value as Entity;
						// Every listener must be an Entity; any other type gives a null e here and
						// throws.
						if(e.state.IsEnabled()) {
							p.Value.OnReshape(width, height);
						}
					}
				}
				// Unlock is not in a finally block, so an exception thrown by a listener leaves
				// the notifier locked before it is rethrown.
				Unlock();
			}
			catch(Exception e1) {
				DebugFile.WriteException(e1);
				throw;
			}
		}
	}
}
