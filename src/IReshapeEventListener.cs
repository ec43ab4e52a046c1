namespace cg
{
	/** This interface is an abstract class and defines methods to be implemented by classes
	that must respond to resize events. An Entity implementing this interface will have 
	an OnReshape method during which reshape logic is executed. */
	public interface IReshapeEventListener
	{
		/// <summary>
		/// Receives the new window width and height in pixels.
		/// </summary>
		void OnReshape(int width, int height);
	}
}
