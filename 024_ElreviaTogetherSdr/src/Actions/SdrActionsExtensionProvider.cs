/*
 * Registers the sequence-diagram action with the host. The constructor adds the generate action
 * and an action group labelled with the same "text_generate_sd" resource string. The action
 * factory builds an ActionUIDescriptor and wraps it in an ActionInitializer that lists the menus
 * where the command appears and the metaclasses it accepts. It then passes that initializer to the
 * action's constructor. isSupportedLanguage is the shared language test used by
 * InteractiveGenerateSDAction.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using static Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.Sdr.Gsd;
using Elrevia.Together.Sdr.Utils;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Sdr.Actions
{
    /// <summary>Actions provider.
    /// </summary>
    public class SdrActionsExtensionProvider : ActionExtensionProvider
    {
        public SdrActionsExtensionProvider(String group)
            : base(group)
        {
			AddAction(CreateGenerateSDAction());
			AddActionGroup(CreateGenerateSDActionGroup());
        
        }

        /// <summary>
        /// Offers the command in diagram-item and browser pop-up menus for operations, operators,
        /// constructors and destructors. The same text resource supplies both its name and its
        /// property text.
        /// </summary>
        private IAction CreateGenerateSDAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$default", 1);
            uiDescriptor.SetUIResourceText(ActionUIResource.NAME, "text_generate_sd", ResProvider);
            uiDescriptor.SetUIResourceText(ActionUIResource.PROPERTY, "text_generate_sd", ResProvider);
            ActionInitializer actionInitializer = new ActionInitializer("$generate_sd", ActionKind.BUTTON, uiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.DIAGRAM_ITEM_POPUP);
            actionInitializer.UseAreas.Add(ActionUseArea.BROWSER_POPUP);
            actionInitializer.Subjects.Add(MetaClasses.RC_OPERATION);
            actionInitializer.Subjects.Add(MetaClasses.RC_OPERATOR);
            actionInitializer.Subjects.Add(MetaClasses.RC_CONSTRUCTOR);
            actionInitializer.Subjects.Add(MetaClasses.RC_DESTRUCTOR);

            return new GenerateSDAction(actionInitializer);
        }

        private IAction CreateInteractiveGenerateSDAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$default", 1);
            uiDescriptor.SetUIResourceText(ActionUIResource.NAME, "text_generate_sd", ResProvider);
            uiDescriptor.SetUIResourceText(ActionUIResource.PROPERTY, "text_generate_sd", ResProvider);
            ActionInitializer actionInitializer = new ActionInitializer("$interactive_generate_sd", ActionKind.BUTTON, uiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.DIAGRAM_ITEM_POPUP);
			actionInitializer.Diagrams.Add("Interaction Diagram");
			actionInitializer.Subjects.Add(MetaClasses.ACTIVATION);

            return new InteractiveGenerateSDAction(actionInitializer);
        }

        private IActionGroup CreateGenerateSDActionGroup()
        {
			return new ActionGroup("$generate_sd_action_group", 20, true, SdrActionsExtensionProvider.ResProvider.GetString("text_generate_sd"));
        }
        
        /// <summary>
        /// Tests if the language of the project of the element is one of the two: C# or VB.NET
        /// </summary>
        /// <param name="el"></param>
        internal static bool isSupportedLanguage(Element el)
        {
            if (el is Reference)
            {
                el = ((Reference)el).getEntity();
            }

            if (!(el is Entity))
            {
                return false;
            }

            Entity fe = el as Entity;

            //We need to take only into account the new project
            //for any element.
            Entity project = ModelSearchHelper.FindParentByMetaclass(fe, MetaClasses.PROJECT, true);

            if (project == null)
            {
                return false;
            }

            string currentLanguage = project.getPropertyValue("$language");

            return SciCsDefs.LANGUAGE_CSHARP.Equals(currentLanguage) ||
                    SciCsDefs.LANGUAGE_VBNET.Equals(currentLanguage);
        }
	}
}
