/*
 * Registers the IDE core actions with the Together extension manager during plugin preload. The
 * provider's constructor builds the action groups and actions. The model support dialog and its
 * group are added only when the license manager reports modeling enabled, while the project
 * formatting action and its group are always added. Each action's descriptor names the group it
 * joins, and both actions take a project as their subject.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Studio.Together.Impl.Project;

namespace Elrevia.Studio.Together
{
	public class IdeModule : TogetherPlugin
	{
		# region Constants
		/// <summary>
		/// Group name passed to the provider's base constructor.
		/// </summary>
		private const string GROUP = "Module.IdeCore";
		# endregion Constants


		/// <summary>
		/// Registration happens here at preload; OnLoad adds nothing.
		/// </summary>
		public override void OnPreload()
		{
			ActionExtensionProvider idecore_prov = new IdeActionExtentionProvider(IdeModule.GROUP);

			Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess.Manager.Load(idecore_prov);
		}

		public override void OnLoad()
		{
		}
	}

	class IdeActionExtentionProvider : ActionExtensionProvider
	{
        public IdeActionExtentionProvider(string group)
            : base(group)
        {
            // Without modeling enabled, neither the group nor the model support action is
            // registered.
            if (LicenseManagerAccess.LicenseManager.IsModelingEnabled())
            {
                AddActionGroup(new ActionGroup("$ide_global_group2", 101));
                AddAction(CreateModelSupportDialogAction());
            }

            AddActionGroup(new ActionGroup("$ide_format_project_global_group3", 102));
            AddAction(CreateFormatProjectSourcesAction());
        }

        private IAction CreateModelSupportDialogAction()
        {
            // Refers to the group added in the constructor; the menu text and icon come from
            // ResProvider resources by key.
            ActionUIDescriptor descr = new ActionUIDescriptor("$ide_global_group2", 10);
            descr.SetUIResourceText(ActionUIResource.ACT_RESTEXT_DETAILED_NAME, @"menu_text_model_support_dialog", ResProvider);
            descr.SetUIResourceImage(ActionUIResource.ACT_RESKEY_SMALL_ICON, "tvs_support", ResProvider);

            AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$model_support_dialog", descr);
            init.UseAreas.Add(ActionUseArea.ACT_NORMAL);
            // Unlike the formatting action, this one is also offered in the project use area.
            init.UseAreas.Add(ActionUseArea.ACT_PROJECT);
            init.Subjects.Add("Project");

            return new ModelSupportDialogAction(init);
        }


        private IAction CreateFormatProjectSourcesAction()
        {
            ActionUIDescriptor descr = new ActionUIDescriptor("$ide_format_project_global_group3", 10);
            descr.SetUIResourceText(ActionUIResource.ACT_RESTEXT_DETAILED_NAME, @"menu_project_sources_formatting", ResProvider);
            descr.SetUIResourceImage(ActionUIResource.ACT_RESKEY_SMALL_ICON, "format_project", ResProvider);

            AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$format_project_dialog", descr);
            init.UseAreas.Add(ActionUseArea.ACT_NORMAL);
            init.Subjects.Add("Project");

            return new FormatProjectSourcesDialogAction(init);
        }
	}
}
