// Stand-in for Tao.FreeGlut.Glut (Debian's libtaoframework-freeglut2.4-cil), which passes the
// Windows font ids (GLUT_BITMAP_HELVETICA_10 = 6) that Linux freeglut rejects. It holds only what
// the library calls and hands the work on to Debian's native freeglut (libglut3.12); each font
// field holds the address of the Linux freeglut font symbol.
using System;
using System.Runtime.InteropServices;

namespace Tao.FreeGlut
{
  public static class Glut
  {
    private const string FREEGLUT = "libglut.so.3.12";

    public static readonly IntPtr GLUT_BITMAP_HELVETICA_10 = Font("glutBitmapHelvetica10");

    [DllImport("libdl.so.2")]
    private static extern IntPtr dlopen(string fileName, int flags);

    [DllImport("libdl.so.2")]
    private static extern IntPtr dlsym(IntPtr handle, string symbol);

    [DllImport(FREEGLUT, EntryPoint = "glutInit")]
    private static extern void glutInit(ref int argc, string[] argv);

    [DllImport(FREEGLUT)]
    public static extern void glutBitmapCharacter(IntPtr font, int character);

    /// <summary>Initialises freeglut with the program name as its only argument.</summary>
    public static void glutInit()
    {
      int argc = 1;
      glutInit(ref argc, new string[] { AppDomain.CurrentDomain.FriendlyName });
    }

    private static IntPtr Font(string symbol)
    {
      const int RTLD_NOW = 2;
      return dlsym(dlopen(FREEGLUT, RTLD_NOW), symbol);
    }
  }
}
