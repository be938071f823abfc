/*
 * Combo box editor for which part of a shape a gradient covers: the whole shape, only the caption,
 * or the caption together with its compartments. Each value is paired with a GradientArea key, and
 * the core resources are named as the provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class GradientAreaEditor : ComboBoxEditor
	{
		public GradientAreaEditor()
			:base("$property.editor.common.gradient_area_editor", false)
		{}

		protected override string[,] GetData()
		{
            string[,] data = {
                {"WholeShape", "GradientArea.WholeShape"},
                {"Caption", "GradientArea.Caption"},
                {"CaptionAndCompartments", "GradientArea.CaptionAndCompartments"}
            };
			return data;
		}

		protected override IResProvider GetResourceProvider()
		{
            return ResManager.CoreResourceProvider();
		}
	}
}
