/*
 * Names the language-independent properties of an enum for the class property performer it
 * extends, returning on each request a new list of the fixed set followed by the element's tag
 * property names.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class EnumPropertyPerformer : ClassPropertyPerformer
	{
		/// <remarks>Language-independent properties for enums</remarks>
		private static ArrayList ourPropertyNames;

		/// <summary>
		/// The set is built once, when the type is first used, and is only read afterwards.
		/// </summary>
		static EnumPropertyPerformer()
		{
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add(SciProperties.PROP_ALIAS);
			ourPropertyNames.Add(SciProperties.PROP_AUTHOR);
			ourPropertyNames.Add(SciProperties.PROP_BODY);
			ourPropertyNames.Add(SciProperties.PROP_DOCCOMMENT);
			ourPropertyNames.Add(SciProperties.PROP_FILE);
			ourPropertyNames.Add(SciProperties.PROP_LANGUAGE);
			ourPropertyNames.Add(SciProperties.PROP_NAME);
			ourPropertyNames.Add(SciProperties.PROP_NAMESPACE);
			ourPropertyNames.Add(SciProperties.PROP_NEW);
			ourPropertyNames.Add(SciProperties.PROP_PACKAGE);
			ourPropertyNames.Add(SciProperties.PROP_READ_ONLY);
			ourPropertyNames.Add(SciProperties.PROP_SINCE);
			ourPropertyNames.Add(SciProperties.PROP_STEREOTYPE);
			ourPropertyNames.Add(SciProperties.PROP_VERSION);
			ourPropertyNames.Add(SciProperties.PROP_VISIBILITY);

            ourPropertyNames.Add(SciProperties.PROP_ATTRIBUTECONTAINER_CODE);
		}

		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			// A new list per call keeps the static set untouched, and tag names are appended after
			// the fixed ones without removing duplicates.
			ArrayList names = new ArrayList();
			names.AddRange(ourPropertyNames);
			names.AddRange(getTagPropertyNames(element));
			return names;
		}
	}
}
