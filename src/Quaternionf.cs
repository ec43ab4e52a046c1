/*
 * Holds a quaternion as a three-component vector part and a float real part, with builders for
 * axis-angle and from-to rotations, readers back to axis-angle, a 4x4 matrix export, arithmetic
 * operators and a text round trip. The rotation readers and getGLMatrix interpret the stored
 * values as a rotation. apply and inverse are built from the Hamilton product, conjugate and
 * squared norm defined below. FromString reads the same "(vector ~ w)" layout that ToString
 * writes.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace cg
{
	public class Quaternionf
	{
		private Vectorf<_3D> v;
		private float w;

		/// <summary>
		/// The default is the identity rotation: zero vector part and real part 1.
		/// </summary>
		public Quaternionf()
		{
			v = new Vectorf<_3D>(0);
			w = 1;
		}

		public Quaternionf(Vectorf<_3D> qv, float qw)
		{
			v = new Vectorf<_3D>(qv);
			w = qw;
		}

		public Quaternionf(float qx, float qy, float qz, float qw)
		{
			v = new Vectorf<_3D>(qx, qy, qz);
			w = qw;
		}     

		public void set(Vectorf<_3D> qv, float qw)
		{
			v.set(qv);
			w = qw;
		}

		public void set(float qx, float qy, float qz, float qw)
		{
			v.set3D(qx, qy, qz);
			w = qw;
		}

		public void get(out Vectorf<_3D> qv, out float qw)
		{
			qv = new Vectorf<_3D>(v);
			qw = w;
		}

		public Vectorf<_3D> getVectorComponent()
		{
			return new Vectorf<_3D>(v);
		}

		public void getVectorComponent(out Vectorf<_3D> qv)
		{
			qv = new Vectorf<_3D>(v);
		}

		public float getRealComponent()
		{
			return w;
		}

		public void get(out float qx, out float qy, out float qz, out float qw)
		{
			qx = v[0];
			qy = v[1];
			qz = v[2];
			qw = w;
		}

		public void setRotationRad(float angle, Vectorf<_3D> axis)
		{
			// Stores half the angle: for 90 degrees about (0,0,5) the axis normalizes to (0,0,1)
			// and the half angle is about 0.785, giving v about (0,0,0.707) and w about 0.707.
			angle /= 2;
			v = Vectorf<_3D>.normalize(axis); 
			v *= (float)Math.Sin(angle);
			w = (float)Math.Cos(angle);
		}

		public void setRotationDeg(float angle, Vectorf<_3D> axis)
		{
			setRotationRad((float)Constants.DEGREES_TO_RADIANS * angle, axis);
		}

		public void getRotationRad(out float angle, out Vectorf<_3D> axis, float threshold)
		{
			// Clamping keeps Acos inside its domain and writes back into the field, so calling
			// this reader can change the stored w.
			if (w < -1)
			{
				w = -1;
			} 
			else if (w > 1)
			{
				w = 1;
			}

			// The angle lies in 0..2π; w of 0.707 gives about 1.571, a quarter turn.
			angle = (float)(2 * Math.Acos(w));
			if (angle < threshold)
			{
				axis = new Vectorf<_3D>(1, 0, 0);
			}
			else
			{
				// Since the axis is normalized at the end, this division only affects its sign;
				// above π the sine is negative and the negation below flips the axis back.
				axis = v / (float)Math.Sin(angle);
			}

			if (angle > Math.PI)
			{
				axis = -axis;
			}
			axis = Vectorf<_3D>.normalize(axis);
		}

		public void getRotationRad(out float angle, out Vectorf<_3D> axis)
		{
			float threshold = 0.001f;
			getRotationRad(out angle, out axis, threshold);
		}

		public void getRotationDeg(out float angle, out Vectorf<_3D> axis, float threshold)
		{
			getRotationRad(out angle, out axis, threshold);
			// Converts the radian result with 180/π, so the same clamp of w applies.
			angle = ((float)180 / (float)Math.PI) * angle;
		}

		public void getRotationDeg(out float angle, out Vectorf<_3D> axis)
		{
			float threshold = 0.001f;
			getRotationDeg(out angle, out axis, threshold);
		}

		public void getGLMatrix(float[] matrix)
		{
			// Checked only in debug builds; a shorter array throws once the writes reach its end.
			Debug.Assert((matrix.Length == 16), "The size of the matrix parameter is [" + matrix.Length + "], and shoud be 16.");

			float xx = v[0] * v[0];
			float xy = v[0] * v[1];
			float xz = v[0] * v[2];
			float xw = v[0] * w;

			float yy = v[1] * v[1];
			float yz = v[1] * v[2];
			float yw = v[1] * w;

			float zz = v[2] * v[2];
			float zw = v[2] * w;

			// Indices 0 to 3 hold the first column, so element 1 is row 1 of column 0: a
			// column-major layout with zero translation and 1 in the last slot. The 1 - 2(...)
			// diagonal terms form a rotation only for a unit quaternion.
			matrix[0] = 1 - 2 * (yy + zz);
			matrix[1] = 2 * (xy + zw);
			matrix[2] = 2 * (xz - yw);
			matrix[3] = 0;

			matrix[4] = 2 * (xy - zw);
			matrix[5] = 1 - 2 * (xx + zz);
			matrix[6] = 2 * (yz + xw);
			matrix[7] = 0;

			matrix[8] = 2 * (xz + yw);
			matrix[9] = 2 * (yz - xw);
			matrix[10] = 1 - 2 * (xx + yy);
			matrix[11] = 0;

			matrix[12] = 0;
			matrix[13] = 0;
			matrix[14] = 0;
			matrix[15] = 1;
		}

		public void setRotation(Vectorf<_3D> from, Vectorf<_3D> to)
		{
			float threshold = 0.001f;
			setRotation(from, to, threshold);
		}

		public void setRotation(Vectorf<_3D> from, Vectorf<_3D> to, float threshold)
		{
			Vectorf<_3D> f = Vectorf<_3D>.normalize(from);
			Vectorf<_3D> t = Vectorf<_3D>.normalize(to);

			v = Vectorf<_3D>.cross3D(f, t);
			double length = Vectorf<_3D>.length(v);
			// Nearly parallel or opposite vectors give a tiny cross product, so the x axis is used
			// instead; opposite vectors then give a half turn about x.
			if (length < threshold)
			{
				v = new Vectorf<_3D>(1, 0, 0);
			}
			else
			{
				v = Vectorf<_3D>.normalize(v);
			}

			// From (1,0,0) to (0,1,0): the cross product is (0,0,1), the dot is 0 and the half
			// angle is π/4, so w and the z component both come out about 0.707.
			double rad = Math.Acos(Vectorf<_3D>.dot(f, t)) / 2;
			w = (float)Math.Cos(rad);
			v *= (float)Math.Sin(rad);
		}

		//STATIC METHOD DEFINITIONS

		public static bool operator ==(Quaternionf q0, Quaternionf q1)
		{
			// Exact float comparison that dereferences both operands, so neither may be null;
			// isEqual is the tolerant form.
			return (q0.w == q1.w) && q0.v == q1.v;
		}

		public static bool operator !=(Quaternionf q0, Quaternionf q1)
		{
			return (q0.w != q1.w) || q0.v != q1.v;
		}

		public static bool isEqual(Quaternionf q0, Quaternionf q1, float threshold)
		{
			return (Math.Abs((q0.w - q1.w)) < threshold) && Vectorf<_3D>.isEqual(q0.v, q1.v, threshold);
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Quaternionf))
				return false;

			Quaternionf q = (Quaternionf)obj;
			if (v.Equals(q.v) && w == q.w)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Adds w to the vector hash in float and truncates toward zero.
			return (int)(v.GetHashCode() + w);
		}

		public static Quaternionf operator ~(Quaternionf q)
		{
			// Conjugate: negates only the vector part.
			return new Quaternionf(-q.v, q.w);
		}

		public static Quaternionf operator +(Quaternionf q0, Quaternionf q1)
		{
			return new Quaternionf(q0.v + q1.v, q0.w + q1.w);
		}

		public static Quaternionf operator *(Quaternionf q0, Quaternionf q1)
		{
			// Hamilton product; order matters, so q0 * q1 generally differs from q1 * q0.
			float qw = q0.w * q1.w - q0.v[0] * q1.v[0] - q0.v[1] * q1.v[1] - q0.v[2] * q1.v[2];
			float qx = q0.w * q1.v[0] + q0.v[0] * q1.w + q0.v[1] * q1.v[2] - q0.v[2] * q1.v[1];
			float qy = q0.w * q1.v[1] + q0.v[1] * q1.w + q0.v[2] * q1.v[0] - q0.v[0] * q1.v[2];
			float qz = q0.w * q1.v[2] + q0.v[2] * q1.w + q0.v[0] * q1.v[1] - q0.v[1] * q1.v[0];
			return new Quaternionf(qx, qy, qz, qw);
		}

		public static Quaternionf operator *(Quaternionf q, float s)
		{
			return new Quaternionf(s * q.v, s * q.w);
		}
		public static Quaternionf operator *(float s, Quaternionf q)
		{
			return q * s;
		}

		public static Quaternionf operator *(Quaternionf q, double s)
		{
			return q * (float)s;
		}
		public static Quaternionf operator *(double s, Quaternionf q)
		{
			return q * (float)s;
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("(");
			sb.Append(v.ToString());
			sb.Append(" ~ ");
			sb.Append(w.ToString());
			sb.Append(")");
			return sb.ToString();
		}

		public static int FromString(string inputString, int startPos, out Quaternionf outputQuaternion)
		{
			int endPos = -1;
			try
			{
				Vectorf<_3D> v;
				float w;

				int from = startPos + 1;
				int to = Vectorf<_3D>.FromString(inputString, from, out v);

				// Skips the three characters " ~ " that ToString writes, expecting the vector
				// parser to return the index just past its ')' as Vectord.FromString does. For
				// "((1;2;3) ~ 0.5)" read from 0, the vector ends at 8, w is read from 11 up to the
				// ')' at 14, and 15 is returned.
				from = to + 3;
				to = inputString.IndexOf(")", from);
				int matchingLength = to - from;
				string strW = inputString.Substring(from, matchingLength);
				w = float.Parse(strW);

				outputQuaternion = new Quaternionf(v, w);
				endPos = to + 1;
			}
			catch (Exception)
			{
				// Any parse or index error is replaced by this generic exception, and the original
				// is dropped.
				throw (new Exception("Error while reading Quaternion!"));
			}
			return endPos;
		}

		public static float norm(Quaternionf q)
		{
			// Returns the squared magnitude, with no square root taken.
			return q.v[0] * q.v[0] + q.v[1] * q.v[1] + q.v[2] * q.v[2] + q.w * q.w;
		}

		public static Quaternionf normalize(Quaternionf q)
		{
			// A zero quaternion gives non-finite components here, since float division by zero
			// does not throw.
			return q * (1.0f / (float)Math.Sqrt(norm(q)));
		}

		public static Quaternionf inverse(Quaternionf q)
		{
			// Conjugate divided by the squared norm; for a unit quaternion this equals the
			// conjugate.
			return ~q * (1.0f / norm(q));
		}

		public static Vectorf<_3D> apply(Quaternionf q, Vectorf<_3D> v)
		{
			// With real part 1 instead of 0, the sandwich only adds the real value 1 to the
			// result, so the vector part taken below is the rotated v.
			Quaternionf res = q * new Quaternionf(v, 1) * inverse(q);
			return new Vectorf<_3D>(res.v);
		}

		public static Quaternionf slerp(Quaternionf q0, Quaternionf q1, float t)
		{
			// Theta is the angle between the inputs as 4D vectors. A t of 0 returns q0 and a t of
			// 1 returns q1, while equal unit inputs make theta, and the sine divided by below,
			// zero.
			double theta = Math.Acos(q0.v[0] * q1.v[0] + q0.v[1] * q1.v[1] + q0.v[2] * q1.v[2] + q0.w * q1.w);
			return (q0 * (float)Math.Sin((1 - t) * theta) + q1 * (float)Math.Sin(t * theta)) * (1 / (float)Math.Sin(theta));
		}
	}
}
