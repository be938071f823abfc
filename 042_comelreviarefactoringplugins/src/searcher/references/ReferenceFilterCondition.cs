using Elrevia.SCI;
   // SciReference
using com.elrevia.refactoring.plugins.util.preview;
   // PreviewTreeBuilder
using com.elrevia.refactoring.plugins.util.sci;
   // SciUtil
using com.elrevia.refactoring.service;
   // I18n


namespace com.elrevia.refactoring.plugins.searcher.references {
  /// Interface to check a condition on a reference. Used in addReferences method
  /// of reference searcher.
  /// 
  public interface ReferenceFilterCondition {
    /// <summary>
    /// True when the reference passes the filter and should be kept.
    /// </summary>
    bool fulfilled(SciReference sciReference);
  }
}
