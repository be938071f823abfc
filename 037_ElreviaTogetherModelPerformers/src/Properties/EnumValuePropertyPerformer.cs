/*
 * Narrows the attribute property performer to a fixed name set for enum values, with no tag
 * property names appended.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class EnumValuePropertyPerformer : AttributePropertyPerformer
	{
		/// <remarks>Language-independent properties for enum values</remarks>
		static ArrayList ourPropertyNames;
		
		static EnumValuePropertyPerformer()
		{
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add(SciProperties.PROP_NAME);
			ourPropertyNames.Add(SciProperties.PROP_INITIALVALUE);
			ourPropertyNames.Add(SciProperties.PROP_ALIAS);
			ourPropertyNames.Add(SciProperties.PROP_DOCCOMMENT);
			ourPropertyNames.Add(SciProperties.PROP_STEREOTYPE);
			ourPropertyNames.Add(SciProperties.PROP_ASSOCIATES);
			ourPropertyNames.Add(SciProperties.PROP_LANGUAGE);

            ourPropertyNames.Add(SciProperties.PROP_ATTRIBUTECONTAINER_CODE);
			ourPropertyNames.Add(SciProperties.PROP_SINCE);
		}	

		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			// The shared static list itself is returned, not a copy, so a caller that modifies it
			// changes the set for every enum value.
			return ourPropertyNames;
		}
	}
}
