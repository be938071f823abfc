/*
 * Keeps the child brackets of one bracket node in an order matching either the model or the
 * diagram, and exposes its top and bottom edges to vertical layout. The owner's
 * reorderAgainstModelNotDiagram flag picks the reference. reorderChildBrackets sorts the child
 * list to follow either the model's child entities or the container's diagram elements. The assert
 * methods check the result through SdLayoutUtil and wrap any failure in a message naming which
 * check broke. ChildBracketsNFIterator runs those checks before handing out children's vertical
 * layout elements. The two position classes read and write the node's Y and Height, with priority
 * while a JustReshapedState is still current.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.OpenAPI3.Model.Enums;
using int32 = System.Int32;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	/// <summary>
	/// This represents any diagram node that can be in (or on top of) a lifeline:
	/// method calls (LifeLine20ChildMethodCallLayout),
	/// opt/loop/alt-fragments (LMCombinedFragment),
	/// send/receive signals (LifeLine20ChildSignalLayout).
	/// It offers its children vertically ordered.
	///
	/// The diagram point of view:
	/// the LMBracketContainer keeps all diagram nodes of any kind of bracket node
	/// (right now method calls and combined fragments).
	/// </summary>
	public abstract class LMBracketContainer : LmReshapable
	{
		/// <summary>
		/// Null until setJustReshaped is called, which makes isJustReshaped return false.
		/// </summary>
		private JustReshapedState myJustReshapedState;
		private readonly IDiagramNode myDiagramNode;
		private readonly LmOwner myLmOwner;

		internal LMBracketContainer( IDiagramNode diagramNode, LmOwner lmOwner )
		{
			myDiagramNode = diagramNode;
			myLmOwner     = lmOwner;
		}

		public IDiagramNode getDiagramNode()
		{
			return myDiagramNode;
		}

		public abstract LmBracketsList getChildBracketsList();

        	/// <summary>
        	/// In model mode only the bracket list is checked against the model; in diagram mode
        	/// the diagram is first checked against the model and then the bracket list against the
        	/// diagram.
        	/// </summary>
        	private void assertChildBracketsInCorrectOrder() {
                if (myLmOwner.reorderAgainstModelNotDiagram()) {
                    assertLmOrderAgainstModel();
                }
                else
                {
				assertDiagramOrderAgainstModel();
			    assertLmOrderAgainstDiagram();
                }
            }

		private void assertDiagramOrderAgainstModel()
		{
			// A node without a model entity skips this check entirely.
			var myModel = getDiagramNode().ElementEntity;
			if (myModel == null) {
			    return;
			}
			var childEntitiesFromModel = new ArrayList();
			EntityEnumeration enumEntity = ((Container)myModel).childEntities();
			while (enumEntity.hasMoreElements()) {
			    childEntitiesFromModel.Add(enumEntity.next());
			}
			var childEntitiesFromDiagram = new ArrayList();
			// Keeps only diagram elements whose entity is one of the model's children, in diagram
			// order, so unrelated elements in the same container do not affect the check.
			foreach (IDiagramNode node in getDiagramNode().ElementContainer.getDiagramElements()) {
			    Entity childEntity = node.ElementEntity;
			    if (childEntitiesFromModel.Contains(childEntity)) {
			        childEntitiesFromDiagram.Add(childEntity);
			    }
			}
			try {
			    SdLayoutUtil.assertCorrectSubList(childEntitiesFromModel, childEntitiesFromDiagram);
			} catch (Exception e) {
                throw new Exception("Problem asserting order gde-model (updater-gde problem, probably)", e);
			}
		}

		private void assertLmOrderAgainstModel()
		{
			var childEntitiesFromDiagram = new ArrayList();
			foreach (LMLifeLineBracket child in getChildBracketsList()) {
                IDiagramNode childNode = child.getDiagramNode();
			    var childEntity = childNode.ElementEntity;
				    // Every child bracket must have an entity here, otherwise the check fails at
				    // once with the bracket in the message.
				    if( childEntity == null ) {
                        throw new Exception("Cannot get model entity from " + child);
					}
			    childEntitiesFromDiagram.Add(childEntity);
			}
			var container = getDiagramNode().ElementEntity;
			var childEntitiesFromModel = new ArrayList();
			EntityEnumeration enumEntity = ((Container)container).childEntities();
			while (enumEntity.hasMoreElements()) {
			    childEntitiesFromModel.Add(enumEntity.next());
			}
			try {
			    SdLayoutUtil.assertCorrectSubList(childEntitiesFromModel, childEntitiesFromDiagram);
			} catch (Exception e) {
                throw new Exception("Problem asserting order against model (lm reorder problem, probably)", e);
			}
		}
		private void assertLmOrderAgainstDiagram()
		{
			var gdeNodesFromLm = new ArrayList();
			foreach (LMLifeLineBracket child in getChildBracketsList()) {
                IDiagramNode childNode = child.getDiagramNode();
			    gdeNodesFromLm.Add(childNode);
				var childEntity = childNode.ElementEntity;
			}
			try {
			    // Compares against the container's full diagram element list, with the bracket
			    // nodes in current bracket-list order.
			    SdLayoutUtil.assertCorrectSubList(getDiagramNode().ElementContainer.getDiagramElements(), gdeNodesFromLm);
			} catch (Exception e) {
                throw new Exception("Problem asserting order against gde (our problem, probably)", e);
			}
		}

		/// <summary>
		/// Builds a list of old child indices in the desired new order and hands it to the bracket
		/// list's reorderList.
		/// </summary>
		internal void reorderChildBrackets()
		{
            if (myLmOwner.reorderAgainstModelNotDiagram())
            {
                
				// create mapping from model entity to model order
				var entity2Order = new Hashtable();	// Element2Order
				var gdeNodes = new ArrayList();
				var order = 0;
				foreach( LMLifeLineBracket child in getChildBracketsList())
				{
					var childBracketContainerNode = child.getDiagramNode();
                    gdeNodes.Add(childBracketContainerNode);
					var entity = childBracketContainerNode.ElementEntity;
					// A second bracket for the same entity is rejected, since one entity can map
					// to only one old index.
					if (entity2Order[entity] != null)	// Hashtable returns null for unknown values
					{
						throw new Exception( "In container 2 brackets are associated with one entity" );
					}
					entity2Order[entity] = order;
					order++;
				}

				// create reordering instructions
				var reorderList = new System.Collections.ArrayList( getChildBracketsList().size());
				var containerEntity = getDiagramNode().ElementEntity;
				var childEnum = ((Container)containerEntity).childEntities();
				while (childEnum.hasMoreElements())
				{
					var modelOrder = childEnum.next();
					// int.MinValue marks a model child that has no bracket; such children add
					// nothing to the list. Each matched entity is removed, so only unmatched
					// brackets remain in the table afterwards.
					var myOrder = int.MinValue;
					if (entity2Order[modelOrder] != null)
					{
                        myOrder = (int)entity2Order[modelOrder];
						entity2Order.Remove(modelOrder);
					}
					if( myOrder != int.MinValue )
                    {
						reorderList.Add( myOrder );
                    }
				}

				// Brackets whose entity is not among the model's children go to the end, in the
				// Hashtable's value order. Example: brackets A(e1), B(e2), C(e3) hold indices 0,
				// 1, 2; model children e3, e9, e1 give [2, 0], and the leftover B adds 1, giving
				// [2, 0, 1].
				reorderList.AddRange( entity2Order.Values );

				// Both snapshots are used only to describe the change if the order check after
				// reorderList throws.
				var oldOrder = new ArrayList( getChildBracketsList().getListView());
				getChildBracketsList().reorderList(reorderList);
				var newOrder = new ArrayList( getChildBracketsList().getListView());
				try
				{
				    assertChildBracketsInCorrectOrder();
				} catch( Exception e )
				{
				    throw new Exception("Problem with reordering,\noldOrder="+oldOrder+",\nnewOrder="+newOrder+",\noldGdeOrder="+gdeNodes+",\nreordering indices="+reorderList, e);
				}
            }
            else {
                // get mapping of kids to indices
                var brackets = new Hashtable();	// Hashtable<LMLifeLineBracket, int>
				var bracketIndex = 0;
                foreach (LMLifeLineBracket bivesselle in getChildBracketsList()) {
                    var gdeKiddy = bivesselle.getDiagramNode();
                    // Brackets are keyed by their diagram node; two brackets sharing one node
                    // cannot be told apart, so this throws.
                    if (brackets.Contains(gdeKiddy)) {
                        throw new Exception("In container 2 brackets are associated with one gde node");
                    }
                    brackets[gdeKiddy] = bracketIndex;
					bracketIndex++;
                }
				var children = new ArrayList(getChildBracketsList().size());
                // construct an array of kids to their new indices
                foreach (IDiagramNode gdeNode in getDiagramNode().ElementContainer.getDiagramElements())
                {
                    // A missing key gives null, so diagram elements that are not child brackets
                    // are skipped; removing each visited node leaves only brackets whose node is
                    // absent from the container.
                    var index = brackets[gdeNode];
					if(index != null)
					{
						children.Add(index);
					}
					brackets.Remove(gdeNode);
                }
				// Example: brackets P, Q, R at 0, 1, 2 and diagram order R, X, P give [2, 0], then
				// Q's 1 is appended, giving [2, 0, 1].
				children.AddRange( brackets.Values );
				getChildBracketsList().reorderList(children);
			}
		}

		/**
		 * Reorderings of lmBracketContainers caused by early reordering
		 * of lmLifeLines lead to incorrect lmBracketContainers (part of the old lmLifeLineChilds)
		 * of "rebuilder"-type of brackets causing horiz layouting errors.
		 * To avoid this we have to call reorderAfterReading at the end of read()
		 */
		public void reorderAfterReading()
		{
			// In diagram mode nothing happens here.
			if( myLmOwner.reorderAgainstModelNotDiagram() )
			{
				reorderChildBrackets();
			}
		}

		/**
		 * Remembers that the bracket (*any*-method call (possibly after reorder, add, move),
		 * Opt fragment, etc.) was just reshaped/created. The consequence is that the
		 * diagram's ((combined)) fragment size is given priority (but not absolute priority)
		 * in vert layouting.
		 */
		public void setJustReshaped( JustReshapedState justReshapedState )
		{
			myJustReshapedState = justReshapedState;
		}

		/// <summary>
		/// True only while the stored state's server still reports the reshape code captured when
		/// the state was made.
		/// </summary>
		protected bool isJustReshaped()
		{
			if( myJustReshapedState == null )
			{
				return false;
			}
			return myJustReshapedState.isStillJustReshaped();
		}
        
		#region VerticalLayoutInput

		protected virtual void setBracketTopPos( int pos )
		{
			getDiagramNode().Y = pos;
		}

		protected virtual void setBracketBottomPos( int pos )
		{
            // Height is derived from the current Y, so the top must be set before the bottom: with
            // Y 100, pos 160 gives Height 60, and moving the top to 120 afterwards would put the
            // bottom at 180.
            getDiagramNode().Height = pos - getDiagramNode().Y;
		}

		internal virtual int getBracketTopPos()
		{
			
            return getDiagramNode().Y;		}

		protected int getBracketBottomPos()
		{
			return getDiagramNode().Y + getDiagramNode().Height;
		}
        
        internal abstract LMLifeLine getLifeLine();
		internal abstract LMLifeLineBracket createChildBracketInstance (IDiagramNode diagramNode,Entity entity);
		  // WARNING: entity is neccessary to get the right lmLifeLineChild
		protected LmOwner getLmOwner()
		{
			return myLmOwner;
		}

		internal abstract int getClueValue();
		protected class ChildBracketsNFIterator : SDVerticalLayoutInputImpl.NullFreeIterator
		{
			internal ChildBracketsNFIterator(LMBracketContainer lmBracketContainer)
			{
				myLMBracketContainer = lmBracketContainer;
				myEnumerator = myLMBracketContainer.getChildBracketsList().GetEnumerator();
				// Construction throws if the brackets are out of order or any child reports a
				// different container, so no iterator exists over an inconsistent list.
				myLMBracketContainer.assertChildBracketsInCorrectOrder();
                var iterator = myLMBracketContainer.getChildBracketsList().GetEnumerator();
                while (iterator.MoveNext())
                {
                    var child = (LMLifeLineBracket) iterator.Current;
                    if( child.getContainer() != myLMBracketContainer ) {
                        throw new Exception( "Bad container of " + child + " : " + child.getContainer());
                    }
                }
			}

            /// <summary>
            /// Returns null once the children are exhausted, which ends the iteration; otherwise
            /// each call yields one child's vertical layout elements, in bracket-list order.
            /// </summary>
            public object next ()
            {
                if(!myEnumerator.MoveNext() )
                {
                    return null;
                }
                var child = (LMLifeLineBracket)myEnumerator.Current;
                       
				       return child.verticalLayoutElements();
            }

			private readonly IEnumerator myEnumerator;
			private readonly LMBracketContainer myLMBracketContainer;
		}

		/// <summary>
		/// Exposes the node's top edge, flagged as first-prioritised only while the bracket's
		/// JustReshapedState is still current.
		/// </summary>
		internal class BracketTopPosition : LifeLineElement_Position
		{
			internal BracketTopPosition( LMBracketContainer bracketContainer )
			{
				myBracketContainer = bracketContainer;
			}

            public int getPositionValue()
			{
				
                return myBracketContainer.getBracketTopPos();
			}

			public virtual void setPositionValue( int pos )
			{
				myBracketContainer.setBracketTopPos( pos );
			}

			public bool isVirtual()
			{
				return false;
			}

			public bool isFirstPrioritedPosition()
			{
				return myBracketContainer.isJustReshaped();
			}

			public bool isLastPrioritedPosition()
			{
				return false;
			}

			private readonly LMBracketContainer myBracketContainer;
		}

		/// <summary>
		/// Counterpart for the bottom edge, flagged last-prioritised under the same just-reshaped
		/// condition; writes go through setBracketBottomPos and so depend on the current top.
		/// </summary>
		internal class BracketBottomPosition : LifeLineElement_Position
		{
			internal BracketBottomPosition( LMBracketContainer bracketContainer )
			{
				myBracketContainer = bracketContainer;
			}

             public int getPositionValue()
			{
				
                return myBracketContainer.getBracketBottomPos();
			}

			public virtual void setPositionValue( int pos )
			{
				myBracketContainer.setBracketBottomPos( pos );
			}

			public bool isVirtual()
			{
				return false;
			}

			public bool isFirstPrioritedPosition()
			{
				return false;
			}

			public bool isLastPrioritedPosition()
			{
				return myBracketContainer.isJustReshaped();
			}

			private readonly LMBracketContainer myBracketContainer;
		}
		#endregion VerticalLayoutInput
	}
}
