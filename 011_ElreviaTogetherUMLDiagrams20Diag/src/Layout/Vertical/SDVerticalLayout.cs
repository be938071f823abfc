/*
 * Entry point of vertical layout for a sequence diagram model. It copies the lifelines from the
 * model's vertical layout input into an array, runs DummyLayoutSession over them, then lays out
 * frames vertically.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;
using Elrevia.Together.DesignModel;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical {
	internal class SDVerticalLayout {
		private SDLayoutModel myLayoutModel = null;

		public SDVerticalLayout(SDLayoutModel layoutModel) {
			myLayoutModel = layoutModel;
		}

		public void doLayout(bool fullLayout) {
			SDVerticalLayoutInput input = myLayoutModel.getSDVerticalLayoutInput();
			ArrayList lifelines = new ArrayList();
			IEnumerator it = input.lifeLines();
			while (it.MoveNext()) {
				Object lifeline = it.Current;
				lifelines.Add(lifeline);
			}
			LifeLine[] lifeLines = new LifeLine[lifelines.Count];
			lifelines.CopyTo(lifeLines);

            // DO LAYOUT
			new DummyLayoutSession().go(lifeLines, fullLayout);
			// We do not layout vertically ussual frames, but we must do it before horizontal layout, because we can move
			// partially overlapped conditional frames
			myLayoutModel.getRootFrameContainer().layoutVerticallyUtiedFrames(10);
		}

		/// <summary>
		/// Checks that on every lifeline each element opening a prioritized area is matched by one
		/// closing it, throwing when the count does not return to zero; clue values are read only
		/// to advance the iterator.
		/// </summary>
		private void dumpVerticalLayoutInput(SDVerticalLayoutInput input) {
			IEnumerator ll = input.lifeLines();
			while (ll.MoveNext()) {
				int dnP = 0;
				LifeLine lifeL = (LifeLine) ll.Current;
				LifeLineIterator iter = (LifeLineIterator) lifeL.iterator();
				while (iter.hasNext()) {
					int clueValue = iter.nextClueValue();
					LifeLineElement elem = (LifeLineElement) iter.nextElement();
					LifeLineElement_Position prior = elem.getPosition();
					if (prior.isFirstPrioritedPosition()) {
						dnP++;
					}
					if (prior.isLastPrioritedPosition()) {
						dnP--;
					}
				}
				if (dnP != 0) {
					throw new Exception("Priority inconsistence");
				}
			}
		}
	}
}
