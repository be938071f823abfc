using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Model = Elrevia.Together.OpenAPI3.Model.Elements.Model;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
	public abstract class ContainersOnLifeLines
	{
		//Hashtable <LifeLine,Entity>
		protected abstract System.Collections.Hashtable getLifeline2bracketMap();

		protected ContainersOnLifeLines(Elrevia.Together.OpenAPI3.Model.Elements.Model model)
		{
		}

		protected ContainersOnLifeLines()
		{
		}
		/**
	* Process lower half of creation:
	* replace bracket with outermost CI in the frame package.
	* This method could be overrided for different types of bracket location control pathes:
	* deriverd classes should implements getLifeline2bracketMap
	*/

		public void matchesToInvocations(InvocationsOnLifelines invocationsOnLifeLines)
		{
			// Uses the keys of this instance's own map as the lifeline set, so only lifelines that
			// already have a bracket are resolved; the returned map is discarded here.
			matchesToInvocations(getLifeline2bracketMap().Keys, this, invocationsOnLifeLines);
		}

		/**
	 * Method that maps specified lifelines to lowest common parents.
	 * Main purpose: replace bracket entity that is contained within lifeLines with lowest common parent element.
	 * The diagram has such a state after paste operation or the bracket element has moved from one lifeLine to another.
	 * Used during creation and paste (from different diagram) operations. 
	 * <p>
	 * NOTE: the method can be used only for lifeline elements located in the file. 
	 * The diagram must be updated (lifelines must be expanded) then the method could be applied.
	 * 
	 * param lifelines
	 * List contains (olny) lifeline entities for which we need to find lowest common parent entities.
	 * param baseContainersOnLifeLines
	 * process algorithm description
	 * 1) if element is located on 2 or more lifelines => for all affected lifelines map corresponding bracket entity with lowestCP  
	 * (bracket_origin_lifelines-previous/next elements in interaction are located)
	 * 2A) if bracket entity is alone => map affected lifeline to bracket
	 * 2B) if bracket entity has sibling => map affected lifeline to lowest(innermostle) common parent for bracket and sibling 
	 * (sibling_who_has_lowest_common_parent with bracket entity)
	 * Alone - entity who is not contained with other entity;
	 * 
	 * Static method that provides bracket2lowestCommonParent matching without creating instance this class (for ineer use of methods).
	 * @param lifelines
	 * List contains (olny) lifeline entities for which we need to find lowest common parent entities.
	 * @param containersOnLifeLines
	 * @param invocationsOnLifeLines 
	 * @return
	 */
				
		public static System.Collections.Hashtable matchesToInvocations(System.Collections.ICollection lifelines,
			ContainersOnLifeLines containersOnLifeLines,
			InvocationsOnLifelines invocationsOnLifeLines)
		{
			// Maps each lifeline in the given collection to the chosen entity: the lifeline
			// itself, its invocation, or its bracket.
			System.Collections.Hashtable result = new System.Collections.Hashtable();
			System.Collections.Hashtable lifelines2brackets = containersOnLifeLines.getLifeline2bracketMap();
			System.Collections.IEnumerator it = lifelines.GetEnumerator();
			while (it.MoveNext())
			{
				Entity lifeline = (Entity)it.Current;
				// Lifelines absent from the bracket map yield null and fall into the no-bracket
				// branch.
				Entity bracket = (Entity)lifelines2brackets[lifeline];
				Entity invocation = invocationsOnLifeLines.getInvocation(lifeline);
				Entity winner;
				if (bracket == null) // e.g. Right Order case for plain frame
				{
					if (invocation == null) // only lifeline was selected
					winner = lifeline;
									else
					winner = invocation;
				}
				else
				{
					// One-slot out array; FindFirstParent writes the first ancestor found there
					// and returns the index of its metaclass in the list below (0 invocation, 1
					// execution, 2 lifeline, 3 mounting region).
					Entity[] nestedWannabe = new Entity[1];
					int NestedIsParent = InteractionModelHelper.FindFirstParent(bracket,
				nestedWannabe,
				new string[]{"SD20_Int_InvocationSpecification",
				"SD20_ExecutionSpecification",
				"SD20_Lifeline",
				"SD20_Int_MountingRegion"});
				
					if (invocation == null)
					{
						/**
						 * <pre>
						 *                            frame with enter point
						 *                                |
						 * no invocations one bracket ->LifeLine_1
						 *                                |
						 *                                |
						 *                      UndefinedEntity
						 *                                |
						 *                                |
						 * no invocations one bracket ->LifeLine_2
						 *                                |
						 *                                |
						 *                           BracketLL2
						 *     
						 * </pre>
						*/
						if (NestedIsParent != 2 && NestedIsParent != 3)
						{
							throw new Exception("ContainersOnLifeLines.matchesToInvocations: " + lifeline.ToString());
						}
						winner = bracket;
					}
					else if ((NestedIsParent == 0) && (nestedWannabe[0] == invocation))
					{ // selected cascaded InteractionUse should be converted to Bracket
						winner = bracket;
					}
					else if (InteractionModelHelper.IsNested(invocation, bracket))
					{
						winner = invocation;
					}
					else
					{
						throw new Exception("ContainersOnLifeLines.matchesToInvocations: " + lifeline.ToString());
					}
				}
				// A lifeline listed twice is simply overwritten with the same result.
				result[lifeline] = winner;
			}// while lifelines
			
			return result;
		}

		/// <summary>
		/// Bracket map built by pairing lifelines with create targets by position.
		/// </summary>
		public class CreateTargetContainers : ContainersOnLifeLines
		{

			private readonly System.Collections.Hashtable myMap; // Map[LifeLine,Entity]

			protected CreateTargetContainers(Elrevia.Together.OpenAPI3.Model.Elements.Model model, System.Collections.IList lifeLines, System.Collections.IList createTargets) :
				base(model)
			{
				myMap = new System.Collections.Hashtable(lifeLines.Count);
				System.Collections.IEnumerator lifelineIt = lifeLines.GetEnumerator();
				// The two lists are walked in step; createTargets must have at least as many items
				// as lifeLines, otherwise Current fails after the enumerator is exhausted.
				System.Collections.IEnumerator ctIt = createTargets.GetEnumerator(); // should have corresponding elements with following order
				while (lifelineIt.MoveNext())
				{
					Entity lifeline = (Entity)lifelineIt.Current;
					ctIt.MoveNext();
					CreateTarget ct = (CreateTarget)ctIt.Current;
					// Only the container of each target is kept; anchor and position are dropped.
					myMap[lifeline] = ct.getContainer();
				}
			}

			protected override System.Collections.Hashtable getLifeline2bracketMap()
			{
				return myMap;
			}

		}

		/// <summary>
		/// Every lifeline has no bracket, so matchesToInvocations over this map processes nothing;
		/// a fresh empty table is returned on each call.
		/// </summary>
		public class EmptyContainersOnLifeLines : ContainersOnLifeLines
		{

			public EmptyContainersOnLifeLines() : base() {	}

			protected override System.Collections.Hashtable getLifeline2bracketMap()
			{
				return new System.Collections.Hashtable();
			}


		}

		/// <summary>
		/// Assigns each lifeline the mounting region found first, walking from the given frame
		/// outward through enclosing frames.
		/// </summary>
		public class FramedContainers : ContainersOnLifeLines
		{

			//Hashtable <LifeLine,Entity>
			private readonly System.Collections.Hashtable myLifeLineEntity2bracket;

			private readonly Hashset myUncoveredLifeLines;

			public FramedContainers(System.Collections.ICollection lifeLineEntities, Entity frameEntity) :
				this(new Hashset(lifeLineEntities), frameEntity)
			{
			}

			/// <summary>
			/// With an empty lifeline set processFrame returns at once, leaving the map empty.
			/// </summary>
			public FramedContainers(Entity frameEntity) :
				this(new Hashset(), frameEntity)
			{
			}

			protected override System.Collections.Hashtable getLifeline2bracketMap()
			{
				return myLifeLineEntity2bracket;
			}

			/**
			 * Returns containers for a specified lifeLine
			 */
			public Entity getBracketEntity(Entity lifelineEntity)
			{
				return (Entity)myLifeLineEntity2bracket[lifelineEntity];
			}

			/// <summary>
			/// The set is owned and consumed: lifelines are removed from it as they are covered.
			/// </summary>
			private FramedContainers(Hashset lifeLineEntitiesSet, Entity frameEntity) : base(frameEntity.getModel())  
			{
				myUncoveredLifeLines = lifeLineEntitiesSet;
				myLifeLineEntity2bracket = new System.Collections.Hashtable(myUncoveredLifeLines.Count); //Hashtable<Entity lifeLine,Entity bracket>
				processFrame(frameEntity);
			}

			/**
			 * call accountBracket on each up frame
			 * @param frame current frame entity
			 */
			private void processFrame(Entity frameEntity)
			{
				// Stops the upward walk once every lifeline has a bracket.
				if (myUncoveredLifeLines.Count == 0)
				{
					return;
				}
				System.Collections.IList mountingRegions = InteractionModelHelper.GetAllMountingRegionsForFrame(frameEntity);
				System.Collections.IEnumerator it = mountingRegions.GetEnumerator();
				while (it.MoveNext())
				{
					Entity containerEntity = (Entity)it.Current;
					Entity ll = ModelSearchHelper.FindParentByMetaclass(
						containerEntity,
						new string[]{"SD20_Lifeline"});
					accountBracketOnLifeLine(containerEntity, ll);
				}
				Entity parentEntity = frameEntity.getParent();
				// Recursion ends at the first parent that is not a frame.
				if (InteractionModelHelper.IsEntityFrame(parentEntity))
				{
					processFrame(parentEntity);
				}
			}

			private void accountBracketOnLifeLine(Entity bracket, Entity lifeLine)
			{
				// First region found wins; an inner frame's region shadows outer ones, and
				// lifelines not in the set are ignored.
				if (!myUncoveredLifeLines.Contains(lifeLine))
				{
					return;
				}

				myUncoveredLifeLines.Remove(lifeLine);
				myLifeLineEntity2bracket[lifeLine] = bracket;
			}

		}

	}
}
