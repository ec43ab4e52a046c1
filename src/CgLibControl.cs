using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Tao.Platform;

namespace cg
{
  /// <summary>
  /// Embeddable control whose OpenGL surface fills the whole area. It forwards that surface's
  /// paint, key, mouse and resize events to the library singletons.
  /// </summary>
  public sealed class CgLibControl : UserControl
  {
    /// the container for the components
    private System.ComponentModel.IContainer components = null;

    // our main constructor.
    public CgLibControl()
    {
      // Designer generated code.
      InitializeComponent();
      // Creates the rendering context. It must come after InitializeComponent, which constructs
      // openGlControl.
      openGlControl.InitializeContexts();
    }

    /// /////////////////////////////////////////////
    /// ////      overridden WinForm methods. ///////
    /// /////////////////////////////////////////////
    // clean up resources being used.
    protected override void Dispose(bool disposing)
    {
      // releasing our managed resources. 
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      // we need to call the base class Dispose.
      base.Dispose(disposing);
    }
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.openGlControl = new MySimpleOpenGlControl();
        this.SuspendLayout();
        // 
        // openGlControl
        // 
        this.openGlControl.AccumBits = ((byte)(0));
        this.openGlControl.AutoCheckErrors = false;
        this.openGlControl.AutoFinish = false;
        this.openGlControl.AutoMakeCurrent = true;
        this.openGlControl.AutoSwapBuffers = true;
        this.openGlControl.BackColor = System.Drawing.Color.Black;
        this.openGlControl.ColorBits = ((byte)(32));
        this.openGlControl.DepthBits = ((byte)(16));
        this.openGlControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.openGlControl.Location = new System.Drawing.Point(0, 0);
        this.openGlControl.Name = "openGlControl";
        this.openGlControl.Size = new System.Drawing.Size(150, 150);
        this.openGlControl.StencilBits = ((byte)(0));
        this.openGlControl.TabIndex = 0;
        this.openGlControl.Paint += new System.Windows.Forms.PaintEventHandler(this.openGlControl_Paint);


        this.openGlControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.openGlControl_MouseMove);
        this.openGlControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.openGlControl_KeyUp);
        this.openGlControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.openGlControl_MouseDown);
        this.openGlControl.MouseHover += new System.EventHandler(this.openGlControl_MouseHover);
        this.openGlControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.openGlControl_KeyDown);

        // 
        // CgLibControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.openGlControl);
        this.Name = "CgLibControl";
        this.ResumeLayout(false);

    }
    private MySimpleOpenGlControl openGlControl;

    /// <summary>
    /// Each repaint drives one frame through the application singleton.
    /// </summary>
    private void openGlControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      // no rendering while the control is shown in the designer
      if (!DesignMode)
      {
        Application application = Application.GetApp();
        application.OnDisplay();
      }
    }

    /// <summary>
    /// Raises this control's own KeyDown first, so its subscribers see the event before library
    /// listeners.
    /// </summary>
    private void openGlControl_KeyDown(object sender, KeyEventArgs e)
    {
        // let the parent have the event first
        base.OnKeyDown(e);

        // pass the event to the rest
        KeyboardEventNotifier notifier = KeyboardEventNotifier.Instance();
        notifier.NotifyKeyDown(e);
    }

    private void openGlControl_KeyUp(object sender, KeyEventArgs e)
    {
        // let the parent have the event first
        base.OnKeyUp(e);

        // pass the event to the rest as well
        KeyboardEventNotifier notifier = KeyboardEventNotifier.Instance();
        notifier.NotifyKeyUp(e);
    }

    public void LeaveFocus()
    {
    }
    private void openGlControl_MouseDown(object sender, MouseEventArgs e)
    {
        // let the parent have the event first
        base.OnMouseDown(e);

        MouseEventNotifier notifier = MouseEventNotifier.Instance();
        // The Button flags are cast to int and the button state is always 0.
        notifier.NotifyMouse((int) e.Button, 0, e.X, e.Y);
    }
    private void openGlControl_MouseMove(object sender, MouseEventArgs e)
    {
        // let the parent have the event first
        base.OnMouseMove(e);

        // pass the event to the rest
        MouseEventNotifier notifier = MouseEventNotifier.Instance();
        // Movement with a button held is motion; with no button held it is passive motion.
        if (e.Button == MouseButtons.None) notifier.NotifyPassiveMotion(e.X, e.Y);
        else notifier.NotifyMotion(e.X, e.Y);
    }
    private void openGlControl_MouseHover(object sender, EventArgs e)
    {
        // let the parent have the event first
        base.OnMouseHover(e);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // The application records the new size first, for the overlay projection.
        Application.GetApp().OnReshape(this.Width, this.Height);

        // pass the event to the rest
        ReshapeEventNotifier notifier = ReshapeEventNotifier.Instance();
        // Reports this control's size, which the Fill-docked surface follows.
        notifier.Notify(this.Width, this.Height);
    }
  }
}
