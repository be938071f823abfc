namespace com.elrevia.refactoring.plugins.util.sci {
  /// <summary>
  /// Where a using directive for a name is pasted.
  /// </summary>
  public struct INameImporter_Fields {
    // No directive is needed.
    public const int NONE = 0;
    // Paste the directive above the scope that needs it.
    public const int ABOVE = 1;
  }
}
