using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
		/**
   * Represents paste and creation destination container for paste and creation operation algorithm.
   * Destination container can be direct child of UMLInteraction, BEO 
   */


	public class CreateTarget
	{
		/// <summary>
		/// Describes where a new element goes: a container plus an optional anchor and side.
		/// </summary>
		private readonly Entity myContainer;

		private readonly Entity myAnchor;

		private readonly bool myAfterAnchor;

		public CreateTarget(Entity container) : this(container, null, false)
		{
		}

		public CreateTarget(Entity container, Entity anchor, bool afterAnchor)
		{
			// The container is mandatory; the anchor may be null.
			if (container == null)
			{
				throw new Exception("container is null");
			}
			myContainer = container;
			myAnchor = anchor;
			myAfterAnchor = afterAnchor;
		}

		/**
   * Return the container in which element should be added
   */

		public Entity getContainer() {
			return myContainer;
		}

		/**
   * return the anchor from which we know the exact place to insert element
   */

		public Entity getAnchor() {
			return myAnchor;
		}

		/**
   * specifies that we should add the element after or before anchor
   */

		public bool isAfterAnchor() {
			return myAfterAnchor;
		}

		/// <summary>
		/// No anchor and not after means append at the end of the container.
		/// </summary>
		public bool isLastElement() {
			return(myAnchor == null && (myAfterAnchor == false));
		}

		public String toString() {
			return "<CreateTarget:container="+myContainer+":anchor="+myAnchor+":afterAnchor="+
				myAfterAnchor+">";
		}

		public override bool Equals(object other) {
			if (other == this)
				return true;
			if (!(other is CreateTarget))
				return false;
			CreateTarget otherCreateTarget = (CreateTarget)other;
    
			// Entities compare by reference.
			return myContainer == otherCreateTarget.myContainer &&
				myAfterAnchor == otherCreateTarget.myAfterAnchor &&
				myAnchor == otherCreateTarget.myAnchor;
		}

		public override int GetHashCode() {
			// Adds 101 for afterAnchor so equal container and anchor with different sides usually
			// hash differently.
			return myContainer.GetHashCode() + (myAnchor==null ? 0 : myAnchor.GetHashCode()) + (myAfterAnchor ? 101 : 0);
		}

	}
}
