/*
 * Serializable system exception that carries only a message.
 */
namespace com.tormera.modules.nlayout
{
	using System;
	
	[Serializable]
	public class MethodCannotBeApplied:System.SystemException
	{
		public MethodCannotBeApplied(System.String message):base(message)
		{
		}
	}
}
