/*
 * Makes the OpenGL control treat the arrow keys and Tab as input keys, so they reach its key
 * events instead of moving focus, and leaves every other key to the base decision.
 */
using System.Windows.Forms;
using Tao.Platform.Windows;

namespace cg
{
    public class MySimpleOpenGlControl: SimpleOpenGlControl
    {
        protected override bool IsInputKey (System.Windows.Forms.Keys keyData)
        {
            bool isInputKey = true;

            switch (keyData)
            {
                // The empty cases leave isInputKey as true.
                case System.Windows.Forms.Keys.Left:
                    break;

                case System.Windows.Forms.Keys.Right:
                    break;

                case System.Windows.Forms.Keys.Up:
                    break;

                case System.Windows.Forms.Keys.Down:
                    break;

                case System.Windows.Forms.Keys.Tab:
                    break;

                // keyData carries modifier bits, so Shift+Tab or Ctrl+Left matches no case and
                // takes the base answer.
                default:
                    isInputKey = base.IsInputKey (keyData);
                    break;
            }
            return isInputKey;
        }
    }
}
