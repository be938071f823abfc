/*
 * Static helpers that read model element properties for diagram shapes. They provide a display
 * name, boolean conversions, and stereotype checks that classify links by the metaclasses of their
 * two ends.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class ViewmapUtil
	{
		public static int ROUND_RECTANGLE_RADIUS = 3;
		/// <summary>
		/// The Alias property wins. The $name property is used only when Alias is null, so an empty
		/// alias is still returned.
		/// </summary>
		public static string getName(IDiagramElement diagel)
		{
			string text = diagel.ElementEntity.getPropertyValue("Alias");
			if (text == null)
			{
				text = diagel.ElementEntity.getPropertyValue("$name");
			}
			return text;
		}
		/// <summary>
		/// Null yields false; otherwise Convert.ToBoolean decides. A string like "True" gives true,
		/// and a string like "yes" throws FormatException.
		/// </summary>
		public static bool getPropertyAsBool(object propValue)
		{
			bool result = false;
			if (propValue != null)
			{
				result = System.Convert.ToBoolean(propValue);
			}
			return result;
		}
		/// <summary>
		/// The comparison is ordinal and case-sensitive against "True", so "true" and null both
		/// yield false.
		/// </summary>
		public static bool convertFromString(string strValue)
		{
			return bool.TrueString.Equals(strValue);
		}
		public static bool checkStereotype(Element element, string val)
		{
			PropertyEnumeration propertyEnumeration = element.properties("@stereotype");
			while (propertyEnumeration.hasMoreElements())
			{
				if (string.Compare(val, propertyEnumeration.next().getValue()) == 0)
				{
					return true;
				}
			}
			return false;
		}
		public static bool isCommunicateLink(Element element)
		{
			if (!Elrevia.Together.Diagram.Basics.Diagram.Shapes.ViewmapUtil.checkStereotype(element, "communicate"))
			{
				return false;
			}
			Link link = element as Link;
			if (link.Source == null || link.Destination == null)
			{
				return false;
			}
			// Accepts either direction: Use Case to Actor, or Actor to Use Case. Any other pairing
			// returns false.
			if (!("Use Case" == link.Source.getMetaInfo().TheMetaclass) || !("Actor" == link.Destination.getMetaInfo().TheMetaclass))
			{
				if (!("Use Case" == link.Destination.getMetaInfo().TheMetaclass) || !("Actor" == link.Source.getMetaInfo().TheMetaclass))
				{
					return false;
				}
			}
			return true;
		}
		public static bool isSupportingLink(Element element)
		{
			if (!Elrevia.Together.Diagram.Basics.Diagram.Shapes.ViewmapUtil.checkStereotype(element, "supports"))
			{
				return false;
			}
			Link link = element as Link;
			if (link.Source == null || link.Destination == null)
			{
				return false;
			}
			// Both ends must be Component, and the destination must also carry the interface
			// stereotype.
			if ("Component" != link.Source.getMetaInfo().TheMetaclass || "Component" != link.Destination.getMetaInfo().TheMetaclass)
			{
				return false;
			}
			if (!Elrevia.Together.Diagram.Basics.Diagram.Shapes.ViewmapUtil.checkStereotype(link.Destination, "interface"))
			{
				return false;
			}
			return true;
		}
	}
}
