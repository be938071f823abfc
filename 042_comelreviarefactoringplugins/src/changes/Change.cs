using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes {
  /// Change describes the changes that should be done with very collection of fields
  /// To perfom the change we have to call <code>perform(Changer)</code> method. 
  /// This mehthod will modify java elements according to their current state and return 
  /// <code>SciTextPositions</code> object which describes their position AFTER the modification
  /// was completed
  /// 
  public interface Change {
    /// <summary>
    /// Files this change will modify.
    /// </summary>
    SciFile[] AffectedFiles { get; }

  /// <summary>
  /// Adds preview nodes for the change and registers them in vault for later position updates.
  /// </summary>
  void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault);
  	
	/// <summary>
	/// Perform the change
	/// </summary>
	/// <param name="changer">used to change delphi elements</param>
	/// <param name="vault">report back vault with changed element positiosn</param>
	void perform(Changer changer, NodesKeeper vault);
}
}
