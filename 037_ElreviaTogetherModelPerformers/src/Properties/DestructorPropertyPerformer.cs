/*
 * Lists the language-independent property names for destructors on top of the operation property
 * performer it extends; each request returns a new list holding this fixed set followed by the
 * element's tag property names.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class DestructorPropertyPerformer : OperationPropertyPerformer
	{
		/// <remarks>Language-independent properties</remarks>
		static ArrayList	ourPropertyNames;

		/// <summary>
		/// Filled once for the type; PropertyNames copies it, so callers cannot change the shared
		/// set.
		/// </summary>
		static DestructorPropertyPerformer()
		{
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add(SciProperties.PROP_ALIAS);
			ourPropertyNames.Add(SciProperties.PROP_ASSOCIATES);
			ourPropertyNames.Add(SciProperties.PROP_BODY);
			ourPropertyNames.Add(SciProperties.PROP_DOCCOMMENT);
			ourPropertyNames.Add(SciProperties.PROP_EXTERN);
			ourPropertyNames.Add(SciProperties.PROP_INPUT);
			ourPropertyNames.Add(SciProperties.PROP_LANGUAGE);
			ourPropertyNames.Add(SciProperties.PROP_NAME);
			ourPropertyNames.Add(SciProperties.PROP_OUTPUT);
			ourPropertyNames.Add(SciProperties.PROP_POSTCONDITIONS);
			ourPropertyNames.Add(SciProperties.PROP_PRECONDITIONS);
			ourPropertyNames.Add(SciProperties.PROP_READ_ONLY);
			ourPropertyNames.Add(SciProperties.PROP_SEMANTICS);
			ourPropertyNames.Add(SciProperties.PROP_STEREOTYPE);
			ourPropertyNames.Add(SciProperties.PROP_TIME);
			ourPropertyNames.Add(SciProperties.PROP_SINCE);
		}

		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			// Fixed names come first, then tag names; duplicates between the two are kept.
			ArrayList names = new ArrayList();
			names.AddRange(ourPropertyNames);
			names.AddRange(getTagPropertyNames(element));
			return names;
		}
	}
}
