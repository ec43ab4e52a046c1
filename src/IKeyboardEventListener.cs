using System.Windows.Forms;

namespace cg
{
	/** Subclasses of Entity _can_ receive keyboard events. Implement this interface, 
	 * and add it to the KeyboardEventNotifier, to receive notices of keyboard events.
	 * Using the reference KeyEventArgs argument is the best way to know what key was pressed,
	 * because code to translate keyboard event codes into ASCII might change from system
	 * to system. Hence, using these abstract arguments should make a more portable application.
	 * */
	public interface IKeyboardEventListener
	{
		/// <summary>
		/// The event args are passed as they are, so a listener reads key codes from them rather
		/// than converted characters.
		/// </summary>
		void OnKeyDown(KeyEventArgs eKey);
		void OnKeyUp(KeyEventArgs eKey);
	}
}
