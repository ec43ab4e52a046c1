/*
 * Sums three filled 3D integer vectors and reads the first component, 10.
 */
namespace cg
{
	internal class Testei
	{
		private Testei ()
		{
			Vectori<_3D> v1 = new Vectori<_3D> (2);
			Vectori<_3D> v2 = new Vectori<_3D> (3);
			Vectori<_3D> v3 = new Vectori<_3D> (5);

			Vectori<_3D> v123 = (v1 + v2) + v3;

			int teste = v123.get () [0];
		}
	}

}
