/*
 * Declares an empty class Test whose constructor does nothing.
 */
namespace cg
{
	public class Test
	{
		public Test ()
		{

		}
	}
}
