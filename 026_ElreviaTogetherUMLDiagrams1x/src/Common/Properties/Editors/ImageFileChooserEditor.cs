/*
 * File chooser for image properties, with its dialog title taken from the caller's resources.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class ImageFileChooserEditor: FileChooserEditor
	{
		public ImageFileChooserEditor()
			:base("$property.common.image_file_chooser")
		{}

		/// <summary>
		/// The filter string is made of description|pattern pairs: one entry covers the listed
		/// image extensions and one covers all files, joined by a bar.
		/// </summary>
		protected override  string Filter
		{
			get
			{
				return "Image Files(*.bmp;*.jpg;*.gif;*.png;*.wmf;*.tiff;*.emf)|*.bmp;*.jpg;*.gif;*.png;*.wmf;*.tiff;*.emf" 
					+ "|" + "All files (*.*)|*.*";
			}
		}

		protected override string Title
		{
			get { return ResManager.CallerResourceProvider().GetString("image_file_chooser.title"); }
		}
	}
}
