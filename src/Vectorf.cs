/*
 * Implements a fixed-size float vector whose length, two or three, comes from the marker type D
 * rather than from each instance. A static constructor inspects D once per closed type, sets N and
 * builds the shared unit vectors; every loop in the class then runs over N components. Arithmetic
 * operators and the static helpers return new vectors, while set, set2D and set3D write in place.
 * Dimension checks are Debug.Assert calls, which are compiled out of release builds, so nothing
 * checks dimensions there.
 */
using System;
using System.Text;

namespace cg
{
	public class Vectorf<D> where D : class, IDimension, new()
	{
		/// <summary>
		/// An instance of D, kept only so its type can be tested against _2D and _3D.
		/// </summary>
		private static readonly D markerDim;
		/// <summary>
		/// Component count for this D: 2 for _2D, 3 for _3D.
		/// </summary>
		private static readonly int N;
		/// <summary>
		/// Unit vectors along each axis, shared by all vectors of this D; _nz is only assigned for
		/// 3D.
		/// </summary>
		private static readonly Vectorf<D> _nx;
		private static readonly Vectorf<D> _ny;
		private static readonly Vectorf<D> _nz;
		/// <summary>
		/// Component storage; its length is fixed by the default constructor, which every other
		/// constructor chains to.
		/// </summary>
		private float[] data;

		static Vectorf()
		{
			Vectorf<D>.markerDim = (D)Activator.CreateInstance(typeof(D));
			if (Vectorf<D>.markerDim is _2D)
			{
				// N must be set before the unit vectors are built, because their constructors
				// assert is2D or is3D, and both read N.
				Vectorf<D>.N = 2;
				Vectorf<D>._nx = new Vectorf<D>(1f, 0f);
				Vectorf<D>._ny = new Vectorf<D>(0f, 1f);
			}
			if (Vectorf<D>.markerDim is _3D)
			{
				Vectorf<D>.N = 3;
				Vectorf<D>._nx = new Vectorf<D>(1f, 0f, 0f);
				Vectorf<D>._ny = new Vectorf<D>(0f, 1f, 0f);
				Vectorf<D>._nz = new Vectorf<D>(0f, 0f, 1f);
			}
		}

		public Vectorf()
		{
			if (is2D())
				data = new float[2];
			else
				data = new float[3];
		}

		/// <summary>
		/// Fills every component with x, so Vectorf&lt;_3D&gt;(2f) gives (2;2;2).
		/// </summary>
		public Vectorf(float x) : this()
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				data[i] = x;
			}
		}

		/// <summary>
		/// Array Constructor
		/// </summary>
		public Vectorf(float[] v) : this()
		{
			// Only N elements are read: extra elements of a longer array are ignored, and a
			// shorter array throws IndexOutOfRangeException when the assert is compiled out.
			System.Diagnostics.Debug.Assert(v.Length == Vectorf<D>.N, "Vector constructor parameter v with invalid length [" + v.Length + "], should be [" + Vectorf<D>.N + "].");
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				data[i] = v[i];
			}
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		public Vectorf(Vectorf<D> v) : this()
		{
			// Copies the values into this vector's own array, so later changes to either vector
			// don't affect the other.
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				data[i] = v.data[i];
			}
		}

		public bool is2D()
		{
			return Vectorf<D>.N == 2;
		}

		public bool is3D()
		{
			return Vectorf<D>.N == 3;
		}

		public Vectorf<D> nx
		{
			// Returns the shared static instance, not a copy; calling set on it changes the axis
			// for every user of this D.
			get { return Vectorf<D>._nx; }
		}

		public Vectorf<D> ny
		{
			get { return Vectorf<D>._ny; }
		}

		public Vectorf<D> nz
		{
			get
			{
				// For a 2D D this returns null, because the static constructor never assigns _nz.
				System.Diagnostics.Debug.Assert(is3D(), "Invalid normal nz for a 2D vector!");
				return Vectorf<D>._nz;
			}
		}

		/// <summary>
		/// Read-only indexer; writes go through the set methods or through the array returned by
		/// get().
		/// </summary>
		public float this[int index]
		{
			get
			{
				System.Diagnostics.Debug.Assert((index >= 0 && index < Vectorf<D>.N), "Index out of bounds!");
				return data[index];
			}
		}

		public float[] get()
		{
			// Returns the backing array itself, so writing into it changes this vector.
			return data;
		}

		public static bool operator ==(Vectorf<D> k, float j)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				// True only if every component equals j exactly: (2;2;2) == 2f is true, but
				// (2;2;3) == 2f is false.
				if (k.data[i] != j) return false;
			}
			return true;
		}

		public static bool operator ==(float j, Vectorf<D> k)
		{
			return k == j;
		}


		public static bool operator ==(Vectorf<D> j, Vectorf<D> k)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				if (j.data[i] != k.data[i]) return false;
			}
			return true;
		}

		/// <summary>
		/// Logical opposite of the matching ==: true as soon as any component differs.
		/// </summary>
		public static bool operator !=(Vectorf<D> k, float j)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				if (k.data[i] != j) return true;
			}
			return false;
		}

		public static bool operator !=(float j, Vectorf<D> k)
		{
			return k != j;
		}


		public static bool operator !=(Vectorf<D> j, Vectorf<D> k)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				if (j.data[i] != k.data[i]) return true;
			}
			return false;
		}

		public static bool isEqual(Vectorf<D> v0, Vectorf<D> v1, float threshold)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				// Per-component tolerance; a difference exactly equal to threshold still counts as
				// equal. With threshold 0.01f, (1;2) and (1.005;2) are equal.
				if (Math.Abs(v0.data[i] - v1.data[i]) > threshold) return false;
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			// Anything that isn't a Vectorf of the same D, including null, compares unequal.
			if (!(obj is Vectorf<D>)) return false;
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				if (data[i] != ((Vectorf<D>)obj).data[i]) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Sums the components and truncates, so (1.5;2.7) gives 4. Equal vectors have equal
			// sums, which keeps the hash consistent with Equals.
			double d = 0.0;
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				d += data[i];
			}
			return (int)d;
		}

		public static Vectorf<D> operator -(Vectorf<D> k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = -k.data[i];
			}
			return p;
		}

		public static Vectorf<D> operator +(Vectorf<D> j, Vectorf<D> k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = j.data[i] + k.data[i];
			}
			return p;
		}

		public static Vectorf<D> operator -(Vectorf<D> j, Vectorf<D> k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = j.data[i] - k.data[i];
			}
			return p;
		}

		/// <summary>
		/// Component-wise product, not a dot product: (1;2;3) * (4;5;6) is (4;10;18).
		/// </summary>
		public static Vectorf<D> operator *(Vectorf<D> j, Vectorf<D> k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = j.data[i] * k.data[i];
			}

			return p;
		}

		public static Vectorf<D> operator *(Vectorf<D> j, float k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = j.data[i] * k;
			}

			return p;
		}

		public static Vectorf<D> operator *(float k, Vectorf<D> j)
		{
			return j * k;
		}

		public static Vectorf<D> operator *(Vectorf<D> j, double k)
		{
			// The double factor is narrowed to float before multiplying, so precision beyond float
			// is lost.
			return j * (float)k;
		}

		public static Vectorf<D> operator *(double k, Vectorf<D> j)
		{
			return j * (float)k;
		}

		public static Vectorf<D> operator /(Vectorf<D> j, Vectorf<D> k)
		{
			Vectorf<D> p = new Vectorf<D>();
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				// Component-wise quotient; under float rules a zero component in k yields infinity
				// or NaN rather than an exception.
				p.data[i] = j.data[i] / k.data[i];
			}

			return p;
		}

		public static Vectorf<D> operator /(Vectorf<D> j, float k)
		{
			Vectorf<D> p = new Vectorf<D>();

			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p.data[i] = j.data[i] / k;
			}

			return p;
		}

		public static Vectorf<D> operator /(Vectorf<D> j, double k)
		{
			return j / (float)k;
		}

		public override string ToString()
		{
			// Produces text such as (1;2.5), the form FromString reads back. Numbers are formatted
			// with the current culture.
			StringBuilder sb = new StringBuilder();
			sb.Append("(");
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				sb.Append(data[i]);
				if (i < Vectorf<D>.N - 1) sb.Append(";");
			}
			sb.Append(")");
			return sb.ToString();
		}

		public static int FromString(string inputString, int startPos, out Vectorf<D> outputVector)
		{
			// startPos must index the opening parenthesis: parsing starts one character later and
			// stops at the next ')'. For "(1;2;3)" at 0 the inner text is "1;2;3" and the method
			// returns 7, the index after ')'. Two parts go to the 2D constructor, and otherwise
			// the first three parts build a 3D vector. Any failure, including a missing ')', is
			// rethrown as a plain Exception.
			int endPos = -1;
			try
			{
				int posBegin, posEnd;
				posBegin = startPos + 1;
				posEnd = inputString.IndexOf(")", posBegin);
				int length = posEnd - posBegin;
				String stringVector = inputString.Substring(posBegin, length);

				String[] splitVector = stringVector.Split(';');
				float a, b, c;
				a = float.Parse(splitVector[0]);
				b = float.Parse(splitVector[1]);
				if (splitVector.Length == 2)
				{
					outputVector = new Vectorf<D>(a, b);
				}
				else
				{
					c = float.Parse(splitVector[2]);
					outputVector = new Vectorf<D>(a, b, c);
				}
				endPos = posEnd + 1;
			}
			catch (Exception)
			{
				throw new Exception("Error while parsing Vector!");
			}

			return endPos;
		}

		/// <summary>
		/// Calculates the squared length of the vector.
		/// </summary>
		public static float squaredLength(Vectorf<D> v)
		{
			// Stays in float throughout; use it to compare distances without the square root.
			float p = 0;
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p += v.data[i] * v.data[i];
			}
			return p;
		}

		/// <summary>
		/// Calculates the length of the vector.
		/// </summary>
		public static float length(Vectorf<D> v)
		{
			// Sums in double, although each product is still computed in float, then takes the
			// square root: (3;4) gives 5.
			double p = 0;
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				p += v.data[i] * v.data[i];
			}
			return (float)Math.Sqrt(p);
		}

		/// <summary>
		/// Returns the vector normalized to unit length.
		/// </summary>
		public static Vectorf<D> normalize(Vectorf<D> v)
		{
			Vectorf<D> vX = new Vectorf<D>();
			double length = Vectorf<D>.length(v);
			// A zero-length input returns the fresh zero vector instead of dividing by zero;
			// otherwise (3;4) becomes (0.6;0.8).
			if (length != 0)
			{
				vX = v / (float)length;
			}
			return vX;
		}

		/// <summary>
		/// Dot product between two vectors.
		/// </summary>
		public static float dot(Vectorf<D> v1, Vectorf<D> v2)
		{
			float dot = 0;
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				dot += v1.data[i] * v2.data[i];
			}
			return dot;
		}

		/// <summary>
		/// Returns the midpoint between V1 and V2.
		/// </summary>
		public static Vectorf<D> midpoint(Vectorf<D> v1, Vectorf<D> v2)
		{
			// The int divisor binds to the float overload of /, so (0;0) and (2;4) give (1;2).
			return (v1 + v2) / 2;
		}

		/// <summary>
		/// Returns the centroid between v1, v2 and v3.
		/// </summary>
		public static Vectorf<D> centroid(Vectorf<D> v1, Vectorf<D> v2, Vectorf<D> v3)
		{
			// For example, (0;0), (3;0) and (0;3) give (1;1).
			return (v1 + v2 + v3) / 3;
		}


		#region 2D Methods

		public Vectorf(float x, float y) : this()
		{
			System.Diagnostics.Debug.Assert(is2D(), "Invalid constructor for a 2D vector!");
			data[0] = x;
			data[1] = y;
		}

		public void set(float k)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				this.data[i] = k;
			}
		}

		public void set(Vectorf<D> v)
		{
			for (int i = 0; i < Vectorf<D>.N; i++)
			{
				this.data[i] = v.data[i];
			}
		}

		public void set2D(float x, float y)
		{
			System.Diagnostics.Debug.Assert(is2D(), "Invalid call to method 'set2D', vector is not 2D!");
			this.data[0] = x;
			this.data[1] = y;
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the Z-axis (2D).
		/// </summary>
		public static Vectorf<D> rotateRad2D(Vectorf<D> v0, double theta_rad)
		{
			System.Diagnostics.Debug.Assert(v0.is2D(), "Invalid call to method 'rotateRad2D', vector is not 2D!");
			// Standard 2D rotation: x' = x cos − y sin and y' = y cos + x sin. (1;0) rotated by
			// π/2 gives (0;1), up to float rounding of cos.
			double cos = Math.Cos(theta_rad);
			double sin = Math.Sin(theta_rad);

			float newX = (float)((v0.data[0] * cos) - (v0.data[1] * sin));
			float newY = (float)((v0.data[1] * cos) + (v0.data[0] * sin));

			return new Vectorf<D>(newX, newY);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the Z-axis(2D).
		/// </summary>
		public static Vectorf<D> rotateDeg2D(Vectorf<D> v0, double theta_deg)
		{
			System.Diagnostics.Debug.Assert(v0.is2D(), "Invalid call to method 'rotateDeg2D', vector is not 2D!");
			// Converts degrees to radians, so 180 becomes π.
			return Vectorf<D>.rotateRad2D(v0, Math.PI / 180.0 * theta_deg);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the Z-axis(2D) at a given point. 
		/// </summary>
		public static Vectorf<D> rotateAtRad2D(Vectorf<D> v0, double theta_rad, Vectorf<D> center)
		{
			System.Diagnostics.Debug.Assert(v0.is2D(), "Invalid call to method 'rotateAtRad2D', vector is not 2D!");
			// Translates so that center becomes the origin, rotates, then translates back. (2;1)
			// around (1;1) by 90 degrees goes to (1;0), then (0;1), then (1;2). v0 itself is left
			// unchanged.
			Vectorf<D> v = new Vectorf<D>();
			v.set(v0);
			v -= center;
			v = Vectorf<D>.rotateRad2D(v, theta_rad);
			v += center;
			return v;
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the Z-axis(2D) at a given point. 
		/// </summary>
		public static Vectorf<D> rotateAtDeg2D(Vectorf<D> v0, double theta_deg, Vectorf<D> center)
		{
			System.Diagnostics.Debug.Assert(v0.is2D(), "Invalid call to method 'rotateAtDeg2D', vector is not 2D!");
			return Vectorf<D>.rotateAtRad2D(v0, theta_deg * (Math.PI / 180.0), center);
		}

		#endregion


		#region 3D Methods

		public Vectorf(float x, float y, float z) : this()
		{
			System.Diagnostics.Debug.Assert(is3D(), "Invalid constructor for a 3D vector!");
			data[0] = x;
			data[1] = y;
			data[2] = z;
		}

		public void set3D(float x, float y, float z)
		{
			System.Diagnostics.Debug.Assert(is3D(), "Invalid call to method 'set3D', vector is not 3D!");
			this.data[0] = x;
			this.data[1] = y;
			this.data[2] = z;
		}

		/// <summary>
		/// Returns the cross product between two vectors.
		/// </summary>
		public static Vectorf<D> cross3D(Vectorf<D> v1, Vectorf<D> v2)
		{
			System.Diagnostics.Debug.Assert(v1.is3D(), "Invalid call to method 'cross3D', vector is not 3D!");
			// Right-handed cross product: (1;0;0) × (0;1;0) gives (0;0;1).
			return new Vectorf<D>(
					v1.data[1] * v2.data[2] - v1.data[2] * v2.data[1],
					v1.data[2] * v2.data[0] - v1.data[0] * v2.data[2],
					v1.data[0] * v2.data[1] - v1.data[1] * v2.data[0]);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the X-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateXRad3D(Vectorf<D> v0, double theta_rad)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateXRad3D', vector is not 3D!");
			// X is kept and the Y–Z plane turns: (0;1;0) rotated by π/2 goes to (0;0;1).
			double cos = Math.Cos(theta_rad);
			double sin = Math.Sin(theta_rad);

			float newX = v0.data[0];
			float newY = (float)(v0.data[1] * cos - v0.data[2] * sin);
			float newZ = (float)(v0.data[2] * cos + v0.data[1] * sin);

			return new Vectorf<D>(newX, newY, newZ);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the X-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateXDeg3D(Vectorf<D> v0, double theta_deg)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateXDeg3D', vector is not 3D!");
			return Vectorf<D>.rotateXRad3D(v0, Math.PI / 180.0 * theta_deg);
		}


		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the Y-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateYRad3D(Vectorf<D> v0, double theta_rad)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateYRad3D', vector is not 3D!");
			// Y is kept and the Z–X plane turns: (0;0;1) rotated by π/2 goes to (1;0;0).
			double cos = Math.Cos(theta_rad);
			double sin = Math.Sin(theta_rad);

			float newX = (float)(v0.data[0] * cos + v0.data[2] * sin);
			float newY = v0.data[1];
			float newZ = (float)(v0.data[2] * cos - v0.data[0] * sin);

			return new Vectorf<D>(newX, newY, newZ);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the Y-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateYDeg3D(Vectorf<D> v0, double theta_deg)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateYDeg3D', vector is not 3D!");
			return Vectorf<D>.rotateYRad3D(v0, Math.PI / 180.0 * theta_deg);
		}



		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the Z-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateZRad3D(Vectorf<D> v0, double theta_rad)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateZRad3D', vector is not 3D!");
			// Z is kept and x, y turn as in rotateRad2D: (1;0;0) rotated by π/2 goes to (0;1;0).
			double cos = Math.Cos(theta_rad);
			double sin = Math.Sin(theta_rad);

			float newX = (float)(v0.data[0] * cos - v0.data[1] * sin);
			float newY = (float)(v0.data[1] * cos + v0.data[0] * sin);
			float newZ = v0.data[2];

			return new Vectorf<D>(newX, newY, newZ);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the Z-axis(3D).
		/// </summary>
		public static Vectorf<D> rotateZDeg3D(Vectorf<D> v0, double theta_deg)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateZDeg3D', vector is not 3D!");
			return Vectorf<D>.rotateZRad3D(v0, Math.PI / 180.0 * theta_deg);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around a given axis(3D).
		/// </summary>
		public static Vectorf<D> rotateRad3D(Vectorf<D> v0, Vectorf<D> axis, double theta_rad)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateRad3D', vector is not 3D!");
			double cos = Math.Cos(theta_rad);
			double sin = Math.Sin(theta_rad);

			// Builds the axis-angle rotation matrix from the axis components. It is a pure
			// rotation only when axis has unit length, so pass a normalized axis.
			float x = axis.data[0];
			float y = axis.data[1];
			float z = axis.data[2];

			float xx = x * x;
			float yy = y * y;
			float zz = z * z;
			float xy = x * y;
			float xz = x * z;
			float yz = y * z;

			// Check with axis (0;0;1) and π/2: xx = yy = 0 and zz = 1, so newX = −y, newY = x and
			// newZ = z, matching rotateZRad3D.
			float newX = (float)((xx + (cos * (1 - xx))) * v0.data[0] + (xy * (1 - cos) - z * sin) * v0.data[1] + (xz * (1 - cos) + y * sin) * v0.data[2]);
			float newY = (float)((xy * (1 - cos) + z * sin) * v0.data[0] + (yy + (cos * (1 - yy))) * v0.data[1] + (yz * (1 - cos) - x * sin) * v0.data[2]);
			float newZ = (float)((xz * (1 - cos) - y * sin) * v0.data[0] + (yz * (1 - cos) + x * sin) * v0.data[1] + (zz + (cos * (1 - zz))) * v0.data[2]);

			return new Vectorf<D>(newX, newY, newZ);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the a given axis(3D).
		/// </summary>
		public static Vectorf<D> rotateDeg3D(Vectorf<D> v0, Vectorf<D> axis, double theta_deg)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateDeg3D', vector is not 3D!");
			return Vectorf<D>.rotateRad3D(v0, axis, Math.PI / 180.0 * theta_deg);
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_rad radians around the a given axis(3D) at a given point. 
		/// </summary>
		public static Vectorf<D> rotateAtRad3D(Vectorf<D> v0, Vectorf<D> axis, double theta_rad, Vectorf<D> center)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateAtRad3D', vector is not 3D!");
			// Same translate, rotate, translate steps as rotateAtRad2D, with the rotation axis
			// passing through center.
			Vectorf<D> v = new Vectorf<D>();
			v.set(v0);
			v -= center;
			v = Vectorf<D>.rotateRad3D(v, axis, theta_rad);
			v += center;
			return v;
		}

		/// <summary>
		/// Rotates this vector counterclockwise by theta_deg degrees around the a given axis(3D) at a given point. 
		/// </summary>
		public static Vectorf<D> rotateAtDeg3D(Vectorf<D> v0, Vectorf<D> axis, double theta_deg, Vectorf<D> center)
		{
			System.Diagnostics.Debug.Assert(v0.is3D(), "Invalid call to method 'rotateAtDeg3D', vector is not 3D!");
			return Vectorf<D>.rotateAtRad3D(v0, axis, Math.PI / 180.0 * theta_deg, center);
		}

		#endregion

	}
}
