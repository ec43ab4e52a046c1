// Stand-in for Tao.Platform.Windows.SimpleOpenGlControl (Debian's libtaoframework-opengl3.0-cil),
// whose WGL, user32 and gdi32 calls do not exist on Linux. It holds only the members that
// CgLibControl and MySimpleOpenGlControl use, and creates a real GLX context on the control's X11
// window with Debian's Tao.Platform.X11, through the X display that Mono's WinForms opened.
using System;
using System.Reflection;
using System.Windows.Forms;
using Tao.Platform.X11;

namespace Tao.Platform.Windows
{
  public class SimpleOpenGlControl : UserControl
  {
    private IntPtr display;
    private IntPtr context;

    public byte AccumBits { get; set; }
    public byte ColorBits { get; set; }
    public byte DepthBits { get; set; }
    public byte StencilBits { get; set; }
    public bool AutoCheckErrors { get; set; }
    public bool AutoFinish { get; set; }
    public bool AutoMakeCurrent { get; set; }
    public bool AutoSwapBuffers { get; set; }

    public SimpleOpenGlControl()
    {
      // OpenGL paints every pixel, so WinForms must not erase the background first.
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.UserPaint, true);
    }

    /// <summary>Creates a double-buffered RGBA context for this control's window and makes it current.</summary>
    public void InitializeContexts()
    {
      Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
      BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
      display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
      int screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);
      int[] attributes = { Glx.GLX_RGBA, Glx.GLX_DOUBLEBUFFER, Glx.GLX_DEPTH_SIZE, DepthBits, 0 };
      IntPtr visual = Glx.glXChooseVisual(display, screen, attributes);
      if (visual == IntPtr.Zero)
        throw new InvalidOperationException("No GLX visual with RGBA, double buffering and depth " + DepthBits + ".");
      context = Glx.glXCreateContext(display, visual, IntPtr.Zero, true);
      MakeCurrent();
    }

    private void MakeCurrent()
    {
      Glx.glXMakeCurrent(display, Handle, context);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (AutoMakeCurrent) MakeCurrent();
      base.OnPaint(e);
      if (AutoSwapBuffers) Glx.glXSwapBuffers(display, Handle);
    }
  }
}
