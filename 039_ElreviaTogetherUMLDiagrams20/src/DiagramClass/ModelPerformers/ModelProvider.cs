using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Create;
using Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Delete;
using Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Performers of the UML 2.0 class diagram: the registration class of each design element,
    /// and the rules of its generalization, implementation and instantiates links.
    /// </summary>
    internal class ModelProvider : ModelExtensionProvider
    {
        public ModelProvider(string group) : base(group)
        {
            addPerformer("GetRegistrationClass", "ClassDiagram20", new ClassDiagramRegistrationClassPerformer());
            addPerformer("GetRegistrationClass", "Class20", new ClassRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "Interface20", new InterfaceRegPropertyPerformer());
            // the name under the circle (DiagramProvider's $name satellite viewmap), as 026's ModelProvider has it for rc:design:Interface
            addPerformer("ReferenceProperty", "$name", "rc:design:Interface20", new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.NameOrAliasPropertyPerformer());
            addPerformer("ChildReferences", "rc:design:Interface20", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer("$name"));
            addPerformer("GetRegistrationClass", "AssociationClass20", new AsociationClassRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "AssociationClassLinkAspect20", new AsociationClassLinkAspectRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "AssociationClass", new AsociationClassRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "AssociationClassLinkAspect", new AsociationClassLinkAspectRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "Attribute20", new AttributeRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "Operation20", new Operation20RegPropertyPerformer());
            // A constructor is an Operation20 with the "constructor" stereotype, as a design constructor of UML 1.x.
            addPerformer("Create", "rc:design:Constructor20", new Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create.CreateDesignConstructorPerformer());
            // a dependency from a classifier joins the diagram's own shapes, as 026's ModelProvider has it for rc:design:Class: not also
            // the class listed in a package shortcut's compartment (its reference would be written beside the drawn one, without anchors)
            foreach (string rc in new string[] { "rc:design:Namespace20", "rc:design:Class20", "rc:design:Interface20", "rc:design:AssociationClass20" })
                addLinkReferenceUpdater("Dependency20", rc, new Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update.ClassLinkReferenceUpdater());
            addPerformer("GetRegistrationClass", "DataType", new DataTypeRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "Enumeration", new EnumerationRegPropertyPerformer());
            addPerformer("GetRegistrationClass", "EnumerationLiteral", new EnumerationLiteralRegPropertyPerformer());

            foreach (string link in new string[] { "Generalization20", "Implementation20" })
            {
                addPerformer("Create", link, new GeneralizationLinkCreatePerformer20());
                addPerformer("PostCreate", link, new GeneralizationLinkPostCreatePerformer20());
                addPerformer("Link", link, new GeneralizationLinkPerformer20());
                addPerformer("PreDelete", link, new GeneralizationPreDeletePerformer20());
            }
            // after a deleted class or interface, as 026's ModelProvider has it: the entry of a generalization or implementation
            // ending at it, a dependency's or implementation's design element (Implementation20 has no type of 026's)
            addPerformer("PostDelete", "Generalization20", new GeneralizationPreDeletePerformer20());
            addPerformer("PostDelete", "Implementation20", new GeneralizationPreDeletePerformer20());
            addPerformer("PostDelete", "Dependency20", new DMDeletePerformer());
            addPerformer("PostDelete", "Implementation20", new DMDeletePerformer());

            addPerformer("Create", "InstantiatesLink20", new InstantiatesLinkCreatePerformer());
            addPerformer("PostCreate", "InstantiatesLink20", new InstantiatesLinkPostCreatePerformer());
            addPerformer("Link", "InstantiatesLink20", new InstantiatesLinkPerformer());
            addPerformer("PreDelete", "InstantiatesLink20", new InstantiatesLinkPreDeletePerformer());
            addPerformer("ChildEntities", "InstantiatesLink20", new DMChildEntitiesPerformer());
        }
    }
}
