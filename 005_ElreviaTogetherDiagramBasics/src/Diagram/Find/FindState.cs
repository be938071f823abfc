/*
 * Runs an incremental text search over a diagram's elements. On the first call after a rescan
 * request, find flattens the element tree into an ordered list, depth-first, with the siblings at
 * each level sorted by ShapeYXPositionComparer. It then steps a cursor forward or backward through
 * that list until an element's labels match. Each call resumes after the previous hit, shows the
 * match through the drawing manager and records a find result code that getLastFindResult returns.
 * find does nothing until setDiagram has been given a diagram, and rescanElements forces the list
 * to be rebuilt on the next call.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Basics.Diagram.Find
{
	public class FindState
	{

		private IDiagramDrawing myDiagram;

		/// <summary>
		/// Flattened elements in search order; myCurrentPosition indexes it, or is -1 once the
		/// cursor has run off either end.
		/// </summary>
		private LinkedHashtable myElements = new LinkedHashtable();
		private bool myNeedRescan = true;

		private int myCurrentPosition = -1;
		private int myStartPosition = -1;
		private bool myStopIfStartPosition;
		/// <summary>
		/// Set after the first tested element, so each later call and loop pass moves off the
		/// element already tested before testing again.
		/// </summary>
		private bool myNeedMoveNextTime;

		private int myLastFindResult = (int)VSFindResult.FR_NotFound;

		public FindState()
		{
			setDiagram(null);
		}

		public void setDiagram(IDiagramDrawing diagram)
		{
			myDiagram = diagram;
		}

		public void rescanElements()
		{
			myNeedRescan = true;
		}

		public void find(string textToFind, int findOptions)
		{
			if (myDiagram == null)
				return;

			if (myNeedRescan)
			{
				myElements.Clear();
				addElements(myDiagram.RootDiagramNode.ElementContainer);
				// A backward search starts at the last element, any other at index 0.
				myCurrentPosition = testOption(findOptions, VSFindOptions.FR_Backwards) ? myElements.Count - 1 : 0;
				myNeedRescan = false;
				myStopIfStartPosition = false;
				myNeedMoveNextTime = false;
			}

			if (testOption(findOptions, VSFindOptions.FR_ResetPosition))
			{
				myStartPosition = testOption(findOptions, VSFindOptions.FR_Backwards) ? myElements.Count - 1 : 0;
				myStopIfStartPosition = false;
			}

			// An empty diagram reports end reached without touching the cursor.
			if (myElements.Count == 0)
			{
				myLastFindResult = (int)VSFindResult.FR_UsersEndReached;
				return;
			}

			IDiagramElement diagel;
			
			do
			{
				if (myNeedMoveNextTime)
				{
					advanceCurrent(
						!testOption(findOptions, VSFindOptions.FR_Backwards)
						);
				}
				myNeedMoveNextTime = true;
				myStopIfStartPosition = true;

				// The search stops for this call instead of wrapping; the next call steps from -1
				// to the first element going forward or the last going backward.
				if (myCurrentPosition == -1)
				{
					myLastFindResult = (int)VSFindResult.FR_UsersEndReached;
					return;
				}

				diagel = myElements.ObjectAt(myCurrentPosition) as IDiagramElement;

			} while (!testElement(diagel, textToFind, findOptions));

			// myNeedMoveNextTime stays true, so the next call starts past this hit.
			DiagramDrawingManagerAccess.Manager.showElementOnDiagram(diagel.ElementReference, true);
			myLastFindResult = (int)VSFindResult.FR_Found;
		}



		/// <summary>
		/// True only when every bit of opt is set in options, so a zero flag always tests true.
		/// </summary>
		public static bool testOption(int options, VSFindOptions opt)
		{
			return (options & (int)opt) == (int)opt;
		}

		/// <summary>
		/// Example with 3 elements, forward: index 2 becomes 3 and then -1, and from -1 the
		/// increment gives 0. Backward: 0 becomes -1, and -1 jumps to 2.
		/// </summary>
		private void advanceCurrent(bool forwardSearch)
		{
			if (forwardSearch)
			{
				myCurrentPosition++;
				if (myCurrentPosition == myElements.Count)
				{
					myCurrentPosition = -1;
				}
			}
			else
			{
				if (myCurrentPosition == -1)
				{
					myCurrentPosition = myElements.Count - 1;
					return;
				}
				
				myCurrentPosition--;
			}
		}


		private bool testElement(IDiagramElement diagel, string textToFind, int findOptions)
		{
			// Skips hidden or invisible elements and those the diagram no longer resolves by their
			// unique ID.
			if (!diagel.Visible || diagel.Hidden)
				return false;

			if (myDiagram.getDiagramElement(diagel.ElementReference.getUniqueName().getID()) == null)
				return false;


			bool searchthisitem = false;
			// Each element falls into one category, checked in this order: a link or child of a
			// link, an "Inner" shape view, a top-level node, any other nested node. The flag for
			// that category must be set before its labels are searched.
			if (diagel is IDiagramLink || diagel.ParentReferenceElement is IDiagramLink)
			{
				searchthisitem = testOption(findOptions, VSFindOptions.FR_Links);
			}
			else if (diagel.ShapeView == "Inner")
			{
				searchthisitem = testOption(findOptions, VSFindOptions.FR_Members);
			}
			else if (diagel.Parent == myDiagram.RootDiagramNode)
			{
				searchthisitem = testOption(findOptions, VSFindOptions.FR_TopNodes);
			}
			else
			{
				searchthisitem = testOption(findOptions, VSFindOptions.FR_InnerNodes);
			}

			if (searchthisitem)
			{
				// Any matching label is enough; null labels are skipped.
				System.Collections.Specialized.StringCollection stringcol = diagel.getLabelCollection();
				if (stringcol != null)
				{
					foreach (string text in stringcol)
					{
						if (text != null && findInText(text, textToFind, findOptions))
							return true;
					}
				}
			}

			return false;
		}


		private bool findInText(string text, string textToFind, int findOptions)
		{
			bool matchCase = testOption(findOptions, VSFindOptions.FR_MatchCase);
			bool wholeWords = testOption(findOptions, VSFindOptions.FR_WholeWord);

			// Simple is zero: with no mode bit set the search is plain; with several, no case
			// matches and nothing is found.
			switch (findOptions & (int)(VSFindOptions.FR_Simple | VSFindOptions.FR_WildCards | VSFindOptions.FR_RegExpr))
			{
				case (int)VSFindOptions.FR_Simple:
					return TextFinder.findPlain(text, textToFind, matchCase, wholeWords);
				case (int)VSFindOptions.FR_WildCards:
					return TextFinder.findWildCards(text, textToFind, matchCase, wholeWords);
				case (int)VSFindOptions.FR_RegExpr:
					return TextFinder.findRegExpr (text, textToFind, matchCase, wholeWords);
			}
			return false;
		}


		public int getLastFindResult()
		{
			return myLastFindResult;
		}

		/// <summary>
		/// A null container ends the recursion; each element is added before its own children, so
		/// nested contents follow their parent.
		/// </summary>
		private void addElements(IDiagramElementContainerSet containerSet)
		{
			if (containerSet == null)
				return;

			
			ArrayList sortedElements = new ArrayList(containerSet.getDiagramElements());

			sortedElements.Sort(ShapeYXPositionComparer.Instance);
			foreach (IDiagramElement diagel in sortedElements)
			{
				myElements.Add(diagel);
				addElements(diagel.ElementContainer);
			}
		}
	}
}
