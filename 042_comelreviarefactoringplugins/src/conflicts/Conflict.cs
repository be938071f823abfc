using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.conflicts {
  /// A conflict that was detected in the refactoring. A conflict interface has a method of getProblems
  /// that returns the list of <code>Problem</code> for given conflict. A conflict could be preformed
  /// with a specific <code>Change</code> but the change should be done only with all conflicts fixed.
  /// 
  public interface Conflict {

    /// @return list of <code>Problem</code> that are the result of conflict
    ProblemList Problems { get; }


    /// Adds changes required to handle conflict. This method could either add changes
    /// to handle conflict or load nothing if conflict couldn't be handled accurately.
    /// 
    /// 
    /// list of changes to do. This list may or may not be empty
    /// 
    void addChanges(ChangesList changes);
  }

}
