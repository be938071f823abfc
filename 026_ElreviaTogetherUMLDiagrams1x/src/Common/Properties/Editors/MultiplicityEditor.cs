/*
 * Combo box editor offering four common multiplicities: 0..1, 1, 0..* and 1..*.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class MultiplicityEditor : ComboBoxEditor
	{
		public MultiplicityEditor()
			:base("$property.editor.common.multiplicity",false)
		{}

		/// <summary>
		/// In every row the value and the second column are identical.
		/// </summary>
		protected override string [,] GetData()
		{
            string[,] data = { 
				{ "0..1", "0..1" },
				{ "1", "1" },
				{ "0..*", "0..*" }, 
				{ "1..*", "1..*" }
				};

			return data;
		}

		/// <summary>
		/// No resource provider is returned for this editor.
		/// </summary>
		protected override IResProvider GetResourceProvider()
		{
			return null;
		}
	}
}
