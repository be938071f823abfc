namespace Elrevia.Build.Tasks.Idl
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Build.Framework;
    using Elrevia.Build.Tasks.Common;
    using System.Resources;

    internal class VersionInfo
    {
        /// <summary>
        /// The two literals are joined at compile time, so the constant is the string "270" and not
        /// a number; code comparing it must compare strings.
        /// </summary>
        public const string version = "27" + "0";
    }

    /// <summary>
    /// MSBuild task that runs tao_idl over the files in IDLFiles. Each public property is a task
    /// parameter. Settings left unset keep the field defaults shown here.
    /// </summary>
    public class Tao_Idl : CommandLineTask
    {
        /// <summary>
        /// This is a mutable static, so changing it changes ToolName and the DisplayName fallback
        /// for every instance in the process, not just this one.
        /// </summary>
        public static string TaskName = "tao_idl";
        /// <summary>
        /// Name of the metadata file that goes with this task. It is kept next to TaskName so the
        /// two stay paired.
        /// </summary>
        public static string MetadataLocation = "tao_idltask.xml";

        protected override string ToolName
        {
            get
            {
                return TaskName;
            }
        }
        /// <summary>
        /// Uses the per-platform label when platformDisplayMap has an entry for platformEnum. Any
        /// platform without an entry shows the plain tool name instead of failing.
        /// </summary>
        protected override string DisplayName
        {
            get
            {
                if (platformDisplayMap.ContainsKey(platformEnum))
                    return platformDisplayMap[platformEnum];
                else
                    return TaskName;
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Win32" is accepted. Any other PlatformTarget,
        /// including null or "win32", throws here before a command line is built.
        /// </summary>
        protected override string GenerateFullPathToTool()
        {
            if (PlatformTarget == "Win32")
            {
                // ExpandEnvironmentVariables leaves an undefined variable as literal text. If
                // ACE_ROOT is not set, the returned path still contains "%ACE_ROOT%" and no error
                // is raised here.
                return System.Environment.ExpandEnvironmentVariables(@"%ACE_ROOT%\bin\tao_idl.exe");
            }
            else
            {
                throw new System.Exception("Platform not supported:" + this.PlatformTarget);
            }
        }
        /// <summary>
        /// Builds the input list once and caches it in inputProperties. Later calls return the same
        /// array even if IDLFiles has been replaced since the first call.
        /// </summary>
        protected override ITaskItem[] GetInputs()
        {
            if (inputProperties == null)
            {
                // A non-null result from GetInputsOverride takes precedence, and IDLFiles is then
                // ignored entirely.
                inputProperties = GetInputsOverride();
                if (inputProperties == null)
                {
                    List<ITaskItem> arr = new List<ITaskItem>();
                    // With no IDLFiles the cached result is an empty array, never null. Callers
                    // can enumerate it without a null check.
                    if (IDLFiles != null)
                    {
                        foreach (ITaskItem it in IDLFiles)
                        {
                            // Items are added in the order given, and duplicates are kept as they
                            // are.
                            arr.Add(it);
                        }
                    }
                    // Copying into a new array means later changes to the IDLFiles array do not
                    // reach the cached inputs.
                    inputProperties = arr.ToArray();
                }
            }
            return inputProperties;
        }

        private ITaskItem[] IDLFiles_Field;

        /// <summary>
        /// The IDL files to compile
        /// </summary>
        public ITaskItem[] IDLFiles
        {
            get { return IDLFiles_Field; }
            set { IDLFiles_Field = value; }
        }

        private ITaskItem[] IDLClientStubs_Field;

        /// <summary>
        /// The [Output] attribute lets the project read these items after the task runs, for
        /// example to feed the generated client stubs into a later compile step.
        /// </summary>
        [Output]
        public ITaskItem[] IDLClientStubs
        {
            get { return IDLClientStubs_Field; }
            set { IDLClientStubs_Field = value; }
        }
        private ITaskItem[] IDLServerSkeletons_Field;

        /// <summary>
        /// Output item list for the generated server skeleton files, readable by the project after
        /// the task runs.
        /// </summary>
        [Output]
        public ITaskItem[] IDLServerSkeletons
        {
            get { return IDLServerSkeletons_Field; }
            set { IDLServerSkeletons_Field = value; }
        }
        private ITaskItem[] IDLServerSkeletonTemplates_Field;

        /// <summary>
        /// Output item list for the generated server skeleton template files.
        /// </summary>
        [Output]
        public ITaskItem[] IDLServerSkeletonTemplates
        {
            get { return IDLServerSkeletonTemplates_Field; }
            set { IDLServerSkeletonTemplates_Field = value; }
        }
        private ITaskItem[] ASTDump_Field;

        /// <summary>
        /// Output item list for the AST dump files.
        /// </summary>
        [Output]
        public ITaskItem[] ASTDump
        {
            get { return ASTDump_Field; }
            set { ASTDump_Field = value; }
        }
        private bool OptimizeValueTypes_Field;

        /// <summary>
        /// Filter value types and don't generate type codes for them
        /// </summary>
        public bool OptimizeValueTypes
        {
            get { return OptimizeValueTypes_Field; }
            set { OptimizeValueTypes_Field = value; }
        }

        private string PreprocessorArgs_Field;

        /// <summary>
        /// Arguments to pass to the preprocessor
        /// </summary>
        public string PreprocessorArgs
        {
            get { return PreprocessorArgs_Field; }
            set { PreprocessorArgs_Field = value; }
        }

        /// <summary>
        /// Defaults to "Error", so identifiers that differ only in case are treated as an error
        /// unless the project sets another value.
        /// </summary>
        private string SameCaseIdentifiers_Field = "Error";

        /// <summary>
        /// Behavior when there are multiple IDL identifiers that only differ in case
        /// </summary>
        public string SameCaseIdentifiers
        {
            get { return SameCaseIdentifiers_Field; }
            set { SameCaseIdentifiers_Field = value; }
        }

        /// <summary>
        /// Defaults to "PerfectHash" when the project does not name a demultiplexing strategy.
        /// </summary>
        private string DemuxingStrategy_Field = "PerfectHash";

        /// <summary>
        /// Operation demultiplexing strategy
        /// </summary>
        public string DemuxingStrategy
        {
            get { return DemuxingStrategy_Field; }
            set { DemuxingStrategy_Field = value; }
        }

        private bool AMIStubs_Field;

        /// <summary>
        /// Generate stubs for Asynchronous Method Invocation
        /// </summary>
        public bool AMIStubs
        {
            get { return AMIStubs_Field; }
            set { AMIStubs_Field = value; }
        }

        private bool AMHStubs_Field;

        /// <summary>
        /// Generate Asynchronous Method Handling skeletons
        /// </summary>
        public bool AMHStubs
        {
            get { return AMHStubs_Field; }
            set { AMHStubs_Field = value; }
        }

        /// <summary>
        /// Defaults to "Thru_POA". SuppressThruPOA and SuppressDirect only take effect relative to
        /// the collocation style chosen here.
        /// </summary>
        private string CollocatedStubs_Field = "Thru_POA";

        /// <summary>
        /// How to generate collocated stubs
        /// </summary>
        public string CollocatedStubs
        {
            get { return CollocatedStubs_Field; }
            set { CollocatedStubs_Field = value; }
        }

        private bool CorbaE_Field;

        /// <summary>
        /// Generate stubbs and skeletons compliant with the CORBA/e subset
        /// </summary>
        public bool CorbaE
        {
            get { return CorbaE_Field; }
            set { CorbaE_Field = value; }
        }

        private bool CorbaMin_Field;

        /// <summary>
        /// Generate stubs and skeletons compliant with the CORBA/Minimum subset
        /// </summary>
        public bool CorbaMin
        {
            get { return CorbaMin_Field; }
            set { CorbaMin_Field = value; }
        }

        private bool SmartClientProxies_Field;

        /// <summary>
        /// Generate smart CORBA/e client proxies
        /// </summary>
        public bool SmartClientProxies
        {
            get { return SmartClientProxies_Field; }
            set { SmartClientProxies_Field = value; }
        }

        private bool OptimizedTypeCodes_Field;

        /// <summary>
        /// Generate optimized typecodes for CORBA/e
        /// </summary>
        public bool OptimizedTypeCodes
        {
            get { return OptimizedTypeCodes_Field; }
            set { OptimizedTypeCodes_Field = value; }
        }

        /// <summary>
        /// Unlike the other switches, this one starts as true. Direct collocation stubs are
        /// excluded unless the project sets SuppressDirect to false.
        /// </summary>
        private bool SuppressDirect_Field = true;


        private bool UninlinedConstant_Field;

        /// <summary>
        /// Generate constant declarations using const variables
        /// </summary>
        public bool UninlinedConstant
        {
            get { return UninlinedConstant_Field; }
            set { UninlinedConstant_Field = value; }
        }

        private bool BoilerPlate_Field;

        /// <summary>
        /// Generate boilerplate code for non-template aggregates
        /// </summary>
        public bool BoilerPlate
        {
            get { return BoilerPlate_Field; }
            set { BoilerPlate_Field = value; }
        }

        private bool CopyConstructors_Field;

        /// <summary>
        /// Generate copy constructors for types that won't
        /// </summary>
        public bool CopyConstructors
        {
            get { return CopyConstructors_Field; }
            set { CopyConstructors_Field = value; }
        }

        private bool AssignmentOperators_Field;

        /// <summary>
        /// Generate assignment operators for variable-size types
        /// </summary>
        public bool AssignmentOperators
        {
            get { return AssignmentOperators_Field; }
            set { AssignmentOperators_Field = value; }
        }

        private bool FileLineNos_Field;

        /// <summary>
        /// Add filename and line numbers to generated code for debugging
        /// </summary>
        public bool FileLineNos
        {
            get { return FileLineNos_Field; }
            set { FileLineNos_Field = value; }
        }

        private bool TIEClasses_Field;

        /// <summary>
        /// Generate TIE classes for the server side
        /// </summary>
        public bool TIEClasses
        {
            get { return TIEClasses_Field; }
            set { TIEClasses_Field = value; }
        }

        private bool TypeCodesAny_Field;

        /// <summary>
        /// Generate typecode definitions using CORBA::Any type
        /// </summary>
        public bool TypeCodesAny
        {
            get { return TypeCodesAny_Field; }
            set { TypeCodesAny_Field = value; }
        }

        private bool iostreamOperators_Field;

        /// <summary>
        /// Generate iostream operators for UnionLval types
        /// </summary>
        public bool iostreamOperators
        {
            get { return iostreamOperators_Field; }
            set { iostreamOperators_Field = value; }
        }

        private bool SuppressAny_Field;

        /// <summary>
        /// Exclude Any related code from skeletons
        /// </summary>
        public bool SuppressAny
        {
            get { return SuppressAny_Field; }
            set { SuppressAny_Field = value; }
        }

        private bool SuppressAnyInterfaces_Field;

        /// <summary>
        /// Exclude Any related methods from interfaces
        /// </summary>
        public bool SuppressAnyInterfaces
        {
            get { return SuppressAnyInterfaces_Field; }
            set { SuppressAnyInterfaces_Field = value; }
        }

        private bool SuppressThruPOA_Field;

        /// <summary>
        /// Exclude collocation thru_poa stubs while still being THUR_POA
        /// </summary>
        public bool SuppressThruPOA
        {
            get { return SuppressThruPOA_Field; }
            set { SuppressThruPOA_Field = value; }
        }

        /// <summary>
        /// Exclude collocation direct stubs while still being DIRECT
        /// </summary>
        public bool SuppressDirect
        {
            // Backed by SuppressDirect_Field, which is declared further up with a default of true.
            get { return SuppressDirect_Field; }
            set { SuppressDirect_Field = value; }
        }

        private bool SuppressTypeCodes_Field;

        /// <summary>
        /// Exclude typecodes from skeletons
        /// </summary>
        public bool SuppressTypeCodes
        {
            get { return SuppressTypeCodes_Field; }
            set { SuppressTypeCodes_Field = value; }
        }

        private bool DumpToAST_Field;

        /// <summary>
        /// Generate  human readable version of the AST
        /// </summary>
        public bool DumpToAST
        {
            get { return DumpToAST_Field; }
            set { DumpToAST_Field = value; }
        }

        private bool SuppressSkeleton_Field;

        /// <summary>
        /// Generate nothing for skeleton files
        /// </summary>
        public bool SuppressSkeleton
        {
            get { return SuppressSkeleton_Field; }
            set { SuppressSkeleton_Field = value; }
        }
        private bool SuppressClientInline_Field;

        /// <summary>
        /// Generate nothing for inline client files
        /// </summary>
        public bool SuppressClientInline
        {
            get { return SuppressClientInline_Field; }
            set { SuppressClientInline_Field = value; }
        }
        private bool SuppressClientStubFile_Field;

        /// <summary>
        /// Generate nothing for the client stubs file
        /// </summary>
        public bool SuppressClientStubFile
        {
            get { return SuppressClientStubFile_Field; }
            set { SuppressClientStubFile_Field = value; }
        }
        private bool SuppressServerInline_Field;

        /// <summary>
        /// Generate nothing for inline server files
        /// </summary>
        public bool SuppressServerInline
        {
            get { return SuppressServerInline_Field; }
            set { SuppressServerInline_Field = value; }
        }
        private bool SuppressServerSkeleton_Field;

        /// <summary>
        /// Generate nothing for server skeleton files
        /// </summary>
        public bool SuppressServerSkeleton
        {
            get { return SuppressServerSkeleton_Field; }
            set { SuppressServerSkeleton_Field = value; }
        }
        private bool SuppressOrbInclude_Field;

        /// <summary>
        /// Suppress the ORB.h include
        /// </summary>
        public bool SuppressOrbInclude
        {
            get { return SuppressOrbInclude_Field; }
            set { SuppressOrbInclude_Field = value; }
        }
        private string SkelExportMacro_Field;

        /// <summary>
        /// Macro for declaring export symbols in skeletons
        /// </summary>
        public string SkelExportMacro
        {
            get { return SkelExportMacro_Field; }
            set { SkelExportMacro_Field = value; }
        }
        private string SkelExportInclude_Field;

        /// <summary>
        /// File that will include SkelExportMacro
        /// </summary>
        public string SkelExportInclude
        {
            get { return SkelExportInclude_Field; }
            set { SkelExportInclude_Field = value; }
        }
        private string StubExportMacro_Field;

        /// <summary>
        /// Macro for declaring export symbols in stubs
        /// </summary>
        public string StubExportMacro
        {
            get { return StubExportMacro_Field; }
            set { StubExportMacro_Field = value; }
        }
        private string StubExportInclude_Field;

        /// <summary>
        /// File that will include StubExportMacro
        /// </summary>
        public string StubExportInclude
        {
            get { return StubExportInclude_Field; }
            set { StubExportInclude_Field = value; }
        }
        private string AnyopExportMacro_Field;

        /// <summary>
        /// Macro for declaring export symbols in insert and extract operators
        /// </summary>
        public string AnyopExportMacro
        {
            get { return AnyopExportMacro_Field; }
            set { AnyopExportMacro_Field = value; }
        }
        private string AnyopExportInclude_Field;

        /// <summary>
        /// File that will include AnyopExportMacro
        /// </summary>
        public string AnyopExportInclude
        {
            get { return AnyopExportInclude_Field; }
            set { AnyopExportInclude_Field = value; }
        }
        private string ExportMacro_Field;

        /// <summary>
        /// Macro for declaring export symbols, other than insert and extract, in stubs
        /// and skeletons, including the server header
        /// </summary>
        public string ExportMacro
        {
            get { return ExportMacro_Field; }
            set { ExportMacro_Field = value; }
        }
        private string ExportInclude_Field;

        /// <summary>
        /// File that will include ExportMacro
        /// </summary>
        public string ExportInclude
        {
            get { return ExportInclude_Field; }
            set { ExportInclude_Field = value; }
        }
        private string PCHInclude_Field;

        /// <summary>
        /// add User specified include statement
        /// </summary>
        public string PCHInclude
        {
            get { return PCHInclude_Field; }
            set { PCHInclude_Field = value; }
        }
        private string PreInclude_Field;

        /// <summary>
        /// Generate a preinclude statement
        /// </summary>
        public string PreInclude
        {
            get { return PreInclude_Field; }
            set { PreInclude_Field = value; }
        }
        private string PostInclude_Field;

        /// <summary>
        /// Generate postinclude statement
        /// </summary>
        public string PostInclude
        {
            get { return PostInclude_Field; }
            set { PostInclude_Field = value; }
        }
        private string IncludeGuardDefine_Field;

        /// <summary>
        /// Generate an include guard define
        /// </summary>
        public string IncludeGuardDefine
        {
            get { return IncludeGuardDefine_Field; }
            set { IncludeGuardDefine_Field = value; }
        }
        private string SafeInclude_Field;

        /// <summary>
        /// Generate max sized paths in #include statements
        /// </summary>
        public string SafeInclude
        {
            get { return SafeInclude_Field; }
            set { SafeInclude_Field = value; }
        }
        private string UniqueInclude_Field;

        /// <summary>
        /// Generate unique filenames for the ORB.h and SKEL.h files
        /// </summary>
        public string UniqueInclude
        {
            get { return UniqueInclude_Field; }
            set { UniqueInclude_Field = value; }
        }
        /// <summary>
        /// Free-form string. How it is split into individual defines is up to the code that builds
        /// the command line.
        /// </summary>
        private string Defines_Field;

        /// <summary>
        /// Defines for preprocessor
        /// </summary>
        public string Defines
        {
            get { return Defines_Field; }
            set { Defines_Field = value; }
        }
        private string IncludePath_Field;

        /// <summary>
        /// Free-form include path string for the preprocessor. It is passed on as given.
        /// </summary>
        public string IncludePath
        {
            get { return IncludePath_Field; }
            set { IncludePath_Field = value; }
        }
        private string Undefines_Field;

        /// <summary>
        /// Free-form string of symbols to undefine for the preprocessor.
        /// </summary>
        public string Undefines
        {
            get { return Undefines_Field; }
            set { Undefines_Field = value; }
        }
        private string PreprocessorPath_Field;

        /// <summary>
        /// Location of the preprocessor. It is stored as given and not checked here.
        /// </summary>
        public string PreprocessorPath
        {
            get { return PreprocessorPath_Field; }
            set { PreprocessorPath_Field = value; }
        }

    }
}
