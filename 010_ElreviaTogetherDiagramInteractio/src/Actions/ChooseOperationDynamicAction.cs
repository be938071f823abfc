/*
 * Builds a capped list of menu actions, one for each operation that the calling object may invoke
 * on the class instantiated by the selected message link. Actions finds the link's target and
 * source classes. CollectOperations then filters the target's child operations by visibility
 * against the caller's access rights and sorts them by signature. CollectActions wraps each
 * remaining operation in a ChooseOperationMenuAction through CreateAction. The counter field
 * persists across calls, so every created action gets a fresh numbered id, while Apply itself does
 * nothing and reports false.
 */
using System;
using System.Drawing;
using System.Collections;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

using Elrevia.Together.DiagramClass.Util;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.Signature;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for ChooseOperationDynamicAction.
	/// </summary>
	internal class ChooseOperationDynamicAction : OperationAssignmentAction, IDynamicAction
	{
		/// <summary>
		/// Incremented once by each CreateAction call and never reset, so action ids keep growing
		/// across successive Actions calls on the same instance.
		/// </summary>
		private int   myCounter = 0;
		/// <summary>
		/// Upper bound on how many actions Actions returns; operations past it in sorted order are
		/// dropped.
		/// </summary>
		private int   myMaxActionCount = 20;

		public ChooseOperationDynamicAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{
		}

		public override bool Apply(IActionContext context)
		{
			return false;
		}

		/// <summary>
		/// Returns an empty array when the subject or its instantiated class can't be found. The
		/// caller class may be null, which limits the result to public operations plus those whose
		/// visibility matches no case in the filter.
		/// </summary>
		public IAction[] Actions(IActionContext context)
		{
			ArrayList collector = new ArrayList();
			Entity ownerEntity = GetRealSubject(context);

			if (ownerEntity != null)
			{
				Entity clazz = ActionUtil.GetInstantiatedClassForMessageLink(ownerEntity);
				Entity callerClazz = ActionUtil.GetSourceClassObjectForLink(ownerEntity);
				if (clazz != null)
				{
					collector.AddRange(CollectActions(clazz, context, callerClazz));
				}
			}

			// All actions are created before this cut, so the counter also advances for the
			// dropped ones. For example, 35 collected actions with a cap of 20 give count 20 and
			// copy the first 20 sorted entries, while 7 collected actions are all copied.
			int count = (myMaxActionCount > collector.Count ? collector.Count : myMaxActionCount);
			IAction[] rs = new IAction[count];
			collector.CopyTo( 0, rs, 0, count);
			return rs;
		}

		#region internals actions creation
		private IAction CreateAction(Entity operation, IActionContext context)
		{
			// The same counter value goes into the UI descriptor and, before being incremented,
			// into the action id, so the two match for each action.
			ActionUIDescriptor aUIDescr = new ActionUIDescriptor("$diagram.interaction.choose_operation_dynamic", myCounter);
			aUIDescr.SetUIResourceText(ActionUIResource.Text, GetMenuCaption(operation), null);
			aUIDescr.SetUIResourceImage(ActionUIResource.Image2, GetMenuImage(operation), null);
			aUIDescr.SetUIResourceText(ActionUIResource.DescrShort , "action_description_choose_operation", ResProvider);
			// The new entry is offered on the diagram and in the shortcut menu for message links
			// only, and carries the operation it will assign.
			return new ChooseOperationMenuAction(new AbstractAction.ActionInitializer( "$diagram.interaction.choose_operation_dynamic" + myCounter++,
																					   ActionKind.Menu, aUIDescr)
													   {
														   UseAreas = { ActionUseArea.Diagram, ActionUseArea.ShortcutMenu },
														   Subjects = { "Message Link" }
													   },
						operation);
		}

		/// <summary>
		/// With no caller, every access flag except public stays false. With a caller, three checks
		/// set the flags: ownership sets private access, same project or a delphi project sets
		/// internal access, and ownership or inheritance sets protected access.
		/// </summary>
		private ArrayList CollectOperations(Entity clazz, IActionContext context, Entity caller)
		{
			ArrayList rs = new ArrayList();
		
			bool isOwner = false;
			bool internalAccess = false;
			bool publicAccess = true;
			bool protectedAccess = false;    			
			bool privateProtectedAccess = false;
			
			if(caller!=null)
			{
				isOwner = clazz.Equals(caller);

				Entity clazzPrj = ModelSearchHelper.FindParentByMetaclass(clazz, "Project");
				Entity callerClassPrj = ModelSearchHelper.FindParentByMetaclass(caller, "Project");
				// Internal access holds when both classes sit in the same project, or whenever the
				// target's project language is delphi, regardless of the caller's project.
				internalAccess = clazzPrj.Equals(callerClassPrj) ||
											 clazzPrj.getPropertyValue("$language") == "delphi";
				protectedAccess = isOwner || ActionUtil.IsInherit(caller,clazz);
					
			}

			// Protected internal members are reachable if either flag holds. For example, a
			// subclass in another project has protectedAccess true and internalAccess false, and
			// still sees them.
			privateProtectedAccess = (protectedAccess ? true : internalAccess);

			EntityEnumeration eRoots = clazz.childEntities();
			while (eRoots.hasMoreElements())
			{
				Entity root = eRoots.next();
				if (CheckOperation(root))
				{
					string visibility = ((PropertyMap) root).getPropertyValue("@visibility");
					// Each case uses continue to skip the child when its access flag is false. A
					// visibility not listed, including null, matches no case, and the child is
					// kept.
					switch (visibility)
					{
						case "public":
							if (!publicAccess) continue;
							break;
						case "private":
							if (!isOwner) continue;
							break;
						case "protected":
							if (!protectedAccess) continue;
							break;
						case "internal":
							if (!internalAccess) continue;
							break;                                
						case "protected internal":
							if (!privateProtectedAccess) continue;
							break;

					}
					
					rs.Add(root);
				}								
			}

			// Sorting by signature text fixes both the menu order and which operations survive the
			// cap in Actions.
			rs.Sort(new ElementSorter());
			return rs;
		}

		private ArrayList CollectActions(Entity clazz, IActionContext context, Entity caller)
		{
			ArrayList rs = new ArrayList();			
		   
			ArrayList operations = CollectOperations(clazz, context, caller);
			for (int i = 0; i < operations.Count; i++)
			{
				Entity item = operations[i] as Entity;
				rs.Add(CreateAction(item, context));
			}

			return rs;
		}

		private bool CheckOperation(Element child)
		{
			return ActionUtil.IsOperation(child);
		}
		#endregion

		#region general usage
		private string GetMenuCaption(Entity operation)
		{
			// Uses the same signature flags as ElementSorter, so the captions appear in the order
			// the list was sorted.
			string rs = SignatureProcessor.Instance.GetOperationSignature(operation, true, true);
			return rs;
		}

		private Image GetMenuImage(Entity clazz)
		{
			Image rs = ResProvider.GetBitmap("tb_operation16");
			return rs;
		}
		
		private IResProvider ResProvider
		{
			get
			{
				// Looked up from the assembly of ActionUtils on each access; it supplies both the
				// operation icon and the short description text.
				return ResManager.AssemblyResourceProvider(typeof(ActionUtils).Assembly);
			}
		}
		#endregion
	}
}
