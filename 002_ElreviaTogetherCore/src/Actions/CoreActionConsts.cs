/*
 * String identifiers for two core action groups and the model-view synchronization action.
 */
namespace Elrevia.Together.Core.Actions 
{
	public struct CoreActionGroups
	{
		public const string IDE_GLOBAL = "$ide_global_group";

		public const string IDE_SCE = "$ide_sce_group";
	}

    public struct CoreActionConsts
    {
		public const string SYNC_MODEL_VIEW = "$synchronize_model_view";
    }
}
