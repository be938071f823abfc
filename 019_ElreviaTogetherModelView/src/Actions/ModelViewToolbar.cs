/*
 * One string constant that identifies the model view refresh toolbar entry.
 */
namespace Elrevia.Together.ModelView.Actions
{
	internal struct ModelViewToolbar
	{
		public const string REFRESH_MODEL_VIEW = "mv_toolbar_refresh_model_view";
	}
}
