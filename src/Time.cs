/*
 * Plain holder for last, current and elapsed times, filled in by callers.
 */
namespace cg
{
  public class Time
  {
    public long last;
    public long current;
    public long elapsed;
  }
}
