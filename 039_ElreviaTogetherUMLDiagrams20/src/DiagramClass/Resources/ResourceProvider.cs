using System.Reflection;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Resources
{
    /// <summary>Icons and display names of the UML 2.0 class diagram and its elements, from this assembly.</summary>
    internal class ResourceProvider : ResourceExtensionProvider
    {
        public ResourceProvider(string group) : base(group, Assembly.GetExecutingAssembly())
        {
            Add("rc:Design Class Diagram 20", "class_diagram20", "DIAGRAM_CLASS_20");
            Add("rc:Design Package Diagram 20", "class_diagram20", "DIAGRAM_PACKAGE_20");
            Add("rc:design:Class20", "class_20", "CLASS_20");
            Add("rc:design:Interface20", "interface_20", "INTERFACE_20");
            Add("rc:design:AssociationClass20", "association_class_20", "ASSOCIATION_CLASS_20");
            Add("rc:design:Attribute20", "attribute_20", "ATTRIBUTE_20");
            Add("rc:design:Operation20", "operation_20", "OPERATION_20");
            Add("rc:design:Constructor20", "constructor_20", "CONSTRUCTOR_20");
            Add("rc:design:Namespace20", "package_20", "PACKAGE_20");
            Add("Enumeration", "enumeration_20", "ENUMERATION_20");
            Add("DataType", "datatype_20", "DATA_TYPE_20");
            Add("InstanceSpecification20", "instance_specification_20", "INSTANCE_SPECIFICATION_20");
        }

        private void Add(string regClass, string image, string name)
        {
            addImageResource("GreenSmall", regClass, "tb_" + image);
            addImageResource("TransparentSmall", regClass, "tran_" + image);
            addStringResource("MetaclassName", regClass, "RegistrationClass." + name);
        }
    }
}
