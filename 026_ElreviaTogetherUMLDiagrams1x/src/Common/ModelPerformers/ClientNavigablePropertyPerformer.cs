/*
 * Maps the @clientNavigability property to three values and treats "$clientNavigable" as the
 * default, which is never stored explicitly.
 */
using System;


using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	public class ClientNavigablePropertyPerformer : PropertyPerformer
	{
		public ClientNavigablePropertyPerformer() 
			: base ("@clientNavigability")
		{
		}
			

		protected override String GetValue(Element element, String propName)
		{
			Entity entity = element as Entity;
			if (entity == null)
			{
				return null;
			}
			
			String value = null;
			value = base.GetValue(element, propName);
			// A null or missing value, or any unrecognized string, reads back as
			// "$clientNavigable", so callers see only one of the three values.
			if (value != "$clientNavigableExplicitly" && value != "$clientNotNavigable")
			{
				value = "$clientNavigable";
			}
			
			return value;
		}
			
		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			Property property = null;
			// The default value is passed to the base as null rather than stored, which pairs with
			// the read-side mapping above.
			if ("$clientNavigable" == propValue)
			{
				property = base.SetValue(element, propName, null, template);
			}
			else
			{
				property = base.SetValue(element, propName, propValue, template);
			}
			
			return property;
		}
	}
}
