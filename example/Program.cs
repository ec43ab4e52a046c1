/*
 * Runs a demo that spins a coloured tetrahedron in the 3D pass and writes keyboard, mouse and
 * window state in the overlay pass. Main builds the application from a properties file and sizes
 * and places a WinForms form from the application's window settings. It hands the form to Run with
 * the configured frame rate, then enters the WinForms message loop. Shutdown runs only after that
 * loop returns. CreateEntities adds the two entities, which take part through the listener
 * interfaces they implement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;

namespace cg.Example
{
  /// <summary>A tetrahedron drawn in the 3D pass and turned by the elapsed time.</summary>
  class Spinner : Entity, IDrawListener, IUpdateListener, IReshapeEventListener
  {
    /// <summary>
    /// Vertices of a regular tetrahedron centred on the origin. Each face is drawn from the three
    /// corners other than the one whose index matches the face.
    /// </summary>
    static readonly double[][] corners = { new double[] { 1, 1, 1 }, new double[] { -1, -1, 1 }, new double[] { -1, 1, -1 }, new double[] { 1, -1, -1 } };
    Quaterniond rotation = new Quaterniond();
    /// <summary>
    /// angle is a running total in degrees with no wrap. aspect stays 1 until the first OnReshape.
    /// </summary>
    double angle, aspect = 1;

    public Spinner() : base("spinner") { }

    public override void Init()
    {
      Window window = Application.GetApp().GetWindow();
      // Applies the starting window size once, so the viewport and aspect are set before any
      // resize arrives.
      OnReshape(window.Width, window.Height);
    }

    public void Update(long elapsed_millis)
    {
      // A 20 ms frame adds 0.09 × 20 = 1.8 degrees.
      angle += 0.09 * elapsed_millis; // 90 degrees a second
      // The rotation is rebuilt from the running total about the fixed axis (1,1,0), not composed
      // with the previous rotation.
      rotation.setRotationDeg(angle, new Vectord<Dimension3D>(1, 1, 0));
    }

    public void OnReshape(int width, int height)
    {
      Gl.glViewport(0, 0, width, height);
      // Math.Max keeps a zero-height window from dividing by zero. For example, 640 × 480 gives
      // 1.333.
      aspect = (double)width / Math.Max(height, 1);
    }

    public void Draw()
    {
      // The overlay pass of the previous frame left its own projection, so set ours each frame.
      Gl.glMatrixMode(Gl.GL_PROJECTION);
      Gl.glLoadIdentity();
      Glu.gluPerspective(45, aspect, 0.1, 100);
      Gl.glMatrixMode(Gl.GL_MODELVIEW);
      Gl.glLoadIdentity();
      // Places the model 6 units in front of the eye, inside the 0.1 to 100 depth range set above.
      Gl.glTranslated(0, 0, -6);
      double[] matrix = new double[16];
      // Multiplying after the translation applies the rotation to the vertices first, so the
      // tetrahedron turns about its own centre.
      rotation.getGLMatrix(matrix);
      Gl.glMultMatrixd(matrix);
      Gl.glBegin(Gl.GL_TRIANGLES);
      for (int face = 0; face < 4; face++)
      {
        // Faces 0 to 3 come out red, green, blue and yellow. The other channels are 0.2, so no
        // face is black.
        Gl.glColor3d(face == 0 || face == 3 ? 1 : 0.2, face == 1 || face == 3 ? 1 : 0.2, face == 2 ? 1 : 0.2);
        // Skipping the corner equal to face leaves three vertices, which make one triangle.
        for (int corner = 0; corner < 4; corner++)
          if (corner != face) Gl.glVertex3dv(corners[corner]);
      }
      Gl.glEnd();
    }
  }

  /// <summary>Writes the last key, the mouse and the window size in the overlay pass.</summary>
  class Status : Entity, IDrawOverlayListener, IKeyboardEventListener, IMouseEventListener
  {
    /// <summary>
    /// lastKey stays None until the first key press. mouse and button hold display text for the
    /// last position and the last click.
    /// </summary>
    Keys lastKey = Keys.None;
    string mouse = "-", button = "none";

    public Status() : base("status") { }
    public override void Init() { }

    public void OnKeyDown(KeyEventArgs eKey) { lastKey = eKey.KeyCode; }
    public void OnKeyUp(KeyEventArgs eKey) { }
    /// <summary>
    /// The integer is cast back to MouseButtons to get its name. button_state is not shown.
    /// </summary>
    public void OnMouse(int button, int button_state, int x, int y) { this.button = ((MouseButtons)button) + " at " + x + ", " + y; }
    public void OnMouseMotion(int x, int y) { mouse = x + ", " + y + " (dragging)"; }
    public void OnMousePassiveMotion(int x, int y) { mouse = x + ", " + y; }

    public void DrawOverlay()
    {
      Window window = Application.GetApp().GetWindow();
      List<string> lines = new List<string>();
      // The key buffer tells whether the last key is still down, which decides between held and
      // up.
      lines.Add("Key: " + lastKey + (KeyBuffer.Instance().IsKeyDown(lastKey) ? " (held)" : " (up)"));
      lines.Add("Mouse: " + mouse);
      lines.Add("Button: " + button);
      lines.Add("Window: " + window.Width + " x " + window.Height);
      Gl.glColor3d(1, 1, 1);
      // The first line sits 20 pixels below the top edge. Each following line moves 16 pixels
      // lower, because overlay y grows upward.
      Util.DrawBitmapStringVector(lines, 10, window.Height - 20, -16);
    }
  }

  class ExampleApp : Application
  {
    public ExampleApp(string propertiesFileName) : base(propertiesFileName) { }

    public override void CreateEntities()
    {
      AddEntity(new Spinner());
      AddEntity(new Status());
    }

    /// <summary>
    /// WinForms needs a single-threaded apartment on the thread that runs its message loop.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Resolves the properties file beside the executable, whatever the working directory is.
      ExampleApp app = new ExampleApp(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.properties"));
      Window window = app.GetWindow();
      Form form = new Form();
      form.Text = window.Caption;
      form.StartPosition = FormStartPosition.Manual;
      form.Location = new Point(window.X, window.Y);
      form.ClientSize = new Size(window.Width, window.Height);
      form.WindowState = window.WindowState;
      // Run receives the fps value from properties. System.Windows.Forms.Application.Run then
      // blocks until the form closes.
      app.Run(Properties.Instance().GetInt("fps"), form);
      System.Windows.Forms.Application.Run(form);
      app.Shutdown();
    }
  }
}
