/*
 * Offers the external, event and property stereotypes in a combo box and resolves them through the
 * core resource provider. The provider is reached by its full name because this file lacks the
 * static import the sibling editors use.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	/// <summary>
	/// The StereotypeEditor.
	/// </summary>
	internal class StereotypeEditor : ComboBoxEditor
	{
		public StereotypeEditor() : base ("$property.common.stereotype_editor", false)
		{
		}

		override protected string[,] GetData()
		{
			string[,] retVal = {
								{"external",		"Stereotype.external"},
								{"event",		"Stereotype.event"},
								{"property",	"Stereotype.property"}
							};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider ();
		}
	}
}
