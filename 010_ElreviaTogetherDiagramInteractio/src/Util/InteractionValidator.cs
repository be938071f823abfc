/*
 * Repairs and renumbers interaction diagram data in two separate passes. validateEntities works on
 * model entities: it prunes deleted branched activations, clears stale anchor links and rebuilds
 * branch links for messages whose anchor is missing, matching moved anchors through their @oldUIN
 * value. validateReferences works on a diagram's references: it walks each Object's activations,
 * collects the messages that start chains, sorts and numbers them, and writes @OrderNumber,
 * @StmtOrderNumber and Predecessor_Id to messages and conditional blocks inside activations that
 * have an incoming predecessor. The two passes share no state, and each builds its own working
 * lists per call.
 */
namespace Elrevia.Together.DiagramInteraction.Util;

/// <summary>
/// All members are static and the class keeps no fields, so each public entry point can be called
/// on its own.
/// </summary>
public class InteractionValidator
{
	public static void validateEntities(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		// Messages that carry an anchor uid while their activation has no Anchor_Activation;
		// filled by the two-argument validateActivation.
		global::System.Collections.IList branchedMessages = new global::System.Collections.ArrayList();
		// Messages found through @oldUIN as replacement anchors; each is added once and has its
		// @oldUIN cleared at the end.
		global::System.Collections.IList oldUinMessages = new global::System.Collections.ArrayList();
		Elrevia.Together.OpenAPI3.Model.Elements.Entity interactionContainer = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetInteractionContainer(refColl);
		if (interactionContainer == null)
		{
			return;
		}
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration objects = interactionContainer.childEntities(); objects.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity obj = objects.next();
			// Only Object children are scanned, and only their direct Activation children start
			// the recursion; deeper activations are reached inside validateActivation.
			if ("Object".Equals(obj.getUniqueName().getMetaclass()))
			{
				for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = obj.childEntities(); children.hasMoreElements(); )
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
					if ("Activation".Equals(child.getUniqueName().getMetaclass()))
					{
						Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateActivation(child, branchedMessages);
					}
				}
			}
		}
		global::System.Collections.IEnumerator enumerator = branchedMessages.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity message = (Elrevia.Together.OpenAPI3.Model.Elements.Entity)enumerator.Current;
			try
			{
				// Any exception for one message is swallowed, so the remaining messages still get
				// their links.
				Elrevia.Together.DiagramInteraction.Util.InteractionValidator.CreateBranchLinks(message, interactionContainer, oldUinMessages);
			}
			catch (global::System.Exception)
			{
			}
		}
		global::System.Collections.IEnumerator enumerator2 = oldUinMessages.GetEnumerator();
		while (enumerator2.MoveNext())
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity oldUinMessage = (Elrevia.Together.OpenAPI3.Model.Elements.Entity)enumerator2.Current;
			try
			{
				// A veto leaves the old value in place and the loop moves on to the next message.
				oldUinMessage.setPropertyValue("@oldUIN", (string)null);
			}
			catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
			{
			}
		}
		branchedMessages.Clear();
		branchedMessages = null;
		oldUinMessages.Clear();
		oldUinMessages = null;
	}

	/// <summary>
	/// Recursive overload used only by validateEntities: it tidies this activation's
	/// Branched_Activations list and Anchor_Activation, queues messages whose branch link must be
	/// rebuilt, then descends into nested activations and conditional blocks.
	/// </summary>
	private static void validateActivation(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, global::System.Collections.IList branchedMessages)
	{
		global::System.Collections.IList branchedActivations = activation.getObjectPropertyValue("Branched_Activations") as global::System.Collections.IList;
		if (branchedActivations != null)
		{
			// Walks backwards so RemoveAt does not shift entries still to be checked; removing
			// index 2 of 4 leaves indices 0 and 1 where they were.
			for (int index = branchedActivations.Count - 1; index >= 0; index--)
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity branchedActivation = branchedActivations[index] as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
				if (branchedActivation.isDeleted())
				{
					branchedActivations.RemoveAt(index);
				}
			}
			// An emptied list is replaced by null rather than kept as an empty list.
			if (branchedActivations.Count == 0)
			{
				activation.setObjectPropertyValue("Branched_Activations", null);
			}
		}
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = activation.childEntities(); children.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
			if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
			{
				string anchorUid = child.getPropertyValue("@branchingAnchorUid");
				object anchorActivation = activation.getObjectPropertyValue("Anchor_Activation");
				// Two repairs: a message with an anchor uid under an activation lacking
				// Anchor_Activation is queued for a rebuilt link, and an activation that has
				// Anchor_Activation while its message has no anchor uid loses that property. A
				// message with both, or with neither, is left alone.
				if (anchorUid != null)
				{
					if (anchorActivation == null)
					{
						branchedMessages.Add(child);
					}
				}
				else if (anchorActivation != null)
				{
					activation.setObjectPropertyValue("Anchor_Activation", null);
				}
				// Message links are leaves here; only activations and conditional blocks are
				// recursed into.
				continue;
			}
			if ("Activation".Equals(child.getUniqueName().getMetaclass()) || "Conditional Block".Equals(child.getUniqueName().getMetaclass()))
			{
				Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateActivation(child, branchedMessages);
			}
		}
	}

	private static Elrevia.Together.OpenAPI3.Model.Elements.Entity FindRealAnchorAndCorrectProperties(Elrevia.Together.OpenAPI3.Model.Elements.Entity branchedMessage, Elrevia.Together.OpenAPI3.Model.Elements.Entity interactionContainer, global::System.Collections.IList oldUinMessages)
	{
		Elrevia.Together.OpenAPI3.Model.Elements.Entity anchor = branchedMessage.getModel().findElement(branchedMessage.getPropertyValue("@branchingAnchorUid")) as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
		if (anchor == null || !((object)interactionContainer).Equals(Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetInteractionContainer(anchor)))
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity sourceObject = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.FindParentByMetaclass((branchedMessage.Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity)!, "Object", false);
			global::System.Collections.IList messages = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.CollectMessagesFromParent(sourceObject);
			foreach (Elrevia.Together.OpenAPI3.Model.Elements.Entity message in messages)
			{
				string oldUin = message.getPropertyValue("@oldUIN");
				if (oldUin == null || !oldUin.Equals(branchedMessage.getPropertyValue("@branchingAnchorUid")))
				{
					continue;
				}
				try
				{
					// A vetoed write is ignored; the matched message is still used as the anchor.
					branchedMessage.setPropertyValue("@branchingAnchorUid", message.getUniqueName().getUin());
				}
				catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
				{
				}
				// Several branched messages can map to the same old anchor, so a message is
				// recorded only once.
				if (!oldUinMessages.Contains(message))
				{
					oldUinMessages.Add(message);
				}
				anchor = message;
				break;
			}
		}
		return anchor;
	}

	/// <summary>
	/// Branches the anchor message's source activation to this message's source activation through
	/// InteractionModelUtil.BranchActivation; any exception propagates to validateEntities, which
	/// ignores it.
	/// </summary>
	private static void CreateBranchLinks(Elrevia.Together.OpenAPI3.Model.Elements.Entity branchedMessage, Elrevia.Together.OpenAPI3.Model.Elements.Entity interactionContainer, global::System.Collections.IList oldUinMessages)
	{
		Elrevia.Together.OpenAPI3.Model.Elements.Entity source = branchedMessage.Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
		Elrevia.Together.OpenAPI3.Model.Elements.Entity anchor = Elrevia.Together.DiagramInteraction.Util.InteractionValidator.FindRealAnchorAndCorrectProperties(branchedMessage, interactionContainer, oldUinMessages);
		Elrevia.Together.OpenAPI3.Model.Elements.Entity anchorSource = anchor.Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
		Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.BranchActivation(anchorSource, source, false);
	}

	public static void validateReferences(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		global::System.Collections.ArrayList chainList = new global::System.Collections.ArrayList();
		for (Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration references = refColl.references(); references.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = references.next();
			// Deleted references are skipped before their metaclass is read.
			if (reference.isDeleted())
			{
				continue;
			}
			string metaclass = reference.getUniqueName().getMetaclass();
			if ("Object".Equals(metaclass))
			{
				Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateObject(reference, refColl, chainList);
			}
		}
		if (chainList.Count > 0)
		{
			chainList.Sort(new ChainSorter());
			int chainNumber = 1;
			global::System.Collections.IEnumerator enumerator = chainList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Reference chainReference = (Elrevia.Together.OpenAPI3.Model.Elements.Reference)enumerator.Current;
				try
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Reference target = chainReference;
					string name = "@ChainNumber";
					// The counter advances before the write, so a vetoed reference still uses up
					// its number; with three references and a veto on the second, the others get 1
					// and 3.
					int number = chainNumber++;
					target.setPropertyValue(name, number.ToString());
				}
				catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
				{
				}
			}
		}
		refColl.setObjectPropertyValue("Chain_Sequence", chainList);
	}

	private static bool isSequenceDiagram(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		string viewType = refColl.getPropertyValue("@ViewType");
		if (viewType != null)
		{
			return "Sequence".Equals(viewType);
		}
		return false;
	}

	/// <summary>
	/// Classifies each direct Activation child of the object: one with outgoing messages but no
	/// incoming predecessor starts a chain and goes to validateChainActivation, one with an
	/// incoming predecessor is numbered by validateActivation, and one with neither is skipped.
	/// Both helpers are called with deep set, so nested activations are covered too.
	/// </summary>
	private static void validateObject(Elrevia.Together.OpenAPI3.Model.Elements.Reference obj, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, global::System.Collections.ArrayList chainList)
	{
		Elrevia.Together.OpenAPI3.Model.Elements.Entity objectEntity = obj.getEntity();
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = objectEntity.childEntities(); children.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
			string metaclass = child.getUniqueName().getMetaclass();
			if ("Activation".Equals(metaclass))
			{
				bool hasIncoming = Elrevia.Together.DiagramInteraction.Util.InteractionValidator.hasIncoming(child, refColl);
				bool hasOutgoing = Elrevia.Together.DiagramInteraction.Util.InteractionValidator.hasOutgoing(child, refColl);
				if (!hasIncoming && hasOutgoing)
				{
					Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateChainActivation(child, deep: true, refColl, chainList);
				}
				else if (hasIncoming)
				{
					Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateActivation(child, deep: true, refColl);
				}
			}
		}
	}

	private static void validateChainActivation(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, bool deep, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, global::System.Collections.ArrayList chainList)
	{
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = activation.childEntities(); children.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
			string metaclass = child.getUniqueName().getMetaclass();
			if ("Message Link".Equals(metaclass))
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = refColl.FindReferenceForOrigin(child);
				if (reference != null)
				{
					chainList.Add(reference);
				}
			}
		}
		if (deep)
		{
			Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateEntireActivation(activation, refColl);
		}
	}

	private static void validateActivation(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, bool deep, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		bool isConditional = "Conditional Block".Equals(activation.getUniqueName().getMetaclass());
		string predecessorUin = null;
		if (isConditional)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity parent = activation.getParent();
			// Relies on every conditional block having an Activation ancestor; the loop stops at
			// the first one it meets.
			while (!"Activation".Equals(parent.getUniqueName().getMetaclass()))
			{
				parent = parent.getParent();
			}
			predecessorUin = parent.getPropertyValue("@PredecessorUin");
		}
		else
		{
			predecessorUin = activation.getPropertyValue("@PredecessorUin");
		}
		Elrevia.Together.OpenAPI3.Model.Elements.Reference predecessorReference = null;
		Elrevia.Together.OpenAPI3.Model.Elements.Reference activationReference = null;
		if (predecessorUin != null)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity predecessor = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(predecessorUin) as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
			predecessorReference = refColl.FindReferenceForOrigin(predecessor);
			activationReference = refColl.FindReferenceForOrigin(activation);
			// Conditional blocks get no Predecessor_Id here; a plain activation gets it only when
			// both it and its predecessor have references in refColl.
			if (!isConditional && activationReference != null && predecessorReference != null)
			{
				activationReference.setObjectPropertyValue("Predecessor_Id", predecessorReference.getUniqueName().getID());
			}
		}
		object anchorActivation = activation.getObjectPropertyValue("Anchor_Activation");
		// Activations that have an anchor activation keep their current numbering.
		if (anchorActivation == null)
		{
			int orderNumber = 0;
			int statementOrderNumber = 0;
			global::System.Collections.ArrayList ordered = new global::System.Collections.ArrayList();
			global::System.Collections.Hashtable references = new global::System.Collections.Hashtable();
			global::System.Collections.ArrayList children = new global::System.Collections.ArrayList();
			children.AddRange(Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.CollectMessagesFromActivation(activation));
			children.AddRange(Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.CollectStatementsOnParent(activation));
			foreach (Elrevia.Together.OpenAPI3.Model.Elements.Entity element in children)
			{
				string metaclass = element.getUniqueName().getMetaclass();
				// Only messages and conditional blocks with a reference in this collection take
				// part; the table maps each element to that reference for the numbering loop.
				if ("Message Link".Equals(metaclass) || "Conditional Block".Equals(metaclass))
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Reference elementReference = refColl.FindReferenceForOrigin(element);
					if (elementReference != null)
					{
						references[element] = elementReference;
						ordered.Add(element);
					}
				}
			}
			children.Clear();
			children = null;
			if (ordered.Count > 0)
			{
				ordered.Sort(new OrderSorter());
				foreach (Elrevia.Together.OpenAPI3.Model.Elements.Entity element in ordered)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Reference elementReference = references[element] as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
					string metaclass = elementReference.getUniqueName().getMetaclass();
					// Example for a plain activation sorted as M1, C1, C2, M2, C3: M1 gets order
					// 1; C1 and C2 get order 1 with statement numbers 1 and 2; M2 gets order 2; C3
					// gets order 2 with statement number 1. A conditional block before any message
					// gets order 0.
					if ("Message Link".Equals(metaclass))
					{
						if (!isConditional)
						{
							elementReference.setObjectPropertyValue("@OrderNumber", (object)(orderNumber = orderNumber + 1));
						}
						else
						{
							// Inside a conditional block, messages keep their stored order and
							// only pass it on to the statements after them; a message without one
							// leaves the previous value in effect.
							object storedOrder = elementReference.getObjectPropertyValue("@OrderNumber");
							if (storedOrder != null)
							{
								orderNumber = (int)storedOrder;
							}
						}
						// Each message restarts statement numbering for the blocks that follow it.
						statementOrderNumber = 0;
						// Outside sequence diagrams, each message also records the activation's
						// predecessor when one was resolved.
						if (!Elrevia.Together.DiagramInteraction.Util.InteractionValidator.isSequenceDiagram(refColl) && predecessorReference != null)
						{
							elementReference.setObjectPropertyValue("Predecessor_Id", predecessorReference.getUniqueName().getID());
						}
					}
					else if ("Conditional Block".Equals(metaclass))
					{
						elementReference.setObjectPropertyValue("@OrderNumber", orderNumber);
						elementReference.setObjectPropertyValue("@StmtOrderNumber", (object)(statementOrderNumber = statementOrderNumber + 1));
					}
				}
			}
			ordered.Clear();
			ordered = null;
			references.Clear();
			references = null;
		}
		if (deep)
		{
			Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateEntireActivation(activation, refColl);
		}
	}

	/// <summary>
	/// Validates only the nested activations and conditional blocks, each with deep set, so the
	/// whole subtree is covered; the given activation itself is not renumbered here.
	/// </summary>
	private static void validateEntireActivation(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = activation.childEntities(); children.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
			string metaclass = child.getUniqueName().getMetaclass();
			if ("Activation".Equals(metaclass) || "Conditional Block".Equals(metaclass))
			{
				Elrevia.Together.DiagramInteraction.Util.InteractionValidator.validateActivation(child, deep: true, refColl);
			}
		}
	}

	/// <summary>
	/// Reference form of hasIncoming, resolved through the reference's entity.
	/// </summary>
	private static bool hasIncoming(Elrevia.Together.OpenAPI3.Model.Elements.Reference activation, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		Elrevia.Together.OpenAPI3.Model.Elements.Entity entity = activation.getEntity();
		return Elrevia.Together.DiagramInteraction.Util.InteractionValidator.hasIncoming(entity, refColl);
	}

	private static bool hasIncoming(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		string predecessorUin = activation.getPropertyValue("@PredecessorUin");
		if (predecessorUin != null)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity predecessor = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(predecessorUin) as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
			Elrevia.Together.OpenAPI3.Model.Elements.Reference predecessorReference = refColl.FindReferenceForOrigin(predecessor);
			if (predecessorReference != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True if any sub-reference of the activation's reference is a message link; unlike the entity
	/// form it does not consult a collection.
	/// </summary>
	private static bool hasOutgoing(Elrevia.Together.OpenAPI3.Model.Elements.Reference activation)
	{
		for (Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration references = activation.references(); references.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = references.next();
			string metaclass = reference.getUniqueName().getMetaclass();
			if ("Message Link".Equals(metaclass))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when at least one direct Message Link child has a reference in refColl; nested
	/// activations are not searched.
	/// </summary>
	private static bool hasOutgoing(Elrevia.Together.OpenAPI3.Model.Elements.Entity activation, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl)
	{
		for (Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = activation.childEntities(); children.hasMoreElements(); )
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity child = children.next();
			string metaclass = child.getUniqueName().getMetaclass();
			if ("Message Link".Equals(metaclass))
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = refColl.FindReferenceForOrigin(child);
				if (reference != null)
				{
					return true;
				}
			}
		}
		return false;
	}

	private class ChainSorter : global::System.Collections.IComparer
	{
		/// <summary>
		/// Codes returned by GetCommonParticipants, telling which endpoint of the first message
		/// (source S1 or destination D1) lies on the same Object as which endpoint of the second.
		/// </summary>
		private const int NOCP = 0;
		private const int S1S2 = 1;
		private const int D1D2 = 2;
		private const int S1D2 = 3;
		private const int D1S2 = 4;

		/// <summary>
		/// Marks a missing chain number; being the largest int, it also sorts unnumbered references
		/// after numbered ones.
		/// </summary>
		private int refNumInit = int.MaxValue;

		public int Compare(object elem1, object elem2)
		{
			if (elem1 == elem2)
			{
				return 0;
			}
			if (elem1 == null)
			{
				return -1;
			}
			if (elem2 == null)
			{
				return 1;
			}
			Elrevia.Together.OpenAPI3.Model.Elements.Reference reference1 = elem1 as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
			Elrevia.Together.OpenAPI3.Model.Elements.Reference reference2 = elem2 as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
			Elrevia.Together.OpenAPI3.Model.Elements.Entity entity1 = reference1.getEntity();
			Elrevia.Together.OpenAPI3.Model.Elements.Entity entity2 = reference2.getEntity();
			// A missing @ChainNumber converts to 0 here, and equal numbers give -1 rather than 0.
			if (FromSameReferenceCollection(entity1, entity2))
			{
				int chain1 = global::System.Convert.ToInt32(entity1.getPropertyValue("@ChainNumber"));
				int chain2 = global::System.Convert.ToInt32(entity2.getPropertyValue("@ChainNumber"));
				if (chain1 > chain2)
				{
					return 1;
				}
				return -1;
			}
			int refNum1 = refNumInit;
			int refNum2 = refNumInit;
			string chainValue1 = reference1.getPropertyValue("@ChainNumber");
			string chainValue2 = reference2.getPropertyValue("@ChainNumber");
			if (chainValue1 != null)
			{
				refNum1 = global::System.Convert.ToInt32(chainValue1);
			}
			if (chainValue2 != null)
			{
				refNum2 = global::System.Convert.ToInt32(chainValue2);
			}
			// Example: ref1 has chain 3 and ref2 none, so refNum2 is int.MaxValue; if both sources
			// sit on one Object with @OrderNumber 5 and 2, the result is 1, and with no shared
			// Object the comparison is 3 against MaxValue, giving -1.
			if (refNum1 == refNumInit || refNum2 == refNumInit)
			{
				int commonParticipants = GetCommonParticipants(reference1, reference2);
				if (commonParticipants != 0)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Entity source1 = (reference1.Source as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!.getEntity();
					Elrevia.Together.OpenAPI3.Model.Elements.Entity destination1 = (reference1.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!.getEntity();
					Elrevia.Together.OpenAPI3.Model.Elements.Entity source2 = (reference2.Source as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!.getEntity();
					Elrevia.Together.OpenAPI3.Model.Elements.Entity destination2 = (reference2.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!.getEntity();
					int sourceOrder1 = global::System.Convert.ToInt32(source1.getPropertyValue("@OrderNumber"));
					int destinationOrder1 = global::System.Convert.ToInt32(destination1.getPropertyValue("@OrderNumber"));
					int sourceOrder2 = global::System.Convert.ToInt32(source2.getPropertyValue("@OrderNumber"));
					int destinationOrder2 = global::System.Convert.ToInt32(destination2.getPropertyValue("@OrderNumber"));
					int order1 = 0;
					int order2 = 0;
					switch (commonParticipants)
					{
					case S1S2:
						order1 = sourceOrder1;
						order2 = sourceOrder2;
						break;
					case D1D2:
						order1 = destinationOrder1;
						order2 = destinationOrder2;
						break;
					case S1D2:
						order1 = sourceOrder1;
						order2 = destinationOrder2;
						break;
					case D1S2:
						order1 = destinationOrder1;
						order2 = sourceOrder2;
						break;
					}
					if (order1 > order2)
					{
						return 1;
					}
					if (order1 < order2)
					{
						return -1;
					}
				}
			}
			// Fallback when the order numbers tie or no Object is shared; equal chain numbers give
			// -1.
			if (refNum1 > refNum2)
			{
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// Maps each endpoint to its enclosing Object reference and compares them by identity in
		/// the order source-source, destination-destination, source-destination,
		/// destination-source; the first match wins, and NOCP means no shared Object.
		/// </summary>
		private int GetCommonParticipants(Elrevia.Together.OpenAPI3.Model.Elements.Reference ref1, Elrevia.Together.OpenAPI3.Model.Elements.Reference ref2)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Reference sourceObject1 = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.FindParentByMetaclass((ref1.Source as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!, "Object", false);
			Elrevia.Together.OpenAPI3.Model.Elements.Reference destinationObject1 = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.FindParentByMetaclass((ref1.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!, "Object", false);
			Elrevia.Together.OpenAPI3.Model.Elements.Reference sourceObject2 = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.FindParentByMetaclass((ref2.Source as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!, "Object", false);
			Elrevia.Together.OpenAPI3.Model.Elements.Reference destinationObject2 = Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.FindParentByMetaclass((ref2.Destination as Elrevia.Together.OpenAPI3.Model.Elements.Reference)!, "Object", false);
			if ((object)sourceObject1 == sourceObject2)
			{
				return S1S2;
			}
			if ((object)destinationObject1 == destinationObject2)
			{
				return D1D2;
			}
			if ((object)sourceObject1 == destinationObject2)
			{
				return S1D2;
			}
			if ((object)destinationObject1 == sourceObject2)
			{
				return D1S2;
			}
			return NOCP;
		}

		/// <summary>
		/// Compares the two entities' interaction containers by identity.
		/// </summary>
		private bool FromSameReferenceCollection(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity1, Elrevia.Together.OpenAPI3.Model.Elements.Entity entity2)
		{
			return (object)Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetInteractionContainer(entity1) == Elrevia.Together.DiagramInteraction.Util.InteractionModelUtil.GetInteractionContainer(entity2);
		}
	}
}
