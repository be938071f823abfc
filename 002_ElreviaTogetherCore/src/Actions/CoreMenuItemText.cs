/*
 * Holds the text key for the synchronize-model-view menu item.
 */
namespace Elrevia.Together.Core.Actions 
{
	internal struct CoreMenuItemText
	{
		public const string SYNC_MODEL_VIEW = "menu_text_synchronize_model_view";
	}
}
