/*
 * Works out sequence numbers on an interaction diagram from vertical positions, renumbers messages
 * and activations when a message is dragged, and checks and carries out rerouting of messages
 * between participants. Each numbering helper takes a y-coordinate. Every message or activation
 * whose shape starts strictly above that y adds its number, and the result is the largest such
 * number plus one. A drag goes MoveMessage → changeMessageOrder → changeMessageOrderEnt, which
 * shifts entity numbers and then activation numbers, and then to changeMessageChainRef for diagram
 * references. Property writes that raise VetoException are swallowed, so a vetoed write leaves
 * that one value unchanged and the rest continue.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramInteraction.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.DiagramInteraction.Util
{
	public class InteractionToolUtil
	{
		/// <summary>
		/// For an "Object" parent, counts chain messages of the whole interaction container and
		/// returns their highest chain number plus one. For an "Activation" or "Conditional Block",
		/// it does the same with order numbers of messages on the enclosing activation. Any other
		/// metaclass gives 1. Example: messages above sourcePointY with chain numbers 1 and 3 give
		/// 4.
		/// </summary>
		public static int defineMessageOrderEnt(Entity parent, IDiagramDrawing diagram, int sourcePointY)
		{
			int result = 1;
			string text = parent.getUniqueName().getMetaclass();
			switch (text)
			{
				case "Object":
				{
					int nextChainNumber = 1;
					IList chainMessages = InteractionModelUtil.GetChainMessages(InteractionModelUtil.GetInteractionContainer(parent));
					{
						foreach (Entity current in chainMessages)
						{
							IDiagramLink diagramLink = InteractionDiagramUtil.FindShapeForEntity(diagram, current) as IDiagramLink;
							if (diagramLink != null)
							{
								// Strictly above only: a link starting exactly at sourcePointY is
								// not counted.
								if (sourcePointY > diagramLink.LinkShape.SourcePoint.Y)
								{
									int chainNumber = InteractionModelUtil.GetChainNumber(current);
									ArrayList arrayList = InteractionModelUtil.GetBranchedMessages(current) as ArrayList;
									if (arrayList != null)
									{
										// Sorts the branched list in place. Its last element's
										// chain number then stands in for the whole branch group.
										arrayList.Sort(new ChainSorter());
										chainNumber = InteractionModelUtil.GetChainNumber(arrayList[arrayList.Count - 1] as Entity);
									}
									if (nextChainNumber <= chainNumber)
									{
										nextChainNumber = chainNumber + 1;
									}
								}
							}
						}
					}
					result = nextChainNumber;
					break;
				}
				case "Conditional Block":
				case "Activation":
					// A Conditional Block is climbed up to its enclosing Activation, since
					// messages are collected from an activation.
					while (!"Activation".Equals(parent.getUniqueName().getMetaclass()))
					{
						parent = parent.getParent();
					}
					foreach (Entity entity in InteractionModelUtil.CollectMessagesFromActivation(parent))
					{
						IDiagramLink messageLink = InteractionDiagramUtil.FindShapeForEntity(diagram, entity) as IDiagramLink;
						if (messageLink != null)
						{
							if (sourcePointY > messageLink.LinkShape.SourcePoint.Y)
							{
								int orderNumber = InteractionModelUtil.GetOrderNumber(entity);
								ArrayList branchedMessages = InteractionModelUtil.GetBranchedMessages(entity) as ArrayList;
								if (branchedMessages != null)
								{
									branchedMessages.Sort(new OrderSorter());
									orderNumber = InteractionModelUtil.GetOrderNumber(branchedMessages[branchedMessages.Count - 1] as Entity);
								}
								if (result <= orderNumber)
								{
									result = orderNumber + 1;
								}
							}
						}
					}
					break;
			}
			return result;
		}
		/// <summary>
		/// Reference-level twin of the "Object" case of defineMessageOrderEnt. It walks the
		/// diagram's "Chain_Sequence" references and reads chain numbers from the references rather
		/// than from the entities.
		/// </summary>
		public static int defineMessageChainRef(IDiagramDrawing diagram, int sourcePointY)
		{
			int result = 1;
			IList list = ((Element)diagram.DiagramReference).getObjectPropertyValue("Chain_Sequence") as IList;
			foreach (Reference reference in list)
			{
				IDiagramLink diagramLink = InteractionDiagramUtil.FindShapeForReference(diagram, reference) as IDiagramLink;
				if (diagramLink != null)
				{
					if (sourcePointY > diagramLink.LinkShape.SourcePoint.Y)
					{
						int chainNumber = InteractionModelUtil.GetChainNumber(reference);
						ArrayList arrayList = InteractionModelUtil.GetBranchedMessages(reference.getEntity()) as ArrayList;
						if (arrayList != null)
						{
							arrayList.Sort(new ChainSorter());
							// Scans the sorted branches from the end and uses the first one that
							// has a reference on this diagram. Branches not shown on the diagram
							// are skipped.
							for (int i = arrayList.Count - 1; i >= 0; i--)
							{
								Entity entity = arrayList[i] as Entity;
								Reference branchReference = diagram.DiagramReference.FindReferenceForOrigin(entity);
								if (branchReference != null)
								{
									chainNumber = InteractionModelUtil.GetChainNumber(branchReference);
									break;
								}
							}
						}
						if (result <= chainNumber)
						{
							result = chainNumber + 1;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Sets sourceOrder only when the source is an Object. Sets destinationOrder when the
		/// destination is an Object, an Activation or a Conditional Block. Otherwise the ref values
		/// keep what the caller passed in.
		/// </summary>
		public static void defineActivationsOrderEnt(ref int sourceOrder, ref int destinationOrder, Entity source, Entity destination, IDiagramDrawing diagram, int sourcePointY)
		{
			string text = source.getUniqueName().getMetaclass();
			if (text != null && text == "Object")
			{
				InteractionToolUtil.defineActivationOrderEnt(ref sourceOrder, source, sourcePointY, diagram);
			}
			text = destination.getUniqueName().getMetaclass();
			if (text != null)
			{
				if (!(text == "Object"))
				{
					if (!(text == "Activation") && !(text == "Conditional Block"))
					{
						return;
					}
				}
				else
				{
					// A message from an object to itself gets destination order 1 without
					// scanning.
					if (source == destination)
					{
						destinationOrder = 1;
						return;
					}
					InteractionToolUtil.defineActivationOrderEnt(ref destinationOrder, destination, sourcePointY, diagram);
					return;
				}
				InteractionToolUtil.defineActivationOrderEnt(ref destinationOrder, destination, sourcePointY, diagram);
			}
		}
		/// <summary>
		/// Resets to 1, then looks only at direct child activations of subject whose shape top lies
		/// above sourcePointY. Example: children with orders 1 and 2 above the point give 3.
		/// Children without a shape are ignored.
		/// </summary>
		public static void defineActivationOrderEnt(ref int orderNumber, Entity subject, int sourcePointY, IDiagramDrawing diagram)
		{
			orderNumber = 1;
			EntityEnumeration entityEnumeration = subject.childEntities();
			while (entityEnumeration.hasMoreElements())
			{
				Entity entity = entityEnumeration.next();
				if ("Activation".Equals(entity.getUniqueName().getMetaclass()))
				{
					IDiagramElement diagramElement = InteractionDiagramUtil.FindShapeForEntity(diagram, entity);
					if (diagramElement != null)
					{
						if (sourcePointY > diagramElement.Y)
						{
							int activationOrder = Convert.ToInt32(entity.getPropertyValue("@OrderNumber"));
							if (activationOrder >= orderNumber)
							{
								orderNumber = activationOrder + 1;
							}
						}
					}
				}
			}
		}
		public static int defineStatementOrderEnt(Entity parent, int topPosition, int msgOrderNum, IDiagramDrawing diagram)
		{
			IList activationStatementBlocks = InteractionModelUtil.GetActivationStatementBlocks(parent, false);
			int nearestDistance = int.MaxValue;
			int result = 1;
			foreach (Entity entity in activationStatementBlocks)
			{
				string propertyValue = entity.getPropertyValue("@OrderNumber");
				string stmtOrderValue = entity.getPropertyValue("@StmtOrderNumber");
				int orderNumber = Convert.ToInt32(propertyValue);
				int stmtOrderNumber = Convert.ToInt32(stmtOrderValue);
				if (orderNumber == msgOrderNum)
				{
					IDiagramElement diagramElement = InteractionDiagramUtil.FindShapeForEntity(diagram, entity);
					// Distance 0 drops both blocks without a shape and blocks whose top is exactly
					// at topPosition.
					int distance = diagramElement == null ? 0 : topPosition - diagramElement.Y;
					if (distance > 0 && distance < nearestDistance)
					{
						result = stmtOrderNumber + 1;
						nearestDistance = distance;
					}
				}
			}
			return result;
		}
		public static void changeMessageOrder(IDiagramDrawing diagram, Reference myMessage, int oldY, int newY)
		{
			// Chain numbers on references are updated only when the entity pass shifted at least
			// one other message and the message is a chain message.
			if (InteractionToolUtil.changeMessageOrderEnt(diagram, myMessage.getEntity(), oldY, newY) && InteractionModelUtil.IsChainMessage(myMessage))
			{
				InteractionToolUtil.changeMessageChainRef(diagram, myMessage, oldY, newY);
			}
		}
		/// <summary>
		/// Moves myMessage's number to the slot for newY and shifts every other message between the
		/// old and new numbers by one the opposite way. Returns whether any other message was
		/// shifted. Example with 1..4 and message 2 dragged below 4: defineMessageOrderEnt gives 5,
		/// minus 1 is 4, others 3→2 and 4→3, and the moved message gets 4. Dragged up from 4 to
		/// just below 1: the new number is 2, and others 2→3 and 3→4.
		/// </summary>
		private static bool changeMessageOrderEnt(IDiagramDrawing diagram, Entity myMessage, int oldY, int newY)
		{
			bool result = false;
			bool downward = newY > oldY;
			Entity entity = myMessage.Source as Entity;
			bool isChain = InteractionModelUtil.IsChainMessage(myMessage);
			int oldNumber = 0;
			if (isChain)
			{
				// For chain messages the number is looked up from the source's parent, and the
				// chain list comes from that parent's interaction container.
				entity = entity.getParent();
				oldNumber = InteractionModelUtil.GetChainNumber(myMessage);
			}
			else
			{
				oldNumber = InteractionModelUtil.GetOrderNumber(myMessage);
			}
			int newNumber = InteractionToolUtil.defineMessageOrderEnt(entity, diagram, newY);
			if (downward)
			{
				// Dragging down counts the moved message's own old position among those above
				// newY, so one is taken off.
				newNumber--;
			}
			IList list;
			if (isChain)
			{
				Entity interactionContainer = InteractionModelUtil.GetInteractionContainer(entity);
				list = InteractionModelUtil.GetChainMessages(interactionContainer);
			}
			else
			{
				list = InteractionModelUtil.CollectMessagesFromActivation(entity);
			}
			// With at most one message there is nothing to shift. It returns false and the moved
			// message's number is not rewritten.
			if (list.Count <= 1)
			{
				return result;
			}
			foreach (Entity otherMessage in list)
			{
				if (myMessage != otherMessage)
				{
					// Only messages that have a reference on this diagram are shifted.
					Reference link = diagram.DiagramReference.FindReferenceForOrigin(otherMessage);
					if (link != null)
					{
						if (isChain)
						{
							int chainNumber = InteractionModelUtil.GetChainNumber(otherMessage);
							// The range is inclusive at both ends and runs between the old and the
							// new number in either direction. The moved message is left out of
							// this loop and is assigned newNumber only after it.
							if (InteractionToolUtil.isNumberBetweenTwoOtherNumbers(chainNumber, oldNumber, newNumber, true, true))
							{
								chainNumber = (downward ? (chainNumber - 1) : (chainNumber + 1));
								try
								{
									otherMessage.setPropertyValue("@ChainNumber", chainNumber.ToString());
								}
								catch (VetoException)
								{
								}
								// After a chain number changes, the order numbers at that
								// message's destination are recomputed.
								InteractionModelUtil.UpdateMessageOrderNumbers(otherMessage.Destination as Entity);
								try
								{
									// Creation and Destruction flags are cleared on every shifted
									// message, and likewise on the moved one below.
									otherMessage.setPropertyValue("@Creation", bool.FalseString);
								}
								catch (VetoException)
								{
								}
								try
								{
									otherMessage.setPropertyValue("@Destruction", bool.FalseString);
								}
								catch (VetoException)
								{
								}
								result = true;
							}
						}
						else
						{
							int orderNumber = InteractionModelUtil.GetOrderNumber(otherMessage);
							if (InteractionToolUtil.isNumberBetweenTwoOtherNumbers(orderNumber, oldNumber, newNumber, true, true))
							{
								orderNumber = (downward ? (orderNumber - 1) : (orderNumber + 1));
								try
								{
									otherMessage.setPropertyValue("@OrderNumber", orderNumber.ToString());
								}
								catch (VetoException)
								{
								}
								try
								{
									otherMessage.setPropertyValue("@Creation", bool.FalseString);
								}
								catch (VetoException)
								{
								}
								try
								{
									otherMessage.setPropertyValue("@Destruction", bool.FalseString);
								}
								catch (VetoException)
								{
								}
								result = true;
							}
						}
					}
				}
			}
			// The moved message gets its new number only if some other message was shifted.
			// Otherwise nothing on it is written.
			if (result)
			{
				if (isChain)
				{
					try
					{
						myMessage.setPropertyValue("@ChainNumber", newNumber.ToString());
					}
					catch (VetoException)
					{
					}
					InteractionModelUtil.UpdateMessageOrderNumbers(myMessage.Destination as Entity);
				}
				else
				{
					try
					{
						myMessage.setPropertyValue("@OrderNumber", newNumber.ToString());
					}
					catch (VetoException)
					{
					}
				}
				try
				{
					myMessage.setPropertyValue("@Creation", bool.FalseString);
				}
				catch (VetoException)
				{
				}
				try
				{
					myMessage.setPropertyValue("@Destruction", bool.FalseString);
				}
				catch (VetoException)
				{
				}
				if (isChain)
				{
					// Source-side activations are renumbered only for chain messages. The
					// destination side is renumbered for every message that reaches this point.
					InteractionToolUtil.changeActivationsOrder(myMessage.Source as Entity, oldY, newY, downward, diagram);
				}
				InteractionToolUtil.changeActivationsOrder(myMessage.Destination as Entity, oldY, newY, downward, diagram);
			}
			return result;
		}
		/// <summary>
		/// Reference-level mirror of changeMessageOrderEnt on the "Chain_Sequence" of the
		/// reference's parent diagram. Unlike the entity pass, it does not check for a link, and it
		/// always writes the moved reference's new number.
		/// </summary>
		private static void changeMessageChainRef(IDiagramDrawing diagram, Reference myMessage, int oldY, int newY)
		{
			bool downward = newY > oldY;
			int oldNumber = InteractionModelUtil.GetChainNumber(myMessage);
			int newNumber = InteractionToolUtil.defineMessageChainRef(diagram, newY);
			if (downward)
			{
				newNumber--;
			}
			ReferenceCollection referenceCollection = ModelSearchHelper.FindParentDiagram(myMessage);
			IList list = referenceCollection.getObjectPropertyValue("Chain_Sequence") as IList;
			foreach (Reference reference in list)
			{
				if (myMessage != reference)
				{
					int chainNumber = InteractionModelUtil.GetChainNumber(reference);
					if (InteractionToolUtil.isNumberBetweenTwoOtherNumbers(chainNumber, oldNumber, newNumber, true, true))
					{
						chainNumber = (downward ? (chainNumber - 1) : (chainNumber + 1));
						try
						{
							reference.setPropertyValue("@ChainNumber", chainNumber.ToString());
						}
						catch (VetoException)
						{
						}
					}
				}
			}
			try
			{
				myMessage.setPropertyValue("@ChainNumber", newNumber.ToString());
			}
			catch (VetoException)
			{
			}
		}
		/// <summary>
		/// Each sibling activation whose shape top lies strictly between oldY and newY moves one
		/// step against the drag, and the dragged activation moves one step with it. Its number
		/// therefore changes by the count of siblings crossed. Example: activation 1 dragged down
		/// past siblings 2 and 3 turns them into 1 and 2 and becomes 3 itself. Its own number is
		/// written even when nothing was crossed.
		/// </summary>
		private static void changeActivationsOrder(Entity activation, int oldY, int newY, bool downward, IDiagramDrawing diagram)
		{
			int orderNumber = Convert.ToInt32(activation.getPropertyValue("@OrderNumber"));
			Entity parent = activation.getParent();
			EntityEnumeration entityEnumeration = parent.childEntities();
			while (entityEnumeration.hasMoreElements())
			{
				Entity entity = entityEnumeration.next();
				if ("Activation".Equals(entity.getUniqueName().getMetaclass()))
				{
					IDiagramElement diagramElement = InteractionDiagramUtil.FindShapeForEntity(diagram, entity);
					if (activation != entity)
					{
						if (diagramElement != null && InteractionToolUtil.isNumberBetweenTwoOtherNumbers(diagramElement.Y, oldY, newY, false, false))
						{
							int otherOrderNumber = Convert.ToInt32(entity.getPropertyValue("@OrderNumber"));
							if (downward)
							{
								orderNumber++;
								otherOrderNumber--;
							}
							else
							{
								orderNumber--;
								otherOrderNumber++;
							}
							try
							{
								entity.setPropertyValue("@OrderNumber", otherOrderNumber.ToString());
							}
							catch (VetoException)
							{
							}
						}
					}
				}
			}
			try
			{
				activation.setPropertyValue("@OrderNumber", orderNumber.ToString());
			}
			catch (VetoException)
			{
			}
		}
		/// <summary>
		/// The bounds may be given in either order. ge makes the lower bound inclusive and le the
		/// upper one. Example: (3, 5, 2, true, false) tests 3 &gt;= 2 &amp;&amp; 3 &lt; 5, which is
		/// true.
		/// </summary>
		private static bool isNumberBetweenTwoOtherNumbers(int myPoint, int otherPoint1, int otherPoint2, bool ge, bool le)
		{
			if (ge && !le)
			{
				return myPoint >= System.Math.Min(otherPoint1, otherPoint2) && myPoint < System.Math.Max(otherPoint1, otherPoint2);
			}
			if (!ge && le)
			{
				return myPoint > System.Math.Min(otherPoint1, otherPoint2) && myPoint <= System.Math.Max(otherPoint1, otherPoint2);
			}
			if (ge && le)
			{
				return myPoint >= System.Math.Min(otherPoint1, otherPoint2) && myPoint <= System.Math.Max(otherPoint1, otherPoint2);
			}
			return myPoint > System.Math.Min(otherPoint1, otherPoint2) && myPoint < System.Math.Max(otherPoint1, otherPoint2);
		}
		/// <summary>
		/// When changeDest is false, the message's source end is being moved to newParticipant.
		/// When it is true, the destination end is. Targets whose metaclass is not Object,
		/// Activation or Conditional Block are refused.
		/// </summary>
		public static bool CanRouteMessage(Entity link, Entity newParticipant, bool changeDest)
		{
			Entity source = link.Source as Entity;
			Entity destination = link.Destination as Entity;
			bool sourceHasNoPredecessor = !InteractionModelUtil.HasPredecessor(source);
			if (!changeDest)
			{
				if (newParticipant == source)
				{
					return false;
				}
				string text = newParticipant.getUniqueName().getMetaclass();
				if ("Object".Equals(text))
				{
					Entity sourceObject = InteractionModelUtil.FindParentByMetaclass(source, "Object", true);
					// A source activation with no predecessor may not be moved onto its own owning
					// object.
					if (sourceHasNoPredecessor && newParticipant == sourceObject)
					{
						return false;
					}
				}
				else if ("Activation".Equals(text))
				{
					// A new source activation must itself have a predecessor and must pass
					// IsNewMessageClientValid.
					if (!InteractionModelUtil.HasPredecessor(newParticipant) || !InteractionToolUtil.IsNewMessageClientValid(link, newParticipant))
					{
						return false;
					}
				}
				else
				{
					if (!"Conditional Block".Equals(text))
					{
						return false;
					}
					if (!InteractionToolUtil.IsNewMessageClientValid(link, newParticipant))
					{
						return false;
					}
				}
				return true;
			}
			// A destination may only be moved within the same interaction container as the source.
			Entity interactionContainer = InteractionModelUtil.GetInteractionContainer(InteractionModelUtil.GetEntity(source));
			Entity newParticipantContainer = InteractionModelUtil.GetInteractionContainer(InteractionModelUtil.GetEntity(newParticipant));
			if (interactionContainer != newParticipantContainer)
			{
				return false;
			}
			string metaclass = newParticipant.getUniqueName().getMetaclass();
			if ("Object".Equals(metaclass))
			{
				if (!InteractionToolUtil.IsNewMessageSupplierObjectValid(source, newParticipant))
				{
					return false;
				}
			}
			else if ("Activation".Equals(metaclass))
			{
				// An activation target is refused if it is the current destination or that
				// destination's parent.
				if (newParticipant == destination || newParticipant == destination.getParent() || !InteractionToolUtil.IsNewMessageSupplierActivationValid(source, newParticipant))
				{
					return false;
				}
			}
			else
			{
				if (!"Conditional Block".Equals(metaclass))
				{
					return false;
				}
				if (!InteractionToolUtil.IsNewMessageSupplierActivationValid(source, newParticipant))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Recursive check. The new client may not be the message's destination, nor a destination
		/// reached through the messages sent from it, nor one of the statements found on that
		/// destination.
		/// </summary>
		public static bool IsNewMessageClientValid(Entity message, Entity newClient)
		{
			Entity destination = message.Destination as Entity;
			if (newClient == destination)
			{
				return false;
			}
			IList messages = InteractionModelUtil.CollectMessagesFromActivation(destination);
			foreach (Entity message2 in messages)
			{
				if (!InteractionToolUtil.IsNewMessageClientValid(message2, newClient))
				{
					return false;
				}
			}
			IList statements = InteractionModelUtil.CollectStatementsOnParent(destination, true);
			foreach (Entity statement in statements)
			{
				if (statement == newClient)
				{
					return false;
				}
			}
			return true;
		}
		public static bool IsNewMessageSupplierActivationValid(Entity client, Entity newSupplier)
		{
			// Fast accept: an activation with no predecessor and no outgoing chain messages can
			// always be the new supplier.
			if ("Activation".Equals(newSupplier.getUniqueName().getMetaclass()) && InteractionModelUtil.GetPredecessor(newSupplier) == null && !InteractionModelUtil.HasOutgoingChainMessages(newSupplier))
			{
				return true;
			}
			Entity predecessorMessage = null;
			ArrayList seenObjects = new ArrayList();
			// Walks back from client through predecessor messages' sources. It accepts on reaching
			// newSupplier if its owning object was not met earlier in the walk, or on reaching an
			// activation with no predecessor and no outgoing chain messages. It refuses once the
			// chain ends.
			while (true)
			{
				Entity activation = (predecessorMessage != null) ? (predecessorMessage.Source as Entity) : client;
				Entity owningObject = ModelSearchHelper.FindParentByMetaclass(activation, new string[]
				{
					"Object"
				});
				if (activation == newSupplier)
				{
					if (!seenObjects.Contains(owningObject))
					{
						return true;
					}
				}
				else if (InteractionModelUtil.GetPredecessor(activation) == null && !InteractionModelUtil.HasOutgoingChainMessages(activation))
				{
					return true;
				}
				// Added after the check, so newSupplier's object is compared only against objects
				// of activations closer to the client.
				seenObjects.Add(owningObject);
				if (InteractionModelUtil.GetPredecessor(activation) == null)
				{
					break;
				}
				predecessorMessage = InteractionModelUtil.GetPredecessorMessage(activation);
			}
			return false;
		}
		/// <summary>
		/// Accepts a client with no predecessor and no outgoing messages, or the client's own
		/// object. Otherwise it refuses any object that owns the client or a source along its
		/// predecessor chain.
		/// </summary>
		public static bool IsNewMessageSupplierObjectValid(Entity client, Entity newSupplier)
		{
			if (InteractionModelUtil.GetPredecessor(client) == null && !InteractionModelUtil.HasOutgoingMessages(client))
			{
				return true;
			}
			if (newSupplier == ModelSearchHelper.FindParentByMetaclass(client, new string[]
			{
				"Object"
			}))
			{
				return true;
			}
			Entity predecessorMessage = null;
			ArrayList seenObjects = new ArrayList();
			while (true)
			{
				Entity activation = (predecessorMessage != null) ? (predecessorMessage.Source as Entity) : client;
				Entity owningObject = ModelSearchHelper.FindParentByMetaclass(activation, new string[]
				{
					"Object"
				});
				if (!seenObjects.Contains(owningObject))
				{
					seenObjects.Add(owningObject);
				}
				if (InteractionModelUtil.GetPredecessor(activation) == null)
				{
					break;
				}
				predecessorMessage = InteractionModelUtil.GetPredecessorMessage(activation);
			}
			return !seenObjects.Contains(newSupplier);
		}
		public static void MoveMessage(IDiagramDrawing diagram, Reference message, SMessageLinkShape shape, Point sourcePoint, Point destPoint)
		{
			// Branched messages, and messages that have branches, are moved without renumbering.
			if (!InteractionModelUtil.IsBranchedMessage(message) && !InteractionModelUtil.HasBranchedMessages(message))
			{
				// Must come before setPoints, since shape.SourcePoint.Y still holds the old
				// position here.
				InteractionToolUtil.changeMessageOrder(diagram, message, shape.SourcePoint.Y, sourcePoint.Y);
			}
			shape.willChange();
			// Events are locked while the points are replaced, so the willChange/changed pair
			// brackets the whole update.
			shape.EventsLocked = true;
			shape.setPoints(new Point[]
			{
				sourcePoint,
				destPoint
			});
			shape.EventsLocked = false;
			shape.changed();
		}
		/// <summary>
		/// Moves each message between the two ends of the collaboration over to newObj, replacing
		/// the end chosen by chDest. The collaboration is deleted only when every message was
		/// moved, with "DeleteCategory" set to NO_MESSAGES first.
		/// </summary>
		public static void RerouteCollaboration(Entity collab, Entity newObj, bool chDest)
		{
			Entity source = collab.Source as Entity;
			Entity destination = collab.Destination as Entity;
			Entity oldObj = chDest ? destination : source;
			bool allMoved = InteractionToolUtil.RerouteMessageByMessage(source, destination, oldObj, newObj, collab);
			if (allMoved)
			{
				collab.setObjectPropertyValue("DeleteCategory", InteractionDeleteCategory.NO_MESSAGES);
				try
				{
					collab.delete();
				}
				catch (VetoException)
				{
				}
			}
		}
		/// <summary>
		/// Repeatedly takes the topmost remaining message. It is copied to newObj, through
		/// CopyMessageWithNewSupplier when its destination lies under oldObj and through
		/// CopyMessage otherwise, and then deleted so the next pass finds the next one. A failed
		/// copy or a vetoed delete stops the loop and returns false.
		/// </summary>
		private static bool RerouteMessageByMessage(Entity obj1, Entity obj2, Entity oldObj, Entity newObj, Entity collab)
		{
			bool allMoved = true;
			while (allMoved)
			{
				Entity topMessageBetweenObjects = InteractionToolUtil.GetTopMessageBetweenObjects(obj1, obj2, collab);
				if (topMessageBetweenObjects == null)
				{
					break;
				}
				if (oldObj.Equals(InteractionModelUtil.FindParentByMetaclass(topMessageBetweenObjects.Destination as Entity, "Object", true)))
				{
					allMoved = (null != InteractionModelUtil.CopyMessageWithNewSupplier(topMessageBetweenObjects, newObj, true));
				}
				else
				{
					allMoved = (null != InteractionModelUtil.CopyMessage(topMessageBetweenObjects, newObj, false, true, true));
				}
				try
				{
					if (allMoved)
					{
						topMessageBetweenObjects.delete();
					}
				}
				catch (VetoException)
				{
					allMoved = false;
				}
			}
			return allMoved;
		}
		/// <summary>
		/// First message after SequenceSorter ordering, or null when none remain.
		/// </summary>
		private static Entity GetTopMessageBetweenObjects(Entity obj1, Entity obj2, Entity collab)
		{
			IList list = InteractionToolUtil.CollectSortedMessagesBetweenObjects(obj1, obj2, collab);
			if (list.Count <= 0)
			{
				return null;
			}
			return list[0] as Entity;
		}
		private static IList CollectSortedMessagesBetweenObjects(Entity obj1, Entity obj2, Entity collabLink)
		{
			ArrayList arrayList = InteractionModelUtil.CollectMessagesBetweenObjects(obj1, obj2, ref collabLink) as ArrayList;
			// Lists of zero or one are returned unsorted.
			if (arrayList.Count > 1)
			{
				arrayList.Sort(new SequenceSorter());
			}
			return arrayList;
		}
	}
}
