/*
 * Combo box editor listing twenty-one fixed link stereotypes, from access to use, each paired with
 * a Stereotype key served by the core resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class LinkStereotypeEditor : ComboBoxEditor
	{
		public LinkStereotypeEditor()
			:base("$editor.link_stereotype",false)
		{}

		protected override string [,] GetData()
		{
            // The rows are in alphabetical order. The value "runtime" pairs with the key
            // Stereotype.runTime, so the casing of the value and the key differs in that row.
            string[,] data = {
                {"access", "Stereotype.access"},
                {"becomes", "Stereotype.becomes"},
                {"bind", "Stereotype.bind"},
                {"call", "Stereotype.call"},
                {"communicate", "Stereotype.communicate"},
                {"compilation", "Stereotype.compilation"},
                {"derive", "Stereotype.derive"},
                {"friend", "Stereotype.friend"},
                {"import", "Stereotype.import"},
                {"include", "Stereotype.include"},
                {"information", "Stereotype.information"},
                {"instanceOf", "Stereotype.instanceOf"},
                {"instantiate", "Stereotype.instantiate"},
                {"merge", "Stereotype.merge"},
                {"powertype", "Stereotype.powertype"},
                {"refine", "Stereotype.refine"},
                {"runtime", "Stereotype.runTime"},
                {"send", "Stereotype.send"},
                {"supports", "Stereotype.supports"},
                {"trace", "Stereotype.trace"},
                {"use", "Stereotype.use"}
            };
			return data;
		}

		protected override IResProvider GetResourceProvider()
		{
			return ResManager.CoreResourceProvider();
		}
	}
}
