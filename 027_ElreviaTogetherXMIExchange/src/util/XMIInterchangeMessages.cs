/*
 * Turns resource keys into user-facing text. getStringFromResource asks the caller's resource
 * provider; when that gives null or an empty string, it returns the key wrapped in '!' so a
 * missing entry stays visible. The getFormattedString overloads pass that text to String.Format,
 * and the fixed-arity ones first replace null arguments with empty strings. getMetaclassString
 * names an element's metaclass for messages.
 */
using System;

namespace Elrevia.Together.XMIExchange.util
{
	using ResourcesAccess = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	
	public class XMIInterchangeMessages
	{
		
		public static System.String getMetaclassString(Element element)
		{
			if (element == null)
			{
				return null;
			}
			// Formats the MetaclassName resource with the registration class. If that gives null,
			// it falls back to the metaclass part of the element's unique name and prints a note.
			System.String str = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.GetStringResource("MetaclassName", new Object[]{element.getMetaInfo().TheRegistrationClass});
			if (str == null)
			{
				str = element.getUniqueName().getMetaclass();
				Diagnostic.print("Resource metaclass string not found for" + str);
			}
			return str;
		}
		
		private static System.String getStringFromResource(System.String key)
		{
			System.String msg = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString(key);
			if (msg != null && msg.Length > 0)
			{
				return msg;
			}
			else
			{
				// A missing key "a.b" gives "!a.b!". That text has no placeholders, so
				// String.Format drops any arguments.
				return "!" + key + "!";
			}
		}
		
		public static System.String getString(System.String key)
		{
			return getStringFromResource(key);
		}
		
		public static System.String getFormattedString(System.String key, System.Object arg)
		{
			System.String msg = getStringFromResource(key);
			if (arg == null)
			{
				arg = "";
			}
			return System.String.Format(msg, new System.Object[]{arg});
		}
		public static System.String getFormattedString(System.String key, System.Object arg1, System.Object arg2)
		{
			System.String msg = getStringFromResource(key);
			if (arg1 == null)
			{
				arg1 = "";
			}
			if (arg2 == null)
			{
				arg2 = "";
			}
			return System.String.Format(msg, new System.Object[]{arg1, arg2});
		}
		
		public static System.String getFormattedString(System.String key, System.Object arg1, System.Object arg2, System.Object arg3)
		{
			System.String msg = getStringFromResource(key);
			if (arg1 == null)
			{
				arg1 = "";
			}
			if (arg2 == null)
			{
				arg2 = "";
			}
			if (arg3 == null)
			{
				arg3 = "";
			}
			return System.String.Format(msg, new System.Object[]{arg1, arg2, arg3});
		}
		
		public static System.String getFormattedString(System.String key, System.Object arg1, System.Object arg2, System.Object arg3, System.Object arg4)
		{
			System.String msg = getStringFromResource(key);
			if (arg1 == null)
			{
				arg1 = "";
			}
			if (arg2 == null)
			{
				arg2 = "";
			}
			if (arg3 == null)
			{
				arg3 = "";
			}
			if (arg4 == null)
			{
				arg4 = "";
			}
			return System.String.Format(msg, new System.Object[]{arg1, arg2, arg3, arg4});
		}
		/// <summary>
		/// A bool cannot be null, so no replacement is needed here.
		/// </summary>
		public static System.String getFormattedString(System.String key, bool arg)
		{
			System.String msg = getStringFromResource(key);
			return System.String.Format(msg, new System.Object[]{arg});
		}
		public static System.String getFormattedString(System.String key, System.Object[] arg)
		{
			System.String msg = getStringFromResource(key);
			// The array goes straight to String.Format as its argument list. Null entries are not
			// replaced, and the array must cover every placeholder index in the message, or
			// String.Format throws FormatException.
			return System.String.Format(msg, arg);
		}
	}
}
