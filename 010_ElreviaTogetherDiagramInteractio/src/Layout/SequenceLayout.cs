using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.Shapes;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Link;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Layout
{
	/// <summary>
	/// Lays out objects, activations, statements, messages and return links of a sequence diagram.
	/// </summary>
	internal class SequenceLayout
	{
		//distance of blocks from top of the diagram
		private const int topDiagramInset = 20;
		//horizontal gap between objects
		private const int hObjectGap = 20;
		//gap between the top of an activation and its first inner block
		private const int topActivationGap = 20;
		//gap between two blocks
		private const int botActivationGap = 14;
		//the distance between the lastmessage and bottom edge of object
		private const int vObjectRemainder = 30;
		//the offset of branched message five connection points 
		//from the predecessor's x-message connection point
		private const int branchOffset = 20;
		//the horizontal gab between of the self message first and last points
		//from the focus and activation's edges.
		private const int selfMessageGap = 10;


		//list of diagram elements
		private IDiagramDrawing myDS;
		//sequence reference collection
		private ReferenceCollection myRC;
		//initial y-point for all main blocks
		private int globalY = 78;
		//half of head size
		private int halfHead = 20;
		//stored elements locations
		private Hashtable elements = new Hashtable();//key is reference, value is Y location



		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ds">diagram</param>
		internal SequenceLayout (IDiagramDrawing ds)
		{
			//collect object references and chain sequence
			collectObjects(ds);
		}


		/// <summary>
		/// Stores the diagram and its reference collection.
		/// </summary>
		/// <param name="ds">diagram</param>
		private void collectObjects (IDiagramDrawing ds)
		{
			myDS = ds;
			myRC = ds.DiagramReference;
		}


//----------------------------- GENERAL INTERACTION ----------------------------

		/// <summary>
		/// Updates diagram layout after additions of message references to the chain.
		/// </summary>
		/// <param name="messages">messages for layout adjustment</param>
		internal void messagesAdded (ICollection<Reference> messages)
		{
			foreach (Reference message in messages)
			{
				messageAdded(message);
			}
		}

		/// <summary>
		/// This method is in charge for setting up the correct size and location for an added message that is not dialog, neither self message.<br/>
		/// Also any element located after this message in the sequence will be moved down according to the new setup.
		/// </summary>
		/// <param name="message">the added message</param>
		internal void messageAdded (Reference message)
		{
			//store locations of all blocks after the added messages
			updateElements(message);
			
			validateBlock(message);
		
			//just for sure check blocks directly after added message
			validateBlockByX(message);
		}


		/// <summary>
		/// reshaped messages after 
		/// </summary>
		/// <param name="messages"></param>
		internal void messagesReshaped (ICollection<Reference> messages)
		{
			foreach (Reference message in messages)
			{
				messageReshaped(message);
			}
		}

		/// <summary>
		/// This method updates diagram after user moves any message.
		/// </summary>
		/// <param name="block">the message</param>
		internal void messageReshaped (Reference block)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
		
			ILinkShape ls = getShapeForReference(block) as ILinkShape;
		
			//calculate offset
			int oldPos = getBlockPosition(block);
			
			// This assumes the reference has a link shape. If there is none, ls is null and this
			// line throws.
			int offset = ls.SourcePoint.Y - oldPos;
				
			//moving happened
			if (offset != 0)
			{
				//move message and all after message
				offsetBlock(block, offset);
			}
				
			validateBlock(block);
		}


		/// <summary>
		/// Updates diagram layout after additions of return link references to the chain.
		/// </summary>
		/// <param name="returns">link references for layout adjustment</param>
		internal void returnsAdded (ICollection<Reference> returns)
		{
			foreach (Reference aReturn in returns)
			{
				returnAdded(aReturn);
			}
		}

		/// <summary>
		/// Updates diagram after returns are shaped.
		/// </summary>
		/// <param name="ret">the return Link.</param>
		internal void returnAdded (Reference ret)
		{
			validateReturn(ret);
		}


		/// <summary>
		/// Reshaped events after deletion etc.
		/// </summary>
		/// <param name="returns"></param>
		internal void returnsReshaped (ICollection<Reference> returns)
		{
		}


		/// <summary>
		/// This method is executed when user moves return link.
		/// </summary>
		/// <param name="ret"></param>
		internal void returnReshaped (Reference ret)
		{
		}



		/// <summary>
		/// When object(s) will contain messages the height of object should be enough to show all messages.
		/// </summary>
		/// <param name="objs"></param>
		internal void objectsAdded (ICollection<Reference> objs)
		{
			validateObjectPlacement();
			adjustObjects(objs);
		}

		/// <summary>
		/// This method is in charge for setting up the correct size and location for an added objects.<br/>
		/// objects will be placed in one row in the x order and will have same height.
		/// </summary>
		/// <param name="obj">the added object</param>
		internal void objectAdded (Reference obj)
		{
			//check if ref exists
			if (obj == null || obj.isDeleted())
			{
				return;
			}

			validateObjectPlacement();
			adjustObject(obj);
		}


		/// <summary>
		/// This method acts when user reshapes any object.<br/>
		/// Any message attached to this object will be moved in x dimension to correspond to the actual location of the objects.
		/// </summary>
		internal void objectsReshaped ()
		{
			validateObjectPlacement();

			//validate objects on x-w dimensions.
			adjustObjects();
		
			//now messages can be dislocated
			validateBlocksByX();
		}

		/// <summary>
		/// This method acts when user reshapes any object.<br/>
		/// Any message attached to this object will be moved in x dimension to correspond to the actual location of the object.
		/// </summary>
		/// <param name="obj">the object</param>
		internal void objectReshaped (Reference obj)
		{
			//check if ref exists
			if (obj == null || obj.isDeleted())
			{
				return;
			}

			validateObjectPlacement();

			//validate objects on x-w dimensions.
			adjustObject(obj);
		
			//now messages can be dislocated
			validateBlocksByX();
		}


		/// <summary>
		/// This method acts when a new activation is added to the chain. 
		/// </summary>
		/// <param name="activation">the added activation</param>
		internal void activationAdded (Reference activation)
		{
			//store locations of all blocks after the added activation
			updateElements(activation);
		}



		/// <summary>
		/// This method acts when a user reshapes any activation. 
		/// </summary>
		/// <param name="activation">the reshaped activation</param>
		internal void activationReshaped (Reference activation)
		{
			IShape shape = getShapeForReference(activation);
			Rectangle oldBounds = getActivationBounds(activation);
			// An unchanged display box means only a selection or an event with no change.
			// Returning here avoids re-running the layout for nothing.
			if (shape.DisplayBox.Equals(oldBounds))
			{
				return;
			}
			//calculate offset
			int offset = shape.Y - oldBounds.Y;
			// Activations are moved through the message that leads into them. getBlockByActivation
			// falls back to the chain number when there is no predecessor message, and it returns
			// null when the chain is empty.
			Reference block = getBlockByActivation(activation);
		
			//move message and all after message
			if (offset != 0 && block != null)
			{
				offsetBlock(block, offset);
			}
				
			validateBlock(block);
			
		}


		/// <summary>
		/// This method acts when new statements are added to an activation. 
		/// </summary>
		/// <param name="statements">the added statements</param>
		internal void statementsAdded (ICollection<Reference> statements)
		{
			foreach (Reference statement in statements)
			{
				statementAdded(statement);
			}
		}
		
		/// <summary>
		/// This method makes sure added statement is located inside its activation with correct size.<br/>
		/// Also any elements located after this element in the sequence will be moved down according to the activation offset.<br/>
		/// </summary>
		/// <param name="s">the added statement</param>
		internal void statementAdded (Reference s)
		{
			validateParentBlock(s);
		}



		/// <summary>
		/// This method acts when a user reshapes any statement.<br/>
		/// </summary>
		/// <param name="statements">the reshaped statements</param>
		internal void statementsReshaped (ICollection<Reference> statements)
		{
			foreach (Reference statement in statements)
			{
				statementReshaped(statement);
			}
		}


		/// <summary>
		/// This method is in charge for setting statement inside the activation and translate all elements after this statements according to the
		/// automatic layout of the statement's activation.
		///  </summary>
		/// <param name="statement">the reshaped statement</param>
		internal void statementReshaped (Reference statement)
		{
			// The statement is treated as its own block. Its offset is measured against its own
			// cached bounds, not against those of its parent.
			Reference activation = statement;
			IShape shape = getShapeForReference(statement);
			Rectangle oldBounds = getActivationBounds(statement);
		
			//calculate offset
			int offset = shape.Y - oldBounds.Y;
			
			//moving happened
			if (offset != 0)
			{
				//move the activation (statement's parent) and all after activation
				offsetBlock(activation, offset);
			}
				
			validateParentBlock(activation);
		}


//----------------------------- PUBLIC METHODS ----------------------------


		/// <summary>
		/// This method is invoked after the user uses "Optimize All" item of contextual menu.<br/>
		/// Let's the diagram optimize elementss location and size and after doing this it validates all messages connection points.
		/// </summary>
		internal void optimizeAll ()
		{
			// This drops every cached position so that the full layout starts fresh. Each
			// optimized block writes its cache entry again through updateElements.
			elements.Clear();
		
			//layout objects
			ICollection<Reference> objects = getObjects();
			layoutObjects(objects);
		
			//layout elements
			int maxY = optimizeDiagram();
		
			//adjust objects height
			adjustObjects(objects, maxY + vObjectRemainder);
		}


//----------------------------- INTERNAL METHODS ----------------------------




		//method for automatical layout
//////////////////////////////////////////////////

		/// <summary>
		/// This method calculates statements and activations sizes starting from the main block wich come after the chain object.
		/// </summary>
		/// <param name="block">the optimized block</param>
		/// <param name="yPos">the new location of the top edge of the block</param>
		/// <returns>the height after the bottom of the block</returns>
		private int optimizeBlock (Reference block, int yPos)
		{
			//message
			if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
			{
				return optimizeMsgBlock (block, yPos);
			}
			else
			{
				return optimizeStmtBlock(block, yPos);
			}
		}


		/// <summary>
		/// This method calculates messages sizes and do additional calculation relatively to the their activations.
		/// </summary>
		/// <param name="block">the optimized block</param>
		/// <param name="yPos">the new location of the top edge of the block</param>
		/// <returns>the height after the bottom of the block</returns>
		private int optimizeMsgBlock (Reference block, int yPos)
		{
		
			SMessageLinkShape ls = getShapeForReference(block) as SMessageLinkShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (ls == null)
			{
				return yPos;
			}
			
			//should be always positively resized (do not take into the account predecessor self message)
			bool resizeableBlock = (InteractionModelUtil.IsChainMessage(block) || IsMessageBranched(block));

			Reference predecessor = getMessagePredecessor(block);
			INodeShape fromObj = getShapeForReference(predecessor) as INodeShape;
		        
			Reference successor = getMessageSuccessor(block);
			INodeShape toObj = getShapeForReference(successor) as INodeShape;
		
		
			bool construction = messageCallConstructor(block);
		
			//set coordinates
			bool nonAtomicDlv = messageNADelivery(block);

			// The end points are set at the top Y first. The successor activation is then pushed
			// down below the arrow, by the constructor head, the non-atomic step and the
			// self-message gap.
			setBlockEndPoints(block, yPos, fromObj.DisplayBox, toObj.DisplayBox, nonAtomicDlv, construction);

			if (resizeableBlock)
			{
				//resize predecessor
				fromObj.Location = new Point(fromObj.Location.X, yPos);
			}
				
				
			//update block position
			//update block location when self message add
			//update block location if constructor
			if (construction)
			{
				// A created object's head sits on the message line, so the activation starts half
				// a head lower. For example, a message at y=100 puts the activation top at 120.
				yPos = yPos + halfHead;
			}
			
			//if non atomic, add to y location
			if (nonAtomicDlv)
			{
				// Non-atomic delivery draws a slanted arrow that ends 15 lower. This matches the
				// +15 on y2 in setBlockEndPoints.
				yPos = yPos + 15;
			}
				
			if (IsMessageSelf(block))
			{
				yPos = yPos + selfMessageGap;
			}


			//resize successor
			toObj.Location = new Point(toObj.Location.X, yPos);

			//get sub-blocks inside this message
			IList subBlocks = getSubBlocks(successor);
			if (subBlocks.Count > 0)
			{
				// Children start topActivationGap below the activation top. Each child is followed
				// by botActivationGap, so one child of height 15 at y=120 gives 140, then 155,
				// then 169 as the activation bottom.
				yPos = yPos + topActivationGap;

				foreach (Reference block1 in subBlocks)
				{
					// Each child is laid out at the running Y. Its returned bottom plus the gap
					// becomes the next child's top, so children stack without overlap in the order
					// given by getSubBlocks.
					yPos = optimizeBlock(block1, yPos) + botActivationGap;
				}
					
				//resize successor
				toObj.Size = new Size(toObj.Size.Width, yPos - toObj.Location.Y);
			}
			else
			{
				//if this is the last message in diagram this message height should be gt some
				//because it is predecessor and resizes and arange the diagram correctly.
				toObj.Size = new Size(toObj.Size.Width, 15);
				// An activation with no children still gets a fixed 15 height, so it stays visible
				// and its predecessor can be sized below it.
				yPos = yPos + toObj.Size.Height;
			}
				
		
		
			//resize predecessor
			if (resizeableBlock)
			{
				//resize predecessor
				fromObj.Size = new Size(fromObj.Size.Width, yPos - fromObj.Location.Y);
			}
		
			
			//update return link points
			if (InteractionModelUtil.HasReturnLink(block))
			{
				// Return links are routed from the successor's final bottom, so they can only be
				// placed after the successor has been sized.
				validateReturn(InteractionModelUtil.FindReturnLink(block));
			}

			//optimizeElementFlags
			updateElements(successor);
			//optimizeElementFlags
			if (resizeableBlock)
			{
				updateElements(predecessor);
			}
			
			
			return yPos;
		}
		
		/// <summary>
		/// This method calculates statements sizes and do additional calculation relatively to the their activations.
		/// </summary>
		/// <param name="block">the optimized block</param>
		/// <param name="yPos">the new location of the top edge of the block</param>
		/// <returns>the height after the bottom of the block</returns>
		private int optimizeStmtBlock (Reference block, int yPos)
		{
			INodeShape def = getShapeForReference(block) as INodeShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (def == null)
			{
				return yPos;
			}
		
			//set blocks location
			def.Location = new Point(def.Location.X, yPos);
		
			//get sub-blocks (activations and messages) inside this statement
			IList subBlocks = getSubBlocks(block);
			if (subBlocks.Count > 0)
			{
				yPos = yPos + topActivationGap;
			
				foreach (Reference block1 in subBlocks)
				{
					yPos = optimizeBlock(block1, yPos) + botActivationGap;
				}
					
				//set activation size
				def.Size = new Size(def.Size.Width, yPos - def.Location.Y);
			}
			else
			{
				//set activation size
				def.Size = new Size(def.Size.Width, 15);
				yPos = yPos + def.Size.Height;
			}
				
		
			//optimizeElementFlags
			updateElements(block);
				
			return yPos;
		}

		/// <summary>
		/// This method forces optimization of all main blocks (parent messages).
		/// </summary>
		private int optimizeDiagram ()
		{
			//store Y maximum
			int yMax = globalY;
		
			//layout elements
			//calculate y positions for activations and messages
			IList mainBlocks = getMainBlocks();
			foreach (Reference block in mainBlocks)
			{
				// Main blocks are stacked in Chain_Sequence order, each one starting
				// botActivationGap below the previous bottom.
				yMax = optimizeBlock(block, yMax) + botActivationGap;
			}
				
			// This runs after every main block has its final size, because branched activations
			// can end below a chain message's successor.
			validateChainPredecessors(mainBlocks);
		
			return yMax;		
		}




//method for initial update of element locations
//////////////////////////////////////////////////
		/// <summary>
		/// This method places all objects in one row.
		/// </summary>
		private void layoutObjects (ICollection<Reference> objects)
		{
			// Objects are placed left to right with a gap of hObjectGap before each one. Two
			// objects 100 wide land at x=20 and x=140.
			int x = hObjectGap;
			foreach (Reference objectRef in objects)
			{
				INodeShape objectShape = getShapeForReference(objectRef) as INodeShape;
				if (objectShape != null)
				{
					objectShape.Location = new Point(x, topDiagramInset);
					x += objectShape.Size.Width + hObjectGap;
				}
			}
		}


		/// <summary>
		/// This method is invoked after the layout to resize objects according to their activations.<br/>
		/// It is important that activations should be resized at the first place.
		/// </summary>
		private void adjustObjects (ICollection<Reference> objects, int bottom)
		{
			foreach (Reference obj in objects)
			{
				adjustObject(obj, bottom);
			}
		}

//method for automatical layout after editing some blocks
//////////////////////////////////////////////

		/// <summary>
		///  This method validates one single block.
		///  </summary>
		/// <param name="block">the validated block</param>
		private void validateBlock (Reference block)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
		
			//MESSAGE
			if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
			{
				validateMsgBlock(block);
			}
			//STATEMENT
			else
			{
				validateStmtBlock(block);
		
			}
		}	

		/// <summary>
		///  This method validates one single message.
		///  </summary>
		/// <param name="block">the validated message</param>
		private void validateMsgBlock (Reference block)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
			
			SMessageLinkShape ls = getShapeForReference(block) as SMessageLinkShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (ls == null)
			{
				return;
			}
			
			//should be always positively resized (do not take into the account predecessor self message)
			bool resizeableBlock = (InteractionModelUtil.IsChainMessage(block) || IsMessageBranched (block));
			
			Reference successor = getMessageSuccessor(block);
			NodeShape toObj = getShapeForReference(successor) as NodeShape;
			
			Reference predecessor = getMessagePredecessor(block);
			NodeShape fromObj = getShapeForReference(predecessor) as NodeShape;
		
			//update block y position
			int yPos = getBlockPosition(block);
		
			bool construction = messageCallConstructor(block);

		
			//set coordinates
			bool nonAtomicDlv = messageNADelivery (block);
			setBlockEndPoints(block, yPos, fromObj.DisplayBox, toObj.DisplayBox, nonAtomicDlv, construction);

		
			if (resizeableBlock)
			{
				//resize predecessor
				fromObj.Location = new Point(fromObj.Location.X, yPos);
			}
		
			//update block position
			//update block location when self message add
			//update block location if constructor
			if (construction)
			{
				yPos = yPos + halfHead;
			}
			//if non atomic, add to y location
			if (nonAtomicDlv)
			{
				yPos = yPos + 15;
			}
			
			if (IsMessageSelf(block))
			{
				yPos = yPos + selfMessageGap;
			}
			
			
			//resize successor
			toObj.Location = new Point(toObj.Location.X, yPos);
		
			//get sub-blocks inside this message
			IList subBlocks = getSubBlocks(successor);
			if (subBlocks.Count > 0)
			{
				yPos = yPos + topActivationGap;
			
				foreach (Reference subblock in subBlocks)
				{
					// Children are only pushed down, never pulled up. A child that already lies
					// below the running Y keeps its place, which preserves gaps the user made.
					int pos = getBlockPosition(subblock);
					int offset = yPos - pos;
					if (offset > 0)
					{
						//If the branched messages are arranged nonlineary the current yPos can be located
						//higher than the next yPos, so only a positive offset is applied.
						//If yPos is located higher than the subblock position - floaten down subblocks to the yPos.
						offsetBlock(subblock, offset);
					}
					// The next Y follows the child's real bottom, not its cached top. A child that
					// was left lower therefore moves its later siblings down with it.
					yPos = getBlockBottom(subblock) + botActivationGap;
				}


				//resize successor
				int height = yPos - toObj.Location.Y;
				// In validation the activation only grows. A user-enlarged activation keeps its
				// height, unlike in optimizeMsgBlock where the height is always set.
				if (height > toObj.Size.Height)
				{
					toObj.Size = new Size(toObj.Size.Width, yPos - toObj.Location.Y);
				}
			}
		
		
			//resize predecessor
			if (resizeableBlock)
			{
				//resize predecessor
				fromObj.Size = new Size(fromObj.Size.Width, toObj.DisplayBox.Bottom - fromObj.Y);
			}
		
		
			//optimizeElementFlags
			updateElements(successor);
			//optimizeElementFlags
			if (resizeableBlock)
			{
				updateElements(predecessor);
			}

			//update return link points
			validateRelatedReturnLinks(block);
		
			// The change is propagated upward: parents are validated up to the chain, and at the
			// top validateDiagram restacks the main blocks and object heights.
			validateParentBlock(block);		
		}

		/// <summary>
		/// Searches for messages joined with a return link that related to some its ancestors.
		/// </summary>
		/// <param name="block">Message wihout a return link.</param>
		private void validateRelatedReturnLinks (Reference block)
		{			
			//make sure the message is branched
			String anchorUid = block.getEntity().getPropertyValue("@branchingAnchorUid");
			if (anchorUid != null)
			{
				Entity anchor = block.getModel().findElement(anchorUid) as Entity;
				Reference anchorRef = myRC.FindReferenceForOrigin(anchor);
				if (anchorRef != null && InteractionModelUtil.HasReturnLink(anchorRef))
				{
					validateReturn(InteractionModelUtil.FindReturnLink(anchorRef));
				}
				
				// the previously branched messages should also be validated
				Entity anchorActivation = anchor.Source as Entity;
				IList precendingBranchedActivations = anchorActivation.getObjectPropertyValue("Branched_Activations") as IList;
				if (precendingBranchedActivations != null)
				{
					foreach(Entity branchedActivation in precendingBranchedActivations)
					{
						EntityEnumeration children = branchedActivation.childEntities();
						while (children.hasMoreElements())
						{
							Entity child = children.next();
							if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
							{
								Reference childRef = myRC.FindReferenceForOrigin(child);
								if (childRef != null && InteractionModelUtil.HasReturnLink(childRef))
								{
									validateReturn(InteractionModelUtil.FindReturnLink(childRef));
								}
							}
						}
					}
				}
			}
			else
			{
				if (InteractionModelUtil.HasReturnLink(block))
				{
					validateReturn(InteractionModelUtil.FindReturnLink(block));
				}
			}
		}
	
		/// <summary>
		///  This method validates the block that is not message
		///  </summary>
		/// <param name="block">the validated block</param>
		private void validateStmtBlock (Reference block)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
		
			//initial block position
			int yPos = getBlockPosition(block);
		
		
			INodeShape def = getShapeForReference(block) as INodeShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (def == null)
			{
				return;
			}
		
			//get sub-blocks (activations and messages) inside this statement
			IList subBlocks = getSubBlocks(block);
			if (subBlocks.Count > 0)
			{
				yPos = yPos + topActivationGap;
			
				foreach (Reference block1 in subBlocks)
				{
					IShape gse = getShapeForReference(block1);
					int pos = getBlockPosition(block1);
		
					// Children are pushed down only when they overlap the running Y, in the same
					// way as in validateMsgBlock.
					int offset = yPos - pos;
					if (offset > 0)
					{
						offsetBlock(block1, offset);
					}
						
					yPos = getBlockBottom(block1) + botActivationGap;
				}
			}
			
		
			//relocate this statement inside parent block
			{
				//activation size
				int height = yPos - def.Location.Y;
				if (height > def.Size.Height)
				{
					def.Size = new Size(def.Size.Width, yPos - def.Location.Y);
				}
		
		
				//optimizeElementFlags
				updateElements(block);
				//if we are here it means this message is an ancestor for all parent blocks
					
			validateParentBlock(block);
			}
		}



		/// <summary>
		/// This method validates one single return link.
		///  </summary>
		/// <param name="ret">the validated return</param>
		private void validateReturn (Reference ret)
		{
			//check if ref exists
			if (ret.isDeleted())
			{
				return;
			}
	
			ILinkShape def = getShapeForReference(ret) as ILinkShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (def == null)
			{
				return;
			}
			
			Reference link1Ref = ret.Source as Reference;
			Reference link2Ref = ret.Destination as Reference;
		
			INodeShape link1Shape = getShapeForReference(link1Ref) as INodeShape;
			INodeShape link2Shape = getShapeForReference(link2Ref) as INodeShape;
		
			Rectangle link1Bounds = link1Shape.DisplayBox;
			Rectangle link2Bounds = link2Shape.DisplayBox;
		
			//min of maximum ys
			int yPos = link1Bounds.Bottom;
				
			INodeShape link2SourceShape = null;
			//activations branched after the link2Shape
			//if return link destination is activation we need to move
			Entity anchorDestMessage = InteractionModelUtil.GetMessageForReturn(ret).getEntity();
			// A return that lands on an activation with branched activations below it must drop to
			// the lowest one belonging to this message. Otherwise the arrow would cut through
			// them.
			int yPos2 = getBranchedActivationsBottom(link2Ref.getEntity(), anchorDestMessage);
			if (yPos2 > 0)
			{
				// The return uses the lower of the source bottom and the branched bottom, so it
				// clears both.
				yPos = yPos > yPos2 ? yPos : yPos2;
			}
			else // if return link destination is statement and this is not the chain end (AnchorActivation.isPresent())
			{
				// When nothing is branched, the destination's Anchor_Activation, if set, redirects
				// the X to that activation. The Y is then lowered to clear everything branched
				// from it.
				object lastUid = link2Ref.getEntity().getObjectPropertyValue("Anchor_Activation");
				if (lastUid != null)
				{
					Entity ent3 = link2Ref.getModel().findElement((int)lastUid) as Entity;
					Reference link2SourceRef = myRC.FindReferenceForOrigin(ent3);
					link2SourceShape = getShapeForReference(link2SourceRef) as INodeShape;
					int yPos3 = getBranchedActivationsBottom(ent3, null);
					yPos = yPos > yPos3 ? yPos : yPos3;
				}
			}
		
		
			bool isSelf = IsMessageSelf (InteractionModelUtil.GetMessageForReturn(ret));
		
			Point[] points = null;
		
			//self return
			if (isSelf)
			{
				//self message
				int x1 = link1Bounds.Left + selfMessageGap;
				int y1;
				// A bottom of 0 or less means the source has no laid-out box yet, so the shape's
				// current point is kept.
				if (link1Bounds.Bottom > 0)
				{
					y1 = link1Bounds.Bottom - selfMessageGap;
				}
				else
				{
					var point = def.SourcePoint;
					y1 = point.Y;
				}
				
				
				int x2 = link2SourceShape != null ? link2SourceShape.X + selfMessageGap : link2Bounds.Left + selfMessageGap;
				int y2;
				 if (yPos > 0)
				 {
					y2 = yPos;
				}
				 else
				{
					var point = def.DestinationPoint;
					y2 = point.Y;
				}
				
				points = new Point [4];
				points[0] = new Point (x1, y1);
				points[1] = new Point (x1 + 23, y1);
				// The third bend drops to y2 only when branched activations force the return
				// lower. Otherwise the route is a short step of selfMessageGap.
				points[2] = new Point (x1 + 23, yPos2 > 0 ? y2 : y1 + selfMessageGap);
				points[3] = new Point (x2, y2);
			}
			//dialog return
			else
			{
				//dialog message
				int x1 = link1Bounds.Left;
				int y1;
				if (link1Bounds.Bottom > 0)
				{
					y1 = link1Bounds.Bottom;
				}
				else
				{
					var point = def.SourcePoint;
					y1 = point.Y;
				}
				
				int x2 = link2SourceShape != null ? link2SourceShape.X : link2Bounds.Left;
				int y2;
				 if (yPos > 0)
				 {
					y2 = yPos;
				}
				 else
				{
					var point = def.DestinationPoint;
					y2 = point.Y;
				}
				
				Point point11 = Point.Empty;
				Point point12 = Point.Empty;
					
				//from left to right 
				if (fromLeftToRight(link1Bounds, link2Bounds))
				{
					// Going right, the arrow leaves from the activation's right edge, where left
					// plus selfMessageGap stands for the activation width. The bends sit
					// branchOffset past the source and 35 before the target, which makes the
					// zigzag.
					x1 = x1 + selfMessageGap;
					//set zigzag
					point11 = new Point (x1 + branchOffset, y1);
					point12 = new Point (x2 - 35,  y2);
				}
				//from right to left 
				else
				{
					x2 = x2 + selfMessageGap;
					//set zigzag
					point11 = new Point (x1 - branchOffset, y1);
					point12 = new Point (x2 + 35, y2);
				}
			
				points = new Point [4];
				points[0] = new Point (x1, y1);
				points[1] = point11;
				points[2] = point12;
				points[3] = new Point (x2, y2);
			}
		
			//set connection points
			def.setPoints(points);
		
			//trigger label update
			def.updateLabelPositions();
		
		
		}
	
		/// <summary>
		/// This method calculates bottom y position of branched activations that are anchored to the given activation.
		/// </summary>
		/// <param name="anchorActivation">activation that branched activations are linked to.</param>
		/// <param name="anchorMessage">anchor message of the branched messages, or null for any anchor.</param>
		/// <returns>
		/// y position of bottom of the lowest branched activation, or 0 if no branched activations are available.
		/// </returns>
		private int getBranchedActivationsBottom (Entity anchorActivation, Entity anchorMessage)
		{
			int max = 0;
		
			IList precendingBranchedActivations = anchorActivation.getObjectPropertyValue("Branched_Activations") as IList;
			if (precendingBranchedActivations != null)
			{
				foreach(Entity branchedActivation in precendingBranchedActivations)
				{
					EntityEnumeration children = branchedActivation.childEntities();
					while (children.hasMoreElements())
					{
						Entity child = children.next();
						if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
						{
							String branchingAnchorUid = child.getPropertyValue("@branchingAnchorUid");
							// A null anchorMessage matches every branched message, which is how
							// the Anchor_Activation path asks for the overall lowest.
							bool sameAnchor = (anchorMessage == null || anchorMessage.getUniqueName().getUin().Equals(branchingAnchorUid));
							if (sameAnchor)
							{
							
								Reference child1Ref = myRC.FindReferenceForOrigin(branchedActivation);
							
								if (child1Ref == null)
								{
									// Each branched activation is taken to hold one message. Every
									// break leaves the inner loop after the first matching
									// message, whether or not it updated max.
									break;
								}
							
								INodeShape shape = getShapeForReference(child1Ref) as INodeShape;
							
								if (shape == null)
								{
									break;
								}
							
							
								// A shape that is no lower than the current max is skipped. max
								// therefore only grows, and it stays 0 when nothing is found.
								if (shape.DisplayBox.Bottom <= max)
								{
									break;
								}
							
								max = getShapeForReference(child1Ref).DisplayBox.Bottom;
								break;
							}
						}
				
					}
				}
			}
		
			return max;
		}
		
	

		/// <summary>
		/// This method validates a reference block's parent and make it larger when necessary.
		/// </summary>
		/// <param name="block">the validated block's</param>
		private void validateParentBlock (Reference block)
		{
			Reference parentBlock = getParentBlock(block);
		
			if (parentBlock != null)
			{
				validateBlock(parentBlock);
			}
			//if we are here it means this message is an ancestor for all parent blocks
			else
			{
				validateDiagram();
			}
		}	

		/// <summary>
		/// This method validates the diagram from main block to the smaller blocks and set the new block position
		/// </summary>
		internal void validateDiagram()
		{
			//-----validate diagram height - main blocks
		
			//initial block position
			int yPos = globalY;
		
		
			//select all main blocks
			IList mainBlocks = getMainBlocks();
			foreach (Reference mainBlock in mainBlocks)
			{
				if (mainBlock == null || mainBlock.isDeleted())
				{
					continue;
				}
			
				//offset of each block
				int pos = getBlockPosition(mainBlock);
				int offset = yPos - pos;
			
				// Main blocks are only pushed down to clear the one above them. A main block that
				// overlaps nothing keeps its position.
				if (offset > 0)
				{
					offsetBlock(mainBlock, offset);
				}
			
				yPos = getBlockBottom(mainBlock) + botActivationGap;
			}
		
			
			//set chain predecessors
			validateChainPredecessors(mainBlocks);
			
			// The trailing gap after the last block is removed, so the lifeline ends
			// vObjectRemainder below the last bottom.
			yPos = yPos - botActivationGap;
			adjustObjects(getObjects(), yPos + vObjectRemainder);
		}
		
		/// <summary>
		/// Resizes the predecessors of the chain messages to fit the activations branched to them.
		/// </summary>
		/// <param name="mainBlocks">chain</param>
		private void validateChainPredecessors(IList mainBlocks)
		{
			foreach (Reference mainBlock in mainBlocks)
			{
				if (mainBlock == null || mainBlock.isDeleted())
				{
					continue;
				}
				
				//set predecessor shape height to fit activations and messages branched to the successors
				Reference predecessor = mainBlock.Source as Reference;
				INodeShape fromObj = getShapeForReference(predecessor) as INodeShape;
				
				Reference successor = mainBlock.Destination as Reference;
				INodeShape toObj = getShapeForReference(successor) as INodeShape;
			
				int yPos2 = getBranchedActivationsBottom(predecessor.getEntity(), mainBlock.getEntity());
				// The predecessor is stretched to the lower of its successor's bottom and the
				// branched activations. This happens only when there are branched activations
				// (yPos2 > 0).
				int height = toObj != null && toObj.DisplayBox.Bottom >= yPos2 ? toObj.DisplayBox.Bottom : yPos2;
			
				if (fromObj != null && yPos2 > 0)
				{
					fromObj.Size = new Size(fromObj.Size.Width, height - fromObj.Location.Y);	
				}
			}
		}

	
		/// <summary>
		/// This method places the objects horizontally in x order so that they do not overlap.
		/// </summary>
		private void validateObjectPlacement ()
		{
			//initial block position
			int x = topDiagramInset;
		
			ICollection<Reference> objects =  getXSortedObjects();
		
			foreach (Reference objectRef in objects)
			{
				INodeShape objectShape = getShapeForReference(objectRef) as INodeShape;
				if (objectShape == null)
				{
					continue;
				}
				
				Rectangle bounds = objectShape.DisplayBox;
				//validate the x
				if (bounds.X < x)
				{
					objectShape.Location = new Point(x, bounds.Y);
				}

				x = objectShape.DisplayBox.Right + hObjectGap;
				//most simple algorithm is to place all objects in one row.
			}
		}

		/// <summary>
		/// Returns the objects of the diagram ordered by x-location.
		/// </summary>
		private ICollection<Reference> getXSortedObjects ()
		{
			List<Reference> objects = new List<Reference>();
			
			//sort object references by x-position
			ICollection<Reference> rawObjects = getObjects();
			foreach (Reference objectRef in rawObjects)
			{
				INodeShape objectShape = getShapeForReference(objectRef) as INodeShape;
				int i = 0;
				for (i = 0; i < objects.Count; i++)
				{
					if (objectShape == null)
					{
						i = objects.Count;
						break;
					}

					INodeShape shape = getShapeForReference(objects[i]) as INodeShape;
					if (shape == null)
					{
						break;
					}

					Point location = objectShape.Location;
					// Objects at Y 0 are appended at the end rather than sorted. Objects without a
					// shape are also placed after everything already collected.
					if (location.Y != 0)
					{
						if (location.X <= shape.Location.X)
						{
							break;
						}
					}
				}
				
				objects.Insert(i, objectRef);
			}
			return objects;
		}
		
		/// <summary>
		/// Looks for object shapes among the reference collection and adjusts their bounds according to
		/// their activations and lifeline position.
		/// </summary>
		/// <param name="objects">set of objects</param>
		private void adjustObjects (ICollection<Reference> objects)
		{
			//initial block position
			foreach (Reference obj in objects)
			{
				adjustObject(obj);
			}
		}

		/// <summary>
		/// Looks for object shapes among the reference collection and adjusts their bounds according to
		/// their activations and lifeline position.
		/// </summary>
		private void adjustObjects ()
		{
			adjustObjects(getObjects());
		}


		/// <summary>
		/// Looks for and re-sizes and re-locates objects shape on the diagram according to newly added messages.
		/// </summary>
		/// <param name="obj">the object reference</param>
		private void adjustObject (Reference obj)
		{
			int height = 90;//some app-s use this height
			// Lifelines reach vObjectRemainder below the lowest activation, and they are never
			// shorter than 90.
			int bottom = getActivationsBottom() + vObjectRemainder;
		
			if (bottom < height)
			{
				bottom = height;
			}
		
			adjustObject(obj, bottom);
		}

		/// <summary>
		/// Looks for and re-sizes and re-locates objects shape on the diagram according to newly added messages.<br/>
		///  </summary>
		/// <param name="obj">the object reference</param>
		/// <param name="bottom">the bottom of the object</param>
		private void adjustObject (Reference obj, int bottom)
		{
			//containing sequenece object
			SequenceObjectShape oshape = (getShapeForReference(obj) as SequenceObjectShape);

			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (oshape == null)
			{
				return;
			}
		
			//GIEvent.willChange
			oshape.willChange();
			//GIEvent.sizeChanged
			oshape.EventsLocked = true;

			//get initial Y
			int yPos = objectConstructed(obj) ? getObjectActivationTop(obj) - 40 : 20;
		
			//translate an object
			oshape.Location = new Point(oshape.Location.X, yPos);
		
			//calculate object height
			int bottom2 = objectDestructed (obj) ? getObjectActivationBottom(obj) +  selfMessageGap : bottom;
			//resize an object
			oshape.Size = new Size(oshape.Size.Width, bottom2 - yPos);
		
			//GIEvent.sizeChanged
			oshape.EventsLocked = false;
			//GIEvent.changed
			oshape.changed();
		}
	
	

//auxilliary methods
/////////////////////		





		/// <summary>
		/// This method returns all statements and activations elements that placed inside the given activation.<br/>
		/// All elements are sorted by "uin" in ascending order (means the last added element is located
		/// somewhere at the end of the list) - messages laying in sequence must be optimized saecuentially.
		/// </summary>
		/// <param name="actOrStmt">the activation or statement being sorted</param>
		/// <returns>list of elements</returns>
		private IList getSubBlocks (Reference actOrStmt)
		{		
			ArrayList subBlocks =  new ArrayList();
			
			//all messages and activations inside a block
			ReferenceEnumeration refs = actOrStmt.references();
			while (refs.hasMoreElements())
			{
				Reference refer = refs.next();
				String metaClass = refer.getUniqueName().getMetaclass();
				
				//no sense to use isChainMessage - it could be not initialized
				if (!refer.isDeleted() && ("Message Link".Equals(metaClass) || "Conditional Block".Equals(metaClass)))
				{
					// Deleted references are skipped. Only messages and conditional blocks count
					// as blocks, and plain activations are reached through their messages.
					subBlocks.Add(refer);
				}
			}
			
			//add selected branched blocks to this parent
			IList precendingBranchedActivations = actOrStmt.getEntity().getObjectPropertyValue("Branched_Activations") as IList;
			if (precendingBranchedActivations != null)
			{
				foreach(Entity branchedActivation in precendingBranchedActivations)
				{
					EntityEnumeration children = branchedActivation.childEntities();
					while (children.hasMoreElements())
					{
						Entity child = children.next();
						//there is only one message per activation
						if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
						{
							Reference childRef = myRC.FindReferenceForOrigin(child);
							if (childRef != null)
							{
								subBlocks.Add(childRef);
							}
						}
					}
				}
			}
			
			
			//sort child references by id in ascending order
			if (subBlocks.Count > 1)
			{
				// Sorting by RefOrderSorter gives the stacking order. Branched messages appended
				// above are placed among the direct children by that order.
				subBlocks.Sort(new RefOrderSorter());
			}
		
			return subBlocks;
		}

		/// <summary>
		/// This method returns all main messages on the diagram. Chain_Sequence property list is used as source (ordered list).<br/>
		/// All elements are sorted in chain order (means the first message in chain is founded
		/// somewhere in the beginning of the list) - messages laying in sequence must be optimized saecuentially.
		/// </summary>
		/// <returns>list of selected messages</returns>
		private IList getMainBlocks ()
		{		
			// Chain_Sequence is returned as is, not copied, so callers iterate the live list. When
			// it is missing, an empty list makes the layout a no-op.
			ArrayList mainBlocks = myRC.getObjectPropertyValue("Chain_Sequence") as ArrayList;
			if (mainBlocks == null)
			{
				return new ArrayList();
			}
			return mainBlocks;
		}
	
		private ICollection<Reference> getObjects ()
		{		
			List<Reference> objects = new List<Reference>();
		
			ReferenceEnumeration refs = ((Reference)(myRC)).references();
			while (refs.hasMoreElements())
			{
				Reference refer = refs.next();

				String metaClass = refer.getUniqueName().getMetaclass();

				if (refer != null && !refer.isDeleted()
					&& metaClass != null				
					&& metaClass.Equals("Object") 
					/* this hidden object can not be laid out (AbstractActor stereotyped class) */
					&& !bool.TrueString.Equals(refer.getPropertyValue("$hidden")))
				{
					objects.Add(refer);
				}
			}
		
			return objects;
		}
	
		private void offsetBlock (Reference block, int offset)
		{
			//message
			if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
			{
				offsetMsgBlock (block, offset);
			}
			else
			{
				offsetStmtBlock(block, offset);
			}
		}
		private void offsetMsgBlock (Reference block, int offset)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
			
			SMessageLinkShape ls = getShapeForReference(block) as SMessageLinkShape;
		
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (ls == null)
			{
				return;
			}
			
			//should be always positively resized (do not take into the account predecessor self message)
			bool resizeableBlock = (InteractionModelUtil.IsChainMessage(block) || IsMessageBranched(block));
			
			//get the predecessor object
			Reference predecessor = getMessagePredecessor(block);
			NodeShape fromObj = getShapeForReference(predecessor) as NodeShape;
			
			//get the successor
			Reference successor = getMessageSuccessor(block);
			NodeShape toObj = getShapeForReference(successor) as NodeShape;
		
			//get the new Y for this block
			int yPos = getBlockPosition(block) + offset;

			bool construction = messageCallConstructor(block);
			bool nonAtomicDlv = messageNADelivery(block);
			
			//disable messages relayout when resize due to message translation
			fromObj.EventsLocked = true;
			toObj.EventsLocked = true;
			setBlockEndPoints(block, yPos, fromObj.DisplayBox, toObj.DisplayBox, nonAtomicDlv, construction);
			
			if (resizeableBlock)
			{
				//resize predecessor
				fromObj.Location = new Point(fromObj.Location.X, yPos);
			}

			//update block position
			
			//update block location when self message add
			//update block location if constructor
			if (construction)
			{
				yPos = yPos + halfHead;
			}

			if (nonAtomicDlv)
			{
				yPos = yPos + 15;
			}
			
			if (IsMessageSelf(block))
			{
				yPos = yPos + selfMessageGap;
			}
	

			//translate successor			
			toObj.Location = new Point(toObj.Location.X, yPos);

			//get the block for moving
			IList subBlocks = getSubBlocks(successor);
			
			//move blocks
			foreach (Reference block1 in subBlocks)
			{
				// The whole subtree is shifted by the same offset, so nested blocks keep their
				// relative layout.
				offsetBlock(block1, offset);
			}

			//update return link points
			validateRelatedReturnLinks(block);
			
			//enable messages relayout when resize due to message translation
			fromObj.EventsLocked = false;
			toObj.EventsLocked = false;
			
			updateElements(successor);

			//as connection point is moved predecessor relayout are required
			//optimizeElementFlags
			if (resizeableBlock)
			{
				updateElements(predecessor);
			}
		}
		private void offsetStmtBlock (Reference block, int offset)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}

			// The new top is the cached top plus the offset. If the cache already holds the moved
			// position, the offset is applied twice.
			int yPos = getBlockPosition(block) + offset;
		
			//YPosition Left Bottom = Statement
			INodeShape stmtShape = getShapeForReference(block) as INodeShape;

			stmtShape.Location = new Point(stmtShape.Location.X, yPos);
		
			//get the block for moving
			IList subBlocks = getSubBlocks(block);


			//move blocks
			foreach (Reference block1 in subBlocks)
			{
				offsetBlock(block1, offset);
			}

			updateElements(block);
		}


		private int getActualBlockPosition (Reference block)
		{
			SMessageLinkShape refl = getShapeForReference(block) as SMessageLinkShape;
			return refl.SourcePoint.Y;
		}

		private void validateBlocksByX ()
		{
			IList mainBlocks = getMainBlocks();
			foreach (Reference mainBlock in mainBlocks)
			{
				validateBlockByX(mainBlock);
			}
		}

		private void validateBlockByX (Reference block)
		{
			//check if ref exists
			if (block == null || block.isDeleted())
			{
				return;
			}
			SMessageLinkShape refl = getShapeForReference(block) as SMessageLinkShape;
				
			//the message is not drawn on the diagram, does NOT have any referenced diagrams.
			if (refl == null)
			{
				return;
			}
		
			IList blocks = null;

			//check ref persisted
			//it could be removed by dialog "Restore diagram by model" during object move or else
			if ((block != null) && !block.isDeleted())
			{
				//MESSAGE
				if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
				{
					//get both objects
					IShape predecessor = getShapeForReference(getMessagePredecessor(block));
					Reference successor = getMessageSuccessor(block);
					IShape toObj = getShapeForReference(successor);
			
					bool construction = messageCallConstructor(block);
			
					//update only the x positions, it musn't effect the Y position
					setBlockXPoints(block, predecessor.DisplayBox, toObj.DisplayBox, false, construction);
				
					//update return link points
					if (InteractionModelUtil.HasReturnLink(block))
					{
						validateReturn(InteractionModelUtil.FindReturnLink(block));
					}

					blocks = InteractionModelUtil.CollectMessagesFromActivation(successor);
				}
				//STATEMENT
				else
				{
					blocks = InteractionModelUtil.CollectMessagesFromActivation(block);
				}
			}
			//get the block for moving			
			foreach (Reference block2 in blocks)
			{
				validateBlockByX(block2);
			}
		
		}

		private void setBlockEndPoints (Reference block, int yPos, Rectangle predBounds, Rectangle succBounds, bool nonAtomicDlv, bool construction)
		{
			SMessageLinkShape def = getShapeForReference(block) as SMessageLinkShape;
			//get x point
			bool self = IsMessageSelf(block);			
			
			if (IsMessageBranched(block))
			{
				updateBranchConnector(block, def);
			}
			
			Reference predecessor = block.Source as Reference;
			IList branchedActivations = predecessor.getObjectPropertyValue("Branched_Activations") as IList;
			
			if (branchedActivations != null)
			{
				foreach(Reference activation in branchedActivations)
				{
					IList messagesInBranchedActivation = InteractionModelUtil.CollectMessagesFromActivation(activation);
					// Each branched activation is taken to hold at least one message. An empty one
					// throws here.
					updateBranchConnector(messagesInBranchedActivation[0] as Reference, null);
				}
			}
		
			
			//self message
			if (self)
			{
				int x1 = predBounds.Left + selfMessageGap;
				// A negative yPos means "keep the current Y", so only X is recomputed. For self
				// messages y2 sits selfMessageGap lower, which makes the loop.
				int y1 = yPos >= 0 ? yPos : def.SourcePoint.Y;
			
				int x2 = succBounds.Left + selfMessageGap;
				int y2 = yPos >= 0 ? yPos + selfMessageGap : def.DestinationPoint.Y;

				if (nonAtomicDlv)
				{
					y2 = y2 + 15;
				}
			
				//set Y in relation to real Y set for the message. To obtain real Y use method "getBlockPosition"
				Point[] points = new Point [4];
				points[0] = new Point (x1, y1);
				// The self loop goes 30 to the right and selfMessageGap down, then back into the
				// nested activation.
				points[1] = new Point (x1 + 30, y1);
				points[2] = new Point (x1 + 30,  y1 + selfMessageGap);
				points[3] = new Point (x2, y2);

				//setting only controll points, other points are calcualted automatically
				def.setPoints(points);
			}
			//dialog & other messages
			else
			{
				int x1 = predBounds.Left;
				int y1 = yPos >= 0 ? yPos : def.SourcePoint.Y;
			
				int x2 = succBounds.Left;
				int y2 = yPos >= 0 ? yPos : def.DestinationPoint.Y;
			
				// The non-atomic +15 is applied only for a positive yPos. A zero yPos keeps the
				// plain y2.
				if (yPos > 0)
				{
					if (nonAtomicDlv)
					{
						y2 = y2 + 15;
					}
				}
				//set the same X for zigzag 

				//from left to right
				if (fromLeftToRight(predBounds, succBounds))
				{
					x1 = x1 + selfMessageGap;
					if (construction)
					{
						Reference successorObject = getSuccessorObjectForMessage(block);
						IShape successorObjectShape = getShapeForReference(successorObject);
						// A constructor message ends at the created object's head, on its left
						// side going right and on its right side going left, and not at the
						// activation.
						x2 = successorObjectShape.X;	
					}
				}
				//from right to left
				else
				{
					x2 = x2 + selfMessageGap;
					if (construction)
					{
						Reference successorObject = getSuccessorObjectForMessage(block);
						IShape successorObjectShape = getShapeForReference(successorObject);
						var yPosLocal = successorObjectShape.DisplayBox;
						x2 = yPosLocal.Right;
					}
				}
			
			
				//set Y in relation to real Y set for the message. To obtain real Y use method "getBlockPosition"
				def.setPoints(new Point [] {new Point (x1, y1), new Point(x2, y2)});
			}
		
			//trigger label update
			def.updateLabelPositions();
		
			//manage connectors for branched blocks
			updateConnectorsOfBranchedBlocks(block);
		
			//optimizeElementFlags
			updateElements(block);
		}


		private void setBlockXPoints (Reference block, Rectangle predBounds, Rectangle succBounds, bool nonAtomicDlv, bool construction)
		{
			SMessageLinkShape def = getShapeForReference(block) as SMessageLinkShape;
			//get x point
			bool self = IsMessageSelf(block);			

			if (IsMessageBranched(block))
			{
				updateBranchConnector(block, def);
			}
			
			Reference predecessor = block.Source as Reference;
			IList branchedActivations = predecessor.getObjectPropertyValue("Branched_Activations") as IList;
			
			if (branchedActivations != null)
			{
				foreach(Reference activation in branchedActivations)
				{
					IList messagesInBranchedActivation = InteractionModelUtil.CollectMessagesFromActivation(activation);
					updateBranchConnector(messagesInBranchedActivation[0] as Reference, null);
				}
			}

			//self message
			if (self)
			{
				int x1 = predBounds.Left + selfMessageGap;
				// Y values come from the current shape, so this only moves the message
				// horizontally.
				int y1 = def.SourcePoint.Y;
			
				int x2 = succBounds.Left + selfMessageGap;
				int y2 = def.DestinationPoint.Y;

				if (nonAtomicDlv)
				{
					y2 = y2 + 15;
				}

				//set X in relation to outgoing point.
				Point[] points = new Point [4];
				points[0] = new Point (x1, y1);
				points[1] = new Point (x1 + 30, y1);
				points[2] = new Point (x1 + 30,  y1 + selfMessageGap);
				points[3] = new Point (x2, y2);

				//setting only controll points, other points are calcualted automatically
				def.setPoints(points);
			}
			//dialog & other messages
			else
			{
				int x1 = predBounds.Left;
				int y1 = def.SourcePoint.Y;
			
			
				int x2 = succBounds.Left;
				int y2 = def.DestinationPoint.Y;
			
				//set the same X for zigzag 
				
				//from left to right
				if (fromLeftToRight(predBounds, succBounds))
				{
					x1 = x1 + selfMessageGap;
					if (construction)
					{
						Reference successorObject = getSuccessorObjectForMessage(block);
						IShape successorObjectShape = getShapeForReference(successorObject);
						x2 = successorObjectShape.X;
					}
				}
				//from right to left
				else
				{
					x2 = x2 + selfMessageGap;
					if (construction)
					{
						Reference successorObject = getSuccessorObjectForMessage(block);
						IShape successorObjectShape = getShapeForReference(successorObject);
						var yPos = successorObjectShape.DisplayBox;
						x2 = yPos.Right;
					}
				}

				//set X in relation to outgoing point.
				def.setPoints(new Point[] {new Point (x1, y1), new Point(x2, y2)});

			}
		
			//trigger label update
			def.updateLabelPositions();
		
			//manage connectors for branched blocks
			updateConnectorsOfBranchedBlocks (block);
		}

		/// <summary>
		/// This method updates x-connectors of block if any of its parents is branched. All elements 
		/// before branched element should move up on smaller activation horizontal connector.
		/// </summary>
		/// <param name="block">the block we need to adjust.</param>
		private void updateConnectorsOfBranchedBlocks (Reference block)
		{
			Entity predecessor = block.getEntity().Source as Entity;
			IList branchedActivations = predecessor.getObjectPropertyValue("Branched_Activations") as IList;
			
			if (branchedActivations != null)
			{
				foreach(Entity activationEntity in branchedActivations)
				{
					EntityEnumeration branchedMessages = activationEntity.childEntities();
					while (branchedMessages.hasMoreElements())
					{
						Entity messageEntity = branchedMessages.next();
						//there is only one message per activation
						if ("Message Link".Equals(messageEntity.getUniqueName().getMetaclass()))
						{
							Reference messageRef = myRC.FindReferenceForOrigin(messageEntity);
							if (messageRef != null)
							{
								updateBranchConnector(messageRef, null);
							}
						}
				
					}
				}
			}
		}


		private void updateBranchConnector (Reference block, SMessageLinkShape blockShape)
		{
			if (blockShape == null)
			{
				blockShape = getShapeForReference(block) as SMessageLinkShape;
			}
			
			//anchor connector
			Reference anchorMessageRef = myRC.FindReferenceForOrigin(InteractionModelUtil.GetBranchingAnchor(block));
			
			if (anchorMessageRef != null && !anchorMessageRef.isDeleted())
			{
				ILinkShape anchorConnector = getShapeForReference(anchorMessageRef) as ILinkShape;
				Point anchorConnecotrPoint = anchorConnector.SourcePoint;
				
				// For an anchor pointing right to left, the connector point is moved by
				// selfMessageGap, the activation width used elsewhere.
				if (!fromLeftToRight(anchorMessageRef))
				{
					anchorConnecotrPoint.X += selfMessageGap;
				}
				
				blockShape.BranchAnchorPoint = anchorConnecotrPoint;
				// This records whether the anchor lies below the branched message, so the shape
				// can draw its connector upward.
				blockShape.AnchorBelowBranched = (anchorConnector.SourcePoint.Y > blockShape.SourcePoint.Y);
			}
		}




//methods with actual coordinates of elements
////////////////////////////////////////////


		/// <summary>
		/// This method returns the position of the bottom edge of the block.<br/>
		/// It returns the height of the statement or of the last successor message bottom edge, which represents a call block.
		/// </summary>
		/// <param name="block">the inspect block</param>
		/// <returns>the bottom edge of the block</returns>
		private int getBlockBottom (Reference block)
		{
			//check main block
			if (block.isDeleted())
			{
				return 0;
			}
		
			//for messages
			if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
			{
				//message destination is always activation
				Reference link2Ref = getMessageSuccessor(block);
				
				INodeShape link2Shape = getShapeForReference(link2Ref) as INodeShape;
				if (link2Shape != null)
				{
					Rectangle succBounds = link2Shape.DisplayBox; 
					return succBounds.Bottom;
				}
				
				return 0;
			}
			//for statements
			else
			{
				INodeShape def = getShapeForReference(block) as INodeShape;
		
				if (def != null)
				{
					Rectangle predBounds = def.DisplayBox; 
					return predBounds.Bottom;
				}
			}
	 
			return 0;
		}


		private Reference getBlockByActivation (Reference activation)
		{
			IList mainBlocks = InteractionModelUtil.GetChainSequence(myRC);
			if (mainBlocks == null || mainBlocks.Count == 0)
			{
				return null;
			}
		
			//select block
			Reference block = InteractionModelUtil.GetPredecessorMessage(activation);
			
			//for extensions activation has no preceding message, so it is selected by chain number
			if (block == null)
			{
				int i = InteractionModelUtil.GetChainNumber(activation);
				if (i > 0)
				{
					// Chain numbers start at 1, so number i maps to index i-1. A number of 0 or
					// less yields null.
					block = mainBlocks[i-1] as Reference;
				}
			}

			return block;
		}
	
	
		private Reference getParentBlock (Reference block)
		{
			//branched message -> parent is the anchor activation's branching block
			if (InteractionModelUtil.IsBranchedMessage(block))
			{
				var reference = block.Source as Reference;
				Object anchorActicationUin = reference.getEntity().getObjectPropertyValue("Anchor_Activation");
				// This assumes Anchor_Activation is set on every branched message's source. A
				// missing value throws when it is cast to int.
				Entity anchorActivation = ModelAccess.getInstance().findElement((int)anchorActicationUin) as Entity;
				if ("Conditional Block".Equals(anchorActivation.getUniqueName().getMetaclass()))
				{
					Reference parentRef = myRC.FindReferenceForOrigin(anchorActivation);
					return parentRef;
				}
			}
		
			//for activation
			Reference parent = block.getParentReference();
			// A message inside an activation has the message that opened that activation as its
			// parent. This assumes there is always a parent reference.
			if ("Activation".Equals(parent.getUniqueName().getMetaclass()))
			{
				return InteractionModelUtil.GetPredecessorMessage(parent);
			}

			//for non-activation blocks like combined fragments.
			if ("Conditional Block".Equals(parent.getUniqueName().getMetaclass()))
			{
				return parent;
			}

			return null;
		}


		private Reference getMessageSuccessor (Reference msg)
		{
			return msg.Destination as Reference;
		}
	
		private Reference getMessagePredecessor (Reference msg)
		{
			return msg.Source as Reference;
		}
	




		private IShape getShapeForReference (Reference objRef)
		{
			if (objRef == null)
			{
				return null;
			}

			return myDS.getDiagramElement(objRef.getUniqueName().getID());
		}
	
		/// <summary>
		/// Searches for the parent object reference and obtains sequence shape of this reference.
		/// </summary>
		/// <param name="reference">reference to some element</param>
		/// <returns>Sequence object shape that is direct parent of element represented by given reference</returns>
		private SequenceObjectShape getObjectShapeFor (Reference reference)
		{
			Reference parent = ModelSearchHelper.FindParentReferenceByMetaclass(reference, "Object");
			if (parent == null)
			{
				return null;
			}
			return getShapeForReference(parent) as SequenceObjectShape;
		}
	
		/// <summary>
		/// This method calculates the new height of this object.<br />
		/// It finds the last message of the diagram and returns this position.
		/// </summary>
		/// <returns>Y an y-position of the bottom edge</returns>
		private int getActivationsBottom ()
		{
			//temp
			int yPos = 0;
			
			//search for activation on this object
			ICollection<Reference> objects = getObjects();
			foreach (Reference obj in objects)
			{
				int maxY = getObjectActivationBottom(obj);
			
				if (maxY > yPos)
				{
					yPos = maxY;
				}
			}
		
			return yPos;
		}
	
		/// <summary>
		/// This method calculates the new height of this object.<br />
		/// It finds the last activation of the object and returns this position.
		/// </summary>
		/// <param name="obj">the object</param>
		/// <returns>Y an y-position of the bottom edge</returns>
		private int getObjectActivationBottom (Reference obj)
		{
			//temp
			int yPos = 0;
		

			//for Sequence objects
			ReferenceEnumeration children = obj.references();
			while (children.hasMoreElements())
			{
				Reference refer = children.next();

				if (!refer.isDeleted())
				{
					//only activations are taken into account
					string metaclass = refer.getUniqueName().getMetaclass();
					if (metaclass != null && metaclass.Equals("Activation"))
					{
						//calculate Y
						IShape statement = getShapeForReference(refer) as IShape;
				
						//check persisted
						if (statement == null)
						{
							continue;
						}
								
						//calculate y
						int bottom = statement.DisplayBox.Bottom;
						//optimize
						if (bottom > yPos)
						{
							yPos = bottom;
						}
					}
				   
				}
				
			}

			return yPos;
		}
	
		/// <summary>
		/// This method calculates the top of the activations on the diagram.<br />
		/// It finds the first activation of the diagram and returns this position.
		/// </summary>
		/// <returns>Y an y-position of the top edge</returns>
		private int getActivationsTop ()
		{
			//temp
			int yPos = 90000;
			
			//search for activation on this object
			ICollection<Reference> objects = getObjects();
			foreach (Reference obj in objects)
			{
				int minY = getObjectActivationTop(obj);
			
				if (minY < yPos)
				{
					yPos = minY;
				}
			}
		
			return yPos;
		}
	
		/// <summary>
		/// This method calculates the top of the activations of this object.<br />
		/// It finds the first activation of the object and returns this position.
		/// </summary>
		/// <param name="obj">the object</param>
		/// <returns>Y an y-position of the top edge</returns>
		private int getObjectActivationTop (Reference obj)
		{
			//temp
			int yPos = int.MaxValue;
		

			//for Sequence objects
			ReferenceEnumeration children = obj.references();
			while (children.hasMoreElements())
			{
				Reference refer = children.next();
				if (!refer.isDeleted())
				{
					//only activations are taken into account
					string metaclass = refer.getUniqueName().getMetaclass();
					if (metaclass != null && metaclass.Equals("Activation"))
					{
						//calculate Y
						IShape statement = getShapeForReference(refer) as IShape;
				
						//check persisted
						if (statement == null)
						{
							continue;
						}
								
						//calculate y
						int Y = statement.Y;
						//optimize
						if (Y < yPos)
						{
							yPos = Y;
						}
					}
				   
				}
			}
			
			return yPos;
		}
	
		/// <summary>
		/// This method returns object reference for the target operation of this message.<br />
		/// This method is used for the construction message.
		/// </summary>
		/// <param name="message">the checked message block</param>
		/// <returns>object</returns>
		private Reference getSuccessorObjectForMessage (Reference message)
		{
			//this message is constructor message
				
			Reference successor = getMessageSuccessor(message);
		
			return ModelSearchHelper.FindParentReferenceByMetaclass(successor, "Object");
		}

		/// <summary>
		/// This method checks if the connection between the given bounds goes from left to right.
		/// </summary>
		/// <param name="srcBounds"></param>
		/// <param name="dstBounds"></param>
		/// <returns></returns>
		private bool fromLeftToRight(Rectangle srcBounds,  Rectangle dstBounds)
		{
			// Only the left edges are compared, so equal X counts as right to left.
			return srcBounds.X < dstBounds.X;
		}
	
		/// <summary>
		/// This method checks if specified connection is moving from left to right
		/// </summary>
		/// <param name="message">message</param>
		/// <returns></returns>
		bool fromLeftToRight(Reference message)
		{
			ILinkShape shape = getShapeForReference(message) as ILinkShape;
			
			Point source = shape.SourcePoint;
			Point destination = shape.DestinationPoint;
			return source.X < destination.X;
		}

		private int getMessageSourceYPosition(Reference refer)
		{
			ILinkShape shape = getShapeForReference(refer) as ILinkShape;
			if (shape != null)	
			{
				return shape.SourcePoint.Y;
			}
			return 0;
		}
	

		private int getBlockYPosition (Reference refer)
		{
			IShape shape = getShapeForReference(refer);
			if (shape != null)	
			{
				return shape.Location.Y;
			}
			return 0;
		}
	
	
		
		/// <summary>
		/// used when some operation processed with diagram and reference coordinate should be updated.
		/// </summary>
		internal void updateElements (Reference reference)
		{
			// The cache holds two kinds of value: messages store their source Y as an int, every
			// other block stores its whole display box as a Rectangle. getBlockPosition and
			// getActivationBounds unbox according to the same metaclass test, so the two must stay
			// in step.
			if ("Message Link".Equals(reference.getUniqueName().getMetaclass()))
			{
				ILinkShape shape = getShapeForReference(reference) as ILinkShape;
				if (shape != null)
				{
					// Both branches of the conditional give the same value, so self messages are
					// cached by their source Y like any other message.
					elements[reference] = IsMessageSelf(reference) ? shape.SourcePoint.Y : shape.SourcePoint.Y;
				}
			}
			else
			{
				IShape shape = getShapeForReference(reference);
				if (shape != null)
				{
					elements[reference] = shape.DisplayBox;
				}
			}
		}
	
		/// <summary>
		/// Returns the cached Y of a block: a message's source Y, or the top of a statement's or
		/// activation's rectangle. The cache is filled on first access, so the value is the
		/// position before the current edit. Returns 0 when the block has no shape.
		/// </summary>
		private int getBlockPosition (Reference block)
		{
			if (!elements.Contains(block))
			{
				updateElements(block);
			}
			
			object val = elements[block];
			if (val == null)
			{
				return 0;
			}
			
			if ("Message Link".Equals(block.getUniqueName().getMetaclass()))
			{
				return (int)val;
			}
			else
			{
				return ((Rectangle)val).Top;
			}
		}
		
		private Rectangle getActivationBounds (Reference activation)
		{
			if (!elements.Contains(activation))
			{
				updateElements(activation);
			}
		
			object value = elements[activation];
			
			// This unboxes to Rectangle, so it only works for non-message references. If the
			// reference has no shape, the cached value is null and the cast throws.
			return (Rectangle)value;
		}
	

		/// <summary>
		/// This method checks the message is self.
		/// </summary>
		/// <param name="message"></param>
		/// <returns>true if the message is self</returns>
		private bool IsMessageSelf (Reference message)
		{
			// The message counts as self when its source is the parent of its destination, that
			// is, when it calls into a nested activation of the same lifeline.
			return (object)(message.Source as Reference) == (message.Destination as Reference).getParentReference();
		}


		private bool IsMessageBranched (Entity message)
		{
			return !(message.getPropertyValue("@branchingAnchorUid") == null);
		}
		
		private bool IsMessageBranched (Reference message)
		{
			return IsMessageBranched(message.getEntity());
		}
			

		/// <summary>
		/// This method checks the object is constructed.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>true if the object is constructed, false - other objects</returns>
		private bool objectConstructed (Element obj)
		{
			Entity ent = InteractionModelUtil.GetEntity(obj);

			//get property as string
			string construction = ent.getPropertyValue("@Constructed");
			return bool.TrueString.Equals(construction);
		}
		
		private bool objectDestructed (Element obj)
		{
			Entity ent = InteractionModelUtil.GetEntity(obj);
			
			//get property as string
			string destruction = ent.getPropertyValue("@Destructed");
			return bool.TrueString.Equals(destruction);
		}

		//method for recognizing of the message as constructor (destructor) or transformator (backend or something else)
	
		/// <summary>
		/// This method checks the message is destructor message.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns>true if the message is destruction message, false - other messages</returns>
		private bool messageCallDestructor (Element msg)
		{
			Entity ent = InteractionModelUtil.GetEntity(msg);

			//get property as string				
			string destruction = ent.getPropertyValue("@Destruction");
			return bool.TrueString.Equals(destruction);
		}
	
		/// <summary>
		/// This method checks the message is constructor message.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns>true if the message is construction message, false - other messages</returns>
		private bool messageCallConstructor (Element msg)
		{
			Entity ent = InteractionModelUtil.GetEntity(msg);

			//get property as string				
			string construction = ent.getPropertyValue("@Creation");
			return bool.TrueString.Equals(construction);
		}
		
		private bool messageNADelivery (Element msg)
		{
			Entity ent = InteractionModelUtil.GetEntity(msg);

			//get property as string				
			string construction = ent.getPropertyValue("@NonatomicDelivery");
			return bool.TrueString.Equals(construction);
		}
	}
}
