using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.Transformations.Actions
{
	/// <summary>
	/// Offers "Transform to source" in the context menu of the design model's tree, for design
	/// projects, packages (namespaces), classes and interfaces of UML 1.x and 2.0.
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
			foreach (String registrationClass in new String[] { "Project", "rc:design:Namespace", "rc:design:Namespace20",
					"rc:design:Class", "rc:design:Class20", "rc:design:Interface", "rc:design:Interface20" })
				initializer.Subjects.Add(registrationClass);
			return new TransformToSourceAction(initializer);
		}
	}
}
