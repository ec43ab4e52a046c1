using System;
using System.Collections.Generic;

namespace cg
{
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

		/// <summary>
		/// Notify the listeners.
		/// </summary>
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
