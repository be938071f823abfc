using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	
	internal class SequenceNumberPropertyHelper
	{

		/// <summary>
		///  Changes the sequence number of a message.
		/// </summary>
		/// <param name="element">Element whose sequence number has to be changed, which is a send invocation entity or reference to it.</param>
		/// <param name="sequenceNumber">The new sequence number.</param>
		internal static void ChangeSequenceNumber(Element element,  String sequenceNumber)
		{
			Entity entity = ModelSearchHelper.GetEntity( element ); 
			
			InteractionModelHelper.IsChainInvocation(entity);
			
			// A blank number only clears the literal component; the message is not moved.
			bool removeOC = (sequenceNumber == null || sequenceNumber.Trim().Length == 0);

			if( removeOC )
			{
				try 
				{
					entity.setPropertyValue( "call_literalSequenceNumberComponent",(String)null);
				}
				catch(VetoException){}
				return ;
			}
						
			int lastDotIndex = sequenceNumber.LastIndexOf('.');
			
			bool rootLevel = (lastDotIndex == -1);
			
			// Order component is the text after the last dot: "2.3" gives "3", "4" gives "4".
			String orderComponent = sequenceNumber.Substring(lastDotIndex + 1);
			
			bool literal = IsLiteral(orderComponent);
			
			try 
			{
				// A literal is stored for top-level numbers and for non-numeric components such as
				// "2.a"; a numeric nested component is cleared and comes from the position
				// instead.
				if (rootLevel || literal)
				{
					entity.setPropertyValue( "call_literalSequenceNumberComponent",orderComponent );
				}
				else
					entity.setPropertyValue( "call_literalSequenceNumberComponent",(String)null);
			}
			catch(VetoException){}			
		
			ReferenceCollection refColl = element is Reference ? ((Reference)element).getReferenceCollection() : null;
			Entity newParent = null; //new parent execution for this element
			Entity anchor    = null;
			
			// For a top-level number the message's execution is re-anchored among the lifeline's
			// executions.
			if(rootLevel)
			{
				newParent = ModelSearchHelper.FindParentByMetaclass(entity,"SD20_Lifeline",false);                                               
				anchor = FindAnchorExecutionOnLifeline(newParent,entity,orderComponent);
			
			}
			else
			{
				String parentSequenceNumber = sequenceNumber.Substring(0,lastDotIndex);
				
				// start nested invokation creation code
				Entity interaction = ModelSearchHelper.FindParentByMetaclass(entity,"SD20_Interaction", false);           	
				Entity foundInv = FindInvocationWithSpecifiedSN(interaction,parentSequenceNumber);
                
				if(foundInv == null)
				{
					//It is not possible to find an invokation with specified sequence number.
					//In this case we create a dummy found@ invokation			
					if(parentSequenceNumber.IndexOf('.') == -1) 
					{									
						//If the parent sequence number is of form 2 or 3 we create a dummy found
						//invokation with this number.
						Entity lifeline = ModelSearchHelper.FindParentByMetaclass(entity,"SD20_Lifeline",false);  
						Entity chainInv;
						Entity receiveInvocation;
						
						InteractionModelHelper.CreateExecutionOnLifeline(  lifeline,
																			null,
																			out chainInv ,
																			out receiveInvocation);
						if(receiveInvocation == null)return;

						foundInv = receiveInvocation;

						// there is the posibility that the foundinvocation has a numeric sequence number which 
						// does not correspond with the value here
						// so adjust this

						//we need to compare foundOrderComponent with orderComponent without older found
						// get interaction from temporary foundInvocation  
						
						ICollection foundInvocations = InteractionModelHelper.FindFoundInvocations(ModelSearchHelper.FindParentByMetaclass(receiveInvocation,"SD20_Interaction",false));
						
						int literalValue = Int32.MinValue;

						bool changeLiteral=false;

						// A numeric parent number equal to the count of found invocations already
						// matches the dummy's position, so no literal is needed; otherwise, or if
						// it does not parse, the literal is set.
						try
						{
							literalValue = Convert.ToInt32(parentSequenceNumber);
							if(foundInvocations.Count != literalValue)
							{
								changeLiteral = true;
							}
						}
						catch(Exception ) 
						{ 
							changeLiteral = true;	
						}
						
						if(changeLiteral)
						{
							try
							{ 
								foundInv.setPropertyValue("call_literalSequenceNumberComponent",parentSequenceNumber);
							}
							catch(VetoException){}
						}
					}									
					else return; // we have a number with 2 dots,like 2.1 and no invocation in the interaction. 
				}	
			
				else if(foundInv == entity)
				{
					//If the sn is the same as the old one.
					return;
				}
				
				newParent = InteractionModelHelper.GetReceiveExecution(foundInv);
				anchor    = FindAnchorInvocationOnParentExecution(newParent,entity,orderComponent);
				
				// Nothing is moved when the parent and the next sibling are already the target
				// ones.
				if(newParent == entity.getParent() && anchor == InteractionModelHelper.GetNextSibling(entity))
				{
					return;
				}
				// end nested invokation  creation code
			}
			
			Reference parentRef = refColl != null ? refColl.FindReferenceForOrigin(newParent) : null; 
			
			Entity transientEntity = element.getModel().createEntityTemplate();
			
			transientEntity.setObjectPropertyValue("anchorBefore",anchor);
			transientEntity.setObjectPropertyValue("ParentReference",parentRef);
										
			try
			{
				// the element is moved, no need to create a copy, because we define an element
				// by its qualified name not by an id               
				element.getModel().getCopyHelper().MoveTo(new Element[] {element},newParent,transientEntity);
			}
			catch(VetoException){}
		}

		// helper methods
			
		private static bool IsLiteral(String str)
		{
			// returns true if specified string contains other symbol than digit
			for(int i = 0; i < str.Length; i++)
			{
				// Any non-digit makes the component literal; an empty string counts as numeric.
				if(!Char.IsDigit(str[i]))
				{
					return true;
				}
			}
			
			return false;
		}

		
		// get order component off a sn ( for 1.1.2 order component is 2 )
		private static String GetOrderComponent(String sn)
		{
			int lastIndexOfDot = sn.LastIndexOf('.');
			
			return sn.Substring(lastIndexOfDot + 1);
		}
		
		// find the invocation with supplied sn occuring in the specified interaction
		private static Entity FindInvocationWithSpecifiedSN(Entity interaction, String sn)
		{
			IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction,"SD20_Int_InvocationSpecification");
        
			String invSN;
			
			foreach(Entity inv in invocations)
			{
				invSN = inv.getPropertyValue("call_cachedSequenceNumber");
				
				if(sn.Equals(invSN))
				{
					return inv;
				}
			}
            
			return null;
		}

		// finds last invocation on parent execution prior to this one , i.e. same line
		private static Entity FindAnchorInvocationOnParentExecution(Entity parentExecution, Entity iAm, String oc)
		{
			Entity anchor = null;
			
			bool itemFound = false;
			
			//last ie further away
			IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(parentExecution,"SD20_Int_InvocationSpecification",true,true);
			
			foreach(Entity inv in invocations)
			{
				if(iAm == inv)
				{
					itemFound = true;
					continue;
				}

				String invSN  = inv.getPropertyValue("call_cachedSequenceNumber");
				String invOC  = GetOrderComponent(invSN);

				if(itemFound)
				{
					// Comparison is ordinal on strings, so "10" sorts before "9". Invocations
					// after this one need a strictly greater component, those before it only
					// greater or equal.
					if(invOC.CompareTo(oc) == 1) anchor = inv;
				}
				else
				{
					if(invOC.CompareTo(oc) != -1) anchor = inv;
				}
			}
			
			// The anchor may be nested deeper, so it is climbed until it is a direct child of the
			// parent execution, which MoveTo needs.
			if(anchor != null)
			{
				//to make this parent of parent
				while(anchor.getParent() != parentExecution)
				{
					anchor = anchor.getParent() as Entity;
				}
			}

			return anchor;
		}
		
		// current sn is 3 for example and we look for a parent execution on lifeline
		// having message with a sequence number of 3
		private static Entity FindAnchorExecutionOnLifeline(Entity lifeline,Entity iAm, String oc)
		{
			Entity anchor = null;

			bool itemFound = false;

			// Same rule as for invocations, but on the send invocation's full cached number of
			// each execution's chain.
			IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline,"SD20_ExecutionSpecification",true,true);

			foreach(Entity invExSpec in invocations)
			{
				if(iAm == invExSpec)
				{
					itemFound = true;
					continue;
				}

				Entity chainExecution = InteractionModelHelper.FindChainExecution(invExSpec);

				String invSN  = InteractionModelHelper.GetSendInvocation(chainExecution).getPropertyValue("call_cachedSequenceNumber");

				if(itemFound)
				{
					if(invSN.CompareTo(oc) == 1) anchor = invExSpec;
				}
				else
				{
					if(invSN.CompareTo(oc) != -1) anchor = invExSpec;
				}

				
			}
			if(anchor != null)
			{
				//to make this parent of parent
				while(anchor.getParent() != lifeline)
				{
					anchor = anchor.getParent() as Entity;
				}
			}
						
			return anchor;
		}
	
	}
}
