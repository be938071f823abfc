/*
 * Combo box editor with two gradient directions, horizontal and vertical, whose keys are served by
 * the core resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class GradientModeEditor : ComboBoxEditor
	{
		public GradientModeEditor()
			:base("$property.editor.common.gradient_mode_editor", false)
		{}

		protected override string [,] GetData()
		{
            // The trailing comma after the last row is allowed in C# array initializers and adds
            // no extra row.
            string[,] data = {
                {"Horizontal", "GradientMode.Horizontal"},
                {"Vertical", "GradientMode.Vertical"},
            };
			return data;
		}

		protected override IResProvider GetResourceProvider()
		{
			return ResManager.CoreResourceProvider();
		}
	}
}
