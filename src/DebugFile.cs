/*
 * Static helpers that write text to the System.Diagnostics Debug output. WriteException logs an
 * exception's message and stack trace, then each inner exception beneath it.
 */
using System.Diagnostics;
using System;

namespace cg
{
  public class DebugFile
  {
    public static void Write(string s)
    {
      Debug.Write(s);
    }
    public static void WriteLine(string s)
    {
      Debug.WriteLine(s);
    }
    public static void NewLine()
    {
      Debug.WriteLine( string.Empty );
    }
    public static void WriteException( Exception e)
    {
      WriteException(e, string.Empty);
    }
    private static void WriteException( Exception e, string indent)
    {
      Debug.Write(indent);
      Debug.WriteLine("(EXCEPTION) " + e.Message);
      Debug.Write(indent);
      Debug.WriteLine("StackTrace: " + e.StackTrace);
      // Recursion walks the inner-exception chain and adds two spaces of indent per level, so a
      // third nested exception is printed with four spaces.
      if (e.InnerException != null) WriteException(e.InnerException, indent + "  ");
      Debug.Flush();
    }
    public static void Flush()
    {
      Debug.Flush();
    }
  }
}
