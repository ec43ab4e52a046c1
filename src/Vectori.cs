/*
 * Implements integer vectors whose dimension is fixed by the type argument D. A static constructor
 * instantiates D once, sets N to 2 for _2D or 3 for _3D, and builds the shared unit vectors. Each
 * instance owns an int array sized from N, and every loop in the class is bounded by N. The
 * arithmetic operators work component by component and return new vectors, while the set methods
 * change the receiver in place. Scaling by a double, length and the rotations compute in double
 * and truncate each result toward zero. ToString and FromString share the text form "(x;y)" or
 * "(x;y;z)".
 */
using System;
using System.Diagnostics;
using System.Text;

namespace cg
{

        /******************************************************************************
         * class Vectori
         *
         * Descrição: Uma classe para vetores inteiros.
         *
         *****************************************************************************/
        public class Vectori<D>
            where D:class,IDimension,new()
        {
                #region Variables and Constants Declaration

                /// <summary>
                /// One instance of D per closed type; only its runtime type is examined, to choose
                /// N.
                /// </summary>
                private static readonly D markerDim;
                /// <summary>
                /// Component count for this D: 2 for _2D, 3 for _3D, and 0 for any other D, since
                /// neither branch of the static constructor assigns it then.
                /// </summary>
                private static readonly int N;

                /// <summary>
                /// N must be set before the unit vectors are built, because their constructors
                /// chain to this(), which reads N through is2D to size the array; built earlier,
                /// they would see N as 0.
                /// </summary>
                static Vectori ()
                {
                    Vectori<D>.markerDim = new D ();
                    if (Vectori<D>.markerDim is _2D) {
                        Vectori<D>.N = 2;
                        Vectori<D>._nx = new Vectori<D> (1, 0);
                        Vectori<D>._ny = new Vectori<D> (0, 1);
                    }
                    if (Vectori<D>.markerDim is _3D) {
                        Vectori<D>.N = 3;
                        Vectori<D>._nx = new Vectori<D> (1, 0, 0);
                        Vectori<D>._ny = new Vectori<D> (0, 1, 0);
                        Vectori<D>._nz = new Vectori<D> (0, 0, 1);
                    }
                }

                /// <summary>
                /// Component storage of length 2 or 3, owned by this instance; get exposes it
                /// directly.
                /// </summary>
                private int[] data;
                /// <summary>
                /// Shared unit vectors, one set per closed type; calling set on one changes what
                /// every later nx, ny or nz call returns.
                /// </summary>
                private static readonly Vectori<D> _nx;
                private static readonly Vectori<D> _ny;
                /// <summary>
                /// Stays null for 2D types, where only _nx and _ny are assigned.
                /// </summary>
                private static readonly Vectori<D> _nz;

                #endregion

                #region Constructors and Destructor

                //Constructors for 2D and 3D vectors!

                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 *****************************************************************************/
                public Vectori ()
                {
                        // Two slots when N is 2, three otherwise, all starting at 0.
                        if (this.is2D ())
                                this.data = new int[2];
                        else
                                this.data = new int[3];
                }

                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 * Entrada:  x, all coordinates.
                 *
                 *****************************************************************************/
                public Vectori (int x): this ()
                {
                        // Fills every component with x: new Vectori<_3D> (2) is (2;2;2).
                        for (int i = 0; i < Vectori<D>.N; i++)
                                this.data[i] = x;
                }

                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 * Entrada:  v, vector with all the coordinates.
                 *
                 *****************************************************************************/
                public Vectori (int[] v): this ()
                {
                        // The check is a Debug.Assert, active only in debug builds; otherwise a
                        // longer array has just its first N entries used and a shorter one makes
                        // the copy throw IndexOutOfRangeException.
                        Debug.Assert
                        (
                            v.Length == Vectori<D>.N,
                            "Vector constructor parameter v with invalid length [" +
                            v.Length +
                            "], should be [" +
                            Vectori<D>.N +
                            "]."
                        );

                        for (int i = 0; i < Vectori<D>.N; i++)
                                this.data[i] = v[i];
                }

                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 * Entrada:  v.
                 *
                 *****************************************************************************/
                public Vectori (Vectori<D> v): this ()
                {
                        // Copies into this instance's own array, so later changes to v do not show
                        // here.
                        for (int i = 0; i < Vectori<D>.N; i++)
                                this.data[i] = v.data[i];
                }

                //Constructors for 2D Vectors!
                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 * Entrada:  x, y .
                 *
                 *****************************************************************************/
                public Vectori (int x, int y): this()
                {
                        // Checked only in debug builds; on a 3D type the third component would
                        // stay 0.
                        Debug.Assert
                        (
                            is2D (),
                            "Invalid constructor for a 2D vector!"
                        );

                        this.data[0] = x;
                        this.data[1] = y;
                }

                //Constructors for 3D Vectors!
                /******************************************************************************
                 * Vectori<D>
                 *
                 * Descrição: constructor for class Vectori.
                 *
                 * Entrada:  x, y, z.
                 *
                 *****************************************************************************/
                public Vectori (int x, int y, int z): this ()
                {
                        // On a 2D type the array has two slots, so writing data[2] throws
                        // IndexOutOfRangeException even when the assertion is compiled out.
                        Debug.Assert
                        (
                            is3D (),
                            "Invalid constructor for a 3D vector!"
                        );

                        this.data[0] = x;
                        this.data[1] = y;
                        this.data[2] = z;
                }

                #endregion

                #region Queries on Vectori

                //Generic Queries!

                /******************************************************************************
                 * is2D
                 *
                 * Descrição: returns a boolean stating whether the called
                 *            vector is a 2D vector or not.
                 *
                 *****************************************************************************/
                public bool is2D ()
                {
                        // Depends only on D, not on the instance; both is2D and is3D are false
                        // when N is 0.
                        return (Vectori<D>.N == 2);
                }

                /******************************************************************************
                 * is3D
                 *
                 * Descrição: returns a boolean stating whether the called
                 *            vector is a 3D vector or not.
                 *
                 *****************************************************************************/
                public bool is3D ()
                {
                        return (Vectori<D>.N == 3);
                }

                //Normals!

                /******************************************************************************
                 * nx
                 *
                 * Descrição: returns the canonical vector with the same dimension
                 *            as the called vector ei, x coordinate (1, 0, 0).
                 *
                 *****************************************************************************/
                public Vectori<D> nx
                {
                        // Returns the shared object (1;0) or (1;0;0), not a copy.
                        get { return Vectori<D>._nx; }
                }

                /******************************************************************************
                 * ny
                 *
                 * Descrição: returns the canonical vector with the same dimension
                 *            as the called vector ej, y coordinate (0, 1, 0).
                 *
                 *****************************************************************************/
                public Vectori<D> ny
                {
                        // Returns the shared object (0;1) or (0;1;0), not a copy.
                        get { return Vectori<D>._ny; }
                }

                /******************************************************************************
                 * nz
                 *
                 * Descrição: returns the canonical vector ek on x and y coordinates (0, 0, 1).
                 *
                 *****************************************************************************/
                public Vectori<D> nz
                {
                        get
                        {
                                Debug.Assert
                                (
                                        is3D (),
                                        "Invalid normal nz for a 2D vector!"
                                );
                                // On a 2D type this is null whenever the debug assertion is passed
                                // or compiled out.
                                return Vectori<D>._nz;
                        }
                }

                /******************************************************************************
                 * Indexer operator
                 *
                 * Descrição:  .
                 *
                 * Entrada:  index.
                 *
                 *****************************************************************************/
                public int this[int index]
                {
                        get
                        {
                                // Read-only: components change only through constructors, the set
                                // methods or the array from get. The bounds check is debug-only,
                                // but an index outside the array still throws
                                // IndexOutOfRangeException.
                                Debug.Assert
                                (
                                    index >= 0 && index < N,
                                    "Index out of bounds!"
                                );
                                return this.data[index];
                        }
                }

                /******************************************************************************
                 * get
                 *
                 * Descrição: returns the vector (in a array of coordinates) called.
                 *
                 *****************************************************************************/
                public int[] get ()
                {
                        // Returns the internal array itself, so writing its elements changes this
                        // vector.
                        return this.data;
                }

                /******************************************************************************
                 * operator ==
                 *
                 * Descrição:  .
                 *
                 * Entrada:  k, j.
                 *
                 *****************************************************************************/
                public static bool operator == (Vectori<D> k, int j)
                {
                        // True when every component equals j, stopping at the first mismatch:
                        // (0;0;0) == 0 is true, (0;1;0) == 0 is false.
                        for (int i = 0; i < N; i++)
                                if (k.data[i] != j)
                                        return false;

                        return true;
                }

                /******************************************************************************
                 * operator ==
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static bool operator == (int j, Vectori<D> k)
                {
                        // Reversed-operand form delegating to the overload above.
                        return k == j;
                }

                /******************************************************************************
                 * operator ==
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static bool operator == (Vectori<D> j, Vectori<D> k)
                {
                        // Component-wise equality, giving the same answer as Equals for two
                        // vectors of the same D.
                        for (int i = 0; i < N; i++)
                                if (j.data[i] != k.data[i])
                                        return false;

                        return true;
                }

                /******************************************************************************
                 * operator !=
                 *
                 * Descrição:  .
                 *
                 * Entrada:  k, j.
                 *
                 *****************************************************************************/
                public static bool operator != (Vectori<D> k, int j)
                {
                        // True as soon as one component differs, so it is the exact negation of ==
                        // on the same operands: (0;1) != 0 is true.
                        for (int i = 0; i < N; i++)
                                if (k.data[i] != j)
                                        return true;

                        return false;
                }

                /******************************************************************************
                 * operator !=
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static bool operator != (int j, Vectori<D> k)
                {
                        // Reversed-operand form delegating to the overload above.
                        return k != j;
                }

                /******************************************************************************
                 * operator !=
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static bool operator != (Vectori<D> j, Vectori<D> k)
                {
                        // Exact negation of the vector == overload, stopping at the first
                        // differing component.
                        for (int i = 0; i < N; i++)
                                if (j.data[i] != k.data[i])
                                        return true;

                        return false;
                }

                /******************************************************************************
                 * isEqual
                 *
                 * Descrição:  .
                 *
                 * Entrada:  v0, v1, threshold.
                 *
                 *****************************************************************************/
                public static bool isEqual (Vectori<D> v0, Vectori<D> v1, int threshold)
                {
                        // Differences are taken in double, so subtracting large opposite-sign
                        // components cannot wrap, and a difference equal to the threshold still
                        // counts as equal: (1;5) and (3;4) with threshold 2 differ by 2 and 1,
                        // giving true.
                        for (int i = 0; i < N; i++)
                                if (Math.Abs ((double)v0.data[i] - (double)v1.data[i]) > threshold)
                                        return false;

                        return true;
                }

                /******************************************************************************
                 * Equals
                 *
                 * Descrição:  .
                 *
                 * Entrada:  obj.
                 *
                 *****************************************************************************/
                public override bool Equals (object obj)
                {
                        // Anything that is not a Vectori of the same D, null included, compares
                        // unequal.
                        if (!(obj is Vectori<D>))
                                return false;

                        for (int i = 0; i < N; i++)
                                if (this.data[i] != ((Vectori<D>)obj).data[i])
                                        return false;

                        return true;
                }

                /******************************************************************************
                 * GetHashCode
                 *
                 * Descrição:  .
                 *
                 *****************************************************************************/
                public override int GetHashCode ()
                {
                        // The components are summed in double and truncated to int. Equal vectors
                        // always get equal hashes, and different vectors with the same sum share
                        // one: (1;2) and (2;1) both give 3.
                        double sum = 0.0;

                        for (int i = 0; i < N; i++)
                                sum += this.data[i];

                        return (int)sum;
                }

                #endregion

                #region Algebraic Operations with Vectori

                /******************************************************************************
                 * operator -
                 *
                 * Descrição:  .
                 *
                 * Entrada:  k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator - (Vectori<D> k)
                {
                        // Builds a new vector; k is not changed.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = -(k.data[i]);

                        return r;
                }

                /******************************************************************************
                 * operator +
                 *
                 * Descrição: sums vectors j and k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator + (Vectori<D> j, Vectori<D> k)
                {
                        // Component-wise sum into a new vector; the compound += used by the
                        // rotate-at methods comes from this operator, so it also produces a new
                        // object.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] + k.data[i];

                        return r;
                }

                /******************************************************************************
                 * operator -
                 *
                 * Descrição: subtracts vector k from vector j.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator - (Vectori<D> j, Vectori<D> k)
                {
                        // Component-wise difference into a new vector; -= comes from this operator
                        // and likewise rebinds rather than mutating.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] - k.data[i];

                        return r;
                }

                /******************************************************************************
                 * operator *
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator * (Vectori<D> j, Vectori<D> k)
                {
                        // Component-wise product, not a dot or cross product: (1;2;3) * (4;5;6) is
                        // (4;10;18); dot gives the scalar product.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] * k.data[i];

                        return r;
                }

                /******************************************************************************
                 * operator *
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator * (Vectori<D> j, int k)
                {
                        // Scales each component in int arithmetic: (1;-2) * 3 is (3;-6).
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] * k;

                        return r;
                }

                /******************************************************************************
                 * operator *
                 *
                 * Descrição:  .
                 *
                 * Entrada:  k, j.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator * (int k, Vectori<D> j)
                {
                        // Commuted form of the int scaling above.
                        return j * k;
                }

                /******************************************************************************
                 * operator *
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator * (Vectori<D> j, double k)
                {
                        Vectori<D> r = new Vectori<D> ();

                        // Each product is taken in double and then truncated toward zero: (1;3) * 0.5
                        // gives (0;1).
                        for (int i = 0; i < N; i++)
                                r.data[i] = (int)(j.data[i] * k);

                        return r;
                }

                /******************************************************************************
                 * operator *
                 *
                 * Descrição:  .
                 *
                 * Entrada:  k, j.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator * (double k, Vectori<D> j)
                {
                        // Commuted form of the double scaling above, with the same truncation.
                        return j * k;
                }

                /******************************************************************************
                 * operator /
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator / (Vectori<D> j, Vectori<D> k)
                {
                        // Component-wise integer division truncating toward zero: (7;-7) / (2;2)
                        // is (3;-3); a zero component in k throws DivideByZeroException.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] / k.data[i];

                        return r;
                }

                /******************************************************************************
                 * operator /
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator / (Vectori<D> j, int k)
                {
                        // One int divisor for all components, truncating toward zero; k = 0 throws
                        // DivideByZeroException. midpoint, centroid and normalize go through this
                        // overload.
                        Vectori<D> r = new Vectori<D> ();

                        for (int i = 0; i < N; i++)
                                r.data[i] = j.data[i] / k;

                        return r;
                }

                /******************************************************************************
                 * operator /
                 *
                 * Descrição:  .
                 *
                 * Entrada:  j, k.
                 *
                 *****************************************************************************/
                public static Vectori<D> operator / (Vectori<D> j, double k)
                {
                        // Unlike the int overload, a double k is not checked here; each component
                        // is divided in double before the cast below.
                        Vectori<D> r = new Vectori<D> ();

                        // Each quotient is taken in double and then truncated toward zero: (1;3) / 0.5
                        // gives (2;6).
                        for (int i = 0; i < N; i++)
                                r.data[i] = (int)(j.data[i] / k);

                        return r;
                }

                #endregion

                #region Input and Output

                /******************************************************************************
                 * ToString
                 *
                 * Descrição: converts the vector to a string.
                 *
                 * Saída: string with the representation of the vector.
                 *
                 *****************************************************************************/
                public override string ToString ()
                {
                        // Writes ';' between components and none after the last, e.g. (1;-2;3),
                        // the form FromString reads back.
                        StringBuilder s = new StringBuilder ();

                        s.Append ("(");

                        for (int i = 0; i < N; i++)
                        {
                                s.Append (this.data[i]);
                                if (i < N - 1)
                                        s.Append (";");
                        }
                        s.Append (")");
                        return s.ToString ();
                }

                /******************************************************************************
                 * FromString
                 *
                 * Descrição: converts the string to a vector.
                 *
                 * Entrada: inputString,
                 *          startPos,
                 *          outputVector.
                 *
                 * Saída: the final position with respect to the string.
                 *
                 *****************************************************************************/
                public static int FromString (string inputString, int startPos, out Vectori<D> outputVector)
                {
                        // startPos is taken as the index of '(': that character is skipped
                        // unchecked, the text up to the next ')' is split on ';', and the index
                        // just past ')' is returned. In "a(1;2)b" with startPos 1 the parts come
                        // from "1;2" and the result is 6.
                        int endPos = -1;

                        try
                        {
                                int x, y, z;
                                int p1 = startPos + 1;
                                int p2 = inputString.IndexOf (")", p1);
                                int d = p2 - p1;

                                string cutStr = inputString.Substring (p1, d);
                                string[] s = cutStr.Split (';');

                                x = int.Parse (s[0]);
                                y = int.Parse (s[1]);

                                // The component count comes from the text, not from D: two parts
                                // select the 2D constructor, three or more the 3D one, whose
                                // assertion checks D in debug builds; parts after the third are
                                // ignored.
                                if (s.Length == 2)
                                {
                                    outputVector = new Vectori<D> (x, y);
                                }
                                else
                                {
                                    z = int.Parse (s[2]);
                                    outputVector = new Vectori<D> (x, y, z);
                                }
                                // Set only after a successful parse; every other path throws, so
                                // -1 is never returned.
                                endPos = p2 + 1;
                        }
                        catch (Exception)
                        {
                                // Any failure inside, such as no ')' after startPos, fewer than
                                // two parts or a part that is not an integer, surfaces as this
                                // plain Exception; the original exception is discarded.
                                throw new Exception ("Error while parsing Vector!");
                        }
                        return endPos;
                }

                #endregion

                #region Operations on Vectori

                /******************************************************************************
                 * squaredLength
                 *
                 * Descrição: method that returns the square length of a vector.
                 *
                 *****************************************************************************/
                public static int squaredLength (Vectori<D> v)
                {
                        // Sum of squares computed entirely in int: (3;4) gives 25.
                        int sqrLen = 0;
                        for (int i = 0; i < N; i++)
                                sqrLen += v.data[i] * v.data[i];
                        return sqrLen;
                }

                /******************************************************************************
                 * length
                 *
                 * Descrição: method that returns the length of a vector.
                 *
                 *****************************************************************************/
                public static int length (Vectori<D> v)
                {
                        // Each square is an int product before being added to the double sum; the
                        // square root is then truncated toward zero: (3;4) gives 5, (1;1) gives 1
                        // from 1.414.
                        double sqrLen = 0.0;
                        for (int i = 0; i < N; i++)
                                sqrLen += v.data[i] * v.data[i];
                        return (int)Math.Sqrt (sqrLen);
                }

                /******************************************************************************
                 * normalize
                 *
                 * Descrição: returns a normalized version of vector v.
                 *            returns the null vector if the vector v
                 *            itself is the null vector.
                 *
                 *****************************************************************************/
                public static Vectori<D> normalize (Vectori<D> v)
                {
                        // Starts as the zero vector, so a zero input, the only one with truncated
                        // length 0, returns zeros.
                        Vectori<D> norm = new Vectori<D> ();
                        double len = Vectori<D>.length (v);

                        if (len != 0.0)
                        {
                                // Divides by the truncated length with integer division, so a
                                // component stays non-zero only if its magnitude reaches the
                                // length: (0;7) gives (0;1), while (3;4), length 5, gives (0;0).
                                norm = v / (int)len;
                        }
                        return norm;
                }

                /******************************************************************************
                 * dot
                 *
                 * Descrição: returns the dot product of vectors v1 and v2.
                 *
                 *****************************************************************************/
                public static int dot (Vectori<D> v1, Vectori<D> v2)
                {
                        // Sum of component products in int: (1;2;3) and (4;5;6) give 4 + 10 + 18 =
                        // 32.
                        int dp = 0;
                        for (int i = 0; i < N; i++)
                                dp += v1.data[i] * v2.data[i];
                        return dp;
                }

                /******************************************************************************
                 * midpoint
                 *
                 * Descrição: returns the midpoint coordinates of the vectors v1 and v2.
                 *
                 *****************************************************************************/
                public static Vectori<D> midpoint (Vectori<D> v1, Vectori<D> v2)
                {
                        // Sum first, then truncating division by 2: (1;2) and (2;5) give (3;7) / 2
                        // = (1;3).
                        return (v1 + v2) / 2;
                }

                /******************************************************************************
                 * centroid
                 *
                 * Descrição: returns the centroid coordinates of the vectors v1, v2 and v3.
                 *
                 *****************************************************************************/
                public static Vectori<D> centroid (Vectori<D> v1, Vectori<D> v2, Vectori<D> v3)
                {
                        // Sum of three, then truncating division by 3: (0;0), (1;1) and (3;5) give
                        // (4;6) / 3 = (1;2).
                        return (v1 + v2 + v3) / 3;
                }

                #endregion

                #region Operations on 2D Vectori

                /******************************************************************************
                 * set
                 *
                 * Descrição: set point called (all coordinates to k).
                 *
                 * Entrada: the coordinate k.
                 *
                 *****************************************************************************/
                public void set (int k)
                {
                        // Changes this vector in place, unlike the operators, which build new
                        // vectors.
                        for (int i = 0; i < N; i++)
                                this.data[i] = k;
                }

                /******************************************************************************
                 * set
                 *
                 * Descrição: set point called (all coordinates).
                 *
                 * Entrada: the vector v.
                 *
                 *****************************************************************************/
                public void set (Vectori<D> v)
                {
                        // Copies v's values into this vector's existing array; the two stay
                        // independent afterwards.
                        for (int i = 0; i < N; i++)
                                this.data[i] = v.data[i];
                }

                /******************************************************************************
                 * set2D
                 *
                 * Descrição: set 2D point called to coordinates given.
                 *
                 * Entrada: the coordinates x, y.
                 *
                 *****************************************************************************/
                public void set2D (int x, int y)
                {
                        // Checked only in debug builds; on a 3D vector the third component would
                        // be left as it was.
                        Debug.Assert
                        (
                                is2D (),
                                "Invalid call to method 'set2D', vector is not 2D!"
                        );

                        this.data[0] = x;
                        this.data[1] = y;
                }

                /******************************************************************************
                 * rotateRad2D
                 *
                 * Descrição: rotate 2D point called by theta_rad radiants referent
                 *            to the origin point (0, 0).
                 *
                 * Entrada: angle in radiants.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateRad2D (Vectori<D> v0, double theta_rad)
                {
                        Debug.Assert
                        (
                                v0.is2D (),
                                "Invalid call to method 'rotateRad2D', vector is not 2D!"
                        );

                        // Counterclockwise rotation about the origin in an x-right, y-up frame.
                        // Both results come from the original components and are truncated toward
                        // zero. For (10;0), π/4 gives 7.07 and 7.07, so (7;7); π/2 gives (0;10),
                        // since the cosine term is about 6e-16 before truncation.
                        double cosA = Math.Cos (theta_rad);
                        double sinA = Math.Sin (theta_rad);

                        int tmpx = (int)(v0.data[0] * cosA - v0.data[1] * sinA);
                        int tmpy = (int)(v0.data[1] * cosA + v0.data[0] * sinA);

                        return new Vectori<D> (tmpx, tmpy);
                }

                /******************************************************************************
                 * rotateDeg2D
                 *
                 * Descrição: rotate 2D point called by theta_deg degrees referent
                 *            to the origin point (0, 0).
                 *
                 * Entrada: angle in degrees.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateDeg2D (Vectori<D> v0, double theta_deg)
                {
                        Debug.Assert
                        (
                                v0.is2D (),
                                "Invalid call to method 'rotateDeg2D', vector is not 2D!"
                        );

                        // Converts degrees to radians, 90 becoming π/2, and delegates; rotateRad2D
                        // repeats the 2D check.
                        return Vectori<D>.rotateRad2D (v0, (Math.PI / 180.0) * theta_deg);
                }

                /******************************************************************************
                 * rotateAtRad2d
                 *
                 * Descrição: rotate 2D point called by theta_deg radiants referent
                 *            to a especific point.
                 *
                 * Entrada: angle in radiants,
                 *          a specific point.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateAtRad2D (Vectori<D> v0, double theta_rad, Vectori<D> center)
                {
                        Debug.Assert
                        (
                                v0.is2D (),
                                "Invalid call to method 'rotateAtRad2D', vector is not 2D!"
                        );

                        // Works on a copy so v0 is unchanged; -= and += come from the binary
                        // operators and rebind teste to new vectors.
                        Vectori<D> teste = new Vectori<D> ();
                        teste.set (v0);
                        // Moves center to the origin, rotates there, then moves back: (3;1) about
                        // (1;1) by π/2 goes to (2;0), then (0;2), then (1;3).
                        teste -= center;
                        teste = Vectori<D>.rotateRad2D (teste, theta_rad);
                        teste += center;
                        return teste;
                }

                /******************************************************************************
                 * rotateAtDeg2d
                 *
                 * Descrição: rotate 2D point called by theta_deg degrees referent
                 *            to a especific point.
                 *
                 * Entrada: angle in degrees,
                 *          a specific point.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateAtDeg2D (Vectori<D> v0, double theta_deg, Vectori<D> center)
                {
                        Debug.Assert
                        (
                                v0.is2D (),
                                "Invalid call to method 'rotateAtDeg2D', vector is not 2D!"
                        );

                        // Degree form of rotateAtRad2D, using the same conversion as rotateDeg2D.
                        return Vectori<D>.rotateAtRad2D (v0, (Math.PI / 180.0) * theta_deg, center);
                }

                #endregion

                #region Operations on 3D Vectori

                /******************************************************************************
                 * set3D
                 *
                 * Descrição: set 3D point called to coordinates given.
                 *
                 * Entrada: the coordinates x, y and z.
                 *
                 *****************************************************************************/
                public void set3D (int x, int y, int z)
                {
                        // Checked only in debug builds; on a 2D vector the two-slot array makes
                        // writing data[2] throw IndexOutOfRangeException.
                        Debug.Assert
                        (
                                is3D (),
                                "Invalid call to method 'set3D', vector is not 3D!"
                        );

                        this.data[0] = x;
                        this.data[1] = y;
                        this.data[2] = z;
                }

                /******************************************************************************
                 * cross3D
                 *
                 * Descrição: computes a third vector that is ortogonal to the given vectors
                 *            (v1 and v2) using a cross product between them.
                 *
                 *****************************************************************************/
                public static Vectori<D> cross3D (Vectori<D> v1, Vectori<D> v2)
                {
                        Debug.Assert
                        (
                                v1.is3D (),
                                "Invalid call to method 'cross3D', vector is not 3D!"
                        );

                        // Right-handed cross product in int: (1;0;0) × (0;1;0) gives (0;0;1), and
                        // swapping the arguments negates the result. v2 must also have three
                        // components, since indices 0 to 2 are read from it.
                        return new Vectori<D>
                                (
                                        v1.data[1] * v2.data[2] - v1.data[2] * v2.data[1],
                                        v1.data[2] * v2.data[0] - v1.data[0] * v2.data[2],
                                        v1.data[0] * v2.data[1] - v1.data[1] * v2.data[0]
                                );
                }

                /******************************************************************************
                 * rotateXRad3D
                 *
                 * Descrição: rotate vector 3D called by theta_rad radiants referent
                 *            to point (0, 0, 0) on x axis.
                 *
                 * Entrada: angle in radiants.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateXRad3D (Vectori<D> v0, double theta_rad)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateXRad3D', vector is not 3D!"
                        );

                        // Rotation about the x axis: x is kept and y, z turn in their plane with
                        // truncation toward zero, so (0;10;0) by π/2 gives (0;0;10).
                        double cosA = Math.Cos (theta_rad);
                        double sinA = Math.Sin (theta_rad);

                        int tmpx = v0.data[0];
                        int tmpy = (int)(v0.data[1] * cosA - v0.data[2] * sinA);
                        int tmpz = (int)(v0.data[2] * cosA + v0.data[1] * sinA);

                        return new Vectori<D> (tmpx, tmpy, tmpz);
                }

                /******************************************************************************
                 * rotateXDeg3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg degrees referent
                 *            to point (0, 0, 0) on x axis.
                 *
                 * Entrada: angle in degrees.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateXDeg3D (Vectori<D> v0, double theta_deg)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateXDeg3D', vector is not 3D!"
                        );

                        // Converts degrees to radians and delegates to rotateXRad3D.
                        return Vectori<D>.rotateXRad3D (v0, (Math.PI / 180.0) * theta_deg);
                }

                /******************************************************************************
                 * rotateYRad3D
                 *
                 * Descrição: rotate vector 3D called by theta_rad radiants referent
                 *            to point (0, 0, 0) on y axis.
                 *
                 * Entrada: angle in radiants.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateYRad3D (Vectori<D> v0, double theta_rad)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateYRad3D', vector is not 3D!"
                        );

                        // Rotation about the y axis: y is kept, and a positive angle turns z
                        // toward x, so (10;0;0) by π/2 gives (0;0;-10) and (0;0;10) gives
                        // (10;0;0).
                        double cosA = Math.Cos (theta_rad);
                        double sinA = Math.Sin (theta_rad);

                        int tmpx = (int)(v0.data[0] * cosA + v0.data[2] * sinA);
                        int tmpy = v0.data[1];
                        int tmpz = (int)(v0.data[2] * cosA - v0.data[0] * sinA);

                        return new Vectori<D> (tmpx, tmpy, tmpz);
                }

                /******************************************************************************
                 * rotateYDeg3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg degrees referent
                 *            to point (0, 0, 0) on y axis.
                 *
                 * Entrada: angle in degrees.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateYDeg3D (Vectori<D> v0, double theta_deg)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateYDeg3D', vector is not 3D!"
                        );

                        // Converts degrees to radians and delegates to rotateYRad3D.
                        return Vectori<D>.rotateYRad3D (v0, (Math.PI / 180.0) * theta_deg);
                }

                /******************************************************************************
                 * rotateZRad3D
                 *
                 * Descrição: rotate vector 3D called by theta_rad radiants referent
                 *            to point (0, 0, 0) on z axis.
                 *
                 * Entrada: angle in radiants.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateZRad3D (Vectori<D> v0, double theta_rad)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateZRad3D', vector is not 3D!"
                        );

                        // Rotation about the z axis: z is kept and x, y use the same formulas as
                        // rotateRad2D, so (10;0;5) by π/2 gives (0;10;5).
                        double cosA = Math.Cos (theta_rad);
                        double sinA = Math.Sin (theta_rad);

                        int tmpx = (int)(v0.data[0] * cosA - v0.data[1] * sinA);
                        int tmpy = (int)(v0.data[1] * cosA + v0.data[0] * sinA);
                        int tmpz = v0.data[2];

                        return new Vectori<D> (tmpx, tmpy, tmpz);
                }

                /******************************************************************************
                 * rotateZDeg3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg degrees referent
                 *            to point (0, 0, 0) on z axis.
                 *
                 * Entrada: angle in degrees.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateZDeg3D (Vectori<D> v0, double theta_deg)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateZDeg3D', vector is not 3D!"
                        );

                        // Converts degrees to radians and delegates to rotateZRad3D.
                        return Vectori<D>.rotateZRad3D (v0, (Math.PI / 180.0) * theta_deg);
                }

                /******************************************************************************
                 * rotateRad3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg radiants referent
                 *            to a specific vector.
                 *
                 * Entrada: angle in radiants,
                 *          a specific vector.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateRad3D (Vectori<D> v0, Vectori<D> axis, double theta_rad)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateRad3D', vector is not 3D!"
                        );

                        // Applies the axis-angle (Rodrigues) rotation matrix, which assumes a
                        // unit-length axis; with int components the unit axes are the six signed
                        // coordinate directions. For axis (0;0;1) every entry reduces to the z
                        // rotation, and the result equals rotateZRad3D's.
                        double cosA = Math.Cos (theta_rad);
                        double sinA = Math.Sin (theta_rad);

                        int x = axis.data[0];
                        int y = axis.data[1];
                        int z = axis.data[2];

                        // The axis squares and pairwise products are int and are reused across the
                        // nine matrix entries.
                        int xx = x * x;
                        int yy = y * y;
                        int zz = z * z;

                        int xy = x * y;
                        int xz = x * z;
                        int yz = y * z;

                        // Each output component is one matrix row times v0, evaluated in double
                        // and truncated toward zero.
                        int tmpx = (int)((xx + cosA * (1.0 - xx)) * v0.data[0] +
                                         (xy * (1.0 - cosA) - z * sinA) * v0.data[1] +
                                         (xz * (1.0 - cosA) + y * sinA) * v0.data[2]);

                        int tmpy = (int)((xy * (1.0 - cosA) + z * sinA) * v0.data[0] +
                                         (yy + cosA * (1.0 - yy)) * v0.data[1] +
                                         (yz * (1.0 - cosA) - x * sinA) * v0.data[2]);

                        int tmpz = (int)((xz * (1.0 - cosA) - y * sinA) * v0.data[0] +
                                         (yz * (1.0 - cosA) + x * sinA) * v0.data[1] +
                                         (zz + cosA * (1.0 - zz)) * v0.data[2]);

                        return new Vectori<D> (tmpx, tmpy, tmpz);
                }

                /******************************************************************************
                 * rotateDeg3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg degrees referent
                 *            to a specific vector.
                 *
                 * Entrada: angle in degrees,
                 *          a specific vector.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateDeg3D (Vectori<D> v0, Vectori<D> axis, double theta_deg)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateDeg3D', vector is not 3D!"
                        );

                        // Converts degrees to radians and delegates to rotateRad3D with the same
                        // axis.
                        return Vectori<D>.rotateRad3D (v0, axis, (Math.PI / 180.0) * theta_deg);
                }

                /******************************************************************************
                 * rotateAtRad3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg radiants referent
                 *            to a specific vector at point center.
                 *
                 * Entrada: angle in radiants,
                 *          a specific vector,
                 *          a specific point.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateAtRad3D (Vectori<D> v0, Vectori<D> axis, double theta_rad, Vectori<D> center)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateAtRad3D', vector is not 3D!"
                        );

                        // Works on a copy and moves center to the origin, so the axis passes
                        // through center. (2;1;0) about axis (0;0;1) through (1;1;0) by π/2 goes
                        // to (1;0;0), then (0;1;0), then (1;2;0).
                        Vectori<D> teste = new Vectori<D> ();
                        teste.set (v0);
                        teste -= center;
                        teste = Vectori<D>.rotateRad3D (teste, axis, theta_rad);
                        teste += center;
                        return teste;
                }

                /******************************************************************************
                 * rotateAtDeg3D
                 *
                 * Descrição: rotate vector 3D called by theta_deg degrees referent
                 *            to a specific vector at point center.
                 *
                 * Entrada: angle in degrees,
                 *          a specific vector,
                 *          a specific point.
                 *
                 *****************************************************************************/
                public static Vectori<D> rotateAtDeg3D (Vectori<D> v0, Vectori<D> axis, double theta_deg, Vectori<D> center)
                {
                        Debug.Assert
                        (
                                v0.is3D (),
                                "Invalid call to method 'rotateAtDeg3D', vector is not 3D!"
                        );

                        // Degree form of rotateAtRad3D, using the same conversion as rotateDeg3D.
                        return Vectori<D>.rotateAtRad3D (v0, axis, (Math.PI / 180.0) * theta_deg, center);
                }

                #endregion
        }
}
