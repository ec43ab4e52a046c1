/*
 * Drives the application through a real WinForms form and a live GL context. The tests check
 * singleton creation, entity start-up, timed updates, the order of the two draw passes, input and
 * resize routing, text output, and coordinate conversion. Window tests run inside OnUiThread and
 * start through Start, which pumps messages so paints and timer ticks happen. Each test begins
 * from singletons emptied by LibraryTest.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace cg.Tests
{
  public class ApplicationTests : LibraryTest
  {
    [Fact]
    public void GetAppThrowsUntilAnApplicationIsFullyConstructed()
    {
      // Clears the private static singleton by reflection, so an application left by an earlier
      // test is not returned.
      typeof(Application).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
      Assert.Throws<CgLibException>(() => Application.GetApp());

      // A properties file that fails to load is rethrown and leaves no application behind.
      Assert.Throws<FileNotFoundException>(() => new TestApp("no-such.properties"));
      // Confirms that the failed constructor left no half-built instance behind.
      Assert.Throws<CgLibException>(() => Application.GetApp());

      TestApp app = new TestApp();
      Assert.Same(app, Application.GetApp());
    }

    [Fact]
    public void RunPutsALiveControlInTheFormCreatesAndInitialisesEntitiesAndTicks()
    {
      OnUiThread(() =>
      {
        Recorder recorder = new Recorder("r");
        TestApp app = new TestApp(recorder);
        // At 50 fps, the 300 ms pump below has room for several ticks.
        using (Form form = Start(app, 50))
        {
          Assert.IsType<CgLibControl>(Assert.Single(form.Controls));
          Assert.Same(recorder, Registry.Instance().Get("r"));
          // Init is logged before any tick reaches the recorder.
          Assert.Equal("Init", recorder.Log[0]);
          // A non-null version string shows that a GL context is current on this thread.
          Assert.NotNull(Gl.glGetString(Gl.GL_VERSION));

          Pump(300);
          Assert.Contains(recorder.Log, l => l.StartsWith("Update "));
          app.Shutdown();
        }
      });
    }

    [Fact]
    public void TheFirstUpdateIsSkippedAndTheNextCarriesTheElapsedMilliseconds()
    {
      Recorder recorder = new Recorder("r");
      Registry.Instance().add(recorder);
      TestApp app = new TestApp();

      // The first OnUpdate has no earlier call to measure from, so nothing is logged.
      app.OnUpdate();
      Assert.Empty(recorder.Log);
      Thread.Sleep(30);
      app.OnUpdate();
      long elapsed = long.Parse(Assert.Single(recorder.Log).Substring("Update ".Length));
      // The bounds allow for timer resolution around the 30 ms sleep and for a slow machine.
      Assert.InRange(elapsed, 25, 1000);
    }

    [Fact]
    public void ARepaintDrawsTheScenePassThenTheOverlayPassInWindowPixels()
    {
      OnUiThread(() =>
      {
        Recorder recorder = new Recorder("r");
        double[] overlayProjection = new double[16];
        // Captures the projection that is active during the overlay pass.
        recorder.OnDrawOverlay = () => Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, overlayProjection);
        TestApp app = new TestApp(recorder);
        // 1 fps keeps timer ticks rare, so the Refresh below causes the repaint that is checked.
        using (Form form = Start(app, 1))
        {
          recorder.Log.Clear();
          form.Controls[0].Refresh();
          Pump(50);
          // Only the first two entries are compared, because a tick may log more.
          Assert.Equal(new[] { "Draw", "DrawOverlay" }, recorder.Log.GetRange(0, 2).ToArray());
          // gluOrtho2D(0, width, 0, height): x scales by 2 / width and y by 2 / height.
          Assert.Equal(2.0 / form.ClientSize.Width, overlayProjection[0], 6);
          // For the 320 × 240 client area, these are 2/320 = 0.00625 and 2/240 ≈ 0.008333.
          Assert.Equal(2.0 / form.ClientSize.Height, overlayProjection[5], 6);
        }
      });
    }

    [Fact]
    public void KeysMouseAndResizesOnTheControlReachListenersKeyBufferAndWindow()
    {
      OnUiThread(() =>
      {
        Recorder recorder = new Recorder("r");
        TestApp app = new TestApp(recorder);
        using (Form form = Start(app, 1))
        {
          // Input goes to the first child of the control that the application placed in the form.
          Control surface = form.Controls[0].Controls[0];
          recorder.Log.Clear();

          // Raise calls the protected handler directly, so no focus or real input is needed.
          Raise(surface, "OnKeyDown", new KeyEventArgs(Keys.A));
          Assert.True(KeyBuffer.Instance().IsKeyDown(Keys.A));
          Raise(surface, "OnKeyUp", new KeyEventArgs(Keys.A));
          Assert.True(KeyBuffer.Instance().IsKeyUp(Keys.A));
          Raise(surface, "OnKeyDown", new KeyEventArgs(Keys.B));
          // ClearBuffer drops B even though no key-up came.
          KeyBuffer.Instance().ClearBuffer();
          Assert.False(KeyBuffer.Instance().IsKeyDown(Keys.B));

          // The press logs Mouse. A move with no button logs Passive, and a move with Left held
          // logs Motion.
          Raise(surface, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 6, 0));
          Raise(surface, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 7, 8, 0));
          Raise(surface, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 9, 10, 0));
          // A timer tick may add frames and updates in between; only the input is compared.
          Assert.Equal(new[] { "KeyDown A", "KeyUp A", "KeyDown B", "Mouse Left 5,6", "Passive 7,8", "Motion 9,10" },
            recorder.Log.FindAll(l => !l.StartsWith("Draw") && !l.StartsWith("Update")).ToArray());

          form.ClientSize = new System.Drawing.Size(300, 200);
          Pump(100);
          Assert.Contains("Reshape 300x200", recorder.Log);
          Assert.Equal(300, app.GetWindow().Width);
          Assert.Equal(200, app.GetWindow().Height);
        }
      });
    }

    [Fact]
    public void TextDrawingChangesPixelsOfTheFrame()
    {
      OnUiThread(() =>
      {
        using (Form form = Start(new TestApp(), 1))
        {
          // A frame with nothing drawn has no lit pixels, which is the baseline for the counts
          // below.
          Assert.Equal(0, LitPixelsAfter(() => { }));
          Assert.True(LitPixelsAfter(() => Util.DrawBitmapString("Hello", 10, 10)) > 0);
          Assert.True(LitPixelsAfter(() => Util.DrawBitmapString("Hello", 10, 10, Tao.FreeGlut.Glut.GLUT_BITMAP_HELVETICA_10)) > 0);
          int oneLine = LitPixelsAfter(() => Util.DrawBitmapString("Hi", 10, 30));
          int twoLines = LitPixelsAfter(() => Util.DrawBitmapStringVector(new System.Collections.Generic.List<string> { "Hi", "Hi" }, 10, 30, -15));
          Assert.Equal(2 * oneLine, twoLines);
        }
      });
    }

    [Fact]
    public void WorldAndScreenCoordinatesRoundTripThroughTheLiveMatrices()
    {
      OnUiThread(() =>
      {
        using (Form form = Start(new TestApp(), 1))
        {
          Gl.glViewport(0, 0, 200, 100);
          Gl.glMatrixMode(Gl.GL_PROJECTION);
          Gl.glLoadIdentity();
          Glu.gluPerspective(60, 2, 1, 100);
          Gl.glMatrixMode(Gl.GL_MODELVIEW);
          Gl.glLoadIdentity();
          Gl.glTranslated(0, 0, -10);

          double sx, sy, sz, wx, wy, wz;
          Util.WorldToScreenCoordinates(0, 0, 0, out sx, out sy, out sz);
          // The origin lies on the view axis, so it lands at the viewport centre: 200/2 = 100 and
          // 100/2 = 50.
          Assert.Equal(100, sx, 6);
          Assert.Equal(50, sy, 6);

          Util.WorldToScreenCoordinates(1, 2, 3, out sx, out sy, out sz);
          // Passing back the depth from the forward projection lets the inverse recover (1,2,3).
          Util.ScreenToWorldCoordinates(sx, sy, sz, out wx, out wy, out wz);
          Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { Math.Round(wx, 6), Math.Round(wy, 6), Math.Round(wz, 6) });
        }
      });
    }

    static void Raise(Control control, string method, EventArgs e)
    {
      typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    /// <summary>Clears the back buffer to black, runs draw in white and counts the lit pixels.</summary>
    static int LitPixelsAfter(Action draw)
    {
      // A fixed 200 × 100 viewport with a pixel-for-pixel projection keeps counts independent of
      // the form size.
      Gl.glViewport(0, 0, 200, 100);
      Gl.glMatrixMode(Gl.GL_PROJECTION);
      Gl.glLoadIdentity();
      Glu.gluOrtho2D(0, 200, 0, 100);
      Gl.glMatrixMode(Gl.GL_MODELVIEW);
      Gl.glLoadIdentity();
      // With depth testing and blending off, text is neither hidden nor faded.
      Gl.glDisable(Gl.GL_DEPTH_TEST);
      Gl.glDisable(Gl.GL_BLEND);
      Gl.glClearColor(0, 0, 0, 0);
      Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);
      Gl.glColor3d(1, 1, 1);
      draw();
      Gl.glFinish();
      byte[] pixels = new byte[200 * 100];
      // Reads from the back buffer, because the drawing went there and no swap has happened.
      Gl.glReadBuffer(Gl.GL_BACK);
      Gl.glReadPixels(0, 0, 200, 100, Gl.GL_RED, Gl.GL_UNSIGNED_BYTE, pixels);
      int lit = 0;
      // White text reads 255 and black reads 0 in the red channel, so a threshold of 127 separates
      // them.
      foreach (byte b in pixels) if (b > 127) lit++;
      return lit;
    }
  }
}
