/*
 * Reads and writes element properties by finding the design-model element behind each model
 * element and delegating to it. A few names are computed rather than stored. When no design-model
 * element is found, GetValue returns null and the checks return false, but SetValue still returns
 * an adapter holding the requested value. DMLinkPropertyPerformer is a single lazily created
 * instance that adds link-specific names: client and supplier names taken from the link ends, and
 * a link kind reduced to one of three values.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// A performer that is used to handle properties.
	/// </summary>
	public class PropertiesPerformer : BasicPropertyPerformer
    {
		protected override string GetValue(Element element, string propName)
        {
            string ret = null;
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            if (el != null)
            {
                switch (propName)
                {
					case "$referencedUin":
						// The referenced uin is worked out from the design element rather than
						// read as a stored property.
						ret = DSUtils.UinHelper.getExternalizedReferencedUin(el);
						break;
					case "$containingView":
                        // A diagram has no containing view, so it gets null. Any other element
                        // looks up its diagram and reports that diagram's Uid as a uin.
                        ret = el is IDSDiagram ? null : DSUtils.UinHelper.getUin(DSUtils.getDiagram(el).Uid);
                        break;
                    case "$language":
                        ret = "design";
                        break;
                    default:
                        ret = el.getProperty(propName);
                        break;
                }
            }
            return ret;
        }

		protected override bool CanSetValue (Element element, string propName, string propValue, Element template)
		{
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            if (el == null) return false;
            // Only checks that a backing element exists. The name and value are not examined.
            return true;
        }

		protected override Property SetValue (Element element, string propName, string propValue, Element template)
		{
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            if (el != null)
            {
                el.setProperty(propName, propValue);
            }
            // The adapter is returned even when no backing element was found, so the caller gets a
            // property although nothing was stored.
            return new PropertyAdapter(propName, propValue, element);
        }

        protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            if (el == null) return false;
			return el.canAddProperty (propName, propValue);
        }

		protected override Property AddProperty (Element element, string propName, string propValue)
		{
            Property ret = null;
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            if (el == null) return null;

            IDSProperty newProp = el.addProperty(propName, propValue);
            if (newProp != null)
            {
                // The property is wrapped only when addProperty actually created one; otherwise
                // the result stays null.
                ret = DSUtils.CreateProperty(newProp, element);
            }

            return ret;
        }

		protected override PropertyEnumeration Properties (Element element, string propName)
		{
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			// el may be null here when no backing element exists.
			return DSUtils.GenerateDSProperties (propName, element, el);
		}

		protected override ICollection PropertyNames (Element element)
		{
            IDSElement el = DMPerformerUtil.FindDSElement(element);
            return DSUtils.GetDSPropertyNames(el);
        }

		protected virtual bool IsPropertyReadOnly (Element element, string propName)
		{
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			// With no backing element the property counts as read-only. Otherwise the element's
			// own read-only state decides, whatever propName is.
			if (el == null) return true; 
			return DSUtils.IsElementReadOnly (el);
		}
	}

	/// <summary>
	/// Performer to handle dm link properties.
	/// </summary>
	public class DMLinkPropertyPerformer : PropertiesPerformer
	{
		/// <summary>
		/// Created on the first read of Instance and reused after that; the protected constructor
		/// leaves Instance as the way in.
		/// </summary>
		private static DMLinkPropertyPerformer myInstance;

		protected DMLinkPropertyPerformer ()
		{
		}

		/// <summary>
		/// Returns instance of DMLinkPropertyPerformer.
		/// </summary>
		public static DMLinkPropertyPerformer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new DMLinkPropertyPerformer ();
				}
				return myInstance;
			}
		}

		protected override string GetValue (Element element, string propName)
		{
			Entity entElem = element as Entity;
			if (entElem == null)
			{
				// A non-Entity element gives an empty string, where the base gives null.
				return "";
			}
			string propValue = "";
			switch (propName)
			{
				case "$name":
					propValue = element.getUniqueName ().getName ();
					break;
				case "$Client":
					{
						// Assumes the entity is a Link; the cast throws if it is not.
						Entity client = ((Link)entElem).Source as Entity;
						if (client == null)
						{
							// With no client end, the value stays an empty string.
							break;
						}
						propValue = client.getPropertyValue ("$qualified_name");
						// Prefers the qualified name. A null, empty or all-space value such as "
						// " trims to length 0 and falls back to the unique name.
						if (propValue == null || propValue.Trim ().Length == 0)
						{
							propValue = client.getUniqueName ().getName ();
						}
						break;
					}
				case "$Supplier":
					{
						// Same rule as the client, applied to the Destination end.
						Entity supplier = ((Link)entElem).Destination as Entity;
						if (supplier == null)
						{
							break;
						}
						propValue = supplier.getPropertyValue ("$qualified_name");
						if (propValue == null || propValue.Trim ().Length == 0)
						{
							propValue = supplier.getUniqueName ().getName ();
						}
						break;
					}
				case "$language":
					{
						propValue = "design";
						break;
					}
				case "@link":
					{
						propValue = base.GetValue(element,propName) ;
						// Keeps only "aggregation" and "aggregationByValue"; any other stored
						// value, null included, becomes "association".
						if (propValue != "aggregation" && propValue != "aggregationByValue")
						{
							propValue = "association";
						}
						break;
					}

				case "$generic_parameters_text":
					{
						// Handled exactly like the default case.
						propValue = base.GetValue (element, propName);
						break;
					}	
				default:
						propValue = base.GetValue (element, propName);
						break;
			}

			return propValue;
		}
	}
}
