using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.UI.Templet {
    #region CTWData

    /// <summary>
    /// Abstract base class for the data of the templet tree nodes.
    /// </summary>
    internal abstract class CTWTreeNodeData {

        #region GetCaption

        /// <summary>
        /// Return caption.
        /// </summary>
        public abstract string GetCaption();
        #endregion
    }
    #endregion
}
