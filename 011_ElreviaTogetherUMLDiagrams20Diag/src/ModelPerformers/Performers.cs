/*
 * Performers that tie sequence-diagram reference collections to their SD20_Interaction entity,
 * keep message numbering and caches current, and copy, paste, move and delete invocations together
 * with their receive executions, messages and communications. Most of the coordination runs
 * through template object properties: for example, the collection paste performer stores
 * "interaction_to_link" in a nested template, and the post-create performer reads a key of that
 * name to link a collection to an existing interaction. Invocation pasting has a standard mode and
 * an anchor-based mode. A top-level anchored copy creates an AnchorProcessor in the template, and
 * the nested copies it starts reuse it. MessageStorageAccess.Storage is shared by the invocation
 * child-entity performer for binding and looking up messages and returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.DesignModel.DSModel;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	/// <summary>
	/// Accepts child references of a collection; references whose origin is an interaction also
	/// bind the collection to that interaction, or are rejected when it is already bound to a
	/// different one.
	/// </summary>
	public class InteractionRC20ChildReferencesPerformer : ChildReferencesPerformer
	{
		protected override bool approveChildReference(IDSDiagramElement dsReference, Reference parent, ReferenceCollection refColl)
		{
			// The cast to IDSDiagramElement means an origin that is missing or is not a diagram
			// element counts as null, and the reference is rejected.
			IDSElement referenceOrigin = DesignModelAccess.Model.FindByUid(dsReference.OriginUid) as IDSDiagramElement;
			bool result;
			if (referenceOrigin == null)
			{
				result = false;
			}
			else
			{
				// Only interaction origins get the linking step; any other origin goes straight to
				// the base approval.
				if ("SD20_Interaction" == referenceOrigin.getProperty("$metaclass"))
				{
					Entity intRC = InteractionModelHelper.GetInteraction(refColl);
					// With no interaction linked yet, any leftover link entity is deleted first,
					// and then the collection is linked to the model entity with the origin's Id.
					if (intRC == null)
					{
						Entity lnk = InteractionModelHelper.GetLinkToInteraction(refColl);
						if (lnk != null)
						{
							lnk.delete();
						}
						// If no model entity is found, nothing is linked, but the reference still
						// goes through base approval.
						intRC = (ModelAccess.getInstance().findElement(referenceOrigin.Id) as Entity);
						if (intRC != null)
						{
							InteractionModelHelper.LinkReferenceCollectionToInteraction(refColl, intRC);
							InteractionModelHelper.LinkReceiveExecutionsToSendInvocations(intRC);
						}
					}
					else
					{
						string uin = intRC.getUniqueName().getUin();
						// The collection is already bound: a reference to an interaction whose uid
						// differs from the one in the bound interaction's uin is refused, so one
						// collection never mixes two interactions.
						if (UinHelper.getUid(uin) != referenceOrigin.Uid)
						{
							result = false;
							return result;
						}
					}
				}
				result = base.approveChildReference(dsReference, parent, refColl);
			}
			return result;
		}
	}
	/// <summary>
	/// Paste performer for reference collections that carries the source's interaction over to the
	/// new collection through the template.
	/// </summary>
	public class InteractionRCPastePerformer : DiagramPastePerformer
	{
		protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			// A template is created when none is given, so callers may pass null.
			if (template == null)
			{
				template = element.getModel().createEntityTemplate();
			}
			// The nested "rc_template" carries "interaction_to_link", possibly null, for the
			// post-create step to read.
			Entity rc_template = element.getModel().createEntityTemplate();
			Entity interaction = InteractionModelHelper.GetInteraction(element as ReferenceCollection);
			rc_template.setObjectPropertyValue("interaction_to_link", interaction);
			template.setObjectPropertyValue("rc_template", rc_template);
			// The interaction's descendants are registered in the buffer before the base copy
			// runs.
			if (interaction != null)
			{
				this.addToBufferRecursively(interaction, buffer, false);
			}
			Element result = base.Copy(element, container, buffer, template);
			return result;
		}
		/// <summary>
		/// Link-to-interaction children are not pasted, so the copy does not carry the source's
		/// link entity; linking goes through "interaction_to_link" instead.
		/// </summary>
		protected override bool ProcessChildLinks(Entity objParent, Entity objChild)
		{
			bool result;
			if ("SequenceDiagram20_LinkToInteraction".Equals(objChild.getMetaInfo().TheRegistrationClass))
			{
				result = false;
			}
			else
			{
				result = base.ProcessChildLinks(objParent, objChild);
			}
			return result;
		}
		/// <summary>
		/// Walks the subtree depth-first and maps each entity's id to itself with setCreatedId. The
		/// top call passes addSelf false, so for an interaction with child A, which has child B,
		/// only A and B are recorded.
		/// </summary>
		private void addToBufferRecursively(Entity entity, IClipboardBuffer buffer, bool addSelf)
		{
			if (addSelf)
			{
				int eUID = entity.getUniqueName().getID();
				buffer.setCreatedId(eUID, eUID);
			}
			EntityEnumeration childEntitiesE = entity.childEntities();
			while (childEntitiesE.hasMoreElements())
			{
				this.addToBufferRecursively(childEntitiesE.next(), buffer, true);
			}
		}
	}
	/// <summary>
	/// After a collection is created, links it either to a new interaction or to one passed in the
	/// template, then links receive executions to send invocations.
	/// </summary>
	public class InteractionRCPostCreatePerformer : BasicPostRefCollectionCreatePerformer
	{
		protected override void PostCreate(Entity parent, ReferenceCollection refColl, Entity template)
		{
			Entity intRC = InteractionModelHelper.GetInteraction(refColl);
			if (template != null)
			{
				// "create_interaction" takes precedence: a new SD20_Interaction child of the
				// parent is created only if the collection has no interaction yet.
				if (template.getObjectPropertyValue("create_interaction") != null)
				{
					if (intRC == null)
					{
						intRC = parent.createChildEntity("SD20_Interaction", null);
						if (intRC != null)
						{
							InteractionModelHelper.LinkReferenceCollectionToInteraction(refColl, intRC);
						}
					}
				}
				else if (template != null && template.getObjectPropertyValue("interaction_to_link") != null)
				{
					// A value under "interaction_to_link" is used only if it is an entity of the
					// SD20_Interaction registration class; anything else is ignored.
					Entity interaction = template.getObjectPropertyValue("interaction_to_link") as Entity;
					if (interaction != null && "SD20_Interaction".Equals(interaction.getMetaInfo().TheRegistrationClass))
					{
						InteractionModelHelper.LinkReferenceCollectionToInteraction(refColl, interaction);
						intRC = interaction;
					}
				}
			}
			// This also runs for an interaction that was linked before post-create, or with a null
			// template.
			if (intRC != null)
			{
				InteractionModelHelper.LinkReceiveExecutionsToSendInvocations(intRC);
			}
		}
	}
	/// <summary>
	/// Read-only property whose value is the qualified name of the collection's interaction, or
	/// null when none is linked.
	/// </summary>
	internal class InteractionRCInteractionPropertyPerformer : PropertiesPerformer
	{
		protected override string GetValue(Element element, string propName)
		{
			Entity interaction = InteractionModelHelper.GetInteraction(element as ReferenceCollection);
			string result;
			if (interaction != null)
			{
				string qName = interaction.getPropertyValue("$qualified_name");
				result = qName;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Ignores the given value and returns null, so setting this property changes nothing here.
		/// </summary>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			return null;
		}
	}
	public class InteractionRefCollectionPerformer : BasicRefCollectionPerformer
	{
		/// <summary>
		/// Sequence numbers are recomputed when the collection initializes; the result is always
		/// true.
		/// </summary>
		protected override bool Initialized(ReferenceCollection refColl)
		{
			Entity interaction = InteractionModelHelper.GetInteraction(refColl);
			if (interaction != null)
			{
				InteractionModelHelper.RecalculateSequenceNumbers(interaction);
			}
			return true;
		}
		protected override bool Modified(ReferenceCollection refColl, ElementDelta delta)
		{
			bool result;
			// A deleted collection is left alone and reported as handled.
			if (refColl.isDeleted())
			{
				result = true;
			}
			else
			{
				// Each changed id is looked up again: lifeline references are pushed through
				// updateElement, and message entities have their property cache cleared so derived
				// values are recomputed.
				IIdEnumerator changedIE = delta.getChangedElements();
				while (changedIE.MoveNext())
				{
					int changedId = changedIE.CurrentId;
					Element element = refColl.getModel().findElement(changedId);
					if (element is Reference && "SD20_Lifeline".Equals(element.getUniqueName().getMetaclass()))
					{
						refColl.getModel().updateElement(element);
					}
					else
					{
						if ("SD20_Message".Equals(element.getUniqueName().getMetaclass()))
						{
							((PropertyCache)ModelSearchHelper.GetEntity(element)).ClearPropertyCache(null, true);
						}
					}
				}
				// Numbering is recomputed once, after all changes have been handled, rather than
				// once for each element.
				Entity interaction = InteractionModelHelper.GetInteraction(refColl);
				if (interaction != null)
				{
					InteractionModelHelper.RecalculateSequenceNumbers(interaction);
				}
				result = true;
			}
			return result;
		}
	}
	/// <summary>
	/// Child entities of an invocation: its message and return are computed from message storage,
	/// and the base child links follow.
	/// </summary>
	public class InvocationChildEntitiesPerformer : DMChildEntitiesPerformer
	{
		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			ArrayList descriptors = new ArrayList();
			// Calculated descriptors come first in the list, ahead of the base child links.
			descriptors.AddRange(this.GetCalculatedChildElements(parent, onlyNew));
			descriptors.AddRange(base.GetChildLinks(parent, onlyNew));
			return descriptors;
		}
		/// <summary>
		/// Messages and returns are bound in message storage by uin instead of going through base
		/// binding.
		/// </summary>
		protected override void bindModelElement(Entity entity)
		{
			string metaclass = entity.getUniqueName().getMetaclass();
			if ("SD20_Message".Equals(metaclass) || "SD20_return".Equals(metaclass))
			{
				MessageStorageAccess.Storage.bind(entity.getUniqueName().getUin());
			}
			else
			{
				base.bindModelElement(entity);
			}
		}
		/// <summary>
		/// With onlyNew false, both descriptors are added whenever their conditions hold; with
		/// onlyNew true, only those not yet bound for the parent's uin are added. For example, a
		/// bound message and an unbound return yield just the return.
		/// </summary>
		private ICollection GetCalculatedChildElements(Entity parent, bool onlyNew)
		{
			ArrayList calculatedElements = new ArrayList();
			if (!onlyNew)
			{
				this.addMessage(parent, calculatedElements);
				this.addReturn(parent, calculatedElements);
			}
			else
			{
				string parentUin = parent.getUniqueName().getUin();
				if (!MessageStorageAccess.Storage.wasMessageBinded(parentUin))
				{
					this.addMessage(parent, calculatedElements);
				}
				if (!MessageStorageAccess.Storage.wasReturnBinded(parentUin))
				{
					this.addReturn(parent, calculatedElements);
				}
			}
			return calculatedElements;
		}
		/// <summary>
		/// A message descriptor exists only when the invocation has a receive execution.
		/// </summary>
		private void addMessage(Entity parent, IList childEntities)
		{
			Entity receiveExecution = InteractionModelHelper.GetReceiveExecution(parent);
			if (receiveExecution != null)
			{
				MSElement el = MessageStorageAccess.Storage.getMessage(parent);
				childEntities.Add(new MessageUniqueNameDescriptorAdapter(el));
			}
		}
		/// <summary>
		/// A return also requires "sd20_reply_message_exists" to equal bool.TrueString ("True").
		/// </summary>
		private void addReturn(Entity parent, IList childEntities)
		{
			Entity receiveExecution = InteractionModelHelper.GetReceiveExecution(parent);
			if (receiveExecution != null && parent.getPropertyValue("sd20_reply_message_exists").Equals(bool.TrueString))
			{
				MSElement el = MessageStorageAccess.Storage.getReturn(parent);
				childEntities.Add(new ReturnUniqueNameDescriptorAdapter(el));
			}
		}
	}
	/// <summary>
	/// Deleting an invocation also deletes its receive execution and, when the message count
	/// matches, the communication between the two lifelines.
	/// </summary>
	public class InvocationDeletePerformer : IMDeletePerformer
	{
		protected override bool Delete(Entity invocation)
		{
			// The cascade is skipped when "dont_delete_execution" is set. The execution is flagged
			// "dont_delete_invocation" before its own deletion.
			if (invocation.getObjectPropertyValue("dont_delete_execution") == null)
			{
				Entity receiveExecution = InteractionModelHelper.GetReceiveExecution(invocation);
				if (receiveExecution != null && !receiveExecution.isDeleted())
				{
					receiveExecution.setObjectPropertyValue("dont_delete_invocation", true);
					receiveExecution.delete();
				}
			}
			// The criterion is 1 normally and 0 when "deleted_by_message" is set. For example, if
			// this invocation is the only message between lifelines A and B, the count is 1 and
			// the communication is removed.
			this.deleteCommunication(invocation, (invocation.getObjectPropertyValue("deleted_by_message") == null) ? 1 : 0);
			return base.Delete(invocation);
		}
		private void deleteCommunication(Entity invocation, int countCriteria)
		{
			// The sender lifeline is the invocation's nearest lifeline ancestor; the receiver
			// lifeline is that of its receive execution.
			Entity fromLifeline = ModelSearchHelper.FindParentByMetaclass(invocation, new string[]
			{
				"SD20_Lifeline"
			});
			if (fromLifeline != null)
			{
				Entity receiveExecutionPart = InteractionModelHelper.GetReceiveExecution(invocation);
				if (receiveExecutionPart != null)
				{
					Entity toLifeline = ModelSearchHelper.FindParentByMetaclass(receiveExecutionPart, new string[]
					{
						"SD20_Lifeline"
					});
					int count = InteractionModelHelper.MessageCountBetween(fromLifeline, toLifeline);
					if (count == countCriteria)
					{
						Entity communication = InteractionModelHelper.GetCommunication(fromLifeline, toLifeline);
						if (communication != null && !communication.isDeleted())
						{
							communication.delete();
						}
					}
				}
			}
		}
	}
	public class InvocationPastePerformer : DMPasteNodePerformer
	{
		/// <summary>
		/// True only while the standard-paste branch of Copy runs; the property getters below read
		/// it to switch base copy behaviour.
		/// </summary>
		private bool standardPaste;
		protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			return base.CanCopy(element, container, buffer, template);
		}
		/// <summary>
		/// Base refusal wins; standard paste always allows the move; otherwise the target container
		/// is checked.
		/// </summary>
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool result;
			if (!base.CanMove(element, container, template))
			{
				result = false;
			}
			else
			{
				if (InteractionModelHelper.IsStandardPaste(template))
				{
					result = true;
				}
				else
				{
					Entity invocation = ModelSearchHelper.GetEntity(element);
					string containerMetaInfo = container.getUniqueName().getMetaclass();
					result = this.canCreateInvocationInContainer(invocation, container);
				}
			}
			return result;
		}
		/// <summary>
		/// Climbs from the container: a lifeline accepts, an execution specification is checked for
		/// nesting, and a mounting region passes the check to its parent unless its frame is an
		/// interaction use. Any other metaclass refuses.
		/// </summary>
		private bool canCreateInvocationInContainer(Entity invocation, Entity container)
		{
			while (true)
			{
				string containerMetaInfo = container.getUniqueName().getMetaclass();
				if ("SD20_Lifeline".Equals(containerMetaInfo))
				{
					return true;
				}
				if ("SD20_ExecutionSpecification".Equals(containerMetaInfo))
				{
					return this.canCreateInvocationInExecution(invocation, container);
				}
				if (!"SD20_Int_MountingRegion".Equals(containerMetaInfo))
				{
					return false;
				}
				Entity frame = InteractionModelHelper.GetFrameForMountingRegion(container);
				if ("SD20_InteractionUse".Equals(frame.getUniqueName().getMetaclass()))
				{
					return false;
				}
				container = container.getParent();
			}
		}
		/// <summary>
		/// Refuses a target that is the invocation's own receive execution, or the receive
		/// execution of any invocation nested under it at any depth. For example, if A's execution
		/// contains B, moving A into B's execution fails at B.
		/// </summary>
		private bool canCreateInvocationInExecution(Entity invocation, Entity execution)
		{
			Entity exec = InteractionModelHelper.GetReceiveExecution(invocation);
			bool result;
			if (exec == execution)
			{
				result = false;
			}
			else
			{
				IList children = ModelSearchHelper.FindChildEntitiesByMetaclass(exec, "SD20_Int_InvocationSpecification", true, true);
				foreach (Entity childInvocation in children)
				{
					if (!this.canCreateInvocationInExecution(childInvocation, execution))
					{
						result = false;
						return result;
					}
				}
				result = true;
			}
			return result;
		}
		protected override Element Copy(Element oldInvocationElement, Entity newInvocationParentEntity, IClipboardBuffer buffer, Entity template)
		{
			Element result;
			// Standard paste: base copy, record the original as copied, then restore its
			// messageSort through a template marked "do_not_copy_on_sort_setting", ignoring a
			// veto.
			if (InteractionModelHelper.IsStandardPaste(template))
			{
				this.standardPaste = true;
				Element el = base.Copy(oldInvocationElement, newInvocationParentEntity, buffer, template);
				InteractionModelHelper.AddToCopiedInvocationsList(ModelSearchHelper.GetEntity(oldInvocationElement), template);
				string messageSortValueOrigin = ModelSearchHelper.GetEntity(oldInvocationElement).getPropertyValue("messageSort");
				Entity template2 = el.getModel().createEntityTemplate();
				template2.setObjectPropertyValue("do_not_copy_on_sort_setting", "");
				try
				{
					ModelSearchHelper.GetEntity(el).setPropertyValue("messageSort", messageSortValueOrigin, template2);
				}
				catch (VetoException)
				{
				}
				this.standardPaste = false;
				result = el;
			}
			else
			{
				Entity interaction = ModelSearchHelper.FindParentByMetaclass(newInvocationParentEntity, "SD20_Interaction", true);
				Entity oldInvocation = ModelSearchHelper.GetEntity(oldInvocationElement);
				// A move done by copying queues the original invocation for deletion.
				bool isMove = template.getObjectPropertyValue("move_by_copy") != null;
				if (isMove)
				{
					InteractionModelHelper.AddToDeleteList(oldInvocation, template);
				}
				// A missing "paste_started" marks a top-level copy. It builds the AnchorProcessor
				// from "anchorBefore", or else from "anchorAfter", and stores it for nested
				// copies.
				bool isInternalCopy = template.getObjectPropertyValue("paste_started") != null;
				AnchorProcessor anchorProc;
				if (!isInternalCopy)
				{
					bool anchorIsBefore = true;
					Entity anchor = template.getObjectPropertyValue("anchorBefore") as Entity;
					if (anchor == null)
					{
						anchor = (template.getObjectPropertyValue("anchorAfter") as Entity);
						anchorIsBefore = false;
					}
					anchorProc = new AnchorProcessor(interaction, oldInvocation, newInvocationParentEntity, anchor, anchorIsBefore);
					template.setObjectPropertyValue("anchor_processor", anchorProc);
				}
				else
				{
					// Nested copies into anything but an interaction or operand resolve the shared
					// anchor. When no anchor results, or the receive execution is not copied and
					// the anchor includes the original, they anchor after the old invocation.
					string parentMetaclass = newInvocationParentEntity.getUniqueName().getMetaclass();
					if (!"SD20_Interaction".Equals(parentMetaclass) && !"SD20_InteractionOperand".Equals(parentMetaclass))
					{
						anchorProc = (template.getObjectPropertyValue("anchor_processor") as AnchorProcessor);
						anchorProc.resolveAnchor(newInvocationParentEntity, template, false);
						if (this.noAnchorInTemplate(template) || (template.getObjectPropertyValue("dont_copy_receive_execution") != null && anchorProc.includes(newInvocationParentEntity, oldInvocation, false)))
						{
							template.setObjectPropertyValue("anchorBefore", null);
							template.setObjectPropertyValue("anchorAfter", oldInvocation);
						}
					}
				}
				Element copiedElement = base.Copy(oldInvocationElement, newInvocationParentEntity, buffer, template);
				Entity toInvocation = ModelSearchHelper.GetEntity(copiedElement);
				Entity template3 = toInvocation.getModel().createEntityTemplate();
				template3.setObjectPropertyValue("do_not_copy_on_sort_setting", "");
				// "new_sort_value" overrides the original's messageSort for a single copy; it is
				// cleared after use so later copies fall back to their own originals.
				string newSortValue = template.getObjectPropertyValue("new_sort_value") as string;
				if (newSortValue == null)
				{
					newSortValue = oldInvocation.getPropertyValue("messageSort");
				}
				try
				{
					toInvocation.setPropertyValue("messageSort", newSortValue, template3);
				}
				catch (VetoException)
				{
				}
				((PropertyCache)toInvocation).ClearPropertyCache("messageSort", false);
				template.setObjectPropertyValue("new_sort_value", null);
				try
				{
					// The reply flag is copied directly, and a veto leaves the default in place.
					toInvocation.setPropertyValue("sd20_reply_message_exists", oldInvocation.getPropertyValue("sd20_reply_message_exists"));
				}
				catch (VetoException)
				{
				}
				// Children are pasted explicitly here, because ProcessChildrenImmediately is false
				// outside standard paste.
				base.PasteChildren(oldInvocation, toInvocation, oldInvocationElement as Reference, copiedElement as Reference, buffer, template);
				// Unless suppressed, the receive execution is copied onto its original lifeline,
				// through its reference when the collection has one. A derived template marks
				// "paste_started" and passes the new invocation as "new_send_invocation".
				if (template.getObjectPropertyValue("dont_copy_receive_execution") == null)
				{
					ReferenceCollection oldRC = (oldInvocationElement is Reference) ? (oldInvocationElement as Reference).getReferenceCollection() : null;
					Entity oldExec = InteractionModelHelper.GetReceiveExecution(oldInvocation);
					Entity oldExecLifeline = ModelSearchHelper.FindParentByMetaclass(oldExec, "SD20_Lifeline", false);
					Reference oldExecRef = (oldRC != null) ? oldRC.FindReferenceForOrigin(oldExec) : null;
					Entity execTemplate = oldInvocationElement.getModel().createEntityTemplate(template);
					execTemplate.setObjectPropertyValue("paste_started", "yes");
					execTemplate.setObjectPropertyValue("new_send_invocation", copiedElement);
					ICopyHelper ch = oldInvocationElement.getModel().getCopyHelper();
					if (oldExecRef != null)
					{
						ch.CopyTo(oldExecRef, oldExecLifeline, buffer, execTemplate);
					}
					else
					{
						ch.CopyTo(oldExec, oldExecLifeline, buffer, execTemplate);
					}
				}
				// Main properties are copied last, minus the names skipped below.
				this.CopyMainProperties(toInvocation, oldInvocation);
				result = copiedElement;
			}
			return result;
		}
		private bool noAnchorInTemplate(Entity template)
		{
			return template.getObjectPropertyValue("anchorBefore") == null && template.getObjectPropertyValue("anchorAfter") == null;
		}
		/// <summary>
		/// messageSort is set explicitly in Copy, so it is excluded here along with these other two
		/// names.
		/// </summary>
		protected override string[] MainPropertyNamesToSkip
		{
			get
			{
				return new string[]
				{
					"receiveExecutionSpecificationPuin",
					"call_cachedSequenceNumber",
					"messageSort"
				};
			}
		}
		/// <summary>
		/// Standard paste keeps the base list; anchored paste skips only "bounds".
		/// </summary>
		protected override string[] DesignPropertyNamesToSkip
		{
			get
			{
				return (this.standardPaste) ? base.DesignPropertyNamesToSkip : new string[]
				{
					"bounds"
				};
			}
		}
		/// <summary>
		/// Immediate processing of main properties and children happens only in standard paste;
		/// Copy handles the other mode itself.
		/// </summary>
		protected override bool ProcessMainPropertiesImmediately
		{
			get
			{
				return this.standardPaste && base.ProcessMainPropertiesImmediately;
			}
		}
		protected override bool ProcessChildrenImmediately
		{
			get
			{
				return this.standardPaste && base.ProcessChildrenImmediately;
			}
		}
		/// <summary>
		/// Message and return children are never pasted as child links; other children go to the
		/// base ProcessChildNodes.
		/// </summary>
		protected override bool ProcessChildLinks(Entity objParent, Entity objChild)
		{
			string childType = objChild.getUniqueName().getMetaclass();
			bool result;
			if ("SD20_Message".Equals(childType) || "SD20_return".Equals(childType))
			{
				result = false;
			}
			else
			{
				result = base.ProcessChildNodes(objParent, objChild);
			}
			return result;
		}
		/// <summary>
		/// In anchored paste, executions are skipped because Copy copies them separately. A
		/// mounting region is copied only when its frame has exactly one region, so a frame with
		/// two regions yields false.
		/// </summary>
		protected override bool ProcessChildNodes(Entity objParent, Entity objChild)
		{
			bool result;
			if (this.standardPaste)
			{
				result = base.ProcessChildNodes(objParent, objChild);
			}
			else
			{
				string childType = objChild.getUniqueName().getMetaclass();
				if ("SD20_ExecutionSpecification".Equals(childType))
				{
					result = false;
				}
				else
				{
					if ("SD20_Int_MountingRegion".Equals(childType))
					{
						Entity containingInteractionUse = InteractionModelHelper.GetFrameForMountingRegion(objChild);
						IList regions = InteractionModelHelper.GetAllMountingRegionsForFrame(containingInteractionUse);
						result = (regions.Count == 1);
					}
					else
					{
						result = base.ProcessChildNodes(objParent, objChild);
					}
				}
			}
			return result;
		}
	}
}
