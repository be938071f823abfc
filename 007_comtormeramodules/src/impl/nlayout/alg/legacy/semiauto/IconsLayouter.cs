/*
 * Prepares the icons on a list of edges and then hands the whole list to IconsPlacer. Existing
 * group links are cleared first. Every selected icon gets segment -1, and an edge that holds a
 * selected icon and is groupable gets a group built for its GroupId. Groups must be rebuilt before
 * placeIcons runs.
 */
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	internal sealed class IconsLayouter
	{
		
		private Optioner myOptioner;
		private com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager myLinesManager;
		
		private IconsPlacer myIconsPlacer;
		
		private System.Collections.ArrayList myEdgesArray;
		
		/// <summary>
		/// transponate is only passed through to the IconsPlacer.
		/// </summary>
		public IconsLayouter(Optioner optioner, LinesManager linesManager, bool transponate)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
			myIconsPlacer = new IconsPlacer(myOptioner, myLinesManager, transponate);
		}
		
		public void  doLayout(System.Collections.ArrayList edgesArray)
		{
			myEdgesArray = edgesArray;
			
			// Clearing every link first means groups left over from an earlier call are not
			// reused, and each GroupId is grouped at most once per call.
			for (int i = 0; i < myEdgesArray.Count; i++)
			{
				((EdgeL) myEdgesArray[i]).myGroup = null;
			}
			
			for (int i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				for (int j = 0; j < edge.IconCount; j++)
				{
					Icon icon = edge.getIconAt(j);
					if (icon.Selected)
					{
						// Segment -1 is set on every selected icon, whether or not its edge gets
						// grouped.
						icon.Segment = - 1;
						if (edge.Groupable == true && edge.myGroup == null)
						{
							createGroup(edge);
						}
					}
				}
			}
			
			myIconsPlacer.placeIcons(edgesArray);
		}
		
		/// <summary>
		/// Gathers, in list order, every edge in the array with the same GroupId, including edges
		/// that are not groupable. The new group is set on each of them, so the group holds at
		/// least the given edge.
		/// </summary>
		private void  createGroup(com.tormera.modules.impl.nlayout.alg.legacy.EdgeL edge)
		{
			int groupId = edge.GroupId;
			System.Collections.ArrayList arrayList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			int i;
			EdgeL edgeL;
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				edgeL = (EdgeL) myEdgesArray[i];
				if (edgeL.GroupId == groupId)
				{
					arrayList.Add(edgeL);
				}
			}
			
			EdgeL[] edges = new EdgeL[arrayList.Count];
			
			EdgesGroup group = new EdgesGroup();
			group.id = groupId;
			group.myEdges = edges;
			for (i = 0; i < arrayList.Count; i++)
			{
				edges[i] = (EdgeL) arrayList[i];
				edges[i].myGroup = group;
			}
		}
	}
}
