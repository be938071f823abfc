/*
 * Works out where an element being pasted or moved into a sequence-diagram interaction goes on
 * each lifeline. Both constructors hand initialize the interaction, the source, the requested
 * container, the anchor and before. initialize builds one satisfy condition per lifeline and asks
 * AnchorResolver for the create targets. It then rewrites after-anchor targets as
 * before-next-sibling targets and derives a second list of targets for asynchronous placement.
 * Both lists are indexed by AnchorProcessorInput.getLifelineIndex and are read later by
 * getTargetByContainer and resolveAnchor. Resolver failures become a VetoException with a
 * localized message.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using System;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
	
	public class AnchorProcessor {
		private AnchorResolver myAnchorResolver;
		private AnchorProcessorInput myAnchorProcessorInput;
		
		/// <summary>
		/// The requested position; its third constructor argument is the negation of before, so
		/// true means after the anchor.
		/// </summary>
		private CreateTarget mySourceTarget;
		private Entity myInteraction;
		private Entity mySource;
		/// <summary>
		/// Set as a side effect of getFramedContainers; null when no framed mounting region
		/// encloses the target container.
		/// </summary>
		private Entity myEnclosingFrame;
		private Entity myContainerLifeline;
		
		/// <summary>
		/// Resolved per-lifeline positions, indexed by lifeline index; after-anchor entries have
		/// already been rewritten by correctCreateTargets.
		/// </summary>
		private IList myCreateTargetList;
		/// <summary>
		/// Per-lifeline asynchronous positions with the same indexing, filled as the last step of
		/// initialize.
		/// </summary>
		private IList myAsynchTargetList;
		
		public AnchorProcessor(Entity interaction, Entity source, Entity container, Entity anchor, bool before) {
			initialize(interaction, source, container, anchor, before);
		}

		public AnchorProcessor(Entity container, Entity source, Entity anchor, bool before) {
			// Derives the interaction by searching the container's ancestors for an
			// SD20_Interaction.
			Entity interaction = ModelSearchHelper.FindParentByMetaclass(container, "SD20_Interaction", false);
			initialize(interaction, source, container, anchor, before);
		}
		
		private void initialize(Entity interaction, Entity source, Entity container, Entity anchor, bool before) {
			
			mySource = source;
			bool sourceIsInvocation = false;
			if (source != null) {
				sourceIsInvocation = "SD20_Int_InvocationSpecification".Equals(source.getUniqueName().getMetaclass());
			}
			
			myInteraction = interaction;
			myAnchorResolver = new AnchorResolver(myInteraction.getModel());
			myAnchorProcessorInput = new AnchorProcessorInput(myInteraction, mySource);
			myContainerLifeline = ModelSearchHelper.FindParentByMetaclass(container, "SD20_Lifeline", true);
			
			// Must be assigned before getFramedContainers runs below, because that method reads
			// this target's container.
			mySourceTarget = new CreateTarget(container, anchor, !before);
			
			IList lifelines = InteractionModelHelper.GetLifelines(myInteraction);
			// Slots are addressed by lifeline index, not enumeration order; the container
			// lifeline's slot stays null unless the asynchronous branch fills it.
			LifelineSatisfyCondition[] condition = new LifelineSatisfyCondition[lifelines.Count];
			
			InvocationsOnLifelines invocations = null;
			//if source is sequence diagram or invocation - doesn't matter wohter it
			//was copyed or cutted
			if (source == null || sourceIsInvocation) {
				invocations = new PreInvocationsOnLifeLines(container, true);
			} else {
				invocations = new PreInvocationsOnLifeLines(source, false);
			}
			
			Hashtable matches = ContainersOnLifeLines.matchesToInvocations(lifelines, getFramedContainers(), invocations);
			
			// Each lifeline except the one holding the target container must lie inside the entity
			// matched for it; the container lifeline is left unconstrained here because
			// mySourceTarget is what the resolver receives for it.
			foreach (Entity lifeline in lifelines) {
				int index = myAnchorProcessorInput.getLifelineIndex(lifeline);
				
				if (lifeline != myContainerLifeline) {
					Entity match = matches[lifeline] as Entity;
					condition[index] = new InEntitySatisfyCondition(match);
					continue;
				}
			}

			if (source != null && !sourceIsInvocation) {
				// For an asynchronous source, the match on the container lifeline is turned into
				// an asynchronous target, and an after-its-anchor condition is merged into that
				// lifeline's existing condition.
				if (InteractionModelHelper.IsAsynchronous(source)) {
					Entity match = matches[myContainerLifeline] as Entity;
					CreateTarget mockTarget = new CreateTarget(match);
					CreateTarget asynchTarget = getTargetForAsynchronous(mockTarget);
					if (asynchTarget.getAnchor() != null) {
						Entity anchorContainer = myContainerLifeline;
						LifelineSatisfyCondition c = myAnchorProcessorInput.getAfterEntitySatisfyCondition(asynchTarget.getAnchor());
						int index = myAnchorProcessorInput.getLifelineIndex(anchorContainer);
						condition[index] = CompositeLifelineSatisfyCondition.add(condition[index], c);
					}
				}
			}
			
			AnchorResolver.GetCreateTargetsResult res = null;
			try {
				// The resolver gets a one-element list holding only the requested target; its
				// result is then read per lifeline index.
				IList targets = ArrayList.Repeat(mySourceTarget, 1);
				res = myAnchorResolver.getCreateTargets(myAnchorProcessorInput, targets, condition);
				myCreateTargetList = res.getCreateTargetsList();
				myCreateTargetList = correctCreateTargets(myCreateTargetList);
			} catch (Exception ex) {
				throw new VetoException(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("CopyPaste.cannotCopyOrMoveElementsToSpecLocation"), ex);
			}
			
			LifelineSatisfyCondition[] asynchCondition = new LifelineSatisfyCondition[condition.Length];

			
			// Each lifeline's asynchronous condition is the container of the asynchronous target
			// derived from its resolved target, or null when none can be derived.
			foreach(Entity lifeline in lifelines) {
				int index = myAnchorProcessorInput.getLifelineIndex(lifeline);
				CreateTarget currentTarget = myCreateTargetList[index] as CreateTarget;
				CreateTarget asynchTarget = getTargetForAsynchronous(currentTarget);
				if (asynchTarget != null) {
					asynchCondition[index] = new InEntitySatisfyCondition(asynchTarget.getContainer());
				} else {
					asynchCondition[index] = null;
				}
			}
			
			int myContainerIndex = myAnchorProcessorInput.getLifelineIndex(myContainerLifeline);
			// A container lifeline left without a condition is instead constrained to be no
			// earlier than the requested target.
			if (asynchCondition[myContainerIndex] == null) {
				try {
					asynchCondition[myContainerIndex] = myAnchorProcessorInput.getNotEarlierThanTargetSatisfyCondition(mySourceTarget);
				} catch (Exception ex) {
					throw new VetoException(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("CopyPaste.cannotCopyOrMoveElementsToSpecLocation"), ex);
				}
			}
			
			try {
				myAsynchTargetList = res.calculateAsynchTargets(asynchCondition);
			} catch (Exception ex) {
				throw new VetoException(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("CopyPaste.cannotCopyOrMoveElementsToSpecLocation"), ex);
			}
			
		}
		
		public void update() {
		}
		
		private ContainersOnLifeLines getFramedContainers() {
			//special case on mountingRegions:
			myEnclosingFrame = findEnclosingFrameOrInteraction(mySourceTarget.getContainer(), true);
			if (myEnclosingFrame == null) {
				return new ContainersOnLifeLines.EmptyContainersOnLifeLines();
			}
			
			IList lifelines = InteractionModelHelper.GetLifelines(myInteraction);
			//no need in current container because target frame is outside it:
			lifelines.Remove(myContainerLifeline);
			
			return new ContainersOnLifeLines.FramedContainers(lifelines, myEnclosingFrame);
		}
		
		/// <summary>
		/// Climbs parents from bracket. A mounting region that has a frame returns that frame, and
		/// one without a frame is passed over. The first SD20_Interaction ends the search with null
		/// or the interaction, depending on the flag. Running out of parents throws.
		/// </summary>
		private Entity findEnclosingFrameOrInteraction(Entity bracket, bool returnNullForInteraction) {
			Entity prev = bracket;
			do {
				if ("SD20_Int_MountingRegion".Equals(prev.getUniqueName().getMetaclass())) {
					Entity next = InteractionModelHelper.GetFrameForMountingRegion(prev);
					if (next != null) {
						return next;
					}
				} else if ("SD20_Interaction".Equals(prev.getUniqueName().getMetaclass())) {
					if (returnNullForInteraction) {
						return null;
					} else {
						return prev;
					}
				}
				prev = prev.getParent();
			} while (prev != null);
			//iteration should never end in this point
			throw new Exception("Cannot find enclosing frame or 'interaction'");
		}
		
		/**
		 *  finds element in that asynchronous message will be created
		 */
		private CreateTarget getTargetForAsynchronous(CreateTarget createTarget) {
			// Climbs toward the lifeline while containerChild remembers the entity just below the
			// current container. Example: for a target inside execution specification E on
			// lifeline L, the climb reaches L with containerChild E and yields a target after E on
			// L. A mounting region stops the climb if only mounting regions separate it from a
			// lifeline. If an execution or invocation specification lies in between instead, the
			// result is null.
			Entity container = createTarget.getContainer();
			Entity containerChild = null;
			do {
				if ("SD20_Lifeline".Equals(container.getUniqueName().getMetaclass())) {
					break;
				} else if ("SD20_Int_MountingRegion".Equals(container.getUniqueName().getMetaclass())) {
					Entity nonMR = skipMountingRegions(container);
					if ("SD20_Lifeline".Equals(nonMR.getUniqueName().getMetaclass())) {
						break;
					} else {
						return null;
					}
				} else {
					containerChild = container;
					container = container.getParent();
				}
			} while(container != null);
			
			if (container == null) {
				return null;
			}
			
			// The container was already the stopping point, so the original target is returned
			// unchanged.
			if (container == createTarget.getContainer()) {
				return createTarget;
			}
			
			//anchor is guaranteed to be a child or descendant of container
			return new CreateTarget(container, containerChild, true);
		}
		
		private Entity skipMountingRegions(Entity bracket) {
			// The first ancestor that is not a mounting region must be an execution specification,
			// invocation specification or lifeline; anything else throws.
			while("SD20_Int_MountingRegion".Equals(bracket.getUniqueName().getMetaclass())) {
				bracket = bracket.getParent();
			}
			if (isLifelineElementBracket(bracket)) {
				return bracket;
			}
			//bracket 'lifeline':
			if ("SD20_Lifeline".Equals(bracket.getUniqueName().getMetaclass())) {
				return bracket;
			}
			throw new Exception("Wrong enclosing entity " + bracket);
		}
		
		private bool isLifelineElementBracket(Entity element) {
			string metaclass = element.getUniqueName().getMetaclass();
			
			if ("SD20_ExecutionSpecification".Equals(metaclass) ||
					"SD20_Int_InvocationSpecification".Equals(metaclass) ||
					"SD20_Int_MountingRegion".Equals(metaclass)) {
				return true;
			} else {
				return false;
			}
		}
		
		private IList correctCreateTargets(IList createTargets) {
			IList corrected = new ArrayList();
			// Targets with no anchor, or placed before their anchor, pass through unchanged. An
			// after-anchor target becomes a before-target on the anchor's next sibling. Order and
			// count are kept, so lifeline indexing still holds.
			foreach(CreateTarget t in createTargets) {
				Entity container = t.getContainer();
				Entity anchor = t.getAnchor();
				if (anchor == null || !t.isAfterAnchor()) {
					corrected.Add(t);
					continue;
				}
				
				anchor = InteractionModelHelper.GetNextSibling(anchor);
				
				corrected.Add(new CreateTarget(container, anchor, false));
			}
			return corrected;
		}
				
		///<summary>
		/// returns CreateTarget that represents anchor for pasted element (defined by its intended container).
		/// Asynch means virtual container that can be also returned for frames and fragments.
		///</summary>
		public CreateTarget getTargetByContainer(Entity container, bool asynch) {
			Entity lifeline = ModelSearchHelper.FindParentByMetaclass(container, "SD20_Lifeline", true);
			
			int index = myAnchorProcessorInput.getLifelineIndex(lifeline);
			
			// A negative lifeline index yields null rather than an out-of-range lookup.
			if (index < 0) {
				return null;
			}
			if (!asynch) {
				return myCreateTargetList[index] as CreateTarget;
			} else {
				return myAsynchTargetList[index] as CreateTarget;
			}
		}
		
		///<summary>
		/// consider anchor as CreateTarget and return true if generated paste positions cover it:
		///</summary>
		public bool includes(Entity container, Entity anchor, bool before) {
			// Ranges are recomputed from the requested target on each call, independently of the
			// stored lists.
			IList pasteRanges = myAnchorResolver.getPasteRanges(myAnchorProcessorInput, mySourceTarget);
			if (pasteRanges == null || pasteRanges.Count == 0) {
				return false;
			}
			
			Entity lifeline = ModelSearchHelper.FindParentByMetaclass(container, "SD20_Lifeline", true);
			
			// Only the range of the queried container's own lifeline is consulted; before is
			// inverted into the after-anchor flag that CreateTarget takes.
			PasteRange range = (PasteRange)pasteRanges[myAnchorProcessorInput.getLifelineIndex(lifeline)];

			return range.includes(new CreateTarget(container, anchor, !before));
		}
		
		public void resolveAnchor(Entity container, out Entity anchor, out bool before, bool asynch) {
			CreateTarget target = getTargetByContainer(container, asynch);
			// A missing target yields a null anchor with before false.
			if (target != null) {
				anchor = target.getAnchor();
				before = !target.isAfterAnchor();
			} else {
				anchor = null;
				before = false;
			}
		}
		
		public void resolveAnchor(Entity container, Entity template, bool asynch) {
			Entity anchor = null;
			bool before = true;
			resolveAnchor(container, out anchor, out before, asynch);
			
			// Exactly one of anchorBefore and anchorAfter receives the anchor and the other is
			// cleared; when no target was found, before is false and the anchor is null, so both
			// end up null.
			if (before) {
				template.setObjectPropertyValue("anchorBefore", anchor);
				template.setObjectPropertyValue("anchorAfter", null);
			} else {
				template.setObjectPropertyValue("anchorBefore", null);
				template.setObjectPropertyValue("anchorAfter", anchor);
			}
		}
	}
}
