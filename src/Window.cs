/*
 * Mutable record of a window's caption, position, size, display mode and state.
 */
using System.Windows.Forms;

namespace cg
{
  public class Window
  {
    public string Caption;
    public int X;
    public int Y;
    public int Width;
    public int Height;
    public int DisplayMode;
    public FormWindowState WindowState;
  }
}
