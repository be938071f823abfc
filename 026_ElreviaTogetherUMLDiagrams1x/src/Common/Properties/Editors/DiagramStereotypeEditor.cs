/*
 * Combo box editor offering eight fixed diagram stereotypes, each paired with a Stereotype key.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class DiagramStereotypeEditor : ComboBoxEditor
	{
		public DiagramStereotypeEditor()
			:base("$editor.diagram_stereotype",false)
		{}

		protected override string [,] GetData()
		{
            string[,] data = {
                {"data_managment", "Stereotype.dataManagement"},
                {"facade", "Stereotype.facade"},
                {"framework", "Stereotype.framework"},
                {"human_interaction", "Stereotype.humanInteraction"},
                {"problem_domain", "Stereotype.problemDomain"},
                {"system", "Stereotype.system"},
                {"subsystem", "Stereotype.subsystem"},
                {"system_interaction", "Stereotype.systemInteraction"}
            };
			return data;
		}

		/// <summary>
		/// Unlike the navigability and link type editors, this editor names the core resources as
		/// its provider.
		/// </summary>
		protected override IResProvider GetResourceProvider()
		{
			return ResManager.CoreResourceProvider();
		}
	}
}
