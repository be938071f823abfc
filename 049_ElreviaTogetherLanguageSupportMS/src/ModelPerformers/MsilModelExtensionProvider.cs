using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.ModelPerformers.Children;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

namespace Elrevia.Together.LanguageSupport.MSIL.ModelPerformers
{
    /// <summary>
    /// Together extension provider that assigns performers depending on 
    /// model elements types.
    /// </summary>
    public class MsilModelExtensionProvider : ModelExtensionProvider
    {
        /// <summary>
        /// Creates an instance of MsilModelExtensionProvider.
        /// </summary>
        /// <param name="group">plugin group to use in provider registration</param>
        public MsilModelExtensionProvider(string group) : base(group)
        {
            // Registration runs in the constructor, so performers exist before the provider is
            // handed to the manager.
            registerPerformers();
        }
        
        /// <summary>
        /// Registers default performers declared in this module.
        /// </summary>
        private void registerPerformers()
        {
            // Each registration binds a performer to an extension kind, every property (null) of a
            // metatype under any parent (null) and the "msil" language level, so it applies only
            // to elements of this language.
            addPerformer("CProperty"/*ext type*/, null, "mt:Operation" /*meta type*/, null,
                "msil"/*languageLevel*/,new OperationPropertyPerformer());
            addPerformer("CProperty"/*ext type*/, null,
                "mt:Constructor" /*meta type*/, null,
                "msil"/*languageLevel*/,new ConstructorPropertyPerformer());
            addPerformer("CProperty"/*ext type*/, null, "mt:Property" /*meta type*/, null,
                "msil"/*languageLevel*/,new PropertyPropertyPerformer());
            addPerformer("ChildEntities", "mt:Project", "msil",
                new ProjectChildNodesPerformer());
            addPerformer("ChildEntities", "mt:Namespace", "msil",
                new NamespaceChildEntitiesPerformer());
            // The same shared instance serves operations and constructors, so in-place editing
            // behaves alike for both.
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Operation", null, null, "msil", OperationInplacePropertyPerformer.Instance);
            addPerformer("CProperty", "$UmlTextParams", "mt:Operation", null, "msil", new OperationUmlParamsPropertyPerformer());

            addPerformer("ReferenceProperty", "$inplace_string", "mt:Constructor", null, null, "msil", OperationInplacePropertyPerformer.Instance);
            addPerformer("CProperty", "$UmlTextParams", "mt:Constructor", null, "msil", new OperationUmlParamsPropertyPerformer());

            addPerformer("ReferenceProperty", "$inplace_string", "mt:Delegate", null, null, "msil", DelegateInplacePropertyPerformer.Instance);
            addPerformer("CProperty", "$UmlTextParams", "mt:Delegate", null, "msil", new DelegateUmlParamsPropertyPerformer());

            addPerformer("ReferenceProperty", "$inplace_string", "mt:Attribute", null, null, "msil", AttributeInplacePropertyPerformer.Instance);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Property", null, null, "msil", PropertyInplacePropertyPerformer.Instance);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Indexer", null, null, "msil", IndexerInplacePropertyPerformer.Instance);
            addPerformer("CProperty", "$UmlTextParams", "mt:Indexer", null, "msil", new OperationUmlParamsPropertyPerformer());
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Event", null, null, "msil", EventInplacePropertyPerformer.Instance);

            // Classes, interfaces, structs and enums share one in-place performer, so a change in
            // it affects all four.
            ClassInplacePropertyPerformer classPerformer = ClassInplacePropertyPerformer.Instance;
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Class", null, null, "msil", classPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Interface", null, null, "msil", classPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Struct", null, null, "msil", classPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:Enum", null, null, "msil", classPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:EnumValue", null, null, "msil", EnumValueInplacePropertyPerformer.Instance);
        }
    }
}
