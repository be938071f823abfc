/*
 * Turns an options-page GUID into the control that edits it and into a help context. Both methods
 * start from Page.GetCategory. GetPageControl then uses Page.GetLevel to choose which
 * configuration object to load and which property sheet control to build, and it passes the
 * category so the sheet shows that group of settings. GetHelpContext maps the same category string
 * to a help number, and GetHelpContextString adds a prefix for callers that need text. A GUID that
 * Page doesn't know yields a null control and help number 13700.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Studio.Together.Options
{
    public class OptionsPagesProvider
    {
        /// <summary>
        /// Returns null when the GUID has no category, so callers must handle a missing page.
        /// Example: Page.Solution.Layout gives category "Layout" and level Solution, so the
        /// solution configuration is fetched and wrapped in a sheet labelled "Solution" that shows
        /// the "Layout" group.
        /// </summary>
        public static Control GetPageControl(Guid PageId)
        {
            IDesignerConfig config = null;
            Control control = null;
            // The category both gates building a control and is the group name handed to every
            // sheet constructor below.
            string category = Page.GetCategory(PageId);
            if (category != null)
            {
                switch (Page.GetLevel(PageId))
                {
                    case Page.ConfigLevel.Solution:
                        // Only the solution branch reads the solution-wide configuration; the
                        // default branch reads the default one, and the formatter branches read a
                        // named one.
                        config = TogetherConfigManagerAccess.Instance.GetConfigForSolution();
                        control = new Elrevia.Together.Core.Config.UI.DesignerConfigPropetySheetControl(
                            config, category, "Solution");
                        break;
                    case Page.ConfigLevel.Project:
                        // Project and diagram sheets receive only the category and no config
                        // object, unlike the solution, formatter and default branches.
                        control = new Elrevia.Together.Core.Config.UI.ProjectDesignerConfigPropetySheetControl(category);
                        break;
                    case Page.ConfigLevel.Diagram:
                        control = new Elrevia.Together.Core.Config.UI.DiagramDesignerConfigPropertySheetControl(category);
                        break;
                    case Page.ConfigLevel.Profiles:
                        // Profiles, Cpp and Delphi pages all read the same "Formatter" named
                        // config; only the sheet type and the label passed as the third argument
                        // differ.
                        config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                        control = new Elrevia.Together.Core.Config.UI.FormatterProfilesPropertySheetControl(
                            config, category, "Profiles");
                        break;
                    case Page.ConfigLevel.Cpp:
                        config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                        control = new Elrevia.Together.Core.Config.UI.FormatterConfigPropetySheetControl(
                            config, category, "Cpp");
                        break;
                    case Page.ConfigLevel.Delphi:
                        config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                        control = new Elrevia.Together.Core.Config.UI.FormatterConfigPropetySheetControl(
                            config, category, "Delphi");
                        break;
                    // Every GUID that has a category also has a level other than Invalid in Page,
                    // so in practice this branch serves only ConfigLevel.Default pages.
                    default:
                        config = TogetherConfigManagerAccess.Instance.GetDefaultConfig();
                        control = new Elrevia.Together.Core.Config.UI.DesignerConfigPropetySheetControl(
                            config, category, "Default");
                        break;
                }
            }
            return control;
        }

        /// <summary>
        /// Matches on the string from Page.GetCategory, so these labels must stay in step with the
        /// strings it returns. All Cpp and Delphi labels share 13711, and a null or unlisted
        /// category falls through to 13700.
        /// </summary>
        public static int GetHelpContext(Guid PageId)
        {
            string category = Page.GetCategory(PageId);
            if (category != null)
            {
                switch (category)
                {
                    case "General":
                        return 13705;
                    case "Diagram":
                        return 13701;
                    case "Generate Documentation":
                        return 13706;
                    case "Layout":
                        return 13702;
                    case "Model View":
                        return 13707;
                    case "Print":
                        return 13703;
                    case "Sequence Diagram Roundtrip":
                        return 13710;
                    case "Source Code":
                        return 13709;
                    case "UML Specific":
                        return 13700;
                    case "View Management":
                        return 13704;
                    case "CppAlign":
                        return 13711;
                    case "CppCapitalization":
                        return 13711;
                    case "CppFormatter":
                        return 13711;
                    case "CppIndentation":
                        return 13711;
                    case "CppLinebreaks":
                        return 13711;
                    case "CppSpaces":
                        return 13711;
                    case "DelphiAlign":
                        return 13711;
                    case "DelphiCapitalization":
                        return 13711;
                    case "DelphiFormatter":
                        return 13711;
                    case "DelphiIndentation":
                        return 13711;
                    case "DelphiLinebreaks":
                        return 13711;
                    case "DelphiSpaces":
                        return 13711;
                    case "Profiles":
                        return 13712;
                }
            }
            return 13700;
        }

        /// <summary>
        /// Prefixes the help number with "quavabex5:"; any number outside the known set becomes
        /// "quavabex5:13700".
        /// </summary>
        public static string GetHelpContextString(Guid PageId)
        {
            // For example, a Page.Cpp.CppSpaces id gives 13711 and so "quavabex5:13711"; a
            // Default.Print id gives 13703, which lies inside the 13700 to 13710 range.
            int helpIndex = GetHelpContext(PageId);
            if (helpIndex == 13711 || helpIndex == 13712) //CPP,Delphi,Profiles
                return "quavabex5:" + helpIndex;
            else if (helpIndex >= 13700 && helpIndex <= 13710)
                return "quavabex5:" + helpIndex;
            return "quavabex5:13700";
        }
    }
}
