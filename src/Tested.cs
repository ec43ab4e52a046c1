/*
 * Adds three 3D double vectors; each component is 2 + 3 + 5, so x ends up 10.
 */
namespace cg
{
	class Tested
	{
		private Tested()
		{
			Vectord<_3D> v1 = new Vectord<_3D>(2.0);
			Vectord<_3D> v2 = new Vectord<_3D>(3.0);
			Vectord<_3D> v3 = new Vectord<_3D>(5.0);
			Vectord<_3D> v = v1 + v2 + v3;
			double x = v.get()[0];
		}
	}
}
