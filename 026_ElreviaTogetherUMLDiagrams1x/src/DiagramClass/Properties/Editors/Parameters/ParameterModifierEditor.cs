/*
 * Supplies a combo-box editor with a fixed table of parameter modifier choices and no resource
 * provider.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace  Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters 
{
	public class ParameterModifierEditor : ComboBoxEditor
	{
		protected ParameterModifierEditor(String id) : base(id,false)
		{	
			
		}
		protected override String[,] GetData()
		{
			// Each row pairs a prefixed identifier with its modifier keyword, giving six rows in
			// all.
			return new string[,]{{"param_in","in"}, {"param_out","out"}, {"param_ref","ref"}, {"param_byval","byval"}, {"param_params","params"}, {"param_optional","optional"}};
		}

		protected override IResProvider GetResourceProvider()
		{
			return null;
		}

	}
}
