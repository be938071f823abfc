using Elrevia.SCI;

using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.util.preview {
  /// This interface defines methods that should be implemented by classes holding
  /// keeped PreviewInfoNodes
  /// 
  public interface NodesKeeper {
    /// <summary>
    /// Updates the node stored under key with positions after refactoring in the file.
    /// </summary>
    void changeOpenInfo(object key, SciFile file, SciTextPositions posAfterRefactoring);


    /// <summary>
    /// Stores the node under key so later changes can find it.
    /// </summary>
    void registerPreviewNode(PreviewInfoNode node, object key);


    /// <summary>
    /// Returns the node registered under key.
    /// </summary>
    PreviewInfoNode getRegisteredNode(object key);
  }

}
