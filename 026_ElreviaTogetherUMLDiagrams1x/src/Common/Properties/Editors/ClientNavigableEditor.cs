/*
 * Combo box editor for the navigability of a link's client end, offering default, explicitly
 * navigable and not navigable. Each row pairs a stored value with a key, and GetResourceProvider
 * names the caller's resources as the provider for this editor.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class ClientNavigableEditor : ComboBoxEditor
	{
		public ClientNavigableEditor()
			:base("$property.editor.common.client_navigability", true)
		{}

		protected override string [,] GetData()
		{
            string[,] data = {
                {"$clientNavigable", "navigability.default"},
                {"$clientNavigableExplicitly", "navigability.true"},
                {"$clientNotNavigable", "navigability.false"}
            };
			return data;
		}

		protected override IResProvider GetResourceProvider()
		{
			return ResManager.CallerResourceProvider();
		}
	}
}
