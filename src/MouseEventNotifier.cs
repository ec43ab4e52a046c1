using System;
using System.Collections.Generic;
using Tao.OpenGl;
using Tao.FreeGlut;

namespace cg
{
/*
    mimicking
    glutMouseFunc(mouse)
    glutMotionFunc(motion);
    glutPassiveMotionFunc(passive_motion);
*/
  public class MouseEventNotifier : Notifier<IMouseEventListener>
  {
    /// <summary>
    /// Single shared instance, created on the first call to Instance.
    /// </summary>
    private static MouseEventNotifier _instance;
    public static MouseEventNotifier Instance() 
    {
      if (_instance == null) _instance = new MouseEventNotifier();
      return _instance;
    }
    /// <summary>
    /// Modelled on glutMouseFunc: button, state and position go unchanged to every enabled
    /// listener. Every listener must be an Entity, because its state decides delivery.
    /// </summary>
    public void NotifyMouse( int button, int button_state, int x, int y )
    {
      try
      {
        Lock();

        if (state.IsEnabled() )
        {
          // Iterates over a new map built from listeners rather than over listeners itself.
          foreach (KeyValuePair<string, IMouseEventListener> pair in
            new LockableOrderedMap<IMouseEventListener>(this.listeners))
          {
            // check to see if state enabled.
            Entity entity = pair.Value as Entity;
            if (entity.state.IsEnabled())
            {
              pair.Value.OnMouse(button, button_state, x, y);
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
    /// <summary>
    /// Modelled on glutMotionFunc, for movement with a button held. The control in this library
    /// sends it when the mouse moves with a button held, and passive motion otherwise.
    /// </summary>
    public void NotifyMotion( int x, int y)
    {
      try 
      {
        Lock();

        if( state.IsEnabled())
        {
          foreach (KeyValuePair<string, IMouseEventListener> pair in
            new LockableOrderedMap<IMouseEventListener>(this.listeners))
          {
            // check to see if state enabled.
            Entity entity = pair.Value as Entity;
            if (entity.state.IsEnabled())
            {
              pair.Value.OnMouseMotion(x,y);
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
    public void NotifyPassiveMotion( int x, int y)
    {
      try 
      {
        Lock();

        if (state.IsEnabled())
        {
          foreach (KeyValuePair<string, IMouseEventListener> pair in
            new LockableOrderedMap<IMouseEventListener>(this.listeners))
          {
            // check to see if state enabled.
            Entity entity = pair.Value as Entity;
            if (entity.state.IsEnabled())
            {
              pair.Value.OnMousePassiveMotion( x, y);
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
