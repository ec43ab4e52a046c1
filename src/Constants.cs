/*
 * Marker types serve as type arguments such as Vectord<Dimension3D>, and the constants convert
 * angles; for example, 90 * DEGREES_TO_RADIANS gives PI / 2.
 */
using System;

namespace cg
{
  public interface IDimension { }
  public class _2D : IDimension { }
  public class _3D : IDimension { }
  public class Dimension2D : _2D
  {
    public Dimension2D() { }
  }
  public class Dimension3D : _3D
  {
    public Dimension3D() { }
  }
  public class Constants
  {
    public const double DEGREES_TO_RADIANS = Math.PI / 180.0;
    public const double RADIANS_TO_DEGREES = 180.0 / Math.PI;
    public const double PI = Math.PI;
  }
}
