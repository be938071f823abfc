/*
 * One string constant that keys the refresh toolbar button's text.
 */
namespace Elrevia.Together.ModelView.Actions
{
	internal struct ModelViewToolbarText
	{
		public const string REFRESH_MODEL_VIEW = "mv_toolbar_text_refresh_model_view";
	}
}
