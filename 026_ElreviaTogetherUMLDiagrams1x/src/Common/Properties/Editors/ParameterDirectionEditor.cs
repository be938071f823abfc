/*
 * Supplies the four parameter direction choices for a combo box: undefined, in, inout and out.
 * Unlike the object editors, it reads its resources from the caller's provider, so the
 * second-column entries are looked up there.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	/// <summary>
	/// The ParameterDirectionEditor.
	/// </summary>
	internal class ParameterDirectionEditor : ComboBoxEditor
	{
		public ParameterDirectionEditor() : base ("$property.common.parameter_direction_editor", false)
		{
		}

		override protected string[,] GetData()
		{
			string[,] retVal = {
								{"undefined",		"parameterDirection.undefined"},
								{"in",				"parameterDirection.in"},
								{"inout",			"parameterDirection.inout"},
								{"out",				"parameterDirection.out"}
							};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return ResManager.CallerResourceProvider ();
		}
	}
}
