/*
 * Holds one enabled flag, true by default, which callers switch with Enable, Disable, Toggle or
 * Set and read with IsEnabled.
 */
using System;
namespace cg
{
	public class State
	{
		private Boolean _isEnabled;

		public State()
		{
			_isEnabled = true;
		}

		public State(Boolean isEnabled)
		{
			_isEnabled = isEnabled;
		}

		public void Enable()
		{
			_isEnabled = true;
		}

		public void Disable()
		{
			_isEnabled = false;
		}

		public void Toggle()
		{
			_isEnabled = !_isEnabled;
		}

		public Boolean IsEnabled()
		{
			return _isEnabled;
		}

		public void Set(Boolean isEnabled)
		{
			_isEnabled = isEnabled;
		}

		override public String ToString()
		{
			// Prints, for example, "State = True".
			return "State = " + _isEnabled;
		}
	}
}
