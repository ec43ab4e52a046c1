/*
 * Double-precision quaternion stored as a 3D vector part v and a real part w, used to build,
 * combine and read rotations. A rotation can be set from an axis and an angle or from one
 * direction to another. It can be read back as an axis and angle or as a 4x4 array in OpenGL's
 * layout, and rotations are combined with the Hamilton product. ToString and FromString share a
 * text layout of a parenthesized vector, " ~ ", and the real part.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace cg
{
	public class Quaterniond
	{
		private Vectord<Dimension3D> v;
		private double w;

		/// <summary>
		/// The default is the identity: a zero vector part and w = 1, which stands for no rotation.
		/// </summary>
		public Quaterniond() { v = new Vectord<Dimension3D>(0.0); w = 1.0; }
		public Quaterniond(Vectord<Dimension3D> qv, double qw) { v=new Vectord<Dimension3D>(qv); w=qw; }
		public Quaterniond(double qx, double qy, double qz, double qw) { v = new Vectord<Dimension3D>(qx, qy, qz); w=qw; }

		public void set( Vectord<Dimension3D> qv, double qw ) { v.set( qv ); w=qw; }
		public void set( double qx, double qy, double qz, double qw ) { v.set3D( qx, qy, qz ); w=qw; }

		public void get( out Vectord<Dimension3D> qv, out double qw ) { qv = new Vectord<Dimension3D>(v); qw=w; }
		public Vectord<Dimension3D> getVectorComponent()             { return new Vectord<Dimension3D>(v); }
		public void getVectorComponent( out Vectord<Dimension3D> qv)  { qv = new Vectord<Dimension3D>(v); }
		public double getRealComponent() { return w;}
		public void get( out double qx, out double qy, out double qz, out double qw ) { qx=v[0]; qy=v[1]; qz=v[2]; qw=w; }

		public void setRotationRad( double angle, Vectord<Dimension3D> axis ) 
		{
			// The quaternion holds half the angle: w = cos(angle/2) and v = unit axis times
			// sin(angle/2). For 180 degrees about z this gives v = (0,0,1) and w = 0.
			angle/=2.0;
			v=Vectord<Dimension3D>.normalize(axis);
			v*=System.Math.Sin(angle);
			w=System.Math.Cos(angle);
		}
        public void setRotationDeg( double angle, Vectord<Dimension3D> axis ) 
        {
          this.setRotationRad( Constants.DEGREES_TO_RADIANS * angle, axis);
        }
		public void getRotationRad( out double angle, out Vectord<Dimension3D> axis, double threshold )
		{
			// w is clamped to [-1, 1] so that rounding slightly past 1 cannot make Acos return
			// NaN. The clamped value is also written back into the field.
			if(w<-1.0) w=-1.0; if(w>1.0) w=1.0;
			angle=2.0 * System.Math.Acos( w );
			// Below the threshold the vector part is near zero, so a fixed x axis is returned
			// instead of dividing it.
			if( angle < threshold )
			{
				// want axis of small angle NOT to be a zero vector, so......
				axis= new Vectord<Dimension3D>(1.0, 0.0, 0.0);
			}
			else
			{
				axis=v/Math.Sin(angle);
			}
			// Acos of w lies in [0, PI], so the doubled angle lies in [0, 2PI]. Past PI the axis
			// is negated.
			if( angle > System.Math.PI )
				axis = -axis;
			axis=Vectord<Dimension3D>.normalize(axis);
		}
		public void getRotationRad( out double angle, out Vectord<Dimension3D> axis )
		  { double threshold = 0.001;
			this.getRotationRad(out angle, out axis, threshold);}

		public void getRotationDeg( out double angle, out Vectord<Dimension3D> axis, double threshold )
		{
			this.getRotationRad( out angle, out axis, threshold );
			angle *= Constants.RADIANS_TO_DEGREES;
		}
		public void getRotationDeg( out double angle, out Vectord<Dimension3D> axis )
		  { double threshold = 0.001;
			this.getRotationDeg( out angle, out axis, threshold );}

		/// <summary>
		/// Fills a 16-element array in column-major order, as OpenGL expects, with the rotation in
		/// the upper 3x3, a zero translation and 1 at index 15. The formula assumes a unit
		/// quaternion, and for the identity (v = 0, w = 1) it yields the identity matrix.
		/// </summary>
		public void getGLMatrix( double[] matrix ) // matrix should be 4x4
		{
			System.Diagnostics.Debug.Assert(matrix.Length==16, "The size of the matrix parameter is [" + matrix.Length + "], and shoud be 16.");
			
			double xx=v[0]*v[0]; double xy=v[0]*v[1]; double xz=v[0]*v[2]; double xw=v[0]*w;
			double yy=v[1]*v[1]; double yz=v[1]*v[2]; double yw=v[1]*w;
			double zz=v[2]*v[2]; double zw=v[2]*w;

			matrix[ 0]=1.0-2.0*( yy+zz ); matrix[ 1]=2.0*( xy+zw ); matrix[ 2]=2.0*( xz-yw ); matrix[ 3]=0.0;
			matrix[ 4]=2.0*( xy-zw ); matrix[ 5]=1.0-2.0*( xx+zz ); matrix[ 6]=2.0*( yz+xw ); matrix[ 7]=0.0;
			matrix[ 8]=2.0*( xz+yw ); matrix[ 9]=2.0*( yz-xw ); matrix[10]=1.0-2.0*( xx+yy ); matrix[11]=0.0;
			matrix[12]=0.0;                     matrix[13]=0.0;                     matrix[14]=0.0;                     matrix[15]=1.0;
		}

		public void setRotation( Vectord<Dimension3D> from, Vectord<Dimension3D> to)
		{
		  double threshold = 0.001;
			this.setRotation(from, to, threshold);
		}

		/// <summary>
		/// The axis is the normalized cross product of the two unit directions, and the half-angle
		/// is Acos of their dot product divided by 2. For x to y this gives axis z, with w =
		/// cos(PI/4).
		/// </summary>
		public void setRotation( Vectord<Dimension3D> from, Vectord<Dimension3D> to, double threshold)
		{
			Vectord<Dimension3D> f=Vectord<Dimension3D>.normalize(from);
			Vectord<Dimension3D> t=Vectord<Dimension3D>.normalize(to);
			
			v=Vectord<Dimension3D>.cross3D(f, t);
			double len=Vectord<Dimension3D>.length(v);
			// Parallel or opposite directions give a cross product near zero, so the x axis is
			// used. For opposite directions that means a half turn about x.
			if(len<threshold) v=new Vectord<Dimension3D>(1.0, 0.0, 0.0);
			else v=Vectord<Dimension3D>.normalize(v);

			double angle=System.Math.Acos(Vectord<Dimension3D>.dot(f, t))/2.0;
			w=System.Math.Cos(angle);
			v*=System.Math.Sin(angle);
		}

		// static
		public static bool operator==( Quaterniond q0, Quaterniond q1) { return (q0.w==q1.w && q0.v==q1.v); }
		public static bool operator!=( Quaterniond q0, Quaterniond q1) { return (q0.w!=q1.w || q0.v!=q1.v); }
		/// <summary>
		/// isEqual allows a difference below threshold in each part, while ==, != and Equals
		/// require exact equality of w and v.
		/// </summary>
		public static bool isEqual( Quaterniond q0, Quaterniond q1, double threshold ) { return ( (System.Math.Abs(q0.w-q1.w)<threshold) && Vectord<Dimension3D>.isEqual(q0.v, q1.v, threshold) ); }
	    
		public override bool Equals(Object obj) 
		{
			if(!(obj is Quaterniond)) return false;
			Quaterniond q = (Quaterniond)obj;
			if(!v.Equals(q.v) || !(w==q.w)) return false;
			return true;
		}	    
		public override int GetHashCode()
		{
			return (int)(v.GetHashCode()+w);
		}
		/// <summary>
		/// ~ gives the conjugate, with the vector part negated and the real part kept; for a unit
		/// quaternion this equals the inverse.
		/// </summary>
		public static Quaterniond operator~( Quaterniond q )
		  { return new Quaterniond( -q.v, q.w ); }
		public static Quaterniond operator+( Quaterniond q0, Quaterniond q1 )
		  { return new Quaterniond(q0.v+q1.v, q0.w+q1.w); }
		/// <summary>
		/// Hamilton product. The order of the operands matters, since q0*q1 generally differs from
		/// q1*q0.
		/// </summary>
		public static Quaterniond operator*( Quaterniond q0, Quaterniond q1 )
		{ return new  Quaterniond(q0.w*q1.v[0]+q0.v[0]*q1.w  +q0.v[1]*q1.v[2]-q0.v[2]*q1.v[1],
								  q0.w*q1.v[1]+q0.v[1]*q1.w  +q0.v[2]*q1.v[0]-q0.v[0]*q1.v[2],
								  q0.w*q1.v[2]+q0.v[2]*q1.w  +q0.v[0]*q1.v[1]-q0.v[1]*q1.v[0],
								  q0.w*q1.w-q0.v[0]*q1.v[0]-q0.v[1]*q1.v[1]-q0.v[2]*q1.v[2]); }

		public static Quaterniond operator*( Quaterniond q, double s )
		  { return new Quaterniond(s*q.v, s*q.w); }
		public static Quaterniond operator*( double s, Quaterniond q )
		  { return q*s; }

        public override string ToString()
        {
          StringBuilder sb = new StringBuilder();

          sb.Append("(");
          sb.Append( v.ToString() );
          sb.Append(" ~ ");
		  sb.Append( w.ToString() );
          sb.Append(")");

          return sb.ToString();
        }

        /// <summary>
        /// startPos must point at the opening parenthesis. The return value is the index just past
        /// the closing one, so calls can chain through a longer string.
        /// </summary>
        public static int FromString(string inputString, int startPos, out Quaterniond outputQuaternion )
        {
          int endPos=-1;

          // The input has the layout written by ToString():
          // "(" + vector + " ~ " + real part + ")"
          try 
          {
            // find real part that starts at
            //   *1 letter past startPos + the real part of the vector.
            Vectord<Dimension3D> qVector;
            double qreal;
            int vStartPos = startPos + 1; 
            int tempPos = Vectord<Dimension3D>.FromString(inputString, vStartPos, out qVector);
            // Adds 3 to step over " ~ ", taking tempPos as the index where that separator starts.
            int wStartPos = tempPos + 3;

            // find the ending of the real part by searching for ")".
            //
            int realEndPos = inputString.IndexOf(")", wStartPos);

            // copy out the real part of the quaternion.
            //
            string wString = inputString.Substring
              ( wStartPos, realEndPos - wStartPos );

            // Parsed with the current culture, the same culture that w.ToString uses when writing.
            qreal = Double.Parse( wString );

            outputQuaternion = new Quaterniond(qVector, qreal);
            endPos = realEndPos+1;
          }
          catch ( Exception )
          {
            // Any failure, such as a missing ")" or a malformed number, surfaces as a plain
            // Exception with this fixed message.
            throw new Exception("Error while reading Quaternion!");
          }

          return endPos;
        }

        /// <summary>
        /// norm is the sum of squares, not its square root; normalize takes the root itself. For
        /// (0,0,0,2) norm is 4 and normalize gives (0,0,0,1).
        /// </summary>
        public static double norm( Quaterniond q )
		  { return q.v[0]*q.v[0] + q.v[1]*q.v[1] + q.v[2]*q.v[2] + q.w*q.w; }
		public static Quaterniond normalize( Quaterniond q )
		  { return q * (1.0 / System.Math.Sqrt(norm(q))); }
		/// <summary>
		/// The conjugate is divided by the squared length, so for a unit quaternion the result
		/// equals ~q.
		/// </summary>
		public static Quaterniond inverse( Quaterniond q )
		  { return ~q * (1.0 / norm(q)); }
		public static Vectord<Dimension3D> apply( Quaterniond q, Vectord<Dimension3D> v )
		{
			// Multiplies q, a quaternion with vector v and real part 1.0, and the inverse of q,
			// then returns the vector part of that product.
			Quaterniond qconj=Quaterniond.inverse(q);
			Quaterniond temp=q*new Quaterniond(v, 1.0)*qconj;
			return new Vectord<Dimension3D>(temp.v);
		}          

		public static Quaterniond slerp( Quaterniond q0, Quaterniond q1, double t  )
		{
			// omega is the angle between q0 and q1 taken as 4D vectors. At t = 0 the result is q0
			// and at t = 1 it is q1.
			double omega= System.Math.Acos( q0.v[0]*q1.v[0] + q0.v[1]*q1.v[1] + q0.v[2]*q1.v[2] + q0.w*q1.w );
			return (q0*System.Math.Sin((1.0-t)*omega)+q1*System.Math.Sin(t*omega)) * (1.0/System.Math.Sin(omega));
		}
	}
}
