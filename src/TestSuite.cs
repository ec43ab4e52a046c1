/*
 * Declares an empty class TestSuite whose constructor does nothing.
 */
namespace cg
{
	public class TestSuite
	{
		public TestSuite ()
		{

		}
	}
}
