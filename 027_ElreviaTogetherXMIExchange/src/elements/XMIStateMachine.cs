/*
 * Collects the states, partitions, objects, flows and transitions of one context during export and
 * writes them as a UML StateMachine or ActivityGraph in XMI 1.1. Each add method first passes
 * through isAlreadyAdded, which records the element's entity so it is taken once and gives
 * clashing state names a numeric suffix. Adding a partition or an ActionState switches the tag to
 * ActivityGraph, so all additions must come before writeXMI11Element. Writing puts partition
 * contents and states inside the top composite state, then objects and flows, partitions and
 * transitions in their own sections.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	
	using System;
	using System.Collections;
	using System.Text;
	using XMLWriter = Elrevia.Together.XMIExchange.util.XMLWriter;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
	using XMIElementCollector = Elrevia.Together.XMIExchange.util.XMIElementCollector;
	using XMI11Export = Elrevia.Together.XMIExchange.util.XMI11Export;
	
	
	public class XMIStateMachine:XMIAbstractElement
	{
		public const System.String STATEMACHINE = "StateMachine";
		public const System.String STATEMACHINE_CONTEXT = STATEMACHINE + ".context";
		public const System.String STATEMACHINE_TOP = STATEMACHINE + ".top";
		public const System.String STATEMACHINE_TRANSITIONS = STATEMACHINE + ".transitions";
		public const System.String ACTIVITYGRAPH = "ActivityGraph";
		public const System.String ACTIVITYGRAPH_PARTITION = ACTIVITYGRAPH + "." + "partition";
		
		/// <summary>
		/// Entities already taken by isAlreadyAdded, shared by every add method, so an entity is
		/// not added twice even through different add methods.
		/// </summary>
		private System.Collections.ArrayList myElements; // ArrayList<Entity>
		private System.Collections.ArrayList myPartitions; // ArrayList<XMIPartition>
		/// <summary>
		/// State names handed out so far, used to keep state names unique within this machine.
		/// </summary>
		private System.Collections.ArrayList myNames; // ArrayList<System.String>
		
		private System.String myContextID;
		private XMIElementCollector myTransitionCollector;
		private XMIElementCollector myPartitionCollector;
		private XMIElementCollector myStateCollector;
		private XMIElementCollector myObjectCollector;
		
		private XMIElementCollector myFlowCollector;
		
		
		public override System.String getRegClass()
		{
			return "xmi:state_machine";
		}
		
		/// <summary>
		/// Sets only the parent returned by getRwiElement; collectors and lists stay unset, so the
		/// add and write methods rely on instances made by the other constructor.
		/// </summary>
		public XMIStateMachine(Entity parent)
		{
			myParent = parent;
		}
		
		public XMIStateMachine(XMLWriter writer, System.String contextID):base(writer)
		{
			myName = STATEMACHINE;
			myID = XMI11Export.getElementID(this);
			
			myContextID = contextID;
			myTransitionCollector = new XMIElementCollector(true);
			myPartitionCollector = new XMIElementCollector(true);
			myStateCollector = new XMIElementCollector(true);
			myObjectCollector = new XMIElementCollector(true);
			myFlowCollector = new XMIElementCollector(true);
			
			myPartitions = new System.Collections.ArrayList(10);
			myElements = new System.Collections.ArrayList(10);
			myNames = new System.Collections.ArrayList(10);
		}
		
		public virtual void  addFlow(XMIFlow xmiFlow)
		{
			if (isAlreadyAdded(xmiFlow))
			{
				return ;
			}
			myFlowCollector.addXMIElement(xmiFlow);
		}
		
		
		public override void  writeXMI11Element()
		{
			// Nothing is written when no state, object, transition or partition was added; flows
			// alone do not count.
			if (isEmpty())
			{
				return ;
			}
			
			myWriter.writeStartTag(UML_PREFIX, myName);
			myWriter.writeAttribute(XMI_ID, myID);
			System.String name = "State/Activity Model";
			myWriter.writeAttribute(XMI_NAME, name, true);
			myWriter.writeAttribute(XMI_VISIB, XMI_VISIB_PUBLIC);
			myWriter.writeAttribute(XMI_SPECIF, "true");
			myWriter.writeCloseBrasket();
			
			// Only the special export mode writes a context section referring to myContextID.
			if (util.XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag(UML_PREFIX, STATEMACHINE_CONTEXT, true);
				myWriter.writeStartTag(XMIElementImpl.FOUNDATION_PREFIX + "" + MODELELEMENT);
				myWriter.writeAttribute(XMI_ID_REF, myContextID);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag(UML_PREFIX, STATEMACHINE_CONTEXT);
			}
			
			writeXMI11Content();
			myWriter.writeEndTag(UML_PREFIX, myName);
		}
		
		public virtual void  addTransition(XMITransition xmiTransition)
		{
			if (isAlreadyAdded(xmiTransition))
			{
				return ;
			}
			myTransitionCollector.addXMIElement(xmiTransition);
		}
		
		public virtual void  addPartition(XMIPartition xmiPartition)
		{
			if (isAlreadyAdded(xmiPartition))
			{
				return ;
			}
			myPartitionCollector.addXMIElement(xmiPartition);
			
			myPartitions.Add(xmiPartition);
			myName = ACTIVITYGRAPH; // because partition is not allowed into state machine
		}
		
		public virtual void  addState(XMIState xmiState)
		{
			if (isAlreadyAdded(xmiState))
			{
				return ;
			}
			
			// An ActionState switches the output to ActivityGraph as well; this check runs after
			// isAlreadyAdded has registered the state.
			if (xmiState != null && "ActionState".Equals(xmiState.getName()))
			{
				myName = ACTIVITYGRAPH;
			}
			
			myStateCollector.addXMIElement(xmiState);
		}
		
		public virtual void  addObject(XMIClassifierRole xmiObject)
		{
			if (isAlreadyAdded(xmiObject))
			{
				return ;
			}
			myObjectCollector.addXMIElement(xmiObject);
		}
		protected internal virtual void  writeXMI11Content()
		{
			myWriter.writeStartTag(UML_PREFIX, STATEMACHINE_TOP, true);
			
			myWriter.writeStartTag(UML_PREFIX, COMPOSITESTATE);
			// The top composite state takes its ID from getDiagramElementID, apart from the
			// machine's own ID from getElementID.
			myWriter.writeAttribute(XMI_ID, XMI11Export.getDiagramElementID(this));
			myWriter.writeAttribute(XMI_NAME, "{top}", true);
			myWriter.writeAttribute(XMI_VISIB, XMI_VISIB_PUBLIC);
			myWriter.writeAttribute(XMI_SPECIF, XMI_SPECIF_FALSE);
			myWriter.writeCloseBrasket();
			
			myWriter.writeStartTag(UML_PREFIX, "" + COMPOSITESTATE + ".subvertex", true);
			
			// Partition children are written as subvertices before the states; the type check
			// skips any list entry that is not a partition.
			for (int i = 0; i < myPartitions.Count; i++)
			{
				if (myPartitions[i] is XMIPartition)
				{
					((XMIPartition) myPartitions[i]).writeXMI11Content();
				}
			}
			
			if (myStateCollector != null && !myStateCollector.isEmpty())
			{
				myStateCollector.write(myWriter);
			}
			
			myWriter.writeEndTag(UML_PREFIX, "" + COMPOSITESTATE + ".subvertex");
			
			myWriter.writeEndTag(UML_PREFIX, COMPOSITESTATE);
			myWriter.writeEndTag(UML_PREFIX, STATEMACHINE_TOP);
			
			// Objects and flows share one ownedElement section, written only if either has
			// entries.
			if (!myObjectCollector.isEmpty() || !myFlowCollector.isEmpty())
			{
				myWriter.writeStartTag(UML_PREFIX, NAMESPACE_OWNEDELEMENT, true);
				
				myObjectCollector.write(myWriter);
				myFlowCollector.write(myWriter);
				
				myWriter.writeEndTag(UML_PREFIX, NAMESPACE_OWNEDELEMENT);
			}
			
			
			if (myPartitionCollector != null && !myPartitionCollector.isEmpty())
			{
				myWriter.writeStartTag(UML_PREFIX, ACTIVITYGRAPH_PARTITION, true);
				myPartitionCollector.write(myWriter);
				myWriter.writeEndTag(UML_PREFIX, ACTIVITYGRAPH_PARTITION);
			}
			
			if (myTransitionCollector != null && !myTransitionCollector.isEmpty())
			{
				myWriter.writeStartTag(UML_PREFIX, STATEMACHINE_TRANSITIONS, true);
				myTransitionCollector.write(myWriter);
				myWriter.writeEndTag(UML_PREFIX, STATEMACHINE_TRANSITIONS);
			}
			else
			{
				Diagnostic.print("TransitionCollector is Empty!");
			}
		}
		
		private bool isEmpty()
		{
			if (!myStateCollector.isEmpty() ||
                !myObjectCollector.isEmpty() ||
                !myTransitionCollector.isEmpty() ||
                !myPartitionCollector.isEmpty())
			{
				return false;
			}
			return true;
		}
		
		/// <returns> "true" if element has been already parsed </returns>
		private bool isAlreadyAdded(XMIElementImpl xmiElement)
		{
			// The check and the registration happen in one call, so a false result also means the
			// element is now recorded.
			Entity elem = xmiElement.getRwiElement();
			if (myElements.Contains(elem))
			{
				return true;
			}
			else
			{
				myElements.Add(elem);
				if (xmiElement is XMIState)
				{
					System.String stateName = ((XMIState) xmiElement).getStateName();
					// Worked example: with Idle already taken, i=0 finds Idle and builds Idle0;
					// i=1 finds Idle0 free, renames the state to Idle0 and records it. A null name
					// tries an empty name first, then 0, 1 and so on.
					if (stateName == null || myNames.Contains(stateName))
					{
						System.Text.StringBuilder newName = null;
						if (stateName != null)
						{
							newName = new System.Text.StringBuilder(stateName);
						}
						else
						{
							newName = new System.Text.StringBuilder();
						}
						// If all 1000 attempts find the name taken, the state keeps its name and
						// nothing is added to myNames.
						for (int i = 0; i < 1000; i++)
						{
							if (myNames.Contains(newName.ToString()))
							{
								if (stateName != null)
								{
									newName = new System.Text.StringBuilder(stateName);
								}
								else
								{
									newName = new System.Text.StringBuilder();
								}
								newName.Append(i);
							}
							else
							{
								((XMIState) xmiElement).setStateName(newName.ToString());
								myNames.Add(newName.ToString());
								break;
							}
						}
					}
					else
					{
						myNames.Add(stateName);
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Returns the parent passed to the single-argument constructor rather than an entity of
		/// its own.
		/// </summary>
		public override Entity getRwiElement()
		{
			return myParent;
		}
	}
}
