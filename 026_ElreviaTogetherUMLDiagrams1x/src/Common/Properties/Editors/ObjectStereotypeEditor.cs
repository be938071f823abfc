/*
 * Supplies the seven object stereotype choices for a combo box, from actor to database. Each is
 * paired with a second string, and resources come from the core provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	/// <summary>
	/// The ObjectStereotypeEditor.
	/// </summary>
	internal class ObjectStereotypeEditor : ComboBoxEditor
	{
		public ObjectStereotypeEditor () : base ("$editor.object.stereotype", false)
		{
		}

		/// <summary>
		/// The row for work pairs with Stereotype.worker, so the two columns do not always share
		/// the same word.
		/// </summary>
		override protected string[,] GetData ()
		{
			string[,] retVal = {
								{"actor",			"Stereotype.actor"},
								{"boundary",	"Stereotype.boundary"},
								{"control",		"Stereotype.control"},
								{"entity",		"Stereotype.entity"},
								{"work",		"Stereotype.worker"},
								{"case_worker",	"Stereotype.caseworker"},
								{"database",	"Stereotype.database"}
							};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return ResManager.CoreResourceProvider ();
		}
	}
}
