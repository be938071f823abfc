using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// A multiplicity: written as UML:Multiplicity with one MultiplicityRange (upper -1 for "*"),
	/// read back from the range's lower and upper bounds into a cardinality such as "0..*".
	/// </summary>
	public class XMIMultiplicity : XMIAbstractElement
	{
		public const string MULTIPLICITY = "Multiplicity";
		public const string UNLIMITED = "-1";

		private string myCardinality;

		public override string getRegClass()
		{
			return XMIElementRegClass.MULTIPLICITY;
		}

		public XMIMultiplicity()
		{
			myName = MULTIPLICITY;
		}

		public XMIMultiplicity(XMLWriter writer, string cardinality) : base(writer)
		{
			myName = MULTIPLICITY;
			myCardinality = cardinality;
		}

		/// <summary>
		/// A null or unreadable cardinality writes nothing.
		/// </summary>
		public override void writeXMI11Element()
		{
			string[] range = toRange(myCardinality);
			if (range == null)
				return;
			myWriter.writeStartTag("UML", MULTIPLICITY);
			myWriter.writeAttribute("xmi.id", XMI11Export.getElementID(new object()));
			myWriter.writeCloseBrasket();
			myWriter.writeStartTag("UML", "Multiplicity.range", true);
			myWriter.writeStartTag("UML", "MultiplicityRange");
			myWriter.writeAttribute("xmi.id", XMI11Export.getElementID(new object()));
			myWriter.writeAttribute("lower", range[0]);
			myWriter.writeAttribute("upper", range[1]);
			myWriter.writeCloseBrasket(true);
			myWriter.writeEndTag("UML", "Multiplicity.range");
			myWriter.writeEndTag("UML", MULTIPLICITY);
		}

		/// <summary>
		/// The cardinality read: from the range bounds, else from the element's text.
		/// </summary>
		public virtual string getRwiPropertyValue()
		{
			string lower = getAttributeValue("lower");
			string upper = getAttributeValue("upper");
			if (lower != null || upper != null)
				return toRwiPropertyValue(lower, upper);
			if (myTextValue != null && myTextValue.Length > 0)
				return myTextValue;
			return myCardinality;
		}

		/// <summary>
		/// "1" and "1".."1" give "1"; an upper bound of -1 or "*" gives "*"; "0".."-1" gives "0..*".
		/// </summary>
		public static string toRwiPropertyValue(string lower, string upper)
		{
			if (upper != null && (UNLIMITED.Equals(upper.Trim()) || "*".Equals(upper.Trim())))
				upper = "*";
			if (lower == null || lower.Trim().Length == 0)
				return upper;
			lower = lower.Trim();
			if (upper == null || upper.Trim().Length == 0 || lower.Equals(upper.Trim()))
				return lower;
			return lower + ".." + upper.Trim();
		}

		/// <summary>
		/// A cardinality XMI can hold: a number, "*", or "n..m" with m a number or "*".
		/// </summary>
		public static bool isValidCardinality(string cardinality)
		{
			return toRange(cardinality) != null;
		}

		public static void setSupplierCardinality(Entity element, string cardinality)
		{
			setCardinality(element, XMIPropertySet.SUPPLIER_CARDINALITY, cardinality);
		}

		public static void setClientCardinality(Entity element, string cardinality)
		{
			setCardinality(element, XMIPropertySet.CLIENT_CARDINALITY, cardinality);
		}

		private static void setCardinality(Entity element, string property, string cardinality)
		{
			if (element != null && cardinality != null && cardinality.Length > 0)
				XMIImportUtils.setPropertySilent(element, property, cardinality);
		}

		/// <summary>
		/// Lower and upper bound of a cardinality ("*" as -1), or null when it is none.
		/// </summary>
		private static string[] toRange(string cardinality)
		{
			if (cardinality == null)
				return null;
			string text = cardinality.Trim();
			if ("*".Equals(text))
				return new string[] { "0", UNLIMITED };
			int dots = text.IndexOf("..");
			string lower = dots < 0 ? text : text.Substring(0, dots).Trim();
			string upper = dots < 0 ? text : text.Substring(dots + 2).Trim();
			if ("*".Equals(upper))
				upper = UNLIMITED;
			int low, high;
			if (!int.TryParse(lower, out low) || !int.TryParse(upper, out high) || low < 0
				|| (high != -1 && high < low))
				return null;
			return new string[] { lower, upper };
		}
	}
}
