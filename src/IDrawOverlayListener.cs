namespace cg
{
	/** Entities implementing this interface are drawn during the overlay
	 * pass, after the 3D drawing, in window coordinates.
	 * @see DrawOverlayNotifier
	 */
	public interface IDrawOverlayListener
	{
		/// <summary>
		/// Runs with blending on, in pixel coordinates with (0,0) at the lower left.
		/// </summary>
		void DrawOverlay();
	}
}
