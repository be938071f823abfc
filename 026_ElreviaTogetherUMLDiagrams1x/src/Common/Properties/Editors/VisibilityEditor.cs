/*
 * Offers public, protected, package and private visibility in a combo box, read through the
 * caller's resource provider. Among these combo editors, only this one and SupplierNavigableEditor
 * pass true to the base constructor.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	internal class VisibilityEditor : ComboBoxEditor
	{
		public VisibilityEditor () : base ("$property.editor.common.visibility", true)
		{
		}

		override protected string[,] GetData ()
		{
			string[,] retVal = {
							{"public", "visibility.public"},
							{"protected", "visibility.protected"},
							{"package", "visibility.package"},
							{"private", "visibility.private"}
						};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return ResManager.CallerResourceProvider ();
		}
	}
}
