/*
 * Supplies the fixed persistence choices for an object's combo box: persistent, static and
 * transient. Each is paired with a second string and read through the core resource provider
 * rather than the caller's.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	/// <summary>
	/// The ObjectPersistenceEditor.
	/// </summary>
	internal class ObjectPersistenceEditor : ComboBoxEditor
	{
		public ObjectPersistenceEditor() : base ("$editor.object.persistence", false)
		{
		}

		override protected string[,] GetData()
		{
			string[,] retVal = {
								{"persistent",	"Persistence.persistence"},
								{"static",		"Persistence.static"},
								{"transient",	"Persistence.transient"}
							};

			return retVal;
		}

		protected override IResProvider GetResourceProvider ()
		{
			return ResManager.CoreResourceProvider ();
		}
	}
}
