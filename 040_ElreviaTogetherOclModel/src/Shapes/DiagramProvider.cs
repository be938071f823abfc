/*
 * Registers diagram support for constraints: a note-link viewmap for "ConstraintLink",
 * ConstraintViewmap for "Constraint", and "ConstraintIcon" decorators. Each decorator kind is
 * registered as an error instance and a non-error instance, and isApplicable lets only the
 * instance matching the detected state draw. Top-level registration places the icon at "Top" on
 * class, interface, association class and classifier shapes. Member registration places it at
 * "Inner" on attributes, operations and the same classifier types.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Ocl.Model.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.Ocl.Model.Shapes
{
	class DiagramProvider : DiagramExtensionProvider
	{
		public DiagramProvider(String group)
			: base(group)
		{
			registerViewmaps();
			// Top-level icons use offsets -14 and -6, and member icons use -12 and 0, all with the
			// same final argument. Within each pair, the error flag is the only difference.
			registerConstraintDecor(new ConstraintDecorator(true, -14, -6, 6));
			registerConstraintDecor(new ConstraintDecorator(false, -14, -6, 6));
			registerMemberConstraintDecor(new ConstraintDecorator(true, -12, 00, 6));
			registerMemberConstraintDecor(new ConstraintDecorator(false, -12, 00, 6));
		}

		private void registerConstraintDecor(ConstraintDecorator constraintDecor)
		{
			// The same decorator instance is added for every listed element type, so one error or
			// non-error icon object serves all of them.
			addDecorator("ConstraintIcon",
				"mt:design:Class", null,
				"Top", constraintDecor);
			addDecorator("ConstraintIcon",
				"mt:design:Interface", null,
				"Top", constraintDecor);
			addDecorator("ConstraintIcon",
				"mt:design:AssociationClass", null,
				"Top", constraintDecor);
			addDecorator("ConstraintIcon",
				"mf:Classifier", null,
				"Top", constraintDecor);
		}

		private void registerMemberConstraintDecor(ConstraintDecorator constraintDecor)
		{
			// Attributes
			addDecorator("ConstraintIcon",
				"mt:design:Attribute", null,
				"Inner", constraintDecor);
			// Operations
			addDecorator("ConstraintIcon",
				"mt:design:Operation", null,
				"Inner", constraintDecor);
			// Attributes
			addDecorator("ConstraintIcon",
				"mt:Attribute", null,
				"Inner", constraintDecor);
			// Operations
			addDecorator("ConstraintIcon",
				"mt:Operation", null,
				"Inner", constraintDecor);
			// Classes
			addDecorator("ConstraintIcon",
				"mt:design:Class", null,
				"Inner", constraintDecor);
			// Interfaces
			addDecorator("ConstraintIcon",
				"mt:design:Interface", null,
				"Inner", constraintDecor);
			// Association classes
			addDecorator("ConstraintIcon",
				"mt:design:AssociationClass", null,
				"Inner", constraintDecor);
			// Classifiers
			addDecorator("ConstraintIcon",
				"mf:Classifier",
				"Inner", constraintDecor);
		}

		private void registerViewmaps()
		{
			addViewmap(
				"ConstraintLink",
				new NoteLinkViewmap());
			addViewmap(
				"Constraint",
				new ConstraintViewmap());
		}
	}
}
