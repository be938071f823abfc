/*
 * Tool factory that returns a new BaseEventHandler each time createTool is called, so no instance
 * is shared; its constructor is internal to this assembly.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
    /// <summary>
    /// Summary description for DefaultEventHandlerToolFactory.
    /// </summary>
    public class DefaultEventHandlerToolFactory : IToolFactory
    {
        internal DefaultEventHandlerToolFactory()
        {
        }

        #region IToolFactory Members

        public ITool createTool()
        {
            return new BaseEventHandler();
        }

        #endregion
    }
}
