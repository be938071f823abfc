/*
 * Serves as a base for performers that answer property requests for one element by forwarding them
 * to the element picked by GetPropertySource. Every get, set, add and check is routed there. When
 * the source is null, reads, sets and adds return null, the can-checks and HasProperty return
 * false, and IsPropertyReadOnly returns true, so nothing is shown as editable.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
    internal abstract class DelegatePropertyPerformer : PropertiesPerformer
    {
        /// <summary>
        /// Picks the element that actually holds the values; returning null disables every
        /// operation below.
        /// </summary>
        protected abstract Element GetPropertySource(Element element);
        public DelegatePropertyPerformer()
        {}

        protected override string GetValue(Element element, string propName)
        {
			string result = null;
			Element elm = GetPropertySource(element);
			if(elm != null)
			{
				result = elm.getPropertyValue(propName);
			}
        
            return result;
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
			bool result = false;
			Element elm = GetPropertySource(element);
			if(elm != null)
				result = elm.canSetPropertyValue(propName, propValue); 
			
			return result;
        }

		protected override Property SetValue(
			Element element,
			string propName,
			string propValue,
			Element template)
		{
			Property result = null;
			Element elm = GetPropertySource(element);
			if(elm != null)
				result = elm.setPropertyValue(propName, propValue);
			
			return result;
		}

		protected override bool CanAddProperty(
			Element element, 
			string propName,
			string propValue)
		{
			bool result = false;
			Element elm = GetPropertySource(element);
			if(elm != null)
				result = elm.canAddProperty(propName, propValue);
			
			return result;
		}

		protected override Property AddProperty(
			Element element, 
			string propName,
			string propValue)
		{
			Property result = null;
			Element elm = GetPropertySource(element);
			if(elm != null)
				result = elm.addProperty(propName, propValue);
			
			return result;
		}

        
		protected override bool IsPropertyReadOnly(
			Element element, 
			string propName)
		{
			bool result = true;
			Element elm = GetPropertySource(element);
			// Read-only status applies the base rules to the source element, not to the element
			// that was asked.
			if(elm != null)
				result = base.IsPropertyReadOnly(elm, propName);
			
			return result;
		}

		protected override bool HasProperty(
			Element element, 
			string propName)
		{
			bool result = false;
			Element elm = GetPropertySource(element);
			if(elm != null)
				result = elm.hasProperty(propName);
			
			return result;
		}
	}

}
