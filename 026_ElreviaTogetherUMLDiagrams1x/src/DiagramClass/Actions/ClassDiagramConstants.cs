using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    /// <summary>
    /// Subjects, action ids and groups ActionProvider names without qualification; they point at
    /// the registration classes and ids the part uses elsewhere.
    /// </summary>
    internal static class ClassDiagramConstants
    {
        public const string Design_Class = "rc:Design Class Diagram";
        public const string Design_Package = "rc:Design Package Diagram";
        public const string Namespace = "rc:design:Namespace";
        public const string Class = "rc:design:Class";
        public const string Interface = "rc:design:Interface";
        public const string Attribute = "rc:design:Attribute";
        public const string Operation = "rc:design:Operation";
        public const string Constructor = "rc:design:Constructor";
        public const string AssociationClass = "rc:design:AssociationClass";
        public const string AssociationClassLinkAspect = "rc:design:AssociationClassLinkAspect";
        public const string AssociationClassConnectorAspect = "rc:design:AssociationClassConnectorAspect";
        public const string AssociationEndLink = "rc:design:association_end";
        public const string AssociationLink = "rc:design:AssociationLink";
        public const string GeneralizationLink = "rc:design:GeneralizationLink";
        public const string ImplementationLink = "rc:design:ImplementationLink";
        public const string DependencyLink = "rc:design:DependencyLink";
        public const string Constraint = "Constraint";
        public const string ConstraintLink = "ConstraintLink";
        public const string Object = "Object";
        public const string Note = "Note";
        public const string ImageNode = "Image Node";
        public const string Port20 = "Port20";

        public const string GROUP_CREATE = StandardActionGroup.CREATE;
        public const string GROUP_CLASS_CONSTRAINT = ClassActionGroup.CONSTRAINT;
        public const string GroupCreateAssociationLink = DiagramCreateAction.CREATE_ASSOCIATION_LINK;
        public const string GroupCreateGeneralizationLink = DiagramCreateAction.CREATE_GENERALIZATION_LINK;
        public const string GroupCreateDependencyLink = DiagramCreateAction.CREATE_DEPENDENCY_LINK;
        public const string GroupCreateAssociationEndLink = DiagramCreateAction.CREATE_ASSOCIATION_END_LINK;

        public const string ActionCreatePackage = DiagramCreateAction.CREATE_DESIGN_PACKAGE;
        public const string ActionCreateClass = DiagramCreateAction.CREATE_DESIGN_CLASS;
        public const string ActionCreateClassInPackage = DiagramCreateAction.CREATE_DESIGN_CLASS_IN_PACKAGE;
        public const string ActionCreateClassFromToolbox = DiagramCreateAction.CREATE_DESIGN_CLASS_FROM_TOOLBOX;
        public const string ActionCreateInterface = DiagramCreateAction.CREATE_DESIGN_INTERFACE;
        public const string ActionCreateInterfaceInPackage = DiagramCreateAction.CREATE_DESIGN_INTERFACE_IN_PACKAGE;
        public const string ActionCreateInterfaceFromToolbox = DiagramCreateAction.CREATE_DESIGN_INTERFACE_FROM_TOOLBOX;
        public const string ActionCreateAssociationClass = DiagramCreateAction.CREATE_ASSOCIATION_CLASS;
        public const string ActionCreateAssociationClassInPackage = DiagramCreateAction.CREATE_ASSOCIATION_CLASS_IN_PACKAGE;
        public const string ActionCreateAssociationClassFromToolbox = DiagramCreateAction.CREATE_ASSOCIATION_CLASS_FROM_TOOLBOX;
        public const string ActionCreateAttribute = DiagramCreateAction.CREATE_DESIGN_ATTRIBUTE;
        public const string ActionCreateOperation = DiagramCreateAction.CREATE_DESIGN_OPERATION;
        public const string ActionCreateConstructor = DiagramCreateAction.CREATE_DESIGN_CONSTRUCTOR;
        public const string ActionCreateClassDiagram = DiagramCreateAction.CREATE_DESIGN_CLASS_DIAGRAM;
        public const string ActionCreateConstraint = DiagramCreateAction.CREATE_CONSTRAINT;
        public const string ActionCreateConstraintLink = DiagramCreateAction.CREATE_CONSTRAINT_LINK;
        public const string ActionCreateConstraintFromToolbox = DiagramCreateAction.CREATE_CONSTRAINT_FROM_TOOLBOX;
        public const string ActionCreateAssociationEndLink = DiagramCreateAction.CREATE_ASSOCIATION_END_LINK;
        public const string ActionAddExternalParent = DiagramCreateAction.ADD_EXTERNAL_PARENT;
        public const string ActionAddExternalParentTree = DiagramCreateAction.ADD_EXTERNAL_PARENT_TREE;
        public const string ActionInsertClass = ClassActions.ADD_CLASS;
        public const string ActionInsertInterface = ClassActions.ADD_INTERFACE;
        public const string ActionInsertAttribute = ClassActions.ADD_ATTRIBUTE;
        public const string ActionInsertOperation = ClassActions.ADD_OPERATION;
        public const string ActionInsertConstructor = ClassActions.ADD_CONSTRUCTOR;
        public const string ActionLollypop = ClassActions.LOLLYPOP;
        public const string ActionEditConstraints = ClassActions.UPDATE_CONSTRAINT;
        public const string ActionRenameConstraint = ClassActions.RENAME_CONSTRAINT;
    }
}
