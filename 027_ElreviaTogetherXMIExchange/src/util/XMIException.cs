/*
 * An exception whose message is looked up by resource key through XMIInterchangeMessages and
 * filled in by String.Format. A key with no entry gives "!key!" text. In the one- to
 * four-parameter forms, null parameters become empty strings. The class is marked Serializable.
 */
using System;

namespace Elrevia.Together.XMIExchange.util
{
	
	[System.Serializable]
	public class XMIException:System.Exception
	{
		public XMIException(System.String keyValue):base(XMIInterchangeMessages.getString(keyValue))
		{}
		public XMIException(System.String keyValue, System.String param1):base(XMIInterchangeMessages.getFormattedString(keyValue, param1))
		{}
		public XMIException(System.String keyValue, System.String param1, System.String param2):base(XMIInterchangeMessages.getFormattedString(keyValue, param1, param2))
		{}
		public XMIException(System.String keyValue, System.String param1, System.String param2, System.String param3):base(XMIInterchangeMessages.getFormattedString(keyValue, param1, param2, param3))
		{}
		public XMIException(System.String keyValue, System.String param1, System.String param2, System.String param3, System.String param4):base(XMIInterchangeMessages.getFormattedString(keyValue, param1, param2, param3, param4))
		{}

		/// <summary>
		/// The six parameters are packed into an array and go through the array constructor. That
		/// path passes them straight to String.Format with no null replacement.
		/// </summary>
		public XMIException(System.String keyValue, System.String param1, System.String param2, System.String param3, System.String param4, System.String param5, System.String param6):this(keyValue, new System.String[]{param1, param2, param3, param4, param5, param6})
		{
		}
		public XMIException(System.String keyValue, System.String[] parameters):base(XMIInterchangeMessages.getFormattedString(keyValue, parameters))
		{}
	}
}
