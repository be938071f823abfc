/*
 * Turns a display name and a value into Property elements for the export. A null value, an empty
 * string, an array with no non-empty entries, or an object whose text is empty gives null rather
 * than an empty array. A string becomes one property with angle brackets escaped and line breaks
 * turned into <br />. Each non-empty array entry becomes its own property, and any other object
 * goes through ToString. createProperty builds each element and, for hyperlinks, also fills its
 * idref with a link target.
 */
using Elrevia.Together.XMLExport.Schema;
using System;
using System.Collections;

namespace Elrevia.Together.XMLExport
{
public class PropertyUtil
{
	public static readonly String FILE_PROTOCOL_PREFIX = "file:";
	public static readonly String HTTP_PROTOCOL_PREFIX = "http://";

	public static Property[] getProperties(String displayName, Object value)
	{
		if (value == null) 
		{
			return null;
		}
		else if (value  is String)
		{
			if (((String) value).Length > 0)
			{
				// Properties are displayed in a HTML panel
				// Return the same HTML code
				String html = ((String) value).Replace("<", "&lt;").Replace(">", "&gt;");
				// Trim runs after escaping, so "a\nb \n" becomes "a<br />b".
				html = html.Trim().Replace("\n","<br />");
				return new Property[] {createProperty(displayName, html, null)};
			} 
		}
		else if (value is String[])
		{
			bool hyperlink = false;

			// Only the exact name "hyperlinks" gives the entries a link target; any other name
			// stores them as plain text.
			if ("hyperlinks".Equals(displayName))
			{ 
				hyperlink = true; 
			}                     

			ArrayList props = new ArrayList();
			for (int j = 0; j < ((String[])value).Length; j++)
			{
				String cur = ((String[])value)[j];

				if (cur.Length == 0)
				{
					continue;
				}    

				if (hyperlink)
				{
					if (cur.StartsWith(FILE_PROTOCOL_PREFIX))
					{
						cur = cur.Substring(FILE_PROTOCOL_PREFIX.Length);
						props.Add(createProperty(displayName, cur, "file:///" + cur));
					}
					else if (cur.StartsWith(HTTP_PROTOCOL_PREFIX))
					{
						cur = cur.Substring(HTTP_PROTOCOL_PREFIX.Length);
						props.Add(createProperty(displayName, cur, HTTP_PROTOCOL_PREFIX + cur));
					}
					else   
					{
						// Hyperlinks with any other scheme are kept as given when they pass the Uri
						// check; one that fails it is left out.
						try 
						{
							new Uri(cur);
							props.Add(createProperty(displayName, cur, cur));
						}
						catch (Exception ) 
						{ /*ignore*/ }
					}
				}
				else 
				{
					props.Add(createProperty(displayName, cur, null));
				}
			}
			if (props.Count == 0)
			{
				return null;
			}
			return (Property[]) props.ToArray(typeof(Property));
		} 
		else 
		{
			String text = value.ToString();
			if (text.Length > 0)
			{
				return new Property[] {createProperty(displayName, text, null)};
			} 
		}
		return null;
	}

	/// <summary>
	/// One leading "$" or "@" is dropped from the name, so "$author" becomes "author". idref is
	/// only set when a reference is given.
	/// </summary>
	private static Property createProperty(String name, String value, String reference) 
	{
		Property result = new Property();

		if (name != null)
		{
			if (name.StartsWith("$") || name.StartsWith("@"))
			{
				name = name.Substring(1);
			}
		}
        var n = new Schema.BaseTypes.XSString(name);
		result.setName(n);
		result.setValue(value);

		if (reference != null) 
		{
            var r = new Schema.BaseTypes.XSString(reference);
			result.setIdref(r);
		}

		return result;
	}
}
}
