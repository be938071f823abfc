using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	// When we change @defaultDiagram to class_diagram, the elements
	// within the project belonging to this class must be updated. That's we register this class. 
	// As there is no problem for project that just have been created we check whether the element is contained in a
	// project
	public class DefaultClassDiagramPostPropertyPerformer : BasicPostPropertyPerformer
	{
		public DefaultClassDiagramPostPropertyPerformer()
		{
		}
		
		protected override void PostSetValue(Element element, String propName, String newValue, String oldValue)
		{
			Entity owner = ModelSearchHelper.FindParentPackage(element as Entity);
			if (owner != null)
			{
			    (owner as PropertyCache).ClearPropertyCache(null, true);
			}
		}
	}
}
