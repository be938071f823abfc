using System.Reflection;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Resources
{

    /// <summary>
    /// Supplies the icons and display names for the link kinds. Resources are loaded from this
    /// assembly.
    /// </summary>
    public class ResourceProvider : ResourceExtensionProvider
    {
        /// <summary>
        /// Each link kind gets two icons and one metaclass name. Connector and interface links get
        /// none here.
        /// </summary>
        public ResourceProvider(string group) : base(group, Assembly.GetExecutingAssembly())
        {
            addImageResource ("GreenSmall", "Generalization20", "tb_link_generalization_20");
            addImageResource ("TransparentSmall", "Generalization20", "tran_link_generalization_20");
            addStringResource("MetaclassName", "Generalization20", "RegistrationClass.LINK_GENERALIZATION_20"); 

            addImageResource ("GreenSmall", "KernelAssociation20", "tb_link_association_20");
            addImageResource ("TransparentSmall", "KernelAssociation20", "tran_link_association_20");
            addStringResource("MetaclassName", "KernelAssociation20", "RegistrationClass.LINK_ASSOCIATION_20");

            addImageResource ("GreenSmall", "Dependency20", "tb_link_dependency_20");
            addImageResource ("TransparentSmall", "Dependency20", "tran_link_dependency_20");
            addStringResource("MetaclassName", "Dependency20", "RegistrationClass.LINK_DEPENDENCY_20");
            
            addImageResource ("GreenSmall", "Implementation20", "tb_link_implementation_20");
            addImageResource ("TransparentSmall", "Implementation20", "tran_link_implementation_20");
            addStringResource("MetaclassName", "Implementation20", "RegistrationClass.LINK_IMPLEMENTATION_20");
                    
            // This overload takes extra arguments and registers a project icon under "uml20".
            addImageResource ("GreenSmall", "Project", "design", null, "uml20", "tb_uml_project20");
        }
    }
}
