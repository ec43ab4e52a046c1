/*
 * Checks the double, float and integer vector types, both quaternion types and several Util
 * helpers against hand-worked values. The vector tests cover component-wise operators, comparison
 * with a scalar, text round trips and geometry; the integer test also fixes where truncation
 * happens. The quaternion tests build a 90 degree turn about z and check its angle and axis, its
 * GL matrix, composition, inversion, slerp and parsing. Near uses a 1e-9 tolerance so sine and
 * cosine rounding does not fail exact-looking rotations.
 */
using System;
using Xunit;

namespace cg.Tests
{
  public class MathTests
  {
    static void Near(Vectord<_3D> expected, Vectord<_3D> actual)
    {
      Assert.True(Vectord<_3D>.isEqual(expected, actual, 1e-9), expected + " != " + actual);
    }

    [Fact]
    public void VectordArithmeticTextAndGeometry()
    {
      Vectord<_3D> a = new Vectord<_3D>(1, 2, 3), b = new Vectord<_3D>(4, 5, 6);
      Assert.True(a + b == new Vectord<_3D>(5, 7, 9));
      // A one-argument vector repeats its value: 4−1, 5−2 and 6−3 are each 3.
      Assert.True(b - a == new Vectord<_3D>(3.0));
      // Multiplication is component-wise: (1·4, 2·5, 3·6).
      Assert.True(a * b == new Vectord<_3D>(4, 10, 18));
      Assert.True(2 * a == a * 2 && a * 2 == new Vectord<_3D>(2, 4, 6));
      Assert.True(b / a == new Vectord<_3D>(4, 2.5, 2) && a / 2 == new Vectord<_3D>(0.5, 1, 1.5));
      Assert.True(-a != a && -a == new Vectord<_3D>(-1, -2, -3));
      // A vector equals a scalar only when every component does.
      Assert.True(new Vectord<_3D>(2.0) == 2.0 && a != 2.0);
      Assert.True(a.Equals(new Vectord<_3D>(a)) && !a.Equals(b));
      // A 1e-7 shift passes a 1e-6 tolerance. a and b differ by 3, so tolerance 1 fails.
      Assert.True(Vectord<_3D>.isEqual(a, a + new Vectord<_3D>(1e-7), 1e-6));
      Assert.False(Vectord<_3D>.isEqual(a, b, 1));

      Assert.Equal("(1;2;3)", a.ToString());
      Vectord<_3D> parsed;
      // Parsing starts at index 1, past the x, and returns 8, the index just after the closing
      // parenthesis.
      Assert.Equal(8, Vectord<_3D>.FromString("x(1;2;3)", 1, out parsed));
      Assert.True(parsed == a);
      // A non-numeric component makes FromString throw.
      Assert.Throws<Exception>(() => Vectord<_3D>.FromString("(1;x;3)", 0, out parsed));

      Vectord<_2D> v = new Vectord<_2D>(3, 4);
      Assert.Equal(25, Vectord<_2D>.squaredLength(v));
      Assert.Equal(5, Vectord<_2D>.length(v));
      Assert.True(Vectord<_2D>.normalize(v) == new Vectord<_2D>(0.6, 0.8));
      // Normalising the zero vector yields zero.
      Assert.True(Vectord<_2D>.normalize(new Vectord<_2D>(0.0)) == 0.0);
      Assert.Equal(32, Vectord<_3D>.dot(a, b));
      Assert.True(Vectord<_3D>.midpoint(a, b) == new Vectord<_3D>(2.5, 3.5, 4.5));
      // ((1+4+1)/3, (2+5+2)/3, (3+6+0)/3) = (2, 3, 3).
      Assert.True(Vectord<_3D>.centroid(a, b, new Vectord<_3D>(1, 2, 0)) == new Vectord<_3D>(2, 3, 3));
      // nx, ny and nz are the unit axes, and x × y = z.
      Assert.True(Vectord<_3D>.cross3D(a.nx, a.ny) == a.nz);
      Assert.True(new Vectord<Dimension3D>(1, 2, 3).is3D() && new Vectord<Dimension2D>(1, 2).is2D());
    }

    [Fact]
    public void VectordRotations()
    {
      Assert.True(Vectord<_2D>.isEqual(Vectord<_2D>.rotateDeg2D(new Vectord<_2D>(1, 0), 90), new Vectord<_2D>(0, 1), 1e-9));
      // (2,1) turned 180 degrees about (1,1): the offset (1,0) becomes (−1,0), which gives (0,1).
      Assert.True(Vectord<_2D>.isEqual(Vectord<_2D>.rotateAtDeg2D(new Vectord<_2D>(2, 1), 180, new Vectord<_2D>(1, 1)), new Vectord<_2D>(0, 1), 1e-9));
      Vectord<_3D> x = new Vectord<_3D>(1, 0, 0), y = new Vectord<_3D>(0, 1, 0), z = new Vectord<_3D>(0, 0, 1);
      Near(z, Vectord<_3D>.rotateXRad3D(y, Math.PI / 2));
      Near(z, Vectord<_3D>.rotateXDeg3D(y, 90));
      Near(x, Vectord<_3D>.rotateYDeg3D(z, 90));
      Near(y, Vectord<_3D>.rotateZDeg3D(x, 90));
      // The second argument is the rotation axis. A quarter turn about z takes x to y.
      Near(y, Vectord<_3D>.rotateDeg3D(x, z, 90));
      // (2,0,0) turned about the z axis through (1,0,0): the offset (1,0,0) becomes (0,1,0), which
      // gives (1,1,0).
      Near(new Vectord<_3D>(1, 1, 0), Vectord<_3D>.rotateAtDeg3D(new Vectord<_3D>(2, 0, 0), z, 90, x));
    }

    [Fact]
    public void VectorfArithmeticTextAndGeometry()
    {
      Vectorf<_3D> a = new Vectorf<_3D>(1, 2, 3), b = new Vectorf<_3D>(4, 5, 6);
      Assert.True(a + b == new Vectorf<_3D>(5, 7, 9) && b - a == 3f && a * b == new Vectorf<_3D>(4, 10, 18));
      Assert.True(a * 2.0 == new Vectorf<_3D>(2, 4, 6) && b / a == new Vectorf<_3D>(4, 2.5f, 2) && -a != a);
      // Tolerance 0 needs exact equality. (4,5,6) − 3 is exactly (1,2,3) in float.
      Assert.True(a.Equals(new Vectorf<_3D>(a)) && Vectorf<_3D>.isEqual(a, b - new Vectorf<_3D>(3), 0));
      Assert.Equal("(1;2;3)", a.ToString());
      Vectorf<_3D> parsed;
      // Starting at 0, the return value 7 is the length of "(1;2;3)".
      Assert.Equal(7, Vectorf<_3D>.FromString("(1;2;3)", 0, out parsed));
      Assert.True(parsed == a);

      Vectorf<_2D> v = new Vectorf<_2D>(3, 4);
      Assert.Equal(5f, Vectorf<_2D>.length(v));
      Assert.True(Vectorf<_2D>.isEqual(Vectorf<_2D>.normalize(v), new Vectorf<_2D>(0.6f, 0.8f), 1e-6f));
      Assert.Equal(32f, Vectorf<_3D>.dot(a, b));
      Assert.True(Vectorf<_3D>.midpoint(a, b) == new Vectorf<_3D>(2.5f, 3.5f, 4.5f));
      Assert.True(Vectorf<_3D>.cross3D(a.nx, a.ny) == a.nz);
      Assert.True(Vectorf<_2D>.isEqual(Vectorf<_2D>.rotateAtDeg2D(new Vectorf<_2D>(2, 1), 180, new Vectorf<_2D>(1, 1)), new Vectorf<_2D>(0, 1), 1e-6f));
      Vectorf<_3D> x = a.nx, y = a.ny, z = a.nz;
      Assert.True(Vectorf<_3D>.isEqual(Vectorf<_3D>.rotateXDeg3D(y, 90), z, 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(Vectorf<_3D>.rotateYDeg3D(z, 90), x, 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(Vectorf<_3D>.rotateZDeg3D(x, 90), y, 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(Vectorf<_3D>.rotateAtDeg3D(new Vectorf<_3D>(2, 0, 0), z, 90, x), new Vectorf<_3D>(1, 1, 0), 1e-6f));
    }

    [Fact]
    public void VectoriArithmeticTextAndGeometryTruncate()
    {
      Vectori<_3D> a = new Vectori<_3D>(1, 2, 3), b = new Vectori<_3D>(4, 5, 6);
      Assert.True(a + b == new Vectori<_3D>(5, 7, 9) && b - a == 3 && a * b == new Vectori<_3D>(4, 10, 18));
      // Products truncate: 2.7, 5.4 and 8.1 become 2, 5 and 8. (4,5,6)/2 gives 2.5 for the middle
      // component, which becomes 2.
      Assert.True(a * 2.7 == new Vectori<_3D>(2, 5, 8) && b / 2 == new Vectori<_3D>(2, 2, 3) && -a != a);
      // 0.5 · (4,5,6) = (2, 2.5, 3), which truncates to (2,2,3). Dividing by 0.5 doubles the
      // vector.
      Assert.True(0.5 * b == new Vectori<_3D>(2, 2, 3) && b / 0.5 == new Vectori<_3D>(8, 10, 12));
      // The components differ by 3, so tolerance 3 passes and 2 fails.
      Assert.True(a.Equals(new Vectori<_3D>(a)) && Vectori<_3D>.isEqual(a, b, 3) && !Vectori<_3D>.isEqual(a, b, 2));
      Assert.Equal("(1;2;3)", a.ToString());
      Vectori<_3D> parsed;
      Assert.Equal(7, Vectori<_3D>.FromString("(1;2;3)", 0, out parsed));
      Assert.True(parsed == a);

      // The length of (1,1) is √2 ≈ 1.414, truncated to 1.
      Assert.Equal(1, Vectori<_2D>.length(new Vectori<_2D>(1, 1)));
      Assert.True(Vectori<_2D>.normalize(new Vectori<_2D>(5, 0)) == new Vectori<_2D>(1, 0));
      Assert.Equal(32, Vectori<_3D>.dot(a, b));
      // (6/3, 8/3, 10/3) = (2, 2.67, 3.33), which truncates to (2,2,3).
      Assert.True(Vectori<_3D>.centroid(a, b, new Vectori<_3D>(1)) == new Vectori<_3D>(2, 2, 3));
      Assert.True(Vectori<_3D>.cross3D(a.nx, a.ny) == a.nz);
      // (20,10) turned about (10,10): the offset (10,0) becomes (−10,0), which gives (0,10).
      Assert.True(Vectori<_2D>.rotateAtDeg2D(new Vectori<_2D>(20, 10), 180, new Vectori<_2D>(10, 10)) == new Vectori<_2D>(0, 10));
      Assert.True(Vectori<_3D>.rotateDeg3D(new Vectori<_3D>(100, 0, 0), a.nz, 90) == new Vectori<_3D>(0, 100, 0));
      Assert.True(Vectori<_3D>.rotateXDeg3D(new Vectori<_3D>(0, 100, 0), 90) == new Vectori<_3D>(0, 0, 100));
    }

    [Fact]
    public void QuaterniondRotatesComposesAndInterpolates()
    {
      Vectord<Dimension3D> x = new Vectord<Dimension3D>(1, 0, 0), y = new Vectord<Dimension3D>(0, 1, 0), z = new Vectord<Dimension3D>(0, 0, 1);
      Quaterniond q = new Quaterniond();
      q.setRotationDeg(90, z);
      double angle;
      Vectord<Dimension3D> axis;
      q.getRotationDeg(out angle, out axis);
      Assert.Equal(90, angle, 9);
      Assert.True(Vectord<Dimension3D>.isEqual(z, axis, 1e-9));

      double[] m = new double[16];
      q.getGLMatrix(m);
      // The matrix is column-major. Column one (0,1,0) is the image of x and column two (−1,0,0)
      // is the image of y. Rounding to nine places removes the cos 90° residue.
      Assert.Equal(new double[] { 0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }, Array.ConvertAll(m, e => Math.Round(e, 9)));

      Assert.True(Vectord<Dimension3D>.isEqual(y, Quaterniond.apply(q, x), 1e-9));
      // Two quarter turns make a half turn, which sends x to −x.
      Assert.True(Vectord<Dimension3D>.isEqual(-x, Quaterniond.apply(q * q, x), 1e-9));
      // ~q turns the other way, sending x to −y.
      Assert.True(Vectord<Dimension3D>.isEqual(-y, Quaterniond.apply(~q, x), 1e-9));
      // Even scaled by 2, the inverse still reverses the turn.
      Assert.True(Vectord<Dimension3D>.isEqual(-y, Quaterniond.apply(Quaterniond.inverse(q * 2), x), 1e-9));
      // (0,0,0,2) normalises to the default quaternion.
      Assert.True(Quaterniond.normalize(new Quaterniond(0, 0, 0, 2)) == new Quaterniond());

      Quaterniond turn = new Quaterniond();
      // The turn takes the direction of x to the direction of (0,0,3). The second vector's length
      // of 3 does not matter.
      turn.setRotation(x, new Vectord<Dimension3D>(0, 0, 3));
      Assert.True(Vectord<Dimension3D>.isEqual(z, Quaterniond.apply(turn, x), 1e-9));

      Quaterniond.slerp(new Quaterniond(), q, 0.5).getRotationDeg(out angle, out axis);
      // Halfway between identity and 90 degrees is 45.
      Assert.Equal(45, angle, 9);

      Quaterniond p = new Quaterniond(1, 2, 3, 4), parsed;
      Assert.True(p == new Quaterniond(1, 2, 3, 4) && p != q && p.Equals(new Quaterniond(1, 2, 3, 4)));
      Assert.True(Quaterniond.isEqual(p, new Quaterniond(1, 2, 3, 4.0000001), 1e-6));
      Assert.Equal("((1;2;3) ~ 4)", p.ToString());
      // "((1;2;3) ~ 4)" has 13 characters, so parsing from 0 returns 13.
      Assert.Equal(13, Quaterniond.FromString(p.ToString(), 0, out parsed));
      Assert.True(parsed == p);
    }

    [Fact]
    public void QuaternionfRotatesComposesAndInterpolates()
    {
      Vectorf<_3D> x = new Vectorf<_3D>(1, 0, 0), y = new Vectorf<_3D>(0, 1, 0), z = new Vectorf<_3D>(0, 0, 1);
      Quaternionf q = new Quaternionf();
      q.setRotationDeg(90, z);
      float angle;
      Vectorf<_3D> axis;
      q.getRotationDeg(out angle, out axis);
      // Float precision supports only three decimals here.
      Assert.Equal(90f, angle, 3);
      Assert.True(Vectorf<_3D>.isEqual(z, axis, 1e-6f));

      float[] m = new float[16];
      q.getGLMatrix(m);
      Assert.Equal(new float[] { 0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }, Array.ConvertAll(m, e => (float)Math.Round(e, 5)));

      Assert.True(Vectorf<_3D>.isEqual(y, Quaternionf.apply(q, x), 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(-x, Quaternionf.apply(q * q, x), 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(-y, Quaternionf.apply(~q, x), 1e-6f));
      Assert.True(Vectorf<_3D>.isEqual(-y, Quaternionf.apply(Quaternionf.inverse(q * 2f), x), 1e-6f));
      Assert.True(Quaternionf.normalize(new Quaternionf(0, 0, 0, 2)) == new Quaternionf());

      Quaternionf turn = new Quaternionf();
      turn.setRotation(x, new Vectorf<_3D>(0, 0, 3));
      Assert.True(Vectorf<_3D>.isEqual(z, Quaternionf.apply(turn, x), 1e-6f));

      Quaternionf.slerp(new Quaternionf(), q, 0.5f).getRotationDeg(out angle, out axis);
      Assert.Equal(45f, angle, 3);

      Quaternionf p = new Quaternionf(1, 2, 3, 4), parsed;
      Assert.True(p == new Quaternionf(1, 2, 3, 4) && p != q && p.Equals(new Quaternionf(1, 2, 3, 4)));
      // A 1e-4 difference passes a 1e-3 tolerance.
      Assert.True(Quaternionf.isEqual(p, new Quaternionf(1, 2, 3, 4.0001f), 1e-3f));
      Assert.Equal(13, Quaternionf.FromString(p.ToString(), 0, out parsed));
      Assert.True(parsed == p);
    }

    [Fact]
    public void PointInPolygonBoxCollisionAndSystemTime()
    {
      Vectord<_2D>[] square = { new Vectord<_2D>(0, 0), new Vectord<_2D>(2, 0), new Vectord<_2D>(2, 2), new Vectord<_2D>(0, 2) };
      Assert.True(Util.IsPointInPolygon(new Vectord<_2D>(1, 1), square));
      Assert.False(Util.IsPointInPolygon(new Vectord<_2D>(3, 1), square));
      // An empty polygon contains no point.
      Assert.False(Util.IsPointInPolygon(new Vectord<_2D>(1, 1), new Vectord<_2D>[0]));

      Vectord<_2D> origin = new Vectord<_2D>(0, 0), two = new Vectord<_2D>(2, 2);
      Assert.True(Util.IsAABBoxCollision(origin, two, new Vectord<_2D>(1, 1), new Vectord<_2D>(3, 3)));
      // Boxes that only touch along x = 2 still count as colliding.
      Assert.True(Util.IsAABBoxCollision(origin, two, new Vectord<_2D>(2, 0), new Vectord<_2D>(5, 2)));
      Assert.False(Util.IsAABBoxCollision(origin, two, new Vectord<_2D>(3, 0), new Vectord<_2D>(4, 2)));
      // These boxes overlap on x but are separated on y, from 2 to 3.
      Assert.False(Util.IsAABBoxCollision(new Vectord<_2D>(0, 3), new Vectord<_2D>(2, 4), origin, two));

      long before = DateTime.Now.Ticks;
      // The test expects GetSystemTime to fall between two DateTime.Now.Ticks readings.
      long now = Util.GetSystemTime();
      Assert.InRange(now, before, DateTime.Now.Ticks);
    }
  }
}
