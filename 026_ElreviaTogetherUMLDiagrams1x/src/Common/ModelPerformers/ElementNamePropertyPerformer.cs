/*
 * Holds two name performers with opposite rules for blank names: one rejects empty or whitespace
 * names, and the other accepts them and applies the inherited checks only to names that are not
 * blank.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	public class NotEmptyElementNamePropertyPerformer:NamePropertyPerformer
	{
		public NotEmptyElementNamePropertyPerformer()
		{
		}
		
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			// Null or whitespace-only names are refused before the base check runs.
			if (propValue == null || propValue.Trim().Length == 0)
			{
				return false;
			}
			return base.CanSetValue(element, propName, propValue, template);
		}
	}

	public class ElementNamePropertyPerformer : NotEmptyElementNamePropertyPerformer
	{
		public ElementNamePropertyPerformer()
		{
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			bool canSet;
			
			// A blank name is accepted with no base check; a non-blank one passes the parent's
			// blank test and then NamePropertyPerformer's check.
			if (propValue == null || propValue.Trim().Length == 0)
			{
				canSet = true;
			}
			else
			{
				canSet = base.CanSetValue(element, propName, propValue, template);
			}
			return canSet;
		}
		
	}
}
