/*
 * Singleton notifier that calls Debug on each registered debug listener. A call happens only when
 * the notifier's own state is enabled and the listener's entity state is enabled too.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace cg
{
  public class DebugNotifier : Notifier<IDebugListener>
  {
    private static DebugNotifier _instance;
    /// <summary>
    /// The instance is created on the first call, and later calls return that same instance.
    /// </summary>
    public static DebugNotifier Instance() 
    {
      if (_instance == null) _instance = new DebugNotifier();
      return _instance;
    }

    public void Notify()
    {
      try 
      {
        Lock();

        if (state.IsEnabled())
        {
          foreach (KeyValuePair<string, IDebugListener> pair in
            new LockableOrderedMap<IDebugListener>(this.listeners))
          {
            // check to see if state enabled.
            Entity entity = pair.Value as Entity;
            // Listeners are treated as Entity instances here. A disabled one is passed over but
            // stays registered.
            if (entity.state.IsEnabled())
            {
              pair.Value.Debug();
            }
          }
        }
        Unlock();
      }
      catch (Exception e) 
      {
        DebugFile.WriteException(e);
        // The exception is logged with its inner chain, then rethrown with its original stack
        // trace.
        throw;
      }
    }
  }
}
