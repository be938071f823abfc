/*
 * Registers the create-by-pattern command a second time as an element toolbox entry, reusing all
 * of CreateByPatternAction's applicability, enabling and apply logic.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.DesignPatterns.Actions
{
    class CreateByPatternFromToolboxAction
		: CreateByPatternAction
		, IToolboxAction
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal CreateByPatternFromToolboxAction()
		{
        }

        #endregion

        #region CreateByPatternAction overriden methods

        /// <summary>
        /// Creates action initializer for context item action.
        /// </summary>
        protected override AbstractAction.ActionInitializer CreateInitializer()
        {
            // Runs through the base constructor's virtual call. It differs from the context-menu
            // registration in its id, group and order, small image and short text, and in using
            // only the element toolbox area.
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();

            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 985);
            descriptor.SetUIResourceImage(ActionUIResource.SmallImageName, "tb_create_by_pattern16", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.ShortText, "tb_text_create_by_pattern", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_by_pattern", ResProvider);
            initializer = new AbstractAction.ActionInitializer("$create_by_pattern_toolbox", ActionKind.ActiveProperty, descriptor);
            initializer.UseAreas.Add(ActionUseArea.ElementsToolbox);

            // Uses the same diagram and subject lists as the context-menu version, so the toolbox
            // entry is offered wherever that command is.
            foreach (string diagramType in MetaInfo.MetaInfoConverter.DiagramMetaclasses)
            {
                initializer.Diagrams.Add(diagramType);
                initializer.Subjects.Add(diagramType);
            }

            foreach (string subjectType in MetaInfo.MetaInfoConverter.ContainerNodeMetaclasses)
            {
                initializer.Subjects.Add(subjectType);
            }

            return initializer;
        }

        #endregion
    }
}
