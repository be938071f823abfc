/*
 * Holds the string keys the transformation code passes to the resource provider for language
 * names, captions, progress, error and info texts. It also holds the subsystem name and keys used
 * with the global log. Diagnostic formats Info_EntityExists and Info_CantCreateEntity with four
 * arguments each, and reads PaneCaption and Value_DefaultName as plain strings.
 */
using System;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Transformations {
	class MessageId {
		public const String Language_CS = "Transformations.LanguageCS";
		public const String Language_DELPHI = "Transformations.LanguageDelphi";
		public const String Language_VB = "Transformations.LanguageVB";
		public const String Language_CPP = "Transformations.LanguageCPP";
        public const String Language_Design = "Transformations.LanguageDesign";

        public const String PaneCaption = "Transformations.PaneCaption";
        public const String ProcessIndicatorMessage = "Transformations.ProcessIndicatorMessage";
        public const String Error_CantFindSourceProject = "Transformations.Error_CantFindSourceProject";
        public const String Error_CantFindDestProject = "Transformations.Error_CantFindDestProject";
        public const String Error_CantFindDestNamespace = "Transformations.Error_CantFindDestNamespace";
        public const String Error_TransformationFailed = "Transformations.Error_TransformationFailed";
        public const String Info_TransformationStarted = "Transformations.Info_TransformationStarted";
        public const String Info_TransformationComplete = "Transformations.Info_TransformationComplete";
        /// <summary>
        /// Diagnostic.printMessageEntityExists fills four arguments: {0} is the localized type
        /// being created, {1} the design entity's qualified name, {2} the parent's localized type
        /// and {3} the parent's name.
        /// </summary>
        public const String Info_EntityExists = "Transformations.Info_EntityExists"; //{0} = metaclass
        /// <summary>
        /// Formatted with the same four arguments as Info_EntityExists, except that {1} is the
        /// intended name, or the Value_DefaultName text when no name is known.
        /// </summary>
        public const String Info_CantCreateEntity = "Transformations.Info_CantCreateEntity";
        public const String Value_DefaultName = "Transformations.Value_DefaultName";
        public const String ChooserCaption_SelectSource = "Transformations.ChooserCaption.SelectSource";
        public const String ChooserCaption_SelectDest = "Transformations.ChooserCaption.SelectDest";
        public const String Info_MappingUsed = "Transformations.Info_MappingUsed";
        public const String Info_DefaultMappingGenerated = "Transformations.Info_DefaultMappingGenerated";

        public const String UndoCommandDescription = "Transformations.UndoCommandDescription";

		/// <summary>
		/// Unlike its neighbours this is not a resource key: it is passed as the subsystem argument
		/// to GlobalLog.Instance.Trace and TraceException.
		/// </summary>
		public const String Log_Subsystem = "TransformToCode";
		public const String Log_AbsentParamType = "Transformations.absentParamType";
		public const String Log_AbsentParamName = "Transformations.absentParamName";
		public const String Log_exceptionInDependencies = "Transformations.exceptionInDependencies";
		public const String Log_Attention_ClassesInDefaultNamespace = "Transformations.Attention_ClassesInDefaultNamespace";
    }
}
