/*
 * Holds the fixed GUIDs that identify each options page and classifies them in two ways. The
 * nested classes group the GUIDs by configuration scope: Default, Solution, Project and Diagram
 * pages for the designer settings, and Formatter, Cpp and Delphi pages for the code formatter.
 * GetLevel tells which scope a GUID belongs to, and GetCategory tells which group of settings it
 * shows. Because one category can appear at several scopes, OptionsPagesProvider combines both
 * results to pick a configuration and a sheet. Both lookups compare by Guid equality and return
 * Invalid or null for any GUID not listed here.
 */
using System;

namespace Elrevia.Studio.Together.Options
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly; every member is a
    /// static lookup and the class holds no instance state.
    /// </summary>
    class Page
    {
        /// <summary>
        /// The single formatter profiles page; GetLevel maps it to Profiles and GetCategory maps it
        /// to "Profiles".
        /// </summary>
        public class Formatter
        {
            public static readonly Guid Profiles = new Guid("65415FC4-7798-466a-851F-06B2BA8862E4");
        }
        /// <summary>
        /// Five formatter pages for C++ settings. GetLevel maps each to Cpp, and GetCategory gives
        /// each its own name, such as "CppIndentation", which GetHelpContext in
        /// OptionsPagesProvider turns into 13711.
        /// </summary>
        public class Cpp
        {
            public static readonly Guid CppIndentation = new Guid("65415FC4-7798-466a-851F-16B2BA8862E4");
            public static readonly Guid CppSpaces = new Guid("65415FC4-7798-466a-851F-26B2BA8862E4");
            public static readonly Guid CppLinebreaks = new Guid("65415FC4-7798-466a-851F-36B2BA8862E4");
            public static readonly Guid CppCapitalization = new Guid("65415FC4-7798-466a-851F-46B2BA8862E4");
            public static readonly Guid CppAlign = new Guid("65415FC4-7798-466a-851F-56B2BA8862E4");
        }
        /// <summary>
        /// Delphi counterparts of the Cpp pages, one for each of the same five settings; each gets
        /// the Delphi level and its own category, such as "DelphiSpaces".
        /// </summary>
        public class Delphi
        {
            public static readonly Guid DelphiIndentation = new Guid("65415FC4-7798-466a-851F-16B2BA8862E5");
            public static readonly Guid DelphiSpaces = new Guid("65415FC4-7798-466a-851F-26B2BA8862E5");
            public static readonly Guid DelphiLinebreaks = new Guid("65415FC4-7798-466a-851F-36B2BA8862E5");
            public static readonly Guid DelphiCapitalization = new Guid("65415FC4-7798-466a-851F-46B2BA8862E5");
            public static readonly Guid DelphiAlign = new Guid("65415FC4-7798-466a-851F-56B2BA8862E5");
        }
        /// <summary>
        /// Ten pages backed by the default configuration. Each field has a matching category in
        /// GetCategory; for example, ModelView gives "Model View".
        /// </summary>
        public class Default
        {
            //DefaultConfig
            public static readonly Guid General = new Guid("65415FC4-7798-466a-851F-26B2BA8862E3");
            public static readonly Guid Diagram = new Guid("9CEC5BBC-D777-4d95-BCBF-3BA5D7868836");
            public static readonly Guid GenerateDocumentation = new Guid("857AC3C6-14E4-4132-8380-E806F072E18E");
            public static readonly Guid Layout = new Guid("309F1182-76FF-4450-86A3-546A8E2FBCD4");
            public static readonly Guid ModelView = new Guid("9D9E246B-FE44-4630-9B51-E1961F21B1C5");
            public static readonly Guid Print = new Guid("029DFAF2-6D9E-49ec-8C7B-37C7E1E41EC2");
            public static readonly Guid SequenceDiagramRoundtrip = new Guid("3CB84732-C9D4-4bc9-A80F-3D497ADCB06E");
            public static readonly Guid SourceCode = new Guid("2A8CACC8-4D0F-4536-B272-ACFAEFBB5DF0");
            public static readonly Guid UMLSpecific = new Guid("CC91B8A7-391C-4b40-B738-0817EB3DC17E");
            public static readonly Guid ViewManagement = new Guid("DC51E1BD-7692-4ef2-B70B-992683E6909A");
        }
        /// <summary>
        /// The same ten page names as Default, but for the solution scope. GetLevel returns
        /// Solution for these, and GetCategory gives the same categories as their Default twins, so
        /// only the level tells them apart.
        /// </summary>
        public class Solution
        {
            //SolutionConfig
            public static readonly Guid General = new Guid("F5874769-7F79-4251-AC07-956E586C01C0");
            public static readonly Guid Diagram = new Guid("4F432994-5219-469c-8FDC-83E3911D16F9");
            public static readonly Guid GenerateDocumentation = new Guid("9D4DFAF3-9479-42bf-A7E0-CC2F6FA0D7DD");
            public static readonly Guid Layout = new Guid("06341EAD-DAE5-4a23-AD5B-A0E53B010E0C");
            public static readonly Guid ModelView = new Guid("53B69627-E2DD-4e33-B81A-7DA491133536");
            public static readonly Guid Print = new Guid("AF6D913F-4ECB-4d44-881A-4A55AC6786CC");
            public static readonly Guid SequenceDiagramRoundtrip = new Guid("074B3848-D7F2-4bc7-BB50-F09CBBA8971C");
            public static readonly Guid SourceCode = new Guid("734BB138-B29B-46e8-8DDA-202B1DD64790");
            public static readonly Guid UMLSpecific = new Guid("5FEBD39E-048A-4ca7-BBC3-28627D4303A1");
            public static readonly Guid ViewManagement = new Guid("70358C36-B431-4829-BB7C-6C7E171CF0FD");
        }
        /// <summary>
        /// Project scope has nine pages. There is no ModelView field here, so the "Model View"
        /// category is reachable only from the Default and Solution scopes.
        /// </summary>
        public class Project
        {
            public static readonly Guid General = new Guid("40049F13-0DEF-4e6b-9730-008A1F54CD43");
            public static readonly Guid Diagram = new Guid("23E382C6-F598-4789-9ECC-634EB7B9268E");
            public static readonly Guid GenerateDocumentation = new Guid("8141FC9E-D1BF-41ec-B11F-BE355E432C59");
            public static readonly Guid Layout = new Guid("0A84D0E3-633F-4d22-9DA0-9D6CE485C4C0");
            public static readonly Guid Print = new Guid("0DCF5213-22E2-43be-9195-AB67EA572DB5");
            public static readonly Guid SequenceDiagramRoundtrip = new Guid("F2962F16-9A28-45df-82B1-B05A58F8C506");
            public static readonly Guid SourceCode = new Guid("F6EE1A46-047F-4d97-A3BA-7554AC14E407");
            public static readonly Guid UMLSpecific = new Guid("6286B8A4-3EBF-4734-8951-65FF876F0050");
            public static readonly Guid ViewManagement = new Guid("B425E7E1-47A4-4bcb-8718-DE36834DCF6C");
        }
        /// <summary>
        /// Diagram scope has five pages; GetCategory groups Diagram.General under "Diagram", not
        /// "General".
        /// </summary>
        public class Diagram
        {
            public static readonly Guid General = new Guid("EEDAE153-2704-429c-B0BC-3B46883C7637");
            public static readonly Guid Layout = new Guid("2FC6D200-0FD2-454b-90A2-27CF26C0A806");
            public static readonly Guid Print = new Guid("4F7A7251-C005-409e-8CF3-B01B7BAB28FA");
            public static readonly Guid UMLSpecific = new Guid("02DAEB19-DAC6-4318-BC8C-6546DBF5B289");
            public static readonly Guid ViewManagement = new Guid("2B440871-7AFF-463e-BEB8-21F9A6346AAA");
        }

        /// <summary>
        /// Default is the first member, so an unset ConfigLevel equals Default. GetLevel returns
        /// Invalid for GUIDs outside every group; OptionsPagesProvider never reaches its switch
        /// with Invalid, because such GUIDs also have no category.
        /// </summary>
        public enum ConfigLevel
        {
            Default,
            Solution,
            Project,
            Diagram,
            Profiles,
            Cpp,
            Delphi,
            Invalid
        };

        /// <summary>
        /// Tests the groups in the order Default, Profiles, Cpp, Delphi, Solution, Project, Diagram
        /// and returns at the first match, so a GUID placed in two groups would take the earlier
        /// level. Example: Page.Project.Print fails the first four tests and the Solution test,
        /// then matches the Project list and yields ConfigLevel.Project.
        /// </summary>
        public static ConfigLevel GetLevel(Guid PageId) {
            if (Default.General == PageId || Default.Diagram == PageId || 
                Default.GenerateDocumentation == PageId || Default.Layout == PageId || 
                Default.ModelView == PageId || Default.Print == PageId ||
                Default.SequenceDiagramRoundtrip == PageId || Default.SourceCode == PageId ||
                Default.UMLSpecific == PageId || Default.ViewManagement == PageId)
            {
                return ConfigLevel.Default;
            }
            else if (Formatter.Profiles == PageId)
            {
                return ConfigLevel.Profiles;
            }
            else if (Cpp.CppIndentation == PageId || Cpp.CppSpaces == PageId || Cpp.CppLinebreaks == PageId || 
                Cpp.CppCapitalization == PageId || Cpp.CppAlign == PageId)
            {
                return ConfigLevel.Cpp;
            }
            else if (Delphi.DelphiIndentation == PageId || Delphi.DelphiSpaces == PageId || 
                Delphi.DelphiLinebreaks == PageId || Delphi.DelphiCapitalization == PageId || Delphi.DelphiAlign == PageId)
            {
                return ConfigLevel.Delphi;
            }
            else if (Solution.General == PageId || Solution.Diagram == PageId || 
                Solution.GenerateDocumentation == PageId || Solution.Layout == PageId || 
                Solution.ModelView == PageId || Solution.Print == PageId || 
                Solution.SequenceDiagramRoundtrip == PageId || Solution.SourceCode == PageId || 
                Solution.UMLSpecific == PageId || Solution.ViewManagement == PageId)
            {
                return ConfigLevel.Solution;
            }
            else if (Project.General == PageId || Project.Diagram == PageId ||
                Project.Layout == PageId || Project.Print == PageId || 
                Project.ViewManagement == PageId || Project.GenerateDocumentation == PageId ||
                Project.SourceCode == PageId || Project.SequenceDiagramRoundtrip == PageId ||
                Project.UMLSpecific == PageId)
            {
                return ConfigLevel.Project;
            }
            else if (Diagram.General == PageId || Diagram.Layout == PageId ||
                Diagram.Print == PageId || Diagram.UMLSpecific == PageId || Diagram.ViewManagement == PageId)
            {
                return ConfigLevel.Diagram;
            }
            // Reached for any GUID missing from all seven groups.
            return ConfigLevel.Invalid;
        }

        /// <summary>
        /// Maps a page GUID to the name of its settings group and ignores scope: Default.Layout,
        /// Solution.Layout, Project.Layout and Diagram.Layout all return "Layout". The returned
        /// string becomes the category of the property sheet and is also the key GetHelpContext
        /// switches on, so renaming one here needs the matching label change there. Unknown GUIDs
        /// give null, which makes GetPageControl return no control.
        /// </summary>
        public static string GetCategory(Guid PageId)
        {
            if (Default.General == PageId || Solution.General == PageId || Project.General == PageId)
            {
                return "General";
            }
            else if (Default.Diagram == PageId || Solution.Diagram == PageId || Project.Diagram == PageId ||
                Diagram.General == PageId)
            {
                return "Diagram";
            }
            else if (Default.GenerateDocumentation == PageId || Solution.GenerateDocumentation == PageId || 
                Project.GenerateDocumentation == PageId)
            {
                return "Generate Documentation";
            }
            else if (Default.Layout == PageId || Solution.Layout == PageId || Diagram.Layout == PageId || 
                Project.Layout == PageId)
            {
                return "Layout";
            }
            else if (Default.ModelView == PageId || Solution.ModelView == PageId)
            {
                return "Model View";
            }
            else if (Default.Print == PageId || Solution.Print == PageId || Diagram.Print == PageId || 
                Project.Print == PageId)
            {
                return "Print";
            }
            else if (Default.SequenceDiagramRoundtrip == PageId || Solution.SequenceDiagramRoundtrip == PageId || 
                Project.SequenceDiagramRoundtrip == PageId)
            {
                return "Sequence Diagram Roundtrip";
            }
            else if (Default.SourceCode == PageId || Solution.SourceCode == PageId || Project.SourceCode == PageId)
            {
                return "Source Code";
            }
            else if (Default.UMLSpecific == PageId || Solution.UMLSpecific == PageId || Diagram.UMLSpecific == PageId ||
                Project.UMLSpecific == PageId)
            {
                return "UML Specific";
            }
            else if (Default.ViewManagement == PageId || Solution.ViewManagement == PageId || 
                Diagram.ViewManagement == PageId || Project.ViewManagement == PageId)
            {
                return "View Management";
            }
            else if (Formatter.Profiles == PageId)
            {
                return "Profiles";
            }
            else if (Cpp.CppIndentation == PageId)
            {
                return "CppIndentation";
            }
            else if (Delphi.DelphiIndentation == PageId)
            {
                return "DelphiIndentation";
            }
            else if (Cpp.CppSpaces == PageId)
            {
                return "CppSpaces";
            }
            else if (Delphi.DelphiSpaces == PageId)
            {
                return "DelphiSpaces";
            }
            else if (Cpp.CppLinebreaks == PageId)
            {
                return "CppLinebreaks";
            }
            else if (Delphi.DelphiLinebreaks == PageId)
            {
                return "DelphiLinebreaks";
            }
            else if (Cpp.CppCapitalization == PageId)
            {
                return "CppCapitalization";
            }
            else if (Delphi.DelphiCapitalization == PageId)
            {
                return "DelphiCapitalization";
            }
            else if (Cpp.CppAlign == PageId)
            {
                return "CppAlign";
            }
            else if (Delphi.DelphiAlign == PageId)
            {
                return "DelphiAlign";
            }
            // Returned for GUIDs missing from every branch; callers test for null before using the
            // category.
            return null;
        }
    }
}
