/*
 * Offers three supplier navigability choices in a combo box and uses the caller's resource
 * provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	internal class SupplierNavigableEditor : ComboBoxEditor
	{
		public SupplierNavigableEditor () : base ("$property.editor.common.supplier_navigability", true)
		{
		}

		/// <summary>
		/// First-column values carry a leading $, unlike the plain words in the other combo
		/// editors. They map to navigability.default, .true and .false in that order.
		/// </summary>
		override protected string[,] GetData ()
		{
			string[,] retVal = {
								{ "$supplierNavigable", "navigability.default" },
								{ "$supplierNavigableExplicitly", "navigability.true" },
								{ "$supplierNotNavigable", "navigability.false" }
							};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return ResManager.CallerResourceProvider ();
		}
	}
}
