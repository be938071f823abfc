using System;


namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for CannotShiftException.
	/// </summary>
	/// 
	[Serializable]
	public class CannotShiftException : System.Exception
	{
		/// <summary>
		/// Carries no message or state; the type alone tells callers a shift was refused.
		/// </summary>
		public CannotShiftException()
		{
		}
	}
}
