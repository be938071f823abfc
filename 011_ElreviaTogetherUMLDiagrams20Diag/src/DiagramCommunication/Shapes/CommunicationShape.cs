/*
 * Draws a communication link between two lifelines and tracks the message shapes carried on it,
 * each flagged by whether it runs in the link's own direction. Messages join from both sides: the
 * link collects existing ones when it is built, and each new CMessageShape registers with an
 * existing link, with duplicates ignored. The link listens to each message's move and dispose
 * events, realigns message arrows on qualifying changes, and keeps a sorted cache of live messages
 * for label layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CommunicationShape : 
		DiagramLinkShape
	{				
		#region fields
		/// <summary>
		/// Orders messages by cached sequence number, then by element ID, both in descending string
		/// order. If either sequence number is null, only the IDs decide.
		/// </summary>
		private class SeqMessagesComparer : IComparer<IDiagramElement>
		{
			private string xSN, ySN;
			int res;
			#region IComparer implementation

			public int Compare(IDiagramElement x, IDiagramElement y)
			{
				xSN = x.ElementEntity.getPropertyValue("call_cachedSequenceNumber");
				ySN = y.ElementEntity.getPropertyValue("call_cachedSequenceNumber");
				res = (xSN != null && ySN != null) ? ySN.CompareTo(xSN) : 0;
				if(res != 0) return res;
				return y.ElementEntity.getUniqueName().getID().CompareTo(x.ElementEntity.getUniqueName().getID()); 
			}
			
			#endregion
		}
		
		/// <summary>
		/// Guards changed against re-entry while it calls into ShapeUtils and the base.
		/// </summary>
		private bool changing = false;
		/// <summary>
		/// Set by the message event handlers, so the next qualifying changed call skips realigning
		/// arrows once and clears the marker.
		/// </summary>
		private IShape messageEventSender = null;
		private ShapeChangeHandler messageChangeHandler = null;
		private ShapeDisposeHandler messageDisposeHandler = null;
		
		/// <summary>
		/// Lazily rebuilt, sorted view of the live messages. It is emptied whenever the message set
		/// changes.
		/// </summary>
		private SortedList<IDiagramElement, bool> myLabelsMessages = 
			new SortedList<IDiagramElement, bool>(new SeqMessagesComparer());
		
		/// <summary>
		/// Holds every registered message shape, mapped to true when the message runs from the
		/// link's source to its destination.
		/// </summary>
		private Dictionary<IShape, bool> messages = new Dictionary<IShape, bool>();
		#endregion
		public CommunicationShape(Reference reference, IDiagramElement parent,
			IDiagramElement source, IDiagramElement dest) : 
			base(reference , parent , source , dest)
		{
			messageChangeHandler = new ShapeChangeHandler(messageChanged);
			messageDisposeHandler = new ShapeDisposeHandler(messageDisposed);
			assignExitingMessages();
		}
		
		private void assignExitingMessages()
		{
			System.Collections.IList messagesBetween = 
				InteractionModelHelper.GetMessagesBetween(
					((Link)this.ElementReference).Source as Reference, 
					((Link)this.ElementReference).Destination as Reference);
			
			foreach(Reference message in messagesBetween)
			{
				IDiagramElement messageElement = 
					this.Diagram.getDiagramElement(
						message.getUniqueName().getID());
				
				if ( messageElement != null )
				{
					// A message counts as forward when its model source equals the link's model
					// source under ==.
					this.assignMessage(
						messageElement,
						((Link)this.ElementReference).Source == message.Source);
				}
			}
		}

		#region implemented abstract members of LabeledShape

		public override System.Collections.ICollection GetLabelsInfos()
		{
			var result = new ArrayList();
			
			foreach(CMessageShape message in this.Messages.Keys)
			{
				result.Add(new Elrevia.Together.DrawingSurface.Shapes.Link.LinkShape.LinkLabelInfo(message, 2));
			}
			
			return result;
		}

		#endregion
		
		#region overriden methods
		public override void changed(int eventCategory)
		{
			if (! this.changing)
			{
				this.changing = true;
				// For categories that pass checkCategory with 515, message arrows are realigned to
				// the link. When a message event triggered the call, only the marker is reset.
				if (this.checkCategory(eventCategory, 515))
				{
					if (this.messageEventSender == null)
					{
							 ShapeUtils.setMessagesDirections(this, this.Messages, true);
					}	
					else
					{
						this.messageEventSender = null;
					}
				}
							
				base.changed(eventCategory);
				this.changing = false;
			}
		}
		#endregion

		internal void assignMessage(IShape msg, bool forward)
		{
			if (this.messages.ContainsKey(msg)){
				return;
			}
			// Clearing the cache makes Messages rebuild it, including the new entry, on its next
			// access.
			this.myLabelsMessages.Clear();
			this.messages.Add(msg, forward);
			msg.ShapeChanged += this.messageChangeHandler;
			msg.ShapeDisposed += this.messageDisposeHandler;
			ShapeUtils.setMessageDirection(this, msg as CMessageShape, forward, false);
			// The direction is set without firing a change first, and then the message's events
			// are unlocked.
			msg.EventsLocked = false;
		}
		
		private void messageChanged(ShapeEventType type, IShape msg, int eventCategory)
		{
			if (type == ShapeEventType.Move)
			{
				this.messageEventSender = msg;
				this.changed(3);
			}
		}
		
		private void messageDisposed(IShape msg)
		{
			if (this.messages.ContainsKey(msg))
			{
				this.messages.Remove(msg);
				this.myLabelsMessages.Clear();
			}
			msg.ShapeChanged -= this.messageChangeHandler;
			msg.ShapeDisposed -= this.messageDisposeHandler;
			this.messageEventSender = msg;
			this.changed(3);
		}
		
		private SortedList<IDiagramElement, bool> Messages
		{
			get
			{
				// An empty cache is rebuilt from the message map, skipping shapes whose entity is
				// deleted. If all of them are deleted, the cache stays empty and is rebuilt on
				// every access.
				if (this.myLabelsMessages.Count == 0)
				{
					foreach(IShape message in this.messages.Keys)
					{
						IDiagramElement messageDiag = (IDiagramElement)message;
						Entity messageEnt = messageDiag.ElementEntity;
						
						if (! messageEnt.isDeleted()) 
						{
							this.myLabelsMessages[(IDiagramElement)message] = this.messages[message];
						}
					}
				}
				
				return this.myLabelsMessages;
			}
		}
	}
}
