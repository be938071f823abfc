using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.MSIL.Properties
{
    /// <summary>
    /// PropertyExtensionProvider for MSIL language support: the inspector lists of the elements
    /// read from assemblies. Their names and flags come from the compiled code, so they are shown
    /// read-only.
    /// </summary>
    internal class MsilPropertyExtensionProvider : PropertyExtensionProvider
    {
        /// <param name="group">the key for group</param>
        public MsilPropertyExtensionProvider(String group) : base(group)
        {
            AddClassifierProperties();
            AddMemberProperties();
            AddContainerProperties();
        }

        private void AddClassifierProperties()
        {
            String[] props = new String[] {
                "$property.common.name_ro",
                "$property.common.namespace",
                "$property.abstract_ro",
                "$property.static_ro",
                "$property.file",
                "$property.visibility",
                "$property.attributes",
                "$property.class_extends",
                "$property.class_implements",
                "$property.class.generic_parameters"};
            AddPropertyInfo(props, "rc:Class", "msil");
            AddPropertyInfo(props, "rc:Struct", "msil");

            String[] interfaceProps = new String[] {
                "$property.common.name_ro",
                "$property.common.namespace",
                "$property.file",
                "$property.visibility",
                "$property.attributes",
                "$property.interface_extends",
                "$property.class.generic_parameters"};
            AddPropertyInfo(interfaceProps, "rc:Interface", "msil");

            String[] enumProps = new String[] {
                "$property.common.name_ro",
                "$property.common.namespace",
                "$property.file",
                "$property.visibility",
                "$property.attributes"};
            AddPropertyInfo(enumProps, "rc:Enum", "msil");
            AddPropertyInfo(enumProps, "rc:Delegate", "msil");
        }

        private void AddMemberProperties()
        {
            String[] operationProps = new String[] {
                "$property.common.name_ro",
                "$property.abstract_ro",
                "$property.static_ro",
                "$property.visibility",
                "$property.attributes",
                "$property.params",
                "$property.return_type"};
            AddPropertyInfo(operationProps, "rc:Operation", "msil");

            String[] constructorProps = new String[] {
                "$property.common.name_ro",
                "$property.static_ro",
                "$property.visibility",
                "$property.attributes",
                "$property.params"};
            AddPropertyInfo(constructorProps, "rc:Constructor", "msil");

            String[] fieldProps = new String[] {
                "$property.common.name_ro",
                "$property.static_ro",
                "$property.const_ro",
                "$property.visibility",
                "$property.attributes",
                "$property.type"};
            AddPropertyInfo(fieldProps, "rc:Attribute", "msil");
            AddPropertyInfo(fieldProps, "rc:Property", "msil");
            AddPropertyInfo(fieldProps, "rc:Indexer", "msil");
            AddPropertyInfo(fieldProps, "rc:Event", "msil");

            String[] valueProps = new String[] {
                "$property.common.name_ro",
                "$property.initial_enum_value"};
            AddPropertyInfo(valueProps, "rc:EnumValue", "msil");
        }

        private void AddContainerProperties()
        {
            String[] namespaceProps = new String[] {
                "$property.common.name_ro",
                "$property.common.namespace"};
            AddPropertyInfo(namespaceProps, "rc:Namespace", "msil");

            String[] projectProps = new String[] {
                "$property.path",
                "$property.common.name_ro"};
            AddPropertyInfo(projectProps, "Project", "msil");
        }
    }
}
