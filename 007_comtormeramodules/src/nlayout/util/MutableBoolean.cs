/*
 * Mutable bool holder that can be shared and changed by reference; it starts false.
 */
namespace com.tormera.modules.nlayout.util
{
	using System;
	
	public class MutableBoolean
	{
		virtual public bool Value
		{
			get
			{
				return myValue;
			}
			
			set
			{
				myValue = value;
			}
		}
		public const bool DEFAULT_VALUE = false;
		private bool myValue;
		
		public MutableBoolean()
		{
		}
		
		public override System.String ToString()
		{
			return "MutableBoolean. val = " + myValue;
		}
	}
}
