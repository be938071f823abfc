/*
 * Builds a catalogue of metaclass descriptions for source-code and design model elements, split
 * into containers, nodes and links. Each element kind is registered by a string key and a display
 * label through addContainer, addNode or addLink from the base class. The returned
 * PatternMetaMetaclass is handed straight to a fill method, which attaches the element's
 * properties through AddString, AddBoolean and AddCode, keyed by the inherited constants. Shared
 * helpers such as fillClassDocProperties and fillDescriptionProperties add the documentation and
 * description entries that many kinds have in common. All of this work runs once, inside the
 * constructor.
 */
namespace Elrevia.Together.DesignPatterns.MetaInfo
{
    using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;

    /// <summary>
    /// Inherits the property-name constants used throughout (NAME, VISIBILITY, BODY and the rest)
    /// and the registration and Add* helpers from MetaInfoConstants; this class only decides which
    /// properties each element kind receives.
    /// </summary>
    internal class SourceCodeInfo : MetaInfoConstants
    {

        /// <summary>
        /// The base constructor receives the PatternMetaInfo before any registration runs, so the
        /// add* calls below can already use it. Containers are registered first, then nodes, then
        /// links.
        /// </summary>
        public SourceCodeInfo(PatternMetaInfo list) : base(list)
                {
                    registerContainer();
                    registerNode();
                    registerLink();
                }

        /// <summary>
        /// Registers the container kinds. Variants that share a fill method, such as
        /// "rc:design:Class" and "rc:design:Class20", get identical property sets and differ only
        /// in their key and label. Keeping these pairs on the same fill method keeps the variants
        /// in step.
        /// </summary>
        private void registerContainer()
                {
                    // Project is the barest container: fillProjectProperties gives it a $name
                    // entry and nothing else.
                    fillProjectProperties(addContainer("Project", "Project"));
                    fillPackageProperties(addContainer("rc:Namespace", "Package"));

                    // Both design namespace variants reuse the package fill method, so they carry
                    // the same $name and documentation entries as "rc:Namespace".
                    fillPackageProperties(addContainer("rc:design:Namespace20", "DesignNamespace20"));
                    fillPackageProperties(addContainer("rc:design:Namespace", "DesignNamespace"));

                    fillModuleProperties(addContainer("rc:Module", "Module"));

                    fillClassProperties(addContainer("rc:Class", "Class"));

                    // Design classes get a reduced class property set plus invariants and
                    // description entries; see fillDesignClassProperties for the exact
                    // differences.
                    fillDesignClassProperties(addContainer("rc:design:Class20", "DesignClass20"));
                    fillDesignClassProperties(addContainer("rc:design:Class", "DesignClass"));

                    fillInterfaceProperties(addContainer("rc:Interface", "Interface"));

                    fillDesignInterfaceProperties(addContainer("rc:design:Interface20", "DesignInterface20"));
                    fillDesignInterfaceProperties(addContainer("rc:design:Interface", "DesignInterface"));

                    fillStructProperties(addContainer("rc:Struct", "Struct"));
                    fillEnumProperties(addContainer("rc:Enum", "Enum"));
                    // The 2.0 kinds use bare keys with no "rc:" prefix. Enumeration and DataType
                    // are filled by two separate methods that currently add the same entries.
                    fillEnumerationProperties(addContainer("Enumeration", "Enumeration 2.0"));
                    fillDataTypeProperties(addContainer("DataType", "Data Type 2.0"));

                    // Association classes reuse the plain and design class fill methods, so they
                    // receive exactly the class property sets and nothing specific to
                    // associations.
                    fillClassProperties(addContainer("rc:AssociationClass", "Association Class"));
                    fillDesignClassProperties(addContainer("rc:design:AssociationClass", "Design Association Class"));
                    fillDesignClassProperties(addContainer("rc:design:AssociationClass20", "Design Association Class 2.0"));

                    // This container is registered without a fill call, so it gets no properties
                    // from this class. Its design variants below receive only description entries.
                    addContainer("rc:AssociationClassLinkAspect", "Association Class Link Aspect");
                    fillDESIGN_ASSOCIATION_CLASS_LINK_ASPECT(addContainer("rc:design:AssociationClassLinkAspect", "Design Association Class Link Aspect"));
                    fillDESIGN_ASSOCIATION_CLASS_LINK_ASPECT(addContainer("rc:design:AssociationClassLinkAspect20", "Design Association Class Link Aspect 2.0"));

                    // Only the design operations are registered as containers. The source-code
                    // "rc:Operation" is registered as a node in registerNode with a different fill
                    // method.
                    fillDesignOperationProperties(addContainer("rc:design:Operation", "DesignOperation"));
                    fillDesignOperationProperties(addContainer("rc:design:Operation20", "DesignOperation20"));

                    // Both design constructor kinds are registered with no fill call and therefore
                    // receive no properties here.
                    addContainer("rc:design:Constructor", "DesignConstructor");
                    addContainer("rc:design:Constructor20", "DesignConstructor20");

                    fillDesignAttributeProperties(addContainer("rc:design:Attribute", "DesignAttribute"));
                    fillDesignAttributeProperties(addContainer("rc:design:Attribute20", "DesignAttribute20"));
                }

        /// <summary>
        /// Registers the member-level kinds. Two kinds in this method, "rc:Delegate" and
        /// "EnumerationLiteral", are registered through addContainer rather than addNode.
        /// </summary>
        private void registerNode()
                {
                    fillAttributeProperties(addNode("rc:Attribute", "Attribute"));
                    // Registers the pure attribute kind, which carries only name, type, associates
                    // and member documentation.
                    fillPureAttributeProperties(addNode("rc:pure:Attribute", "Pure Attribute"));

                    fillOperationProperties(addNode("rc:Operation", "Operation"));

                    fillOperatorProperties(addNode("rc:Operator", "Operator"));

                    fillConstructorProperties(addNode("rc:Constructor", "Constructor"));
                    fillDestructorProperties(addNode("rc:Destructor", "Destructor"));

                    fillPropertyProperties(addNode("rc:Property", "Property"));
                    fillEventProperties(addNode("rc:Event", "Event"));

                    fillIndexerProperties(addNode("rc:Indexer", "Indexer"));

                    // Delegate goes through addContainer even though it sits among the nodes, and
                    // its fill method ends with the class-style documentation block.
                    fillDelegateProperties(addContainer("rc:Delegate", "Delegate"));

                    fillEnumValueProperties(addNode("rc:EnumValue", "EnumValue"));
                    // EnumerationLiteral is likewise registered as a container, while the older
                    // "rc:EnumValue" above is a node.
                    fillEnumerationLiteralProperties(addContainer("EnumerationLiteral", "Enumeration Literal 2.0"));

                    // Pattern uses a bare key. Its properties are filled by fillPatternProperties.
                    fillPatternProperties(addNode("Pattern", "Pattern"));
                }        

        /// <summary>
        /// Registers the link kinds. Source-code ("rc:sc:"), design ("rc:design:") and 2.0 variants
        /// of the same relationship share one fill method wherever their properties coincide.
        /// </summary>
        private void registerLink()
                {
                    // All three generalization variants share fillLINK_GENERALIZATION. The
                    // implementation links below share fillLINK_IMPLEMENTATION in the same way.
                    fillLINK_GENERALIZATION(addLink("rc:sc:GeneralizationLink", "Generalization Link"));
                    fillLINK_GENERALIZATION(addLink("rc:design:GeneralizationLink", "Design Generalization Link"));
                    fillLINK_GENERALIZATION(addLink("Generalization20", "Generalization Link 2.0"));

                    fillLINK_IMPLEMENTATION(addLink("rc:sc:ImplementationLink", "Implementation Link"));
                    fillLINK_IMPLEMENTATION(addLink("rc:design:ImplementationLink", "Design Implementation Link"));
                    fillLINK_IMPLEMENTATION(addLink("Implementation20", "Implementation Link 2.0"));

                    // The source-code and design association links share
                    // fillAssociationProperties. The 2.0 association uses its own, larger property
                    // set.
                    fillAssociationProperties(addLink("rc:sc:AssociationLink", "Association Link"));
                    fillAssociationProperties(addLink("rc:design:AssociationLink", "Design Association Link"));
                    fillLINK_ASSOCIATION_20(addLink("KernelAssociation20", "Association Link 2.0"));

                    fillDependencyProperties(addLink("rc:design:DependencyLink", "Dependency Link"));
                    fillDependencyProperties(addLink("Dependency20", "Dependency Link 2.0"));

                    // The source-code association end gets only name, qualifier and multiplicity.
                    // Both design ends additionally get role and description entries.
                    fillLINK_SC_ASSOCIATION_END(addLink("rc:association_end", "Association End"));
                    fillLINK_ASSOCIATION_END(addLink("rc:design:association_end", "Design Association End"));
                    fillLINK_ASSOCIATION_END(addLink("rc:design:association_end_20", "Design Association End 2.0"));

                    // The three connector-aspect variants receive only description entries, added
                    // with the true flag.
                    fillLINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT(addLink("rc:sc:AssociationClassConnectorAspect", "Association Class Connector Aspect"));
                    fillLINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT(addLink("rc:design:AssociationClassConnectorAspect", "Design Association Class Connector Aspect"));
                    fillLINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT(addLink("rc:design:AssociationClassConnectorAspect20", "Design Association Class Connector Aspect 2.0"));

                    // The pattern link is registered with no fill call, so it carries no
                    // properties from this class.
                    addLink("DesignPatternLink", "Pattern Link");
                }        

        /// <summary>
        /// Gives the project container its single $name entry.
        /// </summary>
        private void fillProjectProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                }

        /// <summary>
        /// Packages and namespaces have a name plus the base documentation entries, without the
        /// author, since and version entries that fillClassDocProperties adds.
        /// </summary>
        private void fillPackageProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);

                    fillDocProperties(meta);
                }

        /// <summary>
        /// Modules get name, visibility, using list and attribute section, then the class-level
        /// documentation block.
        /// </summary>
        private void fillModuleProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);
                    AddCode(meta, "$usinglist", USING_LIST, true);
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);

                    fillClassDocProperties(meta);
                }

        /// <summary>
        /// Full property set for a source-code class: modifiers as booleans, and the extends,
        /// implements, using and attribute texts as code entries. Generic parameter and constraint
        /// texts are added as strings.
        /// </summary>
        private void fillClassProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                 
                    AddString(meta, "@visibility", VISIBILITY, true);                 
                    AddBoolean(meta, "$Sealed", SEALED, true);  
                    AddBoolean(meta, "@New", NEW, true);                       
                    AddCode(meta, "$usinglist", USING_LIST, true);                 
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);       
                    AddCode(meta, "$ExtendsText", EXTENDS, true);                   
                    AddCode(meta, "$ImplementsText", IMPLEMENTS, true);
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, true);
                    AddString(meta, "$generic_constraints_text", GENERIC_CONSTRAINTS, true);
                    // Unlike the entries above, @persistent is added with the flag set to false.
                    AddBoolean(meta, "@persistent", PERSISTENT, false);

                    fillClassDocProperties(meta);
                }

        private void fillDesignClassProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                  
                    AddString(meta, "@visibility", VISIBILITY, true);               
                    AddBoolean(meta, "$Sealed", SEALED, true);                  
                    AddCode(meta, "$ExtendsText", EXTENDS, true);                   
                    AddCode(meta, "$ImplementsText", IMPLEMENTS, true);                
                    AddBoolean(meta, "@persistent", PERSISTENT, false);
                    AddString(meta, "@invariants", INVARIANTS, false);               
                    
                    fillDescriptionProperties(meta, false);
                    fillClassDocProperties(meta);
                }

        /// <summary>
        /// The only properties these design link aspects receive are the description entries,
        /// passed with true. This method and fillLINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT are the
        /// only callers that pass true to fillDescriptionProperties.
        /// </summary>
        private void fillDESIGN_ASSOCIATION_CLASS_LINK_ASPECT(PatternMetaMetaclass meta) 
                { 
                    fillDescriptionProperties(meta, true);
                }   

        /// <summary>
        /// Same body as fillDESIGN_ASSOCIATION_CLASS_LINK_ASPECT: description entries with the true
        /// flag and nothing else.
        /// </summary>
        private void fillLINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT(PatternMetaMetaclass meta) 
                { 
                    fillDescriptionProperties(meta, true);
                }

        /// <summary>
        /// Design association ends add $name with the flag false, unlike most fill methods, which
        /// pass true for $name. Multiplicity, qualifier, role and description entries follow.
        /// </summary>
        private void fillLINK_ASSOCIATION_END(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, false);
                    AddString(meta, "@multiplicity", MULTIPLICITY, false);
                    AddString(meta, "@qualifier", QUALIFIER, false);
                    AddString(meta, "@role", ROLE, false);

                    fillDescriptionProperties(meta, false);
                }

        private void fillInterfaceProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);            
                    AddBoolean(meta, "@New", NEW, true); 
                    AddCode(meta, "$usinglist", USING_LIST, true);     
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);   
                    AddCode(meta, "$ExtendsText", EXTENDS, true);         
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, true);
                    AddString(meta, "$generic_constraints_text", GENERIC_CONSTRAINTS, true);
                    AddBoolean(meta, "@persistent", PERSISTENT, false);
                
                    fillClassDocProperties(meta);
                }

        private void fillDesignInterfaceProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                   
                    AddCode(meta, "$ExtendsText", EXTENDS, true);
                    // This key is used by no other fill method in this class.
                    AddBoolean(meta, "mod__interface", INTERFACE, true);
                    AddBoolean(meta, "@persistent", PERSISTENT, false);
                    AddString(meta, "@invariants", INVARIANTS, false);

                    fillDescriptionProperties(meta, false);
                    fillClassDocProperties(meta);
                }

        private void fillAttributeProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);        
                    AddBoolean(meta, "@Static", STATIC, true);                    
                    AddBoolean(meta, "@New", NEW, true);                
                    AddBoolean(meta, "$ReadOnlyModifier", READONLY_MODIFIER, true);
                    AddCode(meta, "$typeName", TYPE_NAME, true);             
                    AddCode(meta, "$InitialValue", INITIAL_VALIE, true);            
                    AddBoolean(meta, "$Const", CONST, true);           
                    AddBoolean(meta, "$volatile", VOLATILE, true);          
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);
                    AddCode(meta, "@Associates", ASSOCIATES, true);

                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// A minimal attribute: name, type and associates, plus member documentation, with no
        /// visibility or modifier entries.
        /// </summary>
        private void fillPureAttributeProperties(PatternMetaMetaclass meta)
                 {
                    AddString(meta, "$name", NAME, true);
                    AddCode(meta, "$typeName", TYPE_NAME, true);
                    AddCode(meta, "@Associates", ASSOCIATES, true);

                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// Design attributes replace the source-code modifiers with modelling entries (unique,
        /// ordered, derived, multiplicity, redefines, subsets, aggregation kind). All of these are
        /// added with the flag true.
        /// </summary>
        private void fillDesignAttributeProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);        
                    AddBoolean(meta, "@Static", STATIC, true);                    
                    AddBoolean(meta, "$ReadOnlyModifier", READONLY_MODIFIER, true);
                    AddCode(meta, "$typeName", TYPE_NAME, true);             
                   
                    AddCode(meta, "$InitialValue", INITIAL_VALIE, true);             
                    AddBoolean(meta, "@isUnique", UNIQUE, true);                
                    AddBoolean(meta, "@isOrdered", ORDERED, true); 
                    AddBoolean(meta, "@isDerived", DERIVED, true);
                    AddString(meta, "@multiplicity", MULTIPLICITY, true);                 
                    AddString(meta, "@redefines", REDEFINES, true);                 
                    AddString(meta, "@subsets", SUBSETS, true);       
                    AddBoolean(meta, "$Sealed", SEALED, true);  
                    AddString(meta, "@aggregationKind", AGGREGATION_KIND, true);   
		
                    fillDescriptionProperties(meta, false);
                    fillMemberDocProperties(meta);
                }    

        private void fillOperationProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                    
                    AddBoolean(meta, "@Static", STATIC, true);                 
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                 
                    AddBoolean(meta, "$Extern", EXTERN, true);        
                    AddBoolean(meta, "@New", NEW, true);                    
                    AddBoolean(meta, "$Override", OVERRIDE, true);            
                    AddBoolean(meta, "$overloads", OVERLOADS, true);
                    AddBoolean(meta, "$Virtual", VIRTUAL, true);              
                    AddBoolean(meta, "$Sealed", SEALED, true);  
                    AddBoolean(meta, "$issubroutine", SUBROUTINE, true);
                    AddCode(meta, "$Params", PARAMS, true);           
                    AddCode(meta, "$typeName", TYPE_NAME, true);            
                    AddCode(meta, "$MethodImplementsText", METHOD_IMPLEMENTS, true); 
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);     
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, true);
                    AddString(meta, "$generic_constraints_text", GENERIC_CONSTRAINTS, true);             
                    AddCode(meta, "@Associates", ASSOCIATES, true);
                    // Every fill method in this class that adds $Body does so as a code entry with
                    // the flag false.
                    AddCode(meta, "$Body", BODY, false);
                    AddString(meta, "@preconditions", PRECONDITION, false);         
                    AddString(meta, "@postconditions", POSTCONDITION, false);       
                    AddString(meta, "@semantics", SEMANTICS, false);                
                    AddString(meta, "@input", INPUT, false);                        
                    AddString(meta, "@output", OUTPUT, false);                      
                    AddString(meta, "@time", TIME, false);                          
                    
                    fillMemberDocProperties(meta);
                }

        private void fillDesignOperationProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                    
                    AddBoolean(meta, "@Static", STATIC, true);                    
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                      
                    AddBoolean(meta, "$Sealed", SEALED, true);                        
                    AddCode(meta, "$Params", PARAMS, true);                      
                    // The return type is stored under RETURN_TYPENAME here, whereas the
                    // source-code operation uses TYPE_NAME for the same role.
                    AddCode(meta, "$ReturnTypeName", RETURN_TYPENAME, true);
                    AddString(meta, "@throws", THROWS, false); 
                    AddBoolean(meta, "@isQuery", QUERY, true);                      
                    AddBoolean(meta, "@isUnique", UNIQUE, true);                    
                    AddBoolean(meta, "@isOrdered", ORDERED, true);                  
                    AddString(meta, "@redefines", REDEFINES, true);                
                    AddString(meta, "@multiplicity", MULTIPLICITY, true);            
                    AddString(meta, "@preconditions", PRECONDITION, false);         
                    AddString(meta, "@postconditions", POSTCONDITION, false);       
                    AddString(meta, "@semantics", SEMANTICS, false);                
                    AddString(meta, "@input", INPUT, false);                        
                    AddString(meta, "@output", OUTPUT, false);                      
                    AddString(meta, "@time", TIME, false);                          
                    
                    fillDescriptionProperties(meta, false);
                    fillMemberDocProperties(meta);
                }        

        /// <summary>
        /// Operators get name, visibility, extern, static, parameters, type, attributes, associates
        /// and body, with none of the specification strings.
        /// </summary>
        private void fillOperatorProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);           
                    AddBoolean(meta, "$Extern", EXTERN, true);                  
                    AddCode(meta, "$Params", PARAMS, true);                 
                    AddCode(meta, "$typeName", TYPE_NAME, true);                
                    AddBoolean(meta, "@Static", STATIC, true);             
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);
                    AddCode(meta, "@Associates", ASSOCIATES, true);
                    AddCode(meta, "$Body", BODY, false);
                
                    fillMemberDocProperties(meta);
                }

        private void fillConstructorProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "@visibility", VISIBILITY, true);           
                    AddBoolean(meta, "@Static", STATIC, true);                  
                    AddBoolean(meta, "$Extern", EXTERN, true);                  
                    AddCode(meta, "$Params", PARAMS, true);                     
                    AddCode(meta, "$constructorInitializer", INIT_CONSTRUCTOR, true); 
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);  
                    AddCode(meta, "@Associates", ASSOCIATES, true);
                    AddCode(meta, "$Body", BODY, false);
                    AddString(meta, "@preconditions", PRECONDITION, false);     
                    AddString(meta, "@postconditions", POSTCONDITION, false);   
                    AddString(meta, "@semantics", SEMANTICS, false);            
                    AddString(meta, "@input", INPUT, false);                    
                    AddString(meta, "@output", OUTPUT, false);                  
                
                    fillMemberDocProperties(meta);
                }          

        /// <summary>
        /// Destructors have neither name nor visibility: only $Extern, associates, body and the
        /// specification strings from preconditions to output, then member documentation.
        /// </summary>
        private void fillDestructorProperties(PatternMetaMetaclass meta)
                {
                    AddBoolean(meta, "$Extern", EXTERN, true);
                    AddCode(meta, "@Associates", ASSOCIATES, true);
                    AddCode(meta, "$Body", BODY, false);
                    AddString(meta, "@preconditions", PRECONDITION, false);
                    AddString(meta, "@postconditions", POSTCONDITION, false);
                    AddString(meta, "@semantics", SEMANTICS, false);
                    AddString(meta, "@input", INPUT, false);
                    AddString(meta, "@output", OUTPUT, false);

                    fillMemberDocProperties(meta);
                }         

        private void fillPropertyProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);             
                    AddBoolean(meta, "@Static", STATIC, true);                    
                    AddBoolean(meta, "$abstract", ABSTRACT, true);          
                    AddBoolean(meta, "$Extern", EXTERN, true);              
                    AddBoolean(meta, "@New", NEW, true);                    
                    AddBoolean(meta, "$Override", OVERRIDE, true);            
                    AddBoolean(meta, "$Virtual", VIRTUAL, true);             
                    AddBoolean(meta, "$Sealed", SEALED, true);              
                    AddCode(meta, "$typeName", TYPE_NAME, true);              
                    AddBoolean(meta, "$Setter", SETTER, true);               
                    // The setter and getter reference entries pass the same constant as both key
                    // and property name, unlike the literal keys used elsewhere.
                    AddCode(meta, SETTER_REFERENCE, SETTER_REFERENCE, true); 
                    AddBoolean(meta, "$Getter", GETTER, true);               
                    AddCode(meta, GETTER_REFERENCE, GETTER_REFERENCE, true); 
                    AddBoolean(meta, "$default", DEFAULT, true);                
                    AddCode(meta, "$Params", PARAMS, true);                 
                    AddCode(meta, "$MethodImplementsText", METHOD_IMPLEMENTS, true); 
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);    
                    AddCode(meta, "@Associates", ASSOCIATES, true);             
                    AddCode(meta, "$Body", BODY, false);                        
                    AddString(meta, "@preconditions", PRECONDITION, false);     
                    AddString(meta, "@postconditions", POSTCONDITION, false);   
                    AddString(meta, "@semantics", SEMANTICS, false);            
                    AddString(meta, "@output", OUTPUT, false);                  
                    
                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// Events get the full set of method-style modifiers, type, implements text, attributes,
        /// associates and body, with no specification strings.
        /// </summary>
        private void fillEventProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                  
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                     
                    AddBoolean(meta, "$Extern", EXTERN, true);                        
                    AddBoolean(meta, "@Static", STATIC, true);                       
                    AddBoolean(meta, "$Override", OVERRIDE, true);                   
                    AddBoolean(meta, "$Sealed", SEALED, true);                      
                    AddBoolean(meta, "@New", NEW, true);                           
                    AddBoolean(meta, "$Virtual", VIRTUAL, true);               
                    AddCode(meta, "$typeName", TYPE_NAME, true);                    
                    AddCode(meta, "$MethodImplementsText", METHOD_IMPLEMENTS, true);  
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);       
                    AddCode(meta, "@Associates", ASSOCIATES, true);                 
                    AddCode(meta, "$Body", BODY, false);
                     
                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// Indexers mirror properties but have no $name, no $default and no getter or setter
        /// reference entries.
        /// </summary>
        private void fillIndexerProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "@visibility", VISIBILITY, true);             
                    AddBoolean(meta, "@Static", STATIC, true);                    
                    AddBoolean(meta, "$abstract", ABSTRACT, true);                
                    AddBoolean(meta, "$Extern", EXTERN, true);                    
                    AddBoolean(meta, "@New", NEW, true);                          
                    AddBoolean(meta, "$Override", OVERRIDE, true);                
                    AddBoolean(meta, "$Virtual", VIRTUAL, true);                   
                    AddBoolean(meta, "$Sealed", SEALED, true);                    
                    AddCode(meta, "$typeName", TYPE_NAME, true);                    
                    AddBoolean(meta, "$Setter", SETTER, true);                    
                    AddBoolean(meta, "$Getter", GETTER, true);                    
                    AddCode(meta, "$Params", PARAMS, true);                       
                    AddCode(meta, "$MethodImplementsText", METHOD_IMPLEMENTS, true);  
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);       
                    AddCode(meta, "@Associates", ASSOCIATES, true);                 
                    AddCode(meta, "$Body", BODY, false);
                    
                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// Delegates combine member-like entries (type, parameters, $issubroutine) with the
        /// class-level documentation block, matching their registration as a container.
        /// </summary>
        private void fillDelegateProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                  
                    AddBoolean(meta, "@New", NEW, true);                              
                    AddCode(meta, "$typeName", TYPE_NAME, true);                     
                    AddCode(meta, "$Params", PARAMS, true);                           
                    AddBoolean(meta, "$issubroutine", SUBROUTINE, true);             
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);        
                    
                    fillClassDocProperties(meta);
                }        

        private void fillStructProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);             
                    AddBoolean(meta, "@New", NEW, true);                    
                    AddCode(meta, "$usinglist", USING_LIST, true);
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);  
                    AddCode(meta, "$ExtendsText", EXTENDS, true);              
                    AddCode(meta, "$ImplementsText", IMPLEMENTS, true);
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, true);
                    AddString(meta, "$generic_constraints_text", GENERIC_CONSTRAINTS, true);
                
                    fillClassDocProperties(meta);
                }

        private void fillEnumProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);                 
                    AddBoolean(meta, "@New", NEW, true);                    
                    AddCode(meta, "$usinglist", USING_LIST, true);
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);  

                    fillClassDocProperties(meta);
                }

        /// <summary>
        /// Every entry here goes through AddString, and visibility carries an extra "public"
        /// argument that the source-code kinds do not pass.
        /// </summary>
        private void fillEnumerationProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true );
                    // This AddString call passes a fourth argument, which only some calls in this
                    // class supply.
                    AddString(meta, "@visibility", VISIBILITY, true, "public");
                    AddString(meta, "$ExtendsText", EXTENDS, true);                  
                    AddString(meta, "$abstract", ABSTRACT, true);                 
                    AddString(meta, "$Sealed", SEALED, true);                    
  
                    fillClassDocProperties(meta);
                }

        /// <summary>
        /// Enumeration literals get name, visibility with the extra "public" argument, and the base
        /// documentation entries only, with no author or since.
        /// </summary>
        private void fillEnumerationLiteralProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true, "public");                 
  
                    fillDocProperties(meta);
                }

        /// <summary>
        /// Adds the same entries in the same order as fillEnumerationProperties. A change to one
        /// does not reach the other.
        /// </summary>
        private void fillDataTypeProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true );
                    AddString(meta, "@visibility", VISIBILITY, true, "public");
                    AddString(meta, "$ExtendsText", EXTENDS, true);                  
                    AddString(meta, "$abstract", ABSTRACT, true);                 
                    AddString(meta, "$Sealed", SEALED, true);                    

                    fillClassDocProperties(meta);
                }

        /// <summary>
        /// Older enum values add $InitialValue as a string with the flag false, whereas fields add
        /// it as a code entry with true.
        /// </summary>
        private void fillEnumValueProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@visibility", VISIBILITY, true);
                    AddCode(meta, "$attributesectionText", ATTRIBUTES, true);     
                    AddString(meta, "$InitialValue", INITIAL_VALIE, false);         

                    fillMemberDocProperties(meta);
                }

        /// <summary>
        /// Used by both the source-code and design association links. Client and supplier entries
        /// mirror each other one for one, and there are no description entries.
        /// </summary>
        private void fillAssociationProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddBoolean(meta, "@directed", DIRECTED, true);                     
                    AddString(meta, "@link", LINK_TYPE, true);                          
                    AddString(meta, "@associationAsClass", ASSOCIATEDCLASS, false);     
                    AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);            
                    // The qualifier keys begin with "@$", a prefix the other keys in this class do
                    // not use.
                    AddString(meta, "@$clientQualifier", LINK_CLIENT_QUALIFIER, false); 
                    AddString(meta, "@clientCardinality", LINK_CLIENT_CARDINALITY, false);              
                    AddBoolean(meta, "@clientIsDerived", LINK_CLIENT_DERIVED, false);  
                    AddBoolean(meta, "@clientIsDerivedUnion", LINK_CLIENT_UNION, false); 
                    // Navigability entries pass a fourth argument that begins with "$" and names
                    // the client or supplier side.
                    AddString(meta, "@clientNavigability", LINK_CLIENT_NAVIGABLE, false, "$clientNavigable");
                    AddString(meta, "@clientRedefines", LINK_CLIENT_REDEFINES, false);  
                    AddString(meta, "@clientSubsets", LINK_CLIENT_SUBSETS, false);    
                    AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);        
                    AddString(meta, "@$supplierQualifier", LINK_SUPPLIER_QUALIFIER, false);            
                    AddString(meta, "@supplierCardinality", LINK_SUPPLIER_CARDINALITY, false);
                    AddBoolean(meta, "@supplierIsDerived", LINK_SUPPLIER_DERIVED, false);  
                    AddBoolean(meta, "@supplierIsDerivedUnion", LINK_SUPPLIER_UNION, false); 
                    AddString(meta, "@supplierNavigability", LINK_SUPPLIER_NAVIGABLE, false, "$supplierNavigable");             
                    AddString(meta, "@supplierRedefines", LINK_SUPPLIER_REDEFINES, false);
                    AddString(meta, "@supplierSubsets", LINK_SUPPLIER_SUBSETS, false);
                    AddString(meta, "@stereotype", STEREOTYPE, false);
                    AddString(meta, "@label", LABEL, false);
                }        

        /// <summary>
        /// The 2.0 association adds per-end visibility, ordered and unique entries, and description
        /// entries. Its client and supplier blocks list matching keys in the same order.
        /// </summary>
        private void fillLINK_ASSOCIATION_20(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddBoolean(meta, "@directed", DIRECTED, true);                     
                    // Here @associationAsClass is added with the flag true, whereas
                    // fillAssociationProperties adds it with false.
                    AddString(meta, "@associationAsClass", ASSOCIATEDCLASS, true);
                    AddString(meta, "@link", LINK_TYPE, true);      
                    AddString(meta, "@label", LABEL, false);
                    AddString(meta, "@stereotype", STEREOTYPE, false);
                    AddString(meta, "@clientVisibility", LINK_CLIENT_VISIBILITY, false, "public");          
                    AddBoolean(meta, "@clientIsOrdered", LINK_CLIENT_ORDERED, false);   
                    AddString(meta, "@clientNavigability", LINK_CLIENT_NAVIGABLE, false, "$clientNavigable"); 
                    AddBoolean(meta, "@clientIsDerived", LINK_CLIENT_DERIVED, false);   
                    AddBoolean(meta, "@clientIsUnique", LINK_CLIENT_UNIQUE, false);     
                    AddBoolean(meta, "@clientIsDerivedUnion", LINK_CLIENT_UNION, false);   
                    AddString(meta, "@clientCardinality", LINK_CLIENT_CARDINALITY, false);       
                    AddString(meta, "@$clientQualifier", LINK_CLIENT_QUALIFIER, false); 
                    AddString(meta, "@clientRedefines", LINK_CLIENT_REDEFINES, false);  
                    AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);            
                    AddString(meta, "@clientSubsets", LINK_CLIENT_SUBSETS, false);      
                    AddString(meta, "@supplierVisibility", LINK_SUPPLIER_VISIBILITY, false, "public");        
                    AddBoolean(meta, "@supplierIsOrdered", LINK_SUPPLIER_ORDERED, false);  
                    AddString(meta, "@supplierNavigability", LINK_SUPPLIER_NAVIGABLE, false, "$supplierNavigable");           
                    AddBoolean(meta, "@supplierIsDerived", LINK_SUPPLIER_DERIVED, false);
                    AddBoolean(meta, "@supplierIsUnique", LINK_SUPPLIER_UNIQUE, false);
                    AddBoolean(meta, "@supplierIsDerivedUnion", LINK_SUPPLIER_UNION, false);                               
                    AddString(meta, "@supplierCardinality", LINK_SUPPLIER_CARDINALITY, false);             
                    AddString(meta, "@$supplierQualifier", LINK_SUPPLIER_QUALIFIER, false);              
                    AddString(meta, "@supplierRedefines", LINK_SUPPLIER_REDEFINES, false);              
                    AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);                      
                    AddString(meta, "@supplierSubsets", LINK_SUPPLIER_SUBSETS, false); 

                    fillDescriptionProperties(meta, false);
                }

        /// <summary>
        /// The source-code association end adds $name with true, while the design ends add it with
        /// false.
        /// </summary>
        private void fillLINK_SC_ASSOCIATION_END(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@qualifier", QUALIFIER, false);               
                    AddString(meta, "@multiplicity", MULTIPLICITY, false);  
                }

        private void fillLINK_GENERALIZATION(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);           
                    AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);       
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, false);
                    
                    fillDescriptionProperties(meta, false);
                    AddString(meta, "@label", LABEL, false);                       
                    AddString(meta, "@stereotype", STEREOTYPE, false);                
                }

        private void fillLINK_IMPLEMENTATION(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);     
                    AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);       
                    AddString(meta, "$generic_parameters_text", GENERIC_PARAMETERS, false);               
                    AddString(meta, "@label", LABEL, false);                       
                    
                    fillDescriptionProperties(meta, false);

                    AddString(meta, "@stereotype", STEREOTYPE, false);                
                }

        /// <summary>
        /// Dependencies get name, label, both roles, stereotype and description, with no generic
        /// parameters text.
        /// </summary>
        private void fillDependencyProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "@label", LABEL, false);                       
                    AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);     
                    AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);       
                    AddString(meta, "@stereotype", STEREOTYPE, false);  
                    
                    fillDescriptionProperties(meta, false);
                }

        /// <summary>
        /// Pattern keys have no "$" or "@" prefix apart from $name. PatternUPID is added with true
        /// and PatternParameters with false.
        /// </summary>
        private void fillPatternProperties(PatternMetaMetaclass meta)
                {
                    AddString(meta, "$name", NAME, true);
                    AddString(meta, "PatternUPID", PATTERN_UPID, true);
                    AddString(meta, "PatternParameters", PATTERN_PARAMETERS, false);
                }

        /// <summary>
        /// Class-level documentation is the base documentation entries plus author, since and
        /// version.
        /// </summary>
        private void fillClassDocProperties(PatternMetaMetaclass meta)
                {
                     fillDocProperties(meta);
                    AddString(meta, "@author", AUTHOR, false);             
                    AddString(meta, "@Since", SINCE, false);              
                    AddString(meta, "@Version", VERSION, false);
                }

        private void fillMemberDocProperties(PatternMetaMetaclass meta)
                {
                    fillDocProperties(meta);
                    AddString(meta, "@author", AUTHOR, false);
                    AddString(meta, "@Since", SINCE, false);
                }
    }
}
