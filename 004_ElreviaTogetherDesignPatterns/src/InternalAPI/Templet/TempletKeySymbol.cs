/*
 * Marker characters used in templet text for macros, variables, functions and a second macro form,
 * plus modifiers for local-name access and for a lower-case or upper-case leading letter.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletKeySymbol
    {
        internal const char Macro = '$';
        internal const char Variable = '@';
        internal const char Function = '#';
        internal const char YetAnotherMacroChar = '%';
        internal const char LocalNameModifier = '.';
        internal const char LeadingLowercaseModifier = '~';
        internal const char LeadingUppercaseModifier = '^';
    }
}
