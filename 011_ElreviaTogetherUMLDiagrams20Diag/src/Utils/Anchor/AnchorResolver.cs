/*
 * Finds where diagram content can be anchored on each lifeline. It seeds a ConstraintsProcessor
 * with the lifeline element before each requested create target, then lets the processor advance.
 * getPasteRanges runs two passes, processTo and then processHolding, and pairs the two resulting
 * states into PasteRange objects. getCreateTargets runs one condition-driven pass and wraps its
 * processor in a GetCreateTargetsResult. That result's calculateAsynchTargets later runs another
 * pass on the same processor.
 */
using System.Collections;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
	
	
	
	
	
	public class AnchorResolver {

		private readonly Model myModel;

		public AnchorResolver(Model model) {
			myModel = model;
		}

		/// <summary>
		/// ArrayList.Repeat makes a one-element list so that this overload reuses the list-based
		/// path.
		/// </summary>
		public ArrayList getPasteRanges(AnchorProcessorInput anchorProcessorInputImpl, CreateTarget initialCreateTarget) {
			return getPasteRanges(anchorProcessorInputImpl, ArrayList.Repeat(initialCreateTarget, 1));
		}

		
		/// <summary>
		/// Every entry of controlCreateTargets is cast to CreateTarget, so the list must hold only
		/// that type. The seeded initial state has one entry per target, in the same order.
		/// </summary>
		public ArrayList getPasteRanges(AnchorProcessorInput anchorProcessorInputImpl, IList controlCreateTargets) {
			IList inputLifelinesList = anchorProcessorInputImpl.lifeLinesList();
			LifeLine[] inputLifeLine = new LifeLine[inputLifelinesList.Count];
			inputLifelinesList.CopyTo(inputLifeLine, 0);
			ConstraintsProcessor processor = new ConstraintsProcessor(inputLifeLine);
			ArrayList initialOutState = new ArrayList(controlCreateTargets.Count);
			for (int i = 0; i < controlCreateTargets.Count; i++) {
				CreateTarget createTarget = (CreateTarget)controlCreateTargets[i];
				initialOutState.Add(anchorProcessorInputImpl.getLifeLineElementBeforePoint(createTarget));
			}
			ConstraintsProcessor.MultipleElementsProcessor multipleElementsProcessor = new ConstraintsProcessor.MultipleElementsProcessor(processor, initialOutState);
			multipleElementsProcessor.processTo();
			// The state is copied into a new list so that the processHolding pass on the same
			// processor cannot change this snapshot.
			ArrayList outStateTo = new ArrayList(processor.getCurrentState());
			multipleElementsProcessor.processHolding();
			ArrayList outStateHolding = new ArrayList(processor.getCurrentState());
			ArrayList result = new ArrayList(outStateTo.Count);
			// Both snapshots are read by the same index, so the holding state needs at least as
			// many entries as the 'to' state. Entry i of each is paired into one PasteRange.
			for (int i = 0; i < outStateTo.Count; i++) {
				LifeLineElement llElemTo = (LifeLineElement)outStateTo[i];
				LifeLineElement llElemHolding = (LifeLineElement)outStateHolding[i];
				PasteRange pasteRange = new PasteRange(llElemTo, llElemHolding, anchorProcessorInputImpl);
				result.Add(pasteRange);
			}
			return result;
		}

		/// <summary>
		/// Keeps the create targets together with the processor that produced them. This lets
		/// calculateAsynchTargets run its pass on that processor after the pass that made these
		/// targets.
		/// </summary>
		public class GetCreateTargetsResult {
			private readonly AnchorResolver myAnchorResolver;
			
			private readonly ConstraintsProcessor myConstraintsProcessor;
			
			private readonly ArrayList myCreateTargetsList;
			
			private readonly AnchorProcessorInput myAnchorProcessorInputImpl;

			
			internal GetCreateTargetsResult(AnchorResolver anchorResolver, AnchorProcessorInput anchorProcessorInputImpl, ConstraintsProcessor constraintsProcessor, ArrayList createTargetsList) {
				myAnchorResolver = anchorResolver;
				myAnchorProcessorInputImpl = anchorProcessorInputImpl;
				myConstraintsProcessor = constraintsProcessor;
				myCreateTargetsList = createTargetsList;
			}

			
			public ArrayList getCreateTargetsList() {
				return myCreateTargetsList;
			}

			public ArrayList calculateAsynchTargets(LifelineSatisfyCondition[] satisfyingContainers) {
				return myAnchorResolver.getAsynchTargets(myAnchorProcessorInputImpl, myConstraintsProcessor, satisfyingContainers);
			}
		}

		/// <summary>
		/// Advances the processor under the given conditions, then maps each resulting element to
		/// the create target after it. The loop reads one state entry per input lifeline, so the
		/// state must hold at least that many entries.
		/// </summary>
		public GetCreateTargetsResult getCreateTargets(AnchorProcessorInput anchorProcessorInputImpl, IList controlCreateTargets, LifelineSatisfyCondition[] lifelineSatisfyConditions) {
			IList inputLifelinesList = anchorProcessorInputImpl.lifeLinesList();
			LifeLine[] inputLifeLine = new LifeLine[inputLifelinesList.Count];
			inputLifelinesList.CopyTo(inputLifeLine, 0);
			ConstraintsProcessor processor = new ConstraintsProcessor(inputLifeLine);
			ArrayList initialOutState = new ArrayList(controlCreateTargets.Count);
			for (int i = 0; i < controlCreateTargets.Count; i++) {
				CreateTarget createTarget = (CreateTarget)controlCreateTargets[i];
				initialOutState.Add(anchorProcessorInputImpl.getLifeLineElementBeforePoint(createTarget));
			}
			ConstraintsProcessor.MultipleElementsProcessor multipleElementsProcessor = new ConstraintsProcessor.MultipleElementsProcessor(processor, initialOutState);
			ConstraintsProcessor.SatisfyCondition constraint = new ConstraintsProcessor.SatisfyCondition(processor, lifelineSatisfyConditions);
			multipleElementsProcessor.processTo(constraint);
			ArrayList createTargetsList = new ArrayList(inputLifeLine.Length);
			for (int i = 0; i < inputLifeLine.Length; i++) {
				LifeLineElement llCheck = (LifeLineElement)processor.getCurrentState()[i];
				CreateTarget createTarget = anchorProcessorInputImpl.getCreateTargetAfterPoint(llCheck);
				createTargetsList.Add(createTarget);
			}
			return new GetCreateTargetsResult(this, anchorProcessorInputImpl, processor, createTargetsList);
		}

		
		/// <summary>
		/// Runs a further condition-driven pass on an existing processor with an empty list of
		/// extra elements, so the outcome rests on the state the processor already holds. It yields
		/// one create target per state entry.
		/// </summary>
		private ArrayList getAsynchTargets(AnchorProcessorInput anchorProcessorInputImpl, ConstraintsProcessor constraintsProcessor, LifelineSatisfyCondition[] lifelineSatisfyConditions) {
			ConstraintsProcessor.SatisfyCondition constraint = new ConstraintsProcessor.SatisfyCondition(constraintsProcessor, lifelineSatisfyConditions);
			ConstraintsProcessor.MultipleElementsProcessor multipleElementsProcessor = new ConstraintsProcessor.MultipleElementsProcessor(constraintsProcessor, new ArrayList());
			multipleElementsProcessor.processTo(constraint);
			int size = constraintsProcessor.getCurrentState().Count;
			ArrayList createTargetsList = new ArrayList(size);
			for (int i = 0; i < size; i++) {
				LifeLineElement llCheck = (LifeLineElement)constraintsProcessor.getCurrentState()[i];
				CreateTarget createTarget = anchorProcessorInputImpl.getCreateTargetAfterPoint(llCheck);
				createTargetsList.Add(createTarget);
			}
			return createTargetsList;
		}
	}
}
