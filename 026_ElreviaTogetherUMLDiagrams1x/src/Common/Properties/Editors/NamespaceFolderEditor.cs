/*
 * Lets the user pick a namespace folder in a folder browser and stores it as a path relative to
 * the entity found for the edited element. The entity from the constructor anchors both path
 * conversions, and EditValue marks the editor as modal while the dialog is open.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

using System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	/// <summary>
	/// The NamespaceFolderEditor.
	/// </summary>
	internal class NamespaceFolderEditor : PropertyEditor, IExternalPropertyEditor
	{
		private static string MB_TITLE = ResManager.CallerResourceProvider ().GetString ("invalid_folder_name");

		private static string MB_TEXT = ResManager.CallerResourceProvider ().GetString ("specify_folder_inside_project");

		/// <summary>
		/// Null when the parameterless constructor is used, and passed to both ProjectUtils
		/// conversions as is.
		/// </summary>
		private Entity myEntity;

		public NamespaceFolderEditor () : base ("$property.common.namespace_folder_editor", PropertyEditorType.EXTERNAL)
		{
		}

		public NamespaceFolderEditor (Element element) : base ("$property.common.namespace_folder_editor", PropertyEditorType.EXTERNAL)
		{
			myEntity = ModelSearchHelper.GetEntity (element);
		}

		/// <summary>
		/// Returns the input unchanged on cancel, or when InvalidFolderException is raised after a
		/// message box explains it. Only OK with an accepted folder yields a new relative path.
		/// </summary>
		public string EditValue (string sValue)
		{
			string retVal = sValue;

			FolderBrowserDialog fbrDialog = new FolderBrowserDialog ();

			if (sValue != null) {
				fbrDialog.SelectedPath = ProjectUtils.GetAbsolutePath (sValue, myEntity);
			}

			this.IsModalEditorActive = true;

			try
			{
				if (fbrDialog.ShowDialog () == DialogResult.OK)
				{
					retVal = ProjectUtils.GetRelativePath (fbrDialog.SelectedPath, myEntity);
				}
			} catch (InvalidFolderException) {
				MessageBox.Show (MB_TEXT, MB_TITLE);
			} finally {
				// Cleared in finally, so the modal flag resets even if the dialog or the path
				// conversion throws.
				this.IsModalEditorActive = false;
			}

			return retVal;
		}
	}
}
