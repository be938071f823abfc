using System;

namespace Elrevia.Together.Diagram.Basics.Diagram.Find
{
    /// <summary>
    /// Bit flags for find and replace; each group has its own mask, so test a group by ANDing with
    /// that mask.
    /// </summary>
    public enum VSFindOptions
    {
        // Common find options:
        FR_OptionMask = 0x00000FFF,   // Bit mask for all find options
        FR_MatchCase = 0x00000001,   // Searches for exact text (default: caseless match)
        FR_WholeWord = 0x00000002,   // Searches around white space

        // Scope options:
        FR_Hidden = 0x00000004,   // Searches hidden text (if any)
        FR_Backwards = 0x00000008,   // Searches backward

        // Scope options for opened single/multi file search:
        FR_Selection = 0x00000010,   // Searches selected text
        FR_Block = 0x00000020,   // Searches block text
        FR_KeepCase = 0x00000040,   // Keeps case sensitivity for replacement
        // String options
        FR_ScopeMask = 0x00000F00,   // Bit mask for scope-related options

        // Scope options for Together.Studio:
        FR_TopNodes = 0x00000100,   // Searches top elements
        FR_InnerNodes = 0x00000200,   // Searches inner elements
        FR_Members = 0x00000400,   // Searches members of classifier
        FR_Links = 0x00000800,   // Searches relationships

        // Text Syntax options:
        FR_SyntaxMask = 0x00003000,   // Bit mask for syntax options
        /// <summary>
        /// Plain is zero, so it is the syntax option whenever neither Wildcard nor RegExpr is set.
        /// </summary>
        FR_Plain = 0x00000000,   // Regular search
        FR_Wildcard = 0x00001000,   // Wildcard search
        FR_RegExpr = 0x00002000,   // Regular expression search
        FR_KeepRegExpr = 0x00004000,   // Keeps regular expression option for replacement

        // Target options:
        FR_TargetMask = 0x000F0000,   // Bit mask for all target-related options
        FR_Document = 0x00010000,   // Document search
        FR_OpenDocuments = 0x00020000,   // Search in opened documents
        FR_Files = 0x00040000,   // File system search
        FR_Project = 0x00080000,   // Project configuration search
        // Action options:
        FR_ActionMask = 0x00F00000,   // Bit mask for all action options
        FR_Find = 0x00100000,   // single find operation
        FR_FindAll = 0x00200000,   // find all operation
        FR_Replace = 0x00400000,   // single replace operation
        FR_ReplaceAll = 0x00800000,   // replace all operation
        // Internal action options.
        FR_InternalMask = 0x7F000000,   // Bit mask for internal options
        FR_ResetPosition = 0x01000000,   // Reset position after processing
        FR_FromStart = 0x02000000,   // Document search only - start search from begin of document
        FR_OneMatchPerLine = 0x04000000,   // Searches only one match per line
        // Internal flags for report routines.

        FR_Report = 0x08000000,   // Used internally by report routines for contiguous find and replace operations

        // Runtime options
        FR_SelectionDefault = 0x10000000, // runtime flag that indicates FR_Selection was set by default
        FR_FinishLooping = 0x20000000, // set on the search of each further open document

        /// <summary>
        /// Equals MatchCase | WholeWord | Hidden | KeepCase (0x01 + 0x02 + 0x04 + 0x40 = 0x47).
        /// </summary>
        FR_CommonOptions = 0x00000047,

        /// <summary>
        /// Covers every bit from MatchCase through KeepCase, 0x01 up to 0x40.
        /// </summary>
        FR_DocOptionSet = 0x0000007F,
        FR_SyntaxSet = 0x00003000,// FR_SyntaxMask
        FR_None = 0x00000000,
        /// <summary>
        /// Shares its value with another member, so the two can't be told apart when read back.
        /// </summary>
        FR_Procedure = 0x00000020, // same as FR_Block
        /// <summary>
        /// Shares its value with another member, so the two can't be told apart when read back.
        /// </summary>
        FR_Pattern = 0x00001000, // same as FR_Wildcard
        FR_Simple = FR_Plain,
        FR_WildCards = FR_Wildcard,
    };
}
