/*
 * Lays out sequence diagrams. Each diagram event is split into items whose metaclass is in
 * interactionMetas and all other items. The interaction part is sorted into Removed, Added and
 * Reshaped tables and reported to the base manager. The tables are then fed to one SDLayoutModel,
 * and when that model reports a change, horizontal constraints are applied and a vertical pass
 * follows. The tables are cleared before the remaining items go to the base class, so each change
 * starts with empty tables.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout
{

	public class SequenceLayoutManager : DiagramLayoutManager, JustReshapedState.Server
	{
		/// <summary>
		/// Rises once per elementsChangedInt call and is read through getCurrentReshapeCode, the
		/// JustReshapedState.Server member.
		/// </summary>
		private int myReshapeCode;
		/// <summary>
		/// The three tables are created lazily by the properties below and emptied by
		/// clearChangeLists after each change.
		/// </summary>
		private LinkedHashtable addedTable;
		private LinkedHashtable removedTable;
		private LinkedHashtable reshapedTable;
		private readonly SDHorizontalLayout mySDHorizontalLayout;
		private readonly SDVerticalLayout mySDVerticalLayout;
		private readonly SDLayoutModel mySDLayoutModel;
		/// <summary>
		/// Membership test for isInteractionElement; Array.IndexOf compares the metaclass strings
		/// by value.
		/// </summary>
		private string[] interactionMetas = new string[]{"SD20_Lifeline", "SD20_Int_InvocationSpecification", "SD20_ExecutionSpecification", "SD20_Int_MountingRegion", "SD20_InteractionUse", "SD20_InteractionOperand", "SD20_CombinedFragment", "SD20_InteractionConstraint", "SD20_StateInvariant", "SD20_ActionExecutionSpecification", "SD20_Message", "SD20_return", "SD20_Int_MountingLink", "SD20_Interaction"};

		public SequenceLayoutManager(IDiagramDrawing diagram) : base(diagram)
		{
			// The model is built first because both layouts are constructed over this same
			// instance.
			this.mySDLayoutModel = new SDLayoutModel(diagram, true);
			this.mySDHorizontalLayout = new SDHorizontalLayout(this.mySDLayoutModel);
			this.mySDVerticalLayout = new SDVerticalLayout(this.mySDLayoutModel);
		}

		protected override IList getIgnoredElementsTo()
		{
			ArrayList ignored = new ArrayList();
			ignored.Add("SD20_Int_MountingLink");
			ignored.Add("SD20_Interaction");
			return ignored;
		}

		protected override IList getIgnoredElementsFrom()
		{
			ArrayList ignored = new ArrayList();
			ignored.Add("SD20_Message");
			ignored.Add("SD20_return");
			return ignored;
		}

		protected override void elementsChangedInt(IDiagramEvent diagEvent)
		{
			++this.myReshapeCode;
			// Both copies come from the same predicate, so each item lands in exactly one of the
			// two events.
			IDiagramEvent interactionEvent = diagEvent.copy(new Predicate<IDiagramEventItem>(item => this.isInteractionElement(item.DiagramElement)));
			IDiagramEvent otherEvent = diagEvent.copy(new Predicate<IDiagramEventItem>(item => !this.isInteractionElement(item.DiagramElement)));
			// Removed is filled first because the next calls pass it as the table to exclude, and
			// Reshaped in turn excludes Added.
			base.ExtractDiagramElements(interactionEvent, 16384, this.Removed, (LinkedHashtable)null, true);
			base.ExtractDiagramElements(interactionEvent, 131072, this.Removed, (LinkedHashtable)null, false);
			base.ExtractDiagramElements(interactionEvent, 40960, this.Added, this.Removed, true);
			base.ExtractDiagramElements(interactionEvent, 65536, this.Added, this.Removed, false);
			base.ExtractDiagramElements(interactionEvent, 3, this.Reshaped, this.Added, true);
			// Removals are handled before additions and reshapes.
			this.selectedGroupDeletedInt(this.Removed.Keys);
			// Added is replaced by a sorted table; the property setter exists for this.
			this.Added = base.sortEventsAsInherit(this.Added);
			this.elementsAdded(this.Added.Keys);
			this.elementsReshaped(this.Reshaped.Keys);
			// Runs while the tables are still filled, since processEvents reads their keys.
			this.validateLayout();
			this.elementsChangedNoFeedbackInt(interactionEvent);
			this.elementsChangedNoFeedbackInt(interactionEvent.NodeGroup);
			// Added is reused for link items from the full event, so it is emptied first to keep
			// node additions out of the link update.
			this.Added.Clear();
			base.ExtractDiagramElements(diagEvent.LinkGroup, 40963, this.Added, this.Removed, true);
			this.selectedLinksUpdatedInt(this.Added.Keys);
			// Must run before the base handles the other items, so the next change starts with
			// empty tables.
			this.clearChangeLists();
			base.elementsChangedInt(otherEvent);
		}

		/// <summary>
		/// Reports all reshaped elements to the base. It then attaches one new JustReshapedState to
		/// the first element that resolves to an LmReshapable; later elements are not marked.
		/// </summary>
		private void elementsReshaped(ICollection reshaped)
		{
			if (reshaped.Count != 0) {
				ICollection elements = reshaped;
				this.selectedGroupUpdatedInt(elements);
				JustReshapedState state = new JustReshapedState(this);
				IEnumerator iterator = elements.GetEnumerator();

				while (iterator.MoveNext()) {
					IDiagramElement element = (IDiagramElement)iterator.Current;
					LmReshapable reshapable = this.mySDLayoutModel.getLmObjectsResolver().getLmObject(element) as LmReshapable;
					if (reshapable != null) {
						reshapable.setJustReshaped(state);
						break;
					}
				}
			}
		}

		/// <summary>
		/// If any added element is an SD20_Interaction, resets the model's interaction entity once,
		/// then reports all added elements as a created group.
		/// </summary>
		private void elementsAdded(ICollection added)
		{
			if (added.Count != 0) {
				ICollection elements = added;
				IEnumerator iterator = elements.GetEnumerator();

				while (iterator.MoveNext()) {
					IDiagramElement element = (IDiagramElement)iterator.Current;
					if ("SD20_Interaction" == element.getMetaclass()) {
						this.mySDLayoutModel.resetInteractionEntity();
						break;
					}
				}

				this.groupCreatedInt(elements, false, true);
			}
		}

		private void splitElements(ICollection elements, out IList commonElems, out IList interactionElems)
		{
			commonElems = new ArrayList();
			interactionElems = new ArrayList();
			IEnumerator iterator = elements.GetEnumerator();

			while (iterator.MoveNext()) {
				IDiagramElement element = iterator.Current as IDiagramElement;
				if (this.isInteractionElement(element)) {
					interactionElems.Add(element);
				} else {
					commonElems.Add(element);
				}
			}
		}

		private bool isInteractionElement(IDiagramElement elem)
		{
			return Array.IndexOf(this.interactionMetas, elem.getMetaclass()) != -1;
		}

		/// <summary>
		/// Full pass: applies horizontal constraints, runs the vertical layout with true, then
		/// reports every node under the root. Interaction nodes are reported as updated and all
		/// others as reshaped.
		/// </summary>
		protected override void doLayoutInt(bool forPrinting)
		{
			this.mySDHorizontalLayout.applyConstraints();
			this.mySDVerticalLayout.doLayout(true);
			IList allNodes = this.getAllNodes(this.myDiagram.RootDiagramNode) as IList;
			IList commonElems;
			IList interactionElems;
			splitElements(allNodes, out commonElems, out interactionElems);
			this.selectedGroupUpdatedInt(interactionElems);
			this.selectedGroupReshapedInt(commonElems, false);
		}

		private ICollection getAllNodes(IDiagramNode parent)
		{
			return DEUtil.GetDiagramNodes(parent, true);
		}

		/// <summary>
		/// Layout runs only when processEvents reports that the model changed.
		/// </summary>
		private void validateLayout()
		{
			if (this.mySDLayoutModel.processEvents(this.Removed.Keys, this.Added.Keys, this.Reshaped.Keys)) {
				this.applyLayoutConstraints();
			}
		}

		private void applyLayoutConstraints()
		{
			Console.Out.WriteLine("[SDLayout.applyLayoutConstraints] applyLayoutConstraints");
			this.mySDHorizontalLayout.applyConstraints();
			// Passes false, unlike the true used in doLayoutInt.
			this.mySDVerticalLayout.doLayout(false);
		}

		private void clearChangeLists()
		{
			this.Removed.Clear();
			this.Added.Clear();
			this.Reshaped.Clear();
		}

		public int getCurrentReshapeCode()
		{
			return this.myReshapeCode;
		}

		/// <summary>
		/// Lazily created. The setter lets elementsChangedInt swap in the sorted table.
		/// </summary>
		private LinkedHashtable Added
		{
			get
			{
				if (this.addedTable == null) {
					this.addedTable = new LinkedHashtable();
				}

				return this.addedTable;
			}
			set
			{
				this.addedTable = value;
			}
		}

		private LinkedHashtable Removed
		{
			get
			{
				if (this.removedTable == null) {
					this.removedTable = new LinkedHashtable();
				}

				return this.removedTable;
			}
		}

		private LinkedHashtable Reshaped
		{
			get
			{
				if (this.reshapedTable == null) {
					this.reshapedTable = new LinkedHashtable();
				}

				return this.reshapedTable;
			}
		}
	}
}
