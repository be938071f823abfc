namespace Elrevia.Together.Core.Config
{
    using System.Xml;

    internal partial class DesignerConfig
    {
        /// <summary>
        /// Registers with TypeResolver the base assemblies and those the file names in its Assembly
        /// nodes (Name, and Version, Culture, PublicKeyToken where given), so option types from them
        /// can be resolved by name.
        /// </summary>
        private void LoadAssemblyDescriptors(XmlDocument XmlDocument)
        {
            TypeResolver.AddAssembliesInfo(BaseAssemblies);
            foreach (XmlNode Node in XmlDocument.GetElementsByTagName(XmlAssemblyNodeName))
            {
                XmlNode NameAttribute = Node.Attributes.GetNamedItem(XmlAssemblyNodeNameAttributeName);
                if (null == NameAttribute)
                {
                    continue;
                }
                string AssemblyInfo = NameAttribute.Value;
                foreach (string AttributeName in new string[] { XmlAssemblyNodeVersionAttributeName, XmlAssemblyNodeCultureAttributeName, XmlAssemblyNodePublicKeyAttributeName })
                {
                    XmlNode Attribute = Node.Attributes.GetNamedItem(AttributeName);
                    if (null != Attribute)
                    {
                        AssemblyInfo += ", " + AttributeName + "=" + Attribute.Value;
                    }
                }
                TypeResolver.AddAssembliesInfo(AssemblyInfo);
            }
        }
    }
}
