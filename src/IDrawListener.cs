namespace cg
{
	/** Entities implementing this interface are drawn during the main
	 * 3D drawing pass.
	 * @see DrawNotifier
	 */
	public interface IDrawListener
	{
		/// <summary>
		/// Runs with depth testing on and before the overlay pass.
		/// </summary>
		void Draw();
	}
}
