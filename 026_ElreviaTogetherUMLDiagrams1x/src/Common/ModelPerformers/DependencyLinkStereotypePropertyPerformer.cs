using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// This class is used to detect the special stereotype for dependency: Java Supports.
	/// This is needed to represent such links in the diagram.
	/// </summary>
	public class DependencyLinkStereotypePropertyPerformer : AssociationLinkStereotypePropertyPerformer
	{
		/// <summary>
		/// Supporting links get the fixed "supports" stereotype so the diagram can show them as
		/// such.
		/// </summary>
		protected override bool specialCase(Element element)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			return ViewmapUtil.isSupportingLink(entity);
		}

		protected override String getSpecialStereotypeValue()
		{
			return "supports";
		}
	}
}
