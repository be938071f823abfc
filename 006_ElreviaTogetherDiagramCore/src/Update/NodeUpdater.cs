/*
 * Refreshes a node by reconciling first its satellites, then its children with the model inside an
 * events-locked section, using one shared, lazily created updater.
 */
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.InternalAPI.Diagram;


using Elrevia.Together.Diagram.Basics.Util;

using Elrevia.Together.Diagram.Basics.Diagram;




namespace Elrevia.Together.Diagram.Core.Update {
	class NodeUpdater : ElementUpdater {

		/// <summary>
		/// Created on first access, with no locking around the check.
		/// </summary>
		internal static NodeUpdater Instance {

			get {

				if(myInstance == null)

					myInstance = new NodeUpdater();

				return myInstance;

			}

		}



		internal override void updateElement(IDiagramElement diagel) {

			diagel.willChange();

			diagel.EventsLocked = true;

			updateSatellites(diagel, false);

			updateChildren(diagel, false);

			diagel.EventsLocked = false;

			diagel.changed();

		}



		#region Private fields

		static NodeUpdater myInstance;

		#endregion

	}

}
