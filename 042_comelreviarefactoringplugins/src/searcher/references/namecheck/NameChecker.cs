using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.references.namecheck {
  /// This interface defines methods to check names of different SCI structures.
  /// For example it can check <code>SciClass</code> or any <code>SciReference</code>.
  /// NameCheckers are used in <code>ReferenceSearcher</code> and could be specified independently
  /// for different refactorings.
  public interface NameChecker {
    /// <summary>
    /// True when the class name passes this checker.
    /// </summary>
    bool CheckNames(SciClass cls);
    /// <summary>
    /// strict selects the stricter comparison defined by the implementation.
    /// </summary>
    bool CheckNames(SciReference refer, bool strict);
  }

}
