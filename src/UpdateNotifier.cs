/*
 * Singleton notifier that passes an elapsed time in milliseconds to each registered update
 * listener. It does so only while the notifier is enabled, and only for listeners whose entity
 * state is enabled.
 */
using System;
using System.Collections.Generic;

namespace cg
{
  public class UpdateNotifier : Notifier<IUpdateListener>
  {
    private static UpdateNotifier _instance;
    public static UpdateNotifier Instance()
    {
      if (_instance == null) _instance = new UpdateNotifier();
      return _instance;
    }

    public void Notify( long elapsed_millis)
    {
      try 
      {
        Lock();
        if( state.IsEnabled() )
        {
          foreach (KeyValuePair<string, IUpdateListener> pair in new LockableOrderedMap<IUpdateListener>( this.listeners ) )
          {
            // check to see if state enabled.
            Entity entity = pair.Value as Entity;
            // Listeners are treated as Entity instances for this check, and every enabled listener
            // receives the same elapsed value.
            if ( entity.state.IsEnabled())
            {
              pair.Value.Update(elapsed_millis);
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
