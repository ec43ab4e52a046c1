using System;
using System.Collections.Generic;

namespace cg
{
	/** Manages the collection of IDrawOverlayListeners and notification to them. */
	public class DrawOverlayNotifier : Notifier<IDrawOverlayListener>{
		static DrawOverlayNotifier _instance=null;

		public static DrawOverlayNotifier Instance() {
			if (_instance == null)	
				_instance = new DrawOverlayNotifier();
			return _instance;
		}
		
		/** Calls all the DrawOverlay listener methods in no particular order.
		 * IMPLEMENTED LISTENERS MUST NOT INVOKE THIS NOTIFIER.
		 */
		public void Notify() {
			try {
				Lock();
				if(state.IsEnabled()) {
					// The loop walks a copy, so a listener can change the listener set during the
					// loop.
					foreach(KeyValuePair<string,IDrawOverlayListener> p in new LockableOrderedMap<IDrawOverlayListener>(this.listeners)) {
						Entity e=p.Value as Entity;
						// A listener that is not an Entity makes e null and throws here.
						if(e.state.IsEnabled())
							p.Value.DrawOverlay();
					}
				}
				// Unlock is skipped when a listener throws.
				Unlock();
			}
			catch(Exception e1) {
				DebugFile.WriteException(e1);
				throw;
			}
		}
	}
}
