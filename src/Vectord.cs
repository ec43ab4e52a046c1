/*
 * Stores a fixed-size 2D or 3D vector of doubles whose dimension comes from the marker type D. The
 * static constructor checks that marker once for each closed generic type and sets N, which drives
 * every component loop. Members meant only for 2D or 3D check the dimension with Debug.Assert,
 * which runs only in debug builds. Operators build new vectors, while the set methods and the
 * array returned by get() change a vector in place. ToString writes "(x;y)" or "(x;y;z)" and
 * FromString reads it back. The rotation helpers cover the plane, each of the three axes, an
 * arbitrary axis and rotation about a center point.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace cg
{
	public class Vectord<D> where D : class,IDimension,new()
	{
		private static readonly D markerDim;
		private static readonly int N; //dimensions
		private static readonly Vectord<D> _nx; //normal x
		private static readonly Vectord<D> _ny; //normal y
		private static readonly Vectord<D> _nz; //normal z
		/// <summary>
		/// Sized 2 or 3 by the instance constructor; the loops index it only up to N.
		/// </summary>
		private double[] data;

		static Vectord()
		{
			// One marker instance is created only to test its runtime type.
			markerDim = Activator.CreateInstance<D>();

			// N is set before the axis vectors are built because their constructors read N through
			// is2D and is3D. A D that is neither marker leaves N at 0 and all three axes null.
			if (markerDim is _2D)
			{
				N = 2;
				// For _2D, _nz stays null, and the nz getter asserts.
				_nx = new Vectord<D>(1, 0);
				_ny = new Vectord<D>(0, 1);
			}

			if (markerDim is _3D)
			{
				N = 3;
				_nx = new Vectord<D>(1, 0, 0);
				_ny = new Vectord<D>(0, 1, 0);
				_nz = new Vectord<D>(0, 0, 1);
			}
		}

		public Vectord()
		{
			// Elements start at zero; any dimension other than 2 gets a three-slot array.
			if (this.is2D())
				data = new double[2];
			else
				data = new double[3];
		}

		public Vectord(double x)
			: this()
		{
			for (int i = 0; i < N; i++)
			{
				data[i] = x;
			}
		}

		public Vectord(double[] v)
			: this()
		{
			// Once asserts are compiled out, a longer array is cut to N elements and a shorter one
			// throws IndexOutOfRangeException.
			Debug.Assert((v.Length == N), "Vector constructor parameter v with invalid length [" + v.Length + "], should be [" + N + "].");
			for (int i = 0; i < N; i++)
			{
				data[i] = v[i];
			}
		}

		public Vectord(Vectord<D> v)
			: this()
		{
			for (int i = 0; i < N; i++)
			{
				data[i] = v.data[i];
			}
		}

		public bool is2D()
		{
			return N == 2;
		}

		public bool is3D()
		{
			return N == 3;
		}

		/// <summary>
		/// Returns the shared static instance itself, so calling set on the result changes the axis
		/// that every other caller sees.
		/// </summary>
		public Vectord<D> nx
		{
			get
			{
				return _nx;
			}
		}

		public Vectord<D> ny
		{
			get
			{
				return _ny;
			}
		}

		public Vectord<D> nz
		{
			get
			{
				Debug.Assert(is3D(), "Invalid normal nz for a 2D vector!");
				return _nz;
			}
		}

		public double this[int index]
		{
			get
			{
				Debug.Assert((index >= 0 && index < Vectord<D>.N), "Index out of bounds!");
				// There is no setter; components change only through the set methods or the array
				// from get.
				return data[index];
			}
		}

		public double[] get()
		{
			// Returns the live backing array, not a copy, so writes into it change this vector.
			return data;
		}

		public static bool operator ==(Vectord<D> k, double j)
		{
			// True only when every component equals j exactly, so (0;0;0) == 0 is true; a null
			// vector operand throws.
			for (int i = 0; i < N; i++)
			{
				if (k.data[i] != j)
					return false;
			}

			return true;
		}

		public static bool operator ==(double j, Vectord<D> k)
		{
			return k == j;
		}

		public static bool operator ==(Vectord<D> j, Vectord<D> k)
		{
			for (int i = 0; i < N; i++)
			{
				if (j.data[i] != k.data[i])
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator !=(Vectord<D> k, double j)
		{
			for (int i = 0; i < N; i++)
			{
				// Returns true on the first component that differs from j, the exact negation of
				// ==.
				if (k.data[i] != j)
					return true;
			}

			return false;
		}

		public static bool operator !=(double j, Vectord<D> k)
		{
			return (k != j);
		}

		public static bool operator !=(Vectord<D> j, Vectord<D> k)
		{
			for (int i = 0; i < N; i++)
			{
				if (j.data[i] != k.data[i])
				{
					return true;
				}
			}

			return false;
		}

		public static bool isEqual(Vectord<D> v0, Vectord<D> v1, double threshold)
		{
			for (int i = 0; i < N; i++)
			{
				// The tolerance is inclusive: a difference exactly equal to threshold still counts
				// as equal.
				if (Math.Abs(v0.data[i] - v1.data[i]) > threshold)
					return false;
			}
			return true;
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Vectord<D>))
				return false;

			// Compares exactly as == does, so both give the same result.
			for (int i = 0; i < N; i++)
			{
				if (this.data[i] != ((Vectord<D>)obj).data[i])
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			double hashcode = 0;
			for (int i = 0; i < N; i++)
			{
				// Sums the components and truncates toward zero: (1.5;2.7) hashes to 4, and (1;2)
				// and (2;1) share a hash.
				hashcode += this.data[i];
			}
			return (int)hashcode;
		}

		public static Vectord<D> operator -(Vectord<D> k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = -k.data[i];
			}
			return vector;
		}

		public static Vectord<D> operator +(Vectord<D> j, Vectord<D> k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = j.data[i] + k.data[i];
			}
			return vector;
		}

		public static Vectord<D> operator -(Vectord<D> j, Vectord<D> k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = j.data[i] - k.data[i];
			}
			return vector;
		}
		/// <summary>
		/// Component-wise product, not the dot product, which is the separate dot method.
		/// </summary>
		public static Vectord<D> operator *(Vectord<D> j, Vectord<D> k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = j.data[i] * k.data[i];
			}
			return vector;
		}

		public static Vectord<D> operator *(Vectord<D> j, double k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = j.data[i] * k;
			}
			return vector;
		}

		public static Vectord<D> operator *(double k, Vectord<D> j)
		{
			return j * k;
		}

		public static Vectord<D> operator /(Vectord<D> j, Vectord<D> k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				// Component-wise; a zero component in k gives infinity or NaN in that slot instead
				// of an exception.
				vector.data[i] = j.data[i] / k.data[i];
			}
			return vector;
		}

		public static Vectord<D> operator /(Vectord<D> j, double k)
		{
			Vectord<D> vector = new Vectord<D>();
			for (int i = 0; i < N; i++)
			{
				vector.data[i] = j.data[i] / k;
			}
			return vector;
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("(");
			for (int i = 0; i < N; i++)
			{
				// StringBuilder.Append(double) formats with the current culture, which
				// double.Parse in FromString also uses.
				sb.Append(data[i]);
				if (i < N - 1) sb.Append(";");
			}
			sb.Append(")");
			return sb.ToString();
		}

		public static int FromString(string inputString, int startPos, out Vectord<D> outputVector)
		{
			int endPos = -1;
			try
			{
				int from = startPos + 1;
				// startPos must be the index of the opening '(', and the text up to the next ')'
				// is split on ';'. For "(1;2;3)" read from 0 the parts are 1, 2 and 3, and 7 is
				// returned, the index just past ')'.
				int to = inputString.IndexOf(")", from);
				int matchingLength = to - from;
				string v = inputString.Substring(from, matchingLength);

				string[] strVec = v.Split(';');
				double x = double.Parse(strVec[0]);
				double y = double.Parse(strVec[1]);

				// The part count picks the constructor, so it must match D: two parts read into a
				// 3D vector trip the 2D constructor's assert. Parts beyond the third are ignored.
				if (strVec.Length == 2)
				{
					outputVector = new Vectord<D>(x, y);
				}
				else
				{
					double z = double.Parse(strVec[2]);
					outputVector = new Vectord<D>(x, y, z);
				}

				endPos = to + 1;
			}
			catch (Exception)
			{
				// Every failure, such as a missing ')' or a bad number, is rethrown as this
				// generic exception without the original.
				throw (new Exception("Error while parsing Vector!"));
			}
			return endPos;
		}

		//length functions
		public static double squaredLength(Vectord<D> v)
		{
			double squareLength = 0;
			for (int i = 0; i < N; i++)
			{
				squareLength += v.data[i] * v.data[i];
			}
			return squareLength;
		}

		public static double length(Vectord<D> v)
		{
			double squareLength = 0;
			for (int i = 0; i < N; i++)
			{
				squareLength += v.data[i] * v.data[i];
			}
			return Math.Sqrt(squareLength);
		}

		public static Vectord<D> normalize(Vectord<D> v)
		{
			Vectord<D> norm = new Vectord<D>();
			// (3;4) has length 5 and normalizes to (0.6;0.8).
			double length = Vectord<D>.length(v);
			// A zero-length vector returns the fresh zero vector rather than dividing by zero.
			if (length != 0)
			{
				norm = v / length;
			}
			return norm;
		}
		public static double dot(Vectord<D> v1, Vectord<D> v2)
		{
			double dot = 0;
			for (int i = 0; i < N; i++)
			{
				dot += v1.data[i] * v2.data[i];
			}
			return dot;
		}

		public static Vectord<D> midpoint(Vectord<D> v1, Vectord<D> v2)
		{
			// Adds, then halves each component through the scalar division operator.
			return (v1 + v2) / 2;
		}

		public static Vectord<D> centroid(Vectord<D> v1, Vectord<D> v2, Vectord<D> v3)
		{
			return (v1 + v2 + v3) / 3;
		}

		//2D methods

		public Vectord(double x, double y)
			: this()
		{
			// Without asserts, calling this on a 3D vector leaves z at zero.
			Debug.Assert(is2D(), "Invalid constructor for a 2D vector!");
			data[0] = x;
			data[1] = y;
		}

		public void set(double k)
		{
			for (int i = 0; i < N; i++)
			{
				data[i] = k;
			}
		}

		public void set(Vectord<D> v)
		{
			for (int i = 0; i < N; i++)
			{
				data[i] = v.data[i];
			}
		}

		public void set2D(double x, double y)
		{
			Debug.Assert(is2D(), "Invalid call to method 'set2D', vector is not 2D!");

			data[0] = x;
			data[1] = y;
		}

		public static Vectord<D> rotateRad2D(Vectord<D> v0, double theta_rad)
		{
			Debug.Assert(v0.is2D(), "Invalid call to method 'rotateRad2D', vector is not 2D!");

			double c = Math.Cos(theta_rad);
			double s = Math.Sin(theta_rad);
			// Positive angles turn counterclockwise: (1;0) by π/2 gives (0;1).
			double x = v0.data[0] * c - v0.data[1] * s;
			double y = v0.data[1] * c + v0.data[0] * s;

			return new Vectord<D>(x, y);
		}

		public static Vectord<D> rotateDeg2D(Vectord<D> v0, double theta_deg)
		{
			Debug.Assert(v0.is2D(), "Invalid call to method 'rotateDeg2D', vector is not 2D!");
			return Vectord<D>.rotateRad2D(v0, Constants.DEGREES_TO_RADIANS * theta_deg);
		}

		public static Vectord<D> rotateAtRad2D(Vectord<D> v0, double theta_rad, Vectord<D> center)
		{
			Debug.Assert(v0.is2D(), "Invalid call to method 'rotateAtRad2D', vector is not 2D!");
			// Shifts to the center, rotates about the origin, then shifts back: (2;1) about (1;1)
			// by π/2 becomes the offset (1;0), then (0;1), then (1;2).
			Vectord<D> v = new Vectord<D>();
			v.set(v0);
			v -= center;
			v = rotateRad2D(v, theta_rad);
			v += center;
			return v;
		}

		public static Vectord<D> rotateAtDeg2D(Vectord<D> v0, double theta_deg, Vectord<D> center)
		{
			Debug.Assert(v0.is2D(), "Invalid call to method 'rotateAtDeg2D', vector is not 2D!");
			return rotateAtRad2D(v0, theta_deg * Constants.DEGREES_TO_RADIANS, center);
		}

		//3D methods

		public Vectord(double x, double y, double z)
			: this()
		{
			Debug.Assert(is3D(), "Invalid constructor for a 3D vector!");
			data[0] = x;
			data[1] = y;
			data[2] = z;
		}

		public void set3D(double x, double y, double z)
		{
			Debug.Assert(is3D(), "Invalid call to method 'set3D', vector is not 3D!");

			data[0] = x;
			data[1] = y;
			data[2] = z;
		}

		public static Vectord<D> cross3D(Vectord<D> v1, Vectord<D> v2)
		{
			Debug.Assert(v1.is3D(), "Invalid call to method 'cross3D', vector is not 3D!");

			// Only v1's dimension is asserted, but v2 is read at index 2 as well.
			return new Vectord<D>(
				v1.data[1] * v2.data[2] - v1.data[2] * v2.data[1],
				v1.data[2] * v2.data[0] - v1.data[0] * v2.data[2],
				v1.data[0] * v2.data[1] - v1.data[1] * v2.data[0]);
		}

		public static Vectord<D> rotateXRad3D(Vectord<D> v0, double theta_rad)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateXRad3D', vector is not 3D!");

			double c = Math.Cos(theta_rad);
			double s = Math.Sin(theta_rad);
			double x = v0.data[0];
			// X stays fixed while y and z turn as in the 2D rotation, so (0;1;0) by π/2 becomes
			// (0;0;1).
			double y = v0.data[1] * c - v0.data[2] * s;
			double z = v0.data[2] * c + v0.data[1] * s;

			return new Vectord<D>(x, y, z);
		}

		public static Vectord<D> rotateXDeg3D(Vectord<D> v0, double theta_deg)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateXDeg3D', vector is not 3D!");
			return rotateXRad3D(v0, Constants.DEGREES_TO_RADIANS * theta_deg);
		}

		public static Vectord<D> rotateYRad3D(Vectord<D> v0, double theta_rad)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateYRad3D', vector is not 3D!");

			double c = Math.Cos(theta_rad);
			double s = Math.Sin(theta_rad);
			// Y stays fixed; (0;0;1) by π/2 becomes (1;0;0).
			double x = v0.data[0] * c + v0.data[2] * s;
			double y = v0.data[1];
			double z = v0.data[2] * c - v0.data[0] * s;

			return new Vectord<D>(x, y, z);
		}

		public static Vectord<D> rotateYDeg3D(Vectord<D> v0, double theta_deg)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateYDeg3D', vector is not 3D!");
			return rotateYRad3D(v0, Constants.DEGREES_TO_RADIANS * theta_deg);
		}

		public static Vectord<D> rotateZRad3D(Vectord<D> v0, double theta_rad)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateZRad3D', vector is not 3D!");

			double c = Math.Cos(theta_rad);
			double s = Math.Sin(theta_rad);
			// Z stays fixed, and x and y turn exactly as in rotateRad2D.
			double x = v0.data[0] * c - v0.data[1] * s;
			double y = v0.data[1] * c + v0.data[0] * s;
			double z = v0.data[2];

			return new Vectord<D>(x, y, z);
		}

		public static Vectord<D> rotateZDeg3D(Vectord<D> v0, double theta_deg)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateZDeg3D', vector is not 3D!");
			return rotateZRad3D(v0, Constants.DEGREES_TO_RADIANS * theta_deg);
		}

		public static Vectord<D> rotateRad3D(Vectord<D> v0, Vectord<D> axis, double theta_rad)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateRad3D', vector is not 3D!");

			double c = Math.Cos(theta_rad);
			double s = Math.Sin(theta_rad);

			// The axis is used as given and not normalized, so the result is a pure rotation only
			// for a unit axis.
			double ax = axis.data[0];
			double ay = axis.data[1];
			double az = axis.data[2];

			//coefficients

			double xy = ax * ay;
			double xz = ax * az;
			double xx = ax * ax;
			double yy = ay * ay;
			double zz = az * az;
			double yz = ay * az;

			//results of matrix multiply 
			double x = (xx + c * (1 - xx)) * v0.data[0]
					  + (xy * (1 - c) - az * s) * v0.data[1]
					  + (xz * (1 - c) + ay * s) * v0.data[2];
			double y = (xy * (1 - c) + az * s) * v0.data[0]
					  + (yy + c * (1 - yy)) * v0.data[1]
					  + (yz * (1 - c) - ax * s) * v0.data[2];
			double z = (xz * (1 - c) - ay * s) * v0.data[0]
					  + (yz * (1 - c) + ax * s) * v0.data[1]
					  + (zz + c * (1 - zz)) * v0.data[2];

			// For v0 (1;0;0), axis (0;0;1) and π/2, c is 0 and s is 1, so x is 0, y gets az*s = 1
			// and z is 0, giving (0;1;0).
			return new Vectord<D>(x, y, z);
		}

		public static Vectord<D> rotateDeg3D(Vectord<D> v0, Vectord<D> axis, double theta_deg)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateDeg3D', vector is not 3D!");
			return rotateRad3D(v0, axis, Constants.DEGREES_TO_RADIANS * theta_deg);
		}

		public static Vectord<D> rotateAtRad3D(Vectord<D> v0, Vectord<D> axis, double theta_rad, Vectord<D> center)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateAtRad3D', vector is not 3D!");
			// Uses the same shift, rotate and shift back as rotateAtRad2D, so the rotation axis
			// passes through center.
			Vectord<D> v = new Vectord<D>();
			v.set(v0);
			v -= center;
			v = rotateRad3D(v, axis, theta_rad);
			v += center;
			return v;
		}

		public static Vectord<D> rotateAtDeg3D(Vectord<D> v0, Vectord<D> axis, double theta_deg, Vectord<D> center)
		{
			Debug.Assert(v0.is3D(), "Invalid call to method 'rotateAtDeg3D', vector is not 3D!");
			return rotateAtRad3D(v0, axis, Constants.DEGREES_TO_RADIANS * theta_deg, center);
		}
	}
}
