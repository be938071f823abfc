using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Properties
{
    /// <summary>The inspector rows of the UML 2.0 class diagram's elements, in their order.</summary>
    internal class PropertyProvider : PropertyExtensionProvider
    {
        public PropertyProvider(string group) : base(group)
        {
            string[] classifier = new string[] {
                "$property.common.name", CommonProperties20.QNAME, "$property.common.description", CommonProperties20.VISIBILITY,
                CommonProperties20.STEREOTYPE, CommonProperties20.ABSTRACT, CommonProperties20.FINAL,
                CommonProperties20.PROVIDED_INTERFACE, CommonProperties20.REQUIRED_INTERFACE, "$property.common.custom_property" };
            AddPropertyInfo(classifier, "rc:design:Class20");
            AddPropertyInfo(classifier, "rc:design:AssociationClass20");
            AddPropertyInfo(new string[] {
                "$property.common.name", CommonProperties20.QNAME, "$property.common.description", CommonProperties20.VISIBILITY,
                CommonProperties20.STEREOTYPE, "$property.common.custom_property" }, "rc:design:Interface20");
            AddPropertyInfo(new string[] {
                "$property.common.name", CommonProperties20.QNAME, "$property.common.description",
                CommonProperties20.STEREOTYPE, "$property.common.custom_property" }, "rc:design:Namespace20");
            AddPropertyInfo(new string[] {
                "$property.common.name", "$property.design.class.typeName", CommonProperties20.VISIBILITY, CommonProperties20.MULTIPLICITY,
                CommonProperties20.STEREOTYPE, "$property.common.description" }, "rc:design:Attribute20");
            string[] operation = new string[] {
                "$property.common.name", CommonProperties20.TYPE2, "$property.design.class.parameters", CommonProperties20.VISIBILITY, CommonProperties20.ABSTRACT,
                CommonProperties20.STEREOTYPE, "$property.common.description" };
            AddPropertyInfo(operation, "rc:design:Operation20");
            AddPropertyInfo(operation, "rc:design:Constructor20");
            string[] diagram = new string[] { "$property.common.name", "$property.common.description" };
            AddPropertyInfo(diagram, "rc:Design Class Diagram 20");
            AddPropertyInfo(diagram, "rc:Design Package Diagram 20");
        }
    }
}
