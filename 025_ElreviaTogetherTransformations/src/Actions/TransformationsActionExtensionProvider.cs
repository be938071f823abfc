using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.Transformations.Actions
{
	/// <summary>
	/// Offers "Transform to source" in the context menu of the design model's tree, for design
	/// projects, packages, classes and interfaces.
	/// </summary>
	public class TransformationsActionExtensionProvider : ActionExtensionProvider
	{
		public const String TRANSFORM_TO_SOURCE = "$transform_to_source";

		public TransformationsActionExtensionProvider(String group)
			: base(group)
		{
			AddAction(CreateTransformToSourceAction());
		}

		private IAction CreateTransformToSourceAction()
		{
			ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$default", 30);
			uiDescriptor.SetUIResourceText(ActionUIResource.NAME, "Transformations.MenuTransformToSource", ResProvider);
			AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(TRANSFORM_TO_SOURCE,
				ActionKind.BUTTON, uiDescriptor);
			initializer.UseAreas.Add(ActionUseArea.InModelViewContextMenu);
			initializer.Language = "design";
			foreach (String metaclass in new String[] { "Project", "Package", "Class", "Interface" })
				initializer.Subjects.Add(metaclass);
			return new TransformToSourceAction(initializer);
		}
	}
}
