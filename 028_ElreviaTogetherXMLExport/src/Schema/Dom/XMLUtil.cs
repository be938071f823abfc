/*
 * Finds, among a parent's children with a given element name, the first whose "name" attribute
 * equals childName, and returns null when none does. hasChildElement wraps the result as a plain
 * XMLNode and tests it for null.
 */
using System;

namespace Elrevia.Together.XMLExport.Schema.Dom
{
public class XMLUtil
{
	public static bool hasChildElement(XMLNode parentNode, string elementName, 
										string childName)
	{
		XMLNode child = getChildElement(null, parentNode, elementName, childName);
		return (child != null);
	}

	public static XMLNode getChildElement(System.Type instantiator, XMLNode parentNode, 
										string elementName, string childName)
	{
		int count = parentNode.getElementsCount(null, elementName);
		for (int i = 0; i < count; i++) 
		{
			// Each getElementAt call rescans the children from the start to reach position i.
			XMLNode child = parentNode.getElementAt(instantiator, null, elementName, i);
			String childNameValue = child.getAttribute("name");
			if (childNameValue != null && childNameValue.Equals(childName))
			{
				return child;
			}
		}
		return null;
	}
}
}
