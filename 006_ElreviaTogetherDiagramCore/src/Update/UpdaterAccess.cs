using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core.Update
{
	///Summary
	///	Provide the matching updater for a diagram element.
	internal class UpdaterAccess
	{
		///	 Summary
		///		Get (an build, if not available) the singleton instance.
		internal static UpdaterAccess Instance
		{
			get
			{
				if(myInstance == null)
                {
                    myInstance = new UpdaterAccess();
                }
				return myInstance;
			}
		}

		private UpdaterAccess() {}

        internal ElementUpdater getUpdater(IDiagramElement diagel)
		{
			ElementUpdater updater = null;
			// Property-reference links are laid out like nodes, and the root node is handled by
			// DiagramUpdater; any other element type yields null.
			if(diagel is IDiagramLink) {
                if (diagel.ElementReference.IsPropertyReference) {
					updater = NodeUpdater.Instance;
				}
				else {
					updater = LinkUpdater.Instance;
				}
			}
			else if(diagel is IDiagramNode) {
                if (diagel == diagel.Diagram.RootDiagramNode) {
					updater = DiagramUpdater.Instance;
				}
				else {
					updater = NodeUpdater.Instance;
				}
			}
			return updater;
		}

		///	 Summary
		///		The singleton instance.
		private static UpdaterAccess myInstance = null;
	}
}
