namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
/// <summary>
/// This class holds the parser flags values.
/// </summary>
public struct _CPPParserFlags
{
  /// <summary>
  /// Each option is a single bit, so options are combined with OR and tested with AND.
  /// </summary>
  public const int DONT_FOLLOW_INCLUDES              = 0b0000_0001;    // don't parse included file
  public const int DONT_EXPAND_MACRO                 = 0b0000_0100;    // don't expand macros
  public const int IGNORE_CONDITIONAL                = 0b0000_1000;    // ignore conditional development
  public const int IGNORE_POUND_ERROR                = 0b0001_0000;    // ignore #error macro
  /// <summary>
  /// Setting this bit alone is enough. The three options named in the comment do not need to be set
  /// alongside it.
  /// </summary>
  public const int DONT_RECORD_MACROS                = 0b0010_0000;    // Avoid parser to record macros (also does DONT_EXPAND_MACRO, IGNORE_CONDITIONAL, IGNORE_POUND_ERROR)

  public const int DONT_RECORD_PREPROC_SCOPES        = 0b0100_0000;    // Avoid parser to record #else, #endif, etc.
  public const int IGNORE_INCLUDE_STATEMENTS         = 0b1000_0000;

  /// <summary>
  /// Takes effect only when the preinclude content is supplied through the -i option.
  /// </summary>
  public const int PARSE_PREINCLUDE_CONTENT          = 0b0001_0000_0000; // Parse the additional content of the .pch file given by the -i option.
  public const int MATCH_DEFINITION_AND_DECLARATION  = 0b0010_0000_0000; // Match definitions and declarations for functions and variables.
}
}
