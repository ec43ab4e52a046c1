/*
 * Tests Group: start-up order, event forwarding, rejection of events it does not listen for, and
 * child storage by id. Scene and its Recorder child write to one shared log, so calls from parent
 * and child interleave in a single order.
 */
using System.Collections.Generic;
using Xunit;

namespace cg.Tests
{
  /// <summary>A drawing group with one recording child and one child without listeners.</summary>
  class Scene : Group, IDrawListener
  {
    readonly List<string> log;
    public Scene(List<string> log) : base("scene") { this.log = log; }
    public override void CreateEntities()
    {
      log.Add("CreateEntities");
      add(new Recorder("child", log));
      add(new Plain("plain"));
    }
    public override void PreInit() { log.Add("PreInit"); }
    public override void PostInit() { log.Add("PostInit"); }
    public override void PreDraw() { log.Add("PreDraw"); }
    public override void PostDraw() { log.Add("PostDraw"); }
  }

  class Plain : Entity
  {
    public Plain(string id) : base(id) { }
    public override void Init() { }
  }

  public class GroupTests : LibraryTest
  {
    [Fact]
    public void AGroupInitialisesItsChildrenAndForwardsItsEventsToThem()
    {
      List<string> log = new List<string>();
      Scene scene = new Scene(log);
      Registry.Instance().add(scene);
      Registry.Instance().Init();
      DrawNotifier.Instance().Notify();
      // PreInit runs before the children are created and initialised. PreDraw and PostDraw wrap
      // the child's Draw.
      Assert.Equal(new[] { "PreInit", "CreateEntities", "Init", "PostInit", "PreDraw", "Draw", "PostDraw" }, log);
    }

    [Fact]
    public void AnEventWhoseInterfaceTheGroupLacksThrows()
    {
      Scene scene = new Scene(new List<string>());
      // Scene implements only IDrawListener, so mouse and update calls throw.
      Assert.Throws<CgLibException>(() => scene.OnMouse(1, 0, 2, 3));
      Assert.Throws<CgLibException>(() => scene.Update(5));
    }

    [Fact]
    public void AGroupStoresRetrievesAndRemovesItsChildren()
    {
      List<string> log = new List<string>();
      Scene scene = new Scene(log);
      scene.Init();
      Assert.True(scene.Exists("plain"));
      Assert.IsType<Recorder>(scene.Get("child"));
      Assert.Null(scene.Get("missing"));
      // The text names the group and counts its two children.
      Assert.Contains("scene [Group of 2]", scene.ToString());

      scene.Remove("plain");
      // Removing an unknown id is expected not to throw.
      scene.Remove("missing");
      Assert.False(scene.Exists("plain"));
      scene.DestroyAll();
      // DestroyAll leaves the child registered. RemoveAll empties the group.
      Assert.True(scene.Exists("child"));
      scene.RemoveAll();
      Assert.Empty(scene.GetEntities());
    }
  }
}
