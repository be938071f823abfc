using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.references {
  /// Data structure to keep track of SciReferences found by <code>ReferenceSearcher</code>
  /// class. The structure is used extensively in "move" code to simply keep track of 
  /// references that should be reinserted.
  /// 
  public interface ReferencesRecord {

    /// <summary>
    /// Indexes run from zero to size() minus one; each index pairs a reference with its referenced
    /// element.
    /// </summary>
    SciElement getReferencedElement(int idx);

    /// <summary>
    /// Same index as getReferencedElement for the matching element.
    /// </summary>
    SciReference getReference(int idx);

    /// <summary>
    /// Count of recorded reference and element pairs.
    /// </summary>
    int size();
  }
  
}
