/*
 * Passes export events to a list of listeners: startExport, exportEntity and stopExport each walk
 * the list in the order listeners were added and call the same-named method on every one, so all
 * listeners see one shared sequence of calls.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMLExport
{
	public class ExportNotificator
	{
		private ArrayList myListeners;
        
		#region Constructors
		public ExportNotificator()
		{
			myListeners = new ArrayList();
		}
		#endregion

		/// <summary>
		/// Duplicates are kept, so a listener added twice gets every event twice; Remove drops only
		/// the first match.
		/// </summary>
		public void addListener(ExportListener listener)
		{
			myListeners.Add (listener);
		}
        
		public void removeListener(ExportListener listener)
		{
			myListeners.Remove(listener);
		}

		public void startExport()
		{
			IEnumerator lstenums = myListeners.GetEnumerator();
			// Adding or removing a listener inside a callback changes the ArrayList mid-walk,
			// which makes MoveNext throw.
			while(lstenums.MoveNext())
			{
				ExportListener lstn = (ExportListener)lstenums.Current;
				lstn.startExport();
			}
		}

		public void stopExport()
		{
			IEnumerator lstenums = myListeners.GetEnumerator();
			while(lstenums.MoveNext())
			{
				ExportListener lstn = (ExportListener)lstenums.Current;
				lstn.stopExport();
			}
		}

		public void exportEntity(Entity entity)
		{
			IEnumerator lstenums = myListeners.GetEnumerator();
			while(lstenums.MoveNext())
			{
				ExportListener lstn = (ExportListener)lstenums.Current;
				lstn.exportEntity(entity);

			}
		}


	}
}
