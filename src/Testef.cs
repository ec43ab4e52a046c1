/*
 * Same sum with float vectors: every component is 10f, so x is 10f.
 */
namespace cg
{
	class Testef
	{
		private Testef()
		{
			Vectorf<_3D> v1 = new Vectorf<_3D>(2f);
			Vectorf<_3D> v2 = new Vectorf<_3D>(3f);
			Vectorf<_3D> v3 = new Vectorf<_3D>(5f);
			Vectorf<_3D> v = v1 + v2 + v3;
			float x = v.get()[0];
		}
	}
}
