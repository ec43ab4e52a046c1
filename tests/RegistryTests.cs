/*
 * Tests how the Registry singleton hands entities to the seven notifier singletons according to
 * the listener interfaces each entity implements. It also covers how the notifiers, DebugFile, the
 * application dump and Shutdown behave. Entities are added with add, which is expected to connect
 * them to notifiers, while Remove, Destroy and Cleanup are expected to disconnect them. Dispatch
 * is checked through Recorder logs, and written debug text through CaptureDebug.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace cg.Tests
{
  /// <summary>
  /// Implements only IDrawListener, so among the notifiers it should be found in DrawNotifier
  /// alone.
  /// </summary>
  class DrawOnly : Entity, IDrawListener
  {
    public DrawOnly(string id) : base(id) { }
    public override void Init() { }
    public void Draw() { }
  }

  /// <summary>An entity whose Init adds another entity to the registry.</summary>
  class Spawner : Entity
  {
    public Spawner(string id) : base(id) { }
    /// <summary>
    /// Adds a DrawOnly whose id is this entity's id plus "+", so Init on "s" registers "s+" while
    /// the registry is still being initialised.
    /// </summary>
    public override void Init() { Registry.Instance().add(new DrawOnly(Id + "+")); }
  }

  public class RegistryTests : LibraryTest
  {
    /// <summary>
    /// Reports, in the order Debug, Draw, DrawOverlay, Keyboard, Mouse, Reshape, Update, whether
    /// each notifier holds the given id; index 1 is DrawNotifier.
    /// </summary>
    static bool[] ConnectedTo(string id)
    {
      return new[] { DebugNotifier.Instance().Exists(id), DrawNotifier.Instance().Exists(id),
        DrawOverlayNotifier.Instance().Exists(id), KeyboardEventNotifier.Instance().Exists(id),
        MouseEventNotifier.Instance().Exists(id), ReshapeEventNotifier.Instance().Exists(id),
        UpdateNotifier.Instance().Exists(id) };
    }

    [Fact]
    public void AddConnectsEachEntityToTheNotifiersItsInterfacesNameAndRemoveDisconnectsIt()
    {
      Registry registry = Registry.Instance();
      Recorder all = new Recorder("all");
      DrawOnly draw = new DrawOnly("draw");
      registry.add(new Spawner("s"));
      registry.add(all);
      registry.add(draw);

      // Before Init only the three added entities exist, and GetKeys returns them in the order
      // they were added.
      Assert.Equal(3, registry.Size());
      Assert.Equal(new[] { "s", "all", "draw" }, registry.GetKeys());
      Assert.True(registry.Exists("draw"));
      Assert.Same(draw, registry.Get("draw"));
      // The Recorder is expected to be connected to all seven notifiers, while DrawOnly reaches
      // only the draw one.
      Assert.All(ConnectedTo("all"), Assert.True);
      Assert.Equal(new[] { false, true, false, false, false, false, false }, ConnectedTo("draw"));

      // The entity added by an Init does not stop the entities after it from being initialised.
      registry.Init();
      Assert.Equal(new[] { "Init" }, all.Log);
      Assert.True(DrawNotifier.Instance().Exists("s+"));

      registry.Remove("all");
      registry.Destroy("draw");
      // Init brought the count to four (s, all, draw, s+); removing "all" and "draw" leaves two.
      Assert.Equal(2, registry.Size());
      Assert.All(ConnectedTo("all"), Assert.False);
      Assert.All(ConnectedTo("draw"), Assert.False);
    }

    [Fact]
    public void ARepeatedIdThrowsAndLeavesTheNotifiersAsTheyWere()
    {
      Recorder first = new Recorder("x");
      Registry.Instance().add(first);
      // The rejected duplicate must not replace the first entity in the registry or in
      // DrawNotifier, whose size stays 1.
      Assert.Throws<CgLibException>(() => Registry.Instance().add(new Recorder("x")));
      Assert.Same(first, Registry.Instance().Get("x"));
      Assert.Same(first, DrawNotifier.Instance().Get("x"));
      Assert.Equal(1, DrawNotifier.Instance().Size());
    }

    [Fact]
    public void CleanupDisconnectsAndDisablesEveryEntity()
    {
      Recorder recorder = new Recorder("r");
      Registry.Instance().add(recorder);
      Registry.Instance().Cleanup();
      Assert.Equal(0, Registry.Instance().Size());
      Assert.All(ConnectedTo("r"), Assert.False);
      // Besides emptying the registry, Cleanup is expected to turn the entity's own state off.
      Assert.False(recorder.state.IsEnabled());
    }

    [Fact]
    public void DebugPassCallsEnabledDebugListeners()
    {
      Recorder recorder = new Recorder("r");
      Registry.Instance().add(recorder);
      DebugNotifier.Instance().Notify();
      Assert.Equal(new[] { "Debug" }, recorder.Log);
    }

    [Fact]
    public void ANotifierSendsToItsEnabledListenersOnlyWhileItIsEnabled()
    {
      UpdateNotifier notifier = UpdateNotifier.Instance();
      Recorder a = new Recorder("a"), b = new Recorder("b");
      notifier.Add("a", a);
      notifier.Add("b", b);
      Assert.Equal(2, notifier.Size());
      Assert.True(notifier.Exists("a"));
      Assert.Same(b, notifier.Get("b"));

      // Trace: Notify(5) reaches only a because b is disabled; Toggle turns b back on; Notify(6)
      // reaches nobody because the notifier itself is off; after a is removed, Notify(7) reaches
      // only b.
      b.state.Disable();
      notifier.Notify(5);
      b.state.Toggle();
      notifier.state.Disable();
      notifier.Notify(6);
      notifier.state.Enable();
      notifier.Remove("a");
      notifier.Notify(7);
      Assert.Equal(new[] { "Update 5" }, a.Log);
      Assert.Equal(new[] { "Update 7" }, b.Log);

      // The dump names the notifier type and its remaining size, here 1 after "a" was removed.
      Assert.Contains("type:UpdateNotifier (size:1)", CaptureDebug(notifier.dump));
      notifier.RemoveAll();
      Assert.Equal(0, notifier.Size());
    }

    [Fact]
    public void EveryNotifierSkipsADisabledEntityAndSendsNothingWhenDisabled()
    {
      Recorder recorder = new Recorder("r");
      Registry.Instance().add(recorder);
      // Calls every notification method of every notifier once, so each kind of dispatch is
      // checked under both kinds of disabling below.
      Action notifyAll = () =>
      {
        DebugNotifier.Instance().Notify();
        DrawNotifier.Instance().Notify();
        DrawOverlayNotifier.Instance().Notify();
        KeyboardEventNotifier.Instance().NotifyKeyUp(new KeyEventArgs(Keys.A));
        MouseEventNotifier.Instance().NotifyMouse(1, 0, 2, 3);
        MouseEventNotifier.Instance().NotifyMotion(2, 3);
        MouseEventNotifier.Instance().NotifyPassiveMotion(2, 3);
        ReshapeEventNotifier.Instance().Notify(4, 5);
        UpdateNotifier.Instance().Notify(6);
      };

      recorder.state.Disable();
      notifyAll();
      Assert.Empty(recorder.Log);

      recorder.state.Enable();
      DebugNotifier.Instance().state.Disable();
      DrawNotifier.Instance().state.Disable();
      DrawOverlayNotifier.Instance().state.Disable();
      KeyboardEventNotifier.Instance().state.Disable();
      MouseEventNotifier.Instance().state.Disable();
      ReshapeEventNotifier.Instance().state.Disable();
      UpdateNotifier.Instance().state.Disable();
      notifyAll();
      Assert.Empty(recorder.Log);
    }

    [Fact]
    public void DebugFileWritesLinesAndIndentsInnerExceptions()
    {
      string output = CaptureDebug(() =>
      {
        DebugFile.WriteLine("a line");
        DebugFile.WriteException(new Exception("outer", new Exception("inner")));
      }).Replace("\r", "");
      Assert.StartsWith("a line\n(EXCEPTION) outer\n", output);
      // An inner exception is written on its own line, indented two spaces below the outer one.
      Assert.Contains("\n  (EXCEPTION) inner\n", output);
    }

    [Fact]
    public void ApplicationDumpWritesTheRegistry()
    {
      TestApp app = new TestApp();
      Registry.Instance().add(new DrawOnly("d"));
      string output = CaptureDebug(app.Dump);
      Assert.Contains("[Registry] (1)", output);
      // The entity's dump line is expected to show its enabled state and id, and its listener
      // interface's full name prefixed with a hash.
      Assert.Contains("State = True:Id=d", output);
      Assert.Contains("#cg.IDrawListener", output);
    }

    [Fact]
    public void ShutdownEmptiesTheRegistryPropertiesKeyBufferAndEveryNotifier()
    {
      string file = Path.GetTempFileName();
      File.WriteAllText(file, "fps 30\n");
      TestApp app = new TestApp(file);
      Registry.Instance().add(new Recorder("r"));
      // This listener goes straight into UpdateNotifier, bypassing the registry, so the size check
      // below shows that Shutdown empties the notifiers themselves.
      UpdateNotifier.Instance().Add("extra", new Recorder("extra"));
      // SetKeyDown is not public, so reflection marks Space as pressed, giving Shutdown a key
      // state to reset.
      typeof(KeyBuffer).GetMethod("SetKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
        .Invoke(KeyBuffer.Instance(), new object[] { Keys.Space });

      app.Shutdown();

      Assert.Equal(0, Registry.Instance().Size());
      Assert.False(Properties.Instance().Exists("fps"));
      Assert.True(KeyBuffer.Instance().IsKeyUp(Keys.Space));
      Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, new[] { DebugNotifier.Instance().Size(),
        DrawNotifier.Instance().Size(), DrawOverlayNotifier.Instance().Size(), KeyboardEventNotifier.Instance().Size(),
        MouseEventNotifier.Instance().Size(), ReshapeEventNotifier.Instance().Size(), UpdateNotifier.Instance().Size() });
    }
  }
}
