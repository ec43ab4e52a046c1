using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace cg.Tests
{
  /// <summary>An entity that listens to every notifier and logs each call it gets.</summary>
  class Recorder : Entity, IDrawListener, IDrawOverlayListener, IUpdateListener, IKeyboardEventListener,
    IMouseEventListener, IReshapeEventListener, IDebugListener
  {
    public readonly List<string> Log;
    public Action OnDrawOverlay;

    public Recorder(string id, List<string> log = null) : base(id) { Log = log ?? new List<string>(); }
    public override void Init() { Log.Add("Init"); }
    public void Draw() { Log.Add("Draw"); }
    public void DrawOverlay() { Log.Add("DrawOverlay"); if (OnDrawOverlay != null) OnDrawOverlay(); }
    public void Update(long elapsed_millis) { Log.Add("Update " + elapsed_millis); }
    public void OnKeyDown(KeyEventArgs eKey) { Log.Add("KeyDown " + eKey.KeyCode); }
    public void OnKeyUp(KeyEventArgs eKey) { Log.Add("KeyUp " + eKey.KeyCode); }
    public void OnMouse(int button, int button_state, int x, int y) { Log.Add("Mouse " + (MouseButtons)button + " " + x + "," + y); }
    public void OnMouseMotion(int x, int y) { Log.Add("Motion " + x + "," + y); }
    public void OnMousePassiveMotion(int x, int y) { Log.Add("Passive " + x + "," + y); }
    public void OnReshape(int width, int height) { Log.Add("Reshape " + width + "x" + height); }
    public void Debug() { Log.Add("Debug"); }
  }

  /// <summary>An application whose CreateEntities adds the given entities.</summary>
  class TestApp : Application
  {
    readonly Entity[] entities;
    public TestApp(params Entity[] entities) { this.entities = entities; }
    public TestApp(string propertiesFileName) : base(propertiesFileName) { entities = new Entity[0]; }
    public override void CreateEntities() { foreach (Entity e in entities) AddEntity(e); }
  }

  /// <summary>Each test starts with empty, enabled singletons.</summary>
  public abstract class LibraryTest : IDisposable
  {
    protected LibraryTest() { Dispose(); }

    public void Dispose()
    {
      Registry.Instance().RemoveAll();
      Properties.Instance().Cleanup();
      KeyBuffer.Instance().ClearBuffer();
      DebugNotifier.Instance().RemoveAll();
      DrawNotifier.Instance().RemoveAll();
      DrawOverlayNotifier.Instance().RemoveAll();
      KeyboardEventNotifier.Instance().RemoveAll();
      MouseEventNotifier.Instance().RemoveAll();
      ReshapeEventNotifier.Instance().RemoveAll();
      UpdateNotifier.Instance().RemoveAll();
      DebugNotifier.Instance().state.Enable();
      DrawNotifier.Instance().state.Enable();
      DrawOverlayNotifier.Instance().state.Enable();
      KeyboardEventNotifier.Instance().state.Enable();
      MouseEventNotifier.Instance().state.Enable();
      ReshapeEventNotifier.Instance().state.Enable();
      UpdateNotifier.Instance().state.Enable();
    }

    /// <summary>Returns what the body wrote to the debug output.</summary>
    protected static string CaptureDebug(Action body)
    {
      StringWriter writer = new StringWriter();
      TextWriterTraceListener listener = new TextWriterTraceListener(writer);
      System.Diagnostics.Debug.Listeners.Add(listener);
      try { body(); }
      finally { System.Diagnostics.Debug.Listeners.Remove(listener); }
      return writer.ToString();
    }

    /// <summary>
    /// Runs a window test on a thread of its own, so the timers and GL context it leaves behind
    /// end with that thread.
    /// </summary>
    protected static void OnUiThread(Action body)
    {
      Exception error = null;
      Thread thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      thread.Join();
      if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Processes window messages and timer ticks for the given time.</summary>
    protected static void Pump(int milliseconds)
    {
      Stopwatch watch = Stopwatch.StartNew();
      while (watch.ElapsedMilliseconds < milliseconds)
      {
        System.Windows.Forms.Application.DoEvents();
        Thread.Sleep(5);
      }
    }

    /// <summary>Starts the application in a shown form, as a host program does.</summary>
    protected static Form Start(Application app, int fps)
    {
      Form form = new Form();
      form.ClientSize = new System.Drawing.Size(320, 240);
      app.Run(fps, form);
      form.Show();
      Pump(100);
      return form;
    }
  }
}
