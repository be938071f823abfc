using System.Diagnostics;

namespace Elrevia.SCI.Impl.MSIL
{
	/// <summary>
	/// A set of functions to trace the data flow and to invalidate assumptions.
	/// </summary>
	internal class ClsLibImplState
	{
		/// <summary>
		/// Used for documentation of design decisions.
		/// </summary>
		/// <param name="decision">documents the design decision in this case</param>
		public static void DesignDecision(string decision)
		{
		}


		/// <summary>
		/// Only returns the condition, so a false check only filters out the item at the call site
		/// and never throws.
		/// </summary>
		public static bool Assert(bool condition)
		{
			return condition;
		}


		/// <summary>
		/// Use to log data flow.
		/// </summary>
		/// <param name="message"></param>
		public static void Trace(string message)
		{
		}

		/// <summary>
		/// Use to log data flow.
		/// </summary>
		/// <param name="message"></param>
		public static void TraceWithContext(string message)
		{
		}
		
		/// <summary>
		/// Neither state does anything, so unsupported operations return silently.
		/// </summary>
		public static void IndicateState(ImplState state, ImplAction action)
		{
			switch (state)
			{
				case ImplState.NotImplemented:
					break;
				case ImplState.NotSupported:
	
				break;
			}
		}


		/// <summary>
		/// Frame 2 skips this method and its direct caller. Note that the guard only checks for
		/// more than 1 frame.
		/// </summary>
		private static string WhoIsCalling()
		{
			StackTrace ST = new StackTrace();

			// Get calling method name
			if (ST.FrameCount>1)
			{
				StackFrame SF = ST.GetFrame(2);
				return SF.GetMethod().ReflectedType.Name + "." +  SF.GetMethod().Name;
			}
			else
			{
				return "";
			}
		}
	}
}
