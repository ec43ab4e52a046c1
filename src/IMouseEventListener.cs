namespace cg
{
	/** IMouseeventListeners respond to the Notify() dispatch, implementing these methods,
	 * which take mouse events.
	*/
	public interface IMouseEventListener
	{
		// Automatically called when mouse button is pressed. Passes mouse position.
		void OnMouse(int button, int button_state, int x, int y);
		// Automatically called when mouse moved, while any button is depressed. Passes mouse position.
		void OnMouseMotion(int x, int y);
		// Automatically called when mouse moved, while no button is depressed. Passes mouse position.
		void OnMousePassiveMotion(int x, int y);
	}
}
