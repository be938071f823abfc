using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
	
	/// <summary>
	/// <para>
	/// Provides information about the invocations from other instances of the interaction
	/// to the instances&apos; lifelines that also belong to this interaction.
	/// </para>
	/// Cached information
	/// </summary>
	public class PreInvocationsOnLifeLines : InvocationsOnLifelines {
		
		private readonly Hashtable myLifeLineEntity2invocationEntity;

		/// <summary>
		/// Construct a new instance for the given <code>Execution</code> entity that
		/// represents an execution or the <code>Instantiation</code>:
		/// <ul>
		/// <li><code>ExecutionSpecification</code> entity</li>
		/// <li><code>Instantiation/CallAction.message</code> property</li>
		/// </ul>.
		/// </summary>
		/// <param name="entityInExecution">the execution or instantiation</param>
		public PreInvocationsOnLifeLines(Entity entityInExecution) : this(entityInExecution, false) {}

		/// <summary>
		/// Construct a new instance for the given <code>Execution</code> or <code>Invocation</code>:
		/// <ul>
		/// <li><code>BracketElement</code> diagram element</li> 
		/// <li><code>ExecutionSpecification</code> entity</li>
		/// <li><code>InvocationAction.message</code> or <code>Instantiation.message</code> property
		/// depending on the last flag parameter</li>.
		/// </ul>.
		/// </summary>
		/// <param name="bracketOrInvocation">the execution or the invocation</param>
		/// <param name="isInvocation">flag that is <code>true</code> if the second parameter is invocation</param>
		public PreInvocationsOnLifeLines(Entity bracketOrInvocation, bool isInvocation) {
			myLifeLineEntity2invocationEntity = new Hashtable();
			if (isInvocation) {
				processInvocation(bracketOrInvocation);
				return;
			}
			Entity executionEntity = ModelSearchHelper.FindParentByMetaclass(
					bracketOrInvocation, "SD20_ExecutionSpecification", true
			);
			// With no enclosing execution, the table stays empty.
			if (executionEntity != null) {
				Entity ownerLifeLine = ModelSearchHelper.FindParentByMetaclass(executionEntity, "SD20_Lifeline");
				if (ownerLifeLine != null) {
					myLifeLineEntity2invocationEntity.Remove(ownerLifeLine);
				}
				processExecution(executionEntity);
			}
		}

		/// <summary>
		/// Get the <code>Message</code> end that connects the given lifeline to other lifelines.
		/// </summary>
		/// <param name="lifeLineEntity">the lifeline that is the source of the invocation</param>
		/// <returns>the source <code>MessageEnd</code> for the invocation</returns>
		public Entity getInvocation(Entity lifeLineEntity) {
			// Returns null for a lifeline with no recorded incoming call.
			return (Entity) myLifeLineEntity2invocationEntity[lifeLineEntity];
		}

		private Hashtable getLifeLineEntity2invocationMap() {
			return myLifeLineEntity2invocationEntity;
		}

		private void processExecution(Entity executionEntity) {
			Entity message = InteractionModelHelper.GetSendInvocation(executionEntity);
			if (message == null) {
				return;
			}
			// Only synchronous calls are followed. Any other message sort, or a missing one, ends
			// the chain here.
			if (!"synchCall".Equals(message.getPropertyValue("messageSort"))) {
				return;
			}
			processInvocation(message);
		}

		private void processInvocation(Entity invocationEntity) {
			if (invocationEntity == null) {
				return;
			}
			Entity result;
			Entity callingExecution;
			Entity[] resultHolder = new Entity[1];
			// The returned kind is the position of the matched metaclass in this list. Only an
			// execution (0) or a lifeline (1) continues the walk. Reaching an interaction,
			// mounting region, fragment or operand first stops it without recording anything.
			int parentKind = InteractionModelHelper.FindFirstParent(invocationEntity, resultHolder,
				"SD20_ExecutionSpecification", "SD20_Lifeline",
				"SD20_Interaction", "SD20_Int_MountingRegion",
				"SD20_CombinedFragment", "SD20_InteractionOperand"
			);
			switch (parentKind) {
				case 0:
					// the first parent is an execution specification
					callingExecution = resultHolder[0];
					result = ModelSearchHelper.FindParentByMetaclass(resultHolder[0], "SD20_Lifeline");
					break;
				case 1:
					// the first parent is a lifeline
					callingExecution = null;
					result = resultHolder[0];
					break;
				default:
					return;
			}

			// The first entry for a lifeline is kept. The walk moves outward from the starting
			// point, so each lifeline maps to the call nearest to it, and outer calls never
			// replace it.
			if (result != null && !myLifeLineEntity2invocationEntity.ContainsKey(result)) {
				myLifeLineEntity2invocationEntity[result] = invocationEntity;
			}
			if (callingExecution != null) {
				// Each recursion moves to the execution that sent the call, so stack depth grows
				// with the depth of nested calls.
				processExecution(callingExecution);
			}
		}
	}
}
