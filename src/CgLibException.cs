/*
 * Library exception type, thrown for example when a Group is asked to act as a listener it does
 * not implement.
 */
using System;

namespace cg
{
	public class CgLibException : ApplicationException
	{
		public CgLibException()
		  { }
		public CgLibException(string message) 
		  : base(message)
		  { }
		public CgLibException(string message, Exception innerException)
		  : base(message, innerException)
		  { }
	}
}
