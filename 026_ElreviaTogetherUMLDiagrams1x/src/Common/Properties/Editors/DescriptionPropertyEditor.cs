/*
 * Text-area editor for descriptions; its dialog title is read from the caller's resources when the
 * editor is constructed.
 */
using Elrevia.Together.Diagram.Basics.Properties;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{

    public class DescriptionPropertyEditor : TextAreaEditor
	{
		public DescriptionPropertyEditor()
			:base(ResManager.CallerResourceProvider().GetString("description_editor_title"),"$property.editor.common.description_editor")
		{}
	}
}
