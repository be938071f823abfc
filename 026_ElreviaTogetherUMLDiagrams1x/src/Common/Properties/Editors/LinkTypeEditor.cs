/*
 * Combo box editor for the kind of a link: association, aggregation, or aggregationByValue, whose
 * key is link.type.composition. GetResourceProvider returns the caller's resources.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class LinkTypeEditor : ComboBoxEditor
	{
		public LinkTypeEditor()
			:base("$editor.link_type",true)
		{}

        protected override string[,] GetData()
        {
            string[,] data = {
                {"association", "link.type.association"},
                {"aggregation", "link.type.aggregation"},
                {"aggregationByValue", "link.type.composition"}
            };
            return data;
        }

        protected override IResProvider GetResourceProvider()
        {
            return ResManager.CallerResourceProvider();
        }
	}
}
