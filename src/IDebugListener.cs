namespace cg
{
	/** This interface has a single method, which is called when
	 * a debug event is dispatched (i.e., a key is pressed or released).
	 * Since there is one notifier for debug events, this interface is 
	 * useful for anything that needs debugging. All of cg's debug
	 * routines may get removed.
	 @see DebugNotifier
	 */
	public interface IDebugListener
	{
		/// \brief Called when any debug event happens
		void Debug();
	}
}
