/*
 * Exposes a fixed, read-only string taken from a resource provider and caches it after the first
 * lookup that returns a value.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// This class represents a very simple property performer to show a resources.properties
	/// string as a non editable property.
	/// </summary>
	public class ConstantStringPropertyPerformer : BasicPropertyPerformer
	{
		/// <summary>
		/// Cache for the formatted resource string; null means it has not been loaded yet.
		/// </summary>
		String myValue = null;
		String myValueKey;
		IResProvider myResProvider;
		
		public ConstantStringPropertyPerformer(String valKey, IResProvider resProvider)
		{
			myValueKey = valKey;
			myResProvider = resProvider;
		}
		
		protected override String GetValue(Element element, String propName)
		{
			// The result is shared by every element and property name; if the formatted value is
			// null, the lookup repeats on the next read, and with no provider the method returns
			// null.
			if(myResProvider != null && myValue == null)
				myValue = this.formatResourceValue(myResProvider.GetString(myValueKey));
			return myValue;
		}
		
		/// <summary>
		/// Reports no properties or names and refuses every set and add request, so the value can
		/// only be read through GetValue.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element, String propName)
		{
			return EmptyEnumeration.getPropertyEnumeration();
		}
		
		protected override ICollection PropertyNames(Element element)
		{
			return EMPTY_STRING_COLLECTION;
		}
		
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			return false;
		}
		
		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			return null;
		}

		protected override bool CanAddProperty(Element element, String propName, String propValue)
		{
			return false;
		}
		protected override Property AddProperty(Element element, String propName, String propValue)
		{
			return null;
		}
		
		/// <summary>
		/// Override point for subclasses to change the raw resource string before it is cached; the
		/// default returns it unchanged.
		/// </summary>
		protected virtual String formatResourceValue(String val)
		{
			return val;
		}

	}
}
