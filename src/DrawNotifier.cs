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
	public class DrawNotifier : Notifier<IDrawListener>
	{
		/// <summary>
		/// Created on first call to Instance(); creation is not guarded against concurrent callers.
		/// </summary>
		private static DrawNotifier _instance;
		public static DrawNotifier Instance()
		{
			if (_instance == null)
				_instance = new DrawNotifier();
			return _instance;
		}

		private DrawNotifier()
		{ }

		/** Loops through all the draw listeners, calling Draw().
		 * IMPLEMENTED LISTENERS MUST NOT INVOKE THIS NOTIFIER.
		 */
		public void Notify()
		{
			try
			{
				Lock();
				if (state.IsEnabled())
				{
					// Iterates over a copy of the listeners, so a listener may be added or removed
					// during Draw without breaking the loop.
					foreach (KeyValuePair<String, IDrawListener> l in new LockableOrderedMap<IDrawListener>(listeners))
					{
						// Every listener must also be an Entity; any other type makes e null here.
						Entity e = l.Value as Entity;
						if (e.state.IsEnabled())
						{
							l.Value.Draw();
						}
					}
				}
				// Unlock is not reached when Draw throws; the exception is logged and rethrown.
				Unlock();
			}
			catch (Exception e)
			{
				DebugFile.WriteException(e);
				throw;
			}
		}
	}
}
