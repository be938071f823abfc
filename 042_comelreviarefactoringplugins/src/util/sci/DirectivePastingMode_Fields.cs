namespace com.elrevia.refactoring.plugins.util.sci {
  /// <summary>
  /// Represents how directive pasted on move.
  /// </summary>
  public struct DirectivePastingMode_Fields {
    // Do not paste.
    public const int DONOTPASTE = 0;
    // Paste directive to header file for every member.
    public const int PASTE_INTERFACE = 1;
    // Paste directive to source file for every member.
    public const int PASTE_IMPLEMENTATION = 2;
  }
}
