/*
 * Defines an ApplicationException subclass whose three constructors pass nothing, a message, or a
 * message with its inner exception to the base class.
 */
using System;

namespace Elrevia.Together.Core.Config
{
	public class DesignerConfigManagerException : ApplicationException
	{
		public DesignerConfigManagerException() 
		{

		}
		public DesignerConfigManagerException(string message) : base(message)
		{

		}
		public DesignerConfigManagerException(string message, Exception innerException) : base(message,innerException)
		{

		}
	}
}
