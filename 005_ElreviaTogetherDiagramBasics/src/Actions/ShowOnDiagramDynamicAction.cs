/*
 * Builds a variable menu of actions, one per diagram that refers to the model entity behind the
 * current subject, where each action shows that entity on its diagram. Actions finds the diagrams
 * and asks the overridable caption, group and priority hooks for values for each one. It passes
 * those values to CreateAction, which wraps them in a nested ShowReferenceOnDiagramAction. The
 * outer action does nothing when applied; the work happens in the nested action's PostApply.
 */
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	public class ShowOnDiagramDynamicAction : AbstractAction, IDynamicAction
	{
		#region Dynamic actions parameters

		/// <summary>
		/// Use areas taken from the initializer; CreateAction copies each one into every generated
		/// action, so those actions appear wherever this action is offered.
		/// </summary>
		IList myUseAreas;
		/// <summary>
		/// Running priority source: Actions resets it to 0, and getDynamicActionPriority hands out
		/// 0, 1, 2 and so on, which also keeps the generated ids distinct within one call.
		/// </summary>
		private int myCounter;
		/// <summary>
		/// Upper bound on returned actions; with 25 referring diagrams, all 25 actions are built
		/// but only the first 20 are returned.
		/// </summary>
		private int myMaxActionCount = 20;
		/// <summary>
		/// When false, a subject found on exactly one diagram yields no actions at all.
		/// </summary>
		private bool myShowSingleAction = true;

		#endregion Dynamic actions parameters

		public ShowOnDiagramDynamicAction(
			AbstractAction.ActionInitializer initializer, bool showSingleAction) : base(initializer)
		{
			myUseAreas = initializer.UseAreas;
			myShowSingleAction = showSingleAction;
		}

		#region AbstractAction overrides
		/// <summary>
		/// Returns false because this action only supplies the generated actions and has no effect
		/// of its own.
		/// </summary>
		public override bool Apply(IActionContext context)
		{
			return false;
		}

		#endregion AbstractAction overrides

		#region IDynamicAction implementation

		/// <summary>
		/// Returns the diagrams that refer to the entity, or an empty array for a null entity; ids
		/// whose element is not a ReferenceCollection are dropped.
		/// </summary>
		protected virtual ReferenceCollection[] findExistingRCThatContainsEntityReference(Entity entity)
		{
			ArrayList list = new ArrayList();

			if(entity != null)
			{
				foreach(string diagramElementUIN in DesignModelAccess.Model.FindDiagramsReferringToEntity(entity.getUniqueName().getUin(), null))
				{
					ReferenceCollection diagram = ModelAccess.getInstance().findElement(diagramElementUIN) as ReferenceCollection;
					if(diagram != null)
					{
						list.Add(diagram);
					}
				}
			}
			
			return (ReferenceCollection[]) list.ToArray(typeof (ReferenceCollection));
		}

		/// <summary>
		/// Must reset myCounter first so that priorities and ids restart at 0 on every call.
		/// Returns null only in the suppressed single-diagram case; otherwise it returns an array,
		/// possibly empty, of at most myMaxActionCount actions in the order the diagrams were
		/// found.
		/// </summary>
		public virtual IAction[] Actions(IActionContext context)
		{
			myCounter = 0;
			Entity entity = ModelSearchHelper.GetEntity(context.Subject);
			
			ReferenceCollection[] rcs = findExistingRCThatContainsEntityReference(entity);
			bool isSingle = (rcs.Length == 1); 
			if(isSingle && !myShowSingleAction)
			{
				return null;
			}

			ArrayList actions = new ArrayList();
			foreach(ReferenceCollection rc in rcs)
			{
				string diagramPath = getDynamicActionCaption(rc, context, isSingle);
				string groupID = getDynamicActionsGroup(context, isSingle);
				int priority = getDynamicActionPriority(context, isSingle);
				actions.Add(CreateAction(entity, rc, diagramPath, groupID, priority));
			}

			// Takes the smaller of the cap and the number built, and CopyTo then copies that many
			// actions from the start of the list.
			int count = myMaxActionCount > actions.Count ? actions.Count : myMaxActionCount;
			IAction[] res = new IAction[count];
			actions.CopyTo(0, res, 0, count);

			return res;
		}

		protected virtual string getDynamicActionCaption(Reference reference, IActionContext context, bool isSingleAction)
		{
			// Captions the action with the $name property of the collection that the reference
			// belongs to.
			return reference.getReferenceCollection().getPropertyValue("$name");
		}

		protected virtual int getDynamicActionPriority(IActionContext context, bool isSingleAction)
		{
			return myCounter++;
		}

		protected virtual string getDynamicActionsGroup(IActionContext context, bool isSingleAction)
		{
			// Every generated action joins the menu group of this action's own UI descriptor.
			IActionUIDescriptor uiDescriptor = GetUIDescriptor(context);
			return uiDescriptor.ActionGroup.Name;
		}

		protected virtual string getDynamicActionsIdPrefix()
		{
			// CreateAction appends the priority to this prefix, so priority 2 gives the id Id
			// followed by 2.
			return Id;
		}

		protected virtual IList getDynamicActionsUseAreas()
		{
			return myUseAreas;
		}
		#endregion IDynamicAction implementation

		#region Dynamic actions fabric API

		/// <summary>
		/// Builds a menu action whose caption, group and priority come from the hooks, with the
		/// same use areas and subject metaclasses as this action, so it shows up in the same
		/// places.
		/// </summary>
		protected virtual IAction CreateAction(Entity entity, ReferenceCollection diagram, string caption, string groupID, int priority)
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor(groupID, priority);
			descriptor.SetUIResourceText(ActionUIResource.Text, caption);
			ActionInitializer initializer = new ActionInitializer(getDynamicActionsIdPrefix() + priority, ActionKind.Menu, descriptor);
			
			// Set context menu use area
			foreach(ActionUseArea useArea in getDynamicActionsUseAreas())
			{
				initializer.UseAreas.Add(useArea);
			}
			
			// Set context menu enabled for specified subject classes
			StringEnumerator subjects = GetSubjectMetaclasses();
			while(subjects.MoveNext())
			{
				initializer.Subjects.Add(subjects.Current);
			}

			return new ShowReferenceOnDiagramAction(initializer, entity, diagram);
		}

		/// <summary>
		/// Holds the entity and one diagram; Apply only returns true, and PostApply does the
		/// showing.
		/// </summary>
		protected class ShowReferenceOnDiagramAction : AbstractAction
		{
			#region members

			private Entity myEntity;
			private ReferenceCollection myDiagram;

			#endregion members

			public ShowReferenceOnDiagramAction(AbstractAction.ActionInitializer initializer, Entity entity, ReferenceCollection diagram) : base(initializer)
			{
				myEntity = entity;
				myDiagram = diagram;
			}

			public override bool Apply(IActionContext context)
			{
				return true;
			}

			/// <summary>
			/// Loads the diagram's references if they are not yet initialized so that
			/// FindReferenceForOrigin can see them, then shows the entity's reference on the
			/// diagram; if the entity has no reference there, nothing happens.
			/// </summary>
			public override void PostApply(IActionContext context)
			{
				if(!myDiagram.IsInitialized)
				{
					myDiagram.references();
				}

				Reference reference = myDiagram.FindReferenceForOrigin(myEntity);
				if(reference != null)
				{
					Elrevia.Together.OpenAPI3.Diagram.DiagramManagerAccess.Manager.showElementOnDiagram(reference, true);
				}
			}
		}
		#endregion API
	}
}
