/*
 * Edits an element's name-or-alias text in place with an external label, reading and validating
 * through the reference-level inplace helpers and writing on the underlying entity.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	public class NameOrAliasPropertyPerformer : ExternalLabelPropertyPerformer
	{
		protected override String InternalGetValue(Element element, String propName)
		{
			return InplaceUtils.getNameInplaceString(element as Reference); 
		}

		protected override bool InternalCanSetValue(Element element, String propName, String propValue, Element template)
		{
			return InplaceUtils.canSetNameInplaceString(element as Reference, propValue);
		}

		protected override Property InternalSetValue(Element element, String propName, String propValue, Element template)
		{
			// After writing, the "Alias" property is returned when present, otherwise "$name", so
			// callers get whichever property now holds the text.
			Entity entity = ModelSearchHelper.GetEntity(element);
			Elrevia.Together.InternalAPI.Util.InplaceUtils.SetNameOrAlias(entity, propValue, null);
			Property result = entity.getProperty("Alias");
			if(result == null)
			{
				return entity.getProperty("$name");
			}
			return result;
		}


		protected override bool hasExternalLabel(Element element)
		{
			return true;
		}
	}
}
