namespace Elrevia.Together.DesignPatterns.Res {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SciStubRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SciStubRes() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Elrevia.Together.DesignPatterns.Res.SciStubRes", typeof(SciStubRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problem while copying a compound module under an instantiation or a parametric concept. Instantiation or parametric sample doesn&apos;t match pattern {0}. {1}..
        /// </summary>
        internal static string ArgumentCopyingSampleIsNotFunction {
            get {
                return ResourceManager.GetString("ArgumentCopyingSampleIsNotFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sample that you want to make into a concept does not have the correct stereotype and/or language markings . In order to do this you need to reconstitute the sample so that it has all leafs with the correct layer markings. Reconstituting is a valid change..
        /// </summary>
        internal static string CandidateNotHostSide {
            get {
                return ResourceManager.GetString("CandidateNotHostSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempt to copy an enclosing template, for example, a file that wraps a template type. All models in the pattern must be uninstantiated in the enclosing template..
        /// </summary>
        internal static string CannotCopyClosedGenericParams {
            get {
                return ResourceManager.GetString("CannotCopyClosedGenericParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t  build the source model and return the target model for static construct initializer, its declaration is {0}..
        /// </summary>
        internal static string CannotCreateMemberOfSuchKind {
            get {
                return ResourceManager.GetString("CannotCreateMemberOfSuchKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t set the body text of an attribute..
        /// </summary>
        internal static string CannotSetBodyText {
            get {
                return ResourceManager.GetString("CannotSetBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot stub member {0}. It is not a routine..
        /// </summary>
        internal static string CannotStubBodyOfNonRoutine {
            get {
                return ResourceManager.GetString("CannotStubBodyOfNonRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not supported: adapting a non-template type that is  instantiation of another type.
        /// </summary>
        internal static string ChildInstantiationsUnsupported {
            get {
                return ResourceManager.GetString("ChildInstantiationsUnsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class generic parameters not yet supported.
        /// </summary>
        internal static string ClassGenericParametersConflict {
            get {
                return ResourceManager.GetString("ClassGenericParametersConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempt to copy an instantiation or similar entity whose source theType is not a template..
        /// </summary>
        internal static string ClassNotTemplate {
            get {
                return ResourceManager.GetString("ClassNotTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accessor functions  of a compound property must have the same return type as the property itself. This problem often arises if the property itself is active..
        /// </summary>
        internal static string CompoundValueTypeMustAgreeToFunctionReturnType {
            get {
                return ResourceManager.GetString("CompoundValueTypeMustAgreeToFunctionReturnType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C# indexer {0} is actually not a function..
        /// </summary>
        internal static string CSharpIndexerNotFunction {
            get {
                return ResourceManager.GetString("CSharpIndexerNotFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate accessor in compound module..
        /// </summary>
        internal static string DupeCompoundAccessor {
            get {
                return ResourceManager.GetString("DupeCompoundAccessor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left element without having entered it: {0}..
        /// </summary>
        internal static string ExitNonVisitedElement {
            get {
                return ResourceManager.GetString("ExitNonVisitedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Explicit interface implementations not supported..
        /// </summary>
        internal static string ExplicitImplNotSupported {
            get {
                return ResourceManager.GetString("ExplicitImplNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create a type for concept. Please check the log for errors..
        /// </summary>
        internal static string FailedToCreateHostType {
            get {
                return ResourceManager.GetString("FailedToCreateHostType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create a type. Please check the log for errors..
        /// </summary>
        internal static string FailedToCreateType {
            get {
                return ResourceManager.GetString("FailedToCreateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reconstituting a foreign side fragment and got an unexpected language: {0}..
        /// </summary>
        internal static string ForeignLanguageUnexpected {
            get {
                return ResourceManager.GetString("ForeignLanguageUnexpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreign side of the pair should be a closed generic template (e.g. List(Of Integer))..
        /// </summary>
        internal static string ForeignMustBeFullyInstantiated {
            get {
                return ResourceManager.GetString("ForeignMustBeFullyInstantiated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreign language must be specified.
        /// </summary>
        internal static string ForeignMustBeSpecified {
            get {
                return ResourceManager.GetString("ForeignMustBeSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreign side instantiation doesn&apos;t target a class or a delegate..
        /// </summary>
        internal static string ForeignSideInstantiationTargetsNonType {
            get {
                return ResourceManager.GetString("ForeignSideInstantiationTargetsNonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type we reached has non class entity inside but is declared as a class: {0}. Entity is {1}..
        /// </summary>
        internal static string ForeignTypeReferencesNotClass {
            get {
                return ResourceManager.GetString("ForeignTypeReferencesNotClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ill-formed parameter not associated with a class or a function: {0}..
        /// </summary>
        internal static string GenericParameterNeitherClassNorFunctionLevel {
            get {
                return ResourceManager.GetString("GenericParameterNeitherClassNorFunctionLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A generic parameter in a non-function scope: {0}..
        /// </summary>
        internal static string GenericParameterOnNonFunction {
            get {
                return ResourceManager.GetString("GenericParameterOnNonFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I could not get the language of the host side of the pair..
        /// </summary>
        internal static string HostLanguageUnexpected {
            get {
                return ResourceManager.GetString("HostLanguageUnexpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host-side instantiation source not class or delegate template: {0}..
        /// </summary>
        internal static string HostSideInstantiationSourceNotTemplate {
            get {
                return ResourceManager.GetString("HostSideInstantiationSourceNotTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempt to map an ordinary type wannabe element: {0}..
        /// </summary>
        internal static string IllegalTypeWannabeElement {
            get {
                return ResourceManager.GetString("IllegalTypeWannabeElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encountered Indexer  {0} in a .NET VB module..
        /// </summary>
        internal static string IndexerUnexpectedInMsilVb {
            get {
                return ResourceManager.GetString("IndexerUnexpectedInMsilVb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No language helper service available. Possibly the SCI/C# plugin is not installed..
        /// </summary>
        internal static string LanguageHelperUnavailable {
            get {
                return ResourceManager.GetString("LanguageHelperUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempt to match a compound module to something else (a different compound module or a non compound module). Usually, some modules are marked as required that shouldn&apos;t be..
        /// </summary>
        internal static string MatchingCompoundToNonCompound {
            get {
                return ResourceManager.GetString("MatchingCompoundToNonCompound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not have a match result to refer to.
        /// </summary>
        internal static string MatchResultNotYetAvail {
            get {
                return ResourceManager.GetString("MatchResultNotYetAvail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member declared as a method, but is not a method: {0}..
        /// </summary>
        internal static string MethodNotMethod {
            get {
                return ResourceManager.GetString("MethodNotMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More pops than pushes for type adapter..
        /// </summary>
        internal static string MorePopsThanPushes {
            get {
                return ResourceManager.GetString("MorePopsThanPushes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempt to use an InfoMap that already holds references to another pattern.
        /// </summary>
        internal static string MustNotReuseMemberMatchingContext {
            get {
                return ResourceManager.GetString("MustNotReuseMemberMatchingContext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The compound module being matched does not yet have a model Getter..
        /// </summary>
        internal static string NewCompoundLacksGetter {
            get {
                return ResourceManager.GetString("NewCompoundLacksGetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The compound module being matched does not yet have a model Setter..
        /// </summary>
        internal static string NewCompoundLacksSetter {
            get {
                return ResourceManager.GetString("NewCompoundLacksSetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The host member potentially being referenced by the sample has not been created yet..
        /// </summary>
        internal static string NewHostMemberNotYetAvail {
            get {
                return ResourceManager.GetString("NewHostMemberNotYetAvail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found entity with no corresponding SCI element: {0}..
        /// </summary>
        internal static string NoSciElementForEntity {
            get {
                return ResourceManager.GetString("NoSciElementForEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Queue not empty when setting the first entry of a bead queue..
        /// </summary>
        internal static string QueueNotEmpty {
            get {
                return ResourceManager.GetString("QueueNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Queue not first when setting the last entry of a bead queue..
        /// </summary>
        internal static string QueueNotFirst {
            get {
                return ResourceManager.GetString("QueueNotFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Openly foreign sample wasn&apos;t identified as foreign.
        /// </summary>
        internal static string SampleNotForeignSide {
            get {
                return ResourceManager.GetString("SampleNotForeignSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempting to set retval to non-function..
        /// </summary>
        internal static string SettingRetvalToNonFunction {
            get {
                return ResourceManager.GetString("SettingRetvalToNonFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stack not empty during mapping. Check that the mapped type does not have a nested instantiation..
        /// </summary>
        internal static string StackNotEmpty {
            get {
                return ResourceManager.GetString("StackNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need to instantiate more host-side parameters. This didn&apos;t appear to be a plug-in pattern..
        /// </summary>
        internal static string TooFewHostSideClosedGenericParams {
            get {
                return ResourceManager.GetString("TooFewHostSideClosedGenericParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too many setters or getters in compound module..
        /// </summary>
        internal static string TooManyAccessors {
            get {
                return ResourceManager.GetString("TooManyAccessors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attempting to paste twice. Pasting into the second copy.
        /// </summary>
        internal static string TryingToPasteTwice {
            get {
                return ResourceManager.GetString("TryingToPasteTwice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type that we reached has non-type entities inside but is marked as OrdinaryType: {0}..
        /// </summary>
        internal static string TypeMustBeOrdinaryType {
            get {
                return ResourceManager.GetString("TypeMustBeOrdinaryType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected accessor kind in compound module..
        /// </summary>
        internal static string UnexpectedCompoundAccessorKind {
            get {
                return ResourceManager.GetString("UnexpectedCompoundAccessorKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected kind of member: {0}.
        /// </summary>
        internal static string UnexpectedHostCompoundMemberKind {
            get {
                return ResourceManager.GetString("UnexpectedHostCompoundMemberKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected matching scheme in a slot pair > mutual..
        /// </summary>
        internal static string UnexpectedMatchingScheme {
            get {
                return ResourceManager.GetString("UnexpectedMatchingScheme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected match result. Slot: {0} != {1}..
        /// </summary>
        internal static string UnexpectedMatchResult {
            get {
                return ResourceManager.GetString("UnexpectedMatchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pasting or copying a routine retains its body in its source language. In this case, body language does not match {2} output for {3} sample {0} and {4} host element {1}..
        /// </summary>
        internal static string UnexpectedStubBodyLanguage {
            get {
                return ResourceManager.GetString("UnexpectedStubBodyLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected type kind when mapping types {0}. Host type is {1} and sample type is {2}..
        /// </summary>
        internal static string UnexpectedTypeKindWhenMappingTypes {
            get {
                return ResourceManager.GetString("UnexpectedTypeKindWhenMappingTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported member kind encountered: {0}.
        /// </summary>
        internal static string UnsupportedMemberKind {
            get {
                return ResourceManager.GetString("UnsupportedMemberKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VB property is actually not a function..
        /// </summary>
        internal static string VbPropertyNotFunction {
            get {
                return ResourceManager.GetString("VbPropertyNotFunction", resourceCulture);
            }
        }
    }
}
