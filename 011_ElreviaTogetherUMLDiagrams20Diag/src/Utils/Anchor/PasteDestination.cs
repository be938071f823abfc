/*
 * Immutable value describing where pasted or created elements go: a required container, an
 * optional anchor inside that container, and whether insertion is before that anchor. The
 * constructor enforces both rules up front, and Equals and GetHashCode compare all three fields so
 * equal destinations match as keys.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
		/**
   * Represents paste and creation destination container for paste and creation operation algorithm.
   * Destination container can be direct child of UMLInteraction, BEO 
   */


	public class PasteDestination
	{
		private readonly Entity myContainer;

		private readonly Entity myAnchor;

		private readonly bool myIsBefore;

		public Entity getAnchor()
		{
			return myAnchor;
		}

		public Entity getContainer()
		{
			return myContainer;
		}

		public bool isBefore()
		{
			return myIsBefore;
		}

		/// <summary>
		/// No anchor and not before.
		/// </summary>
		public PasteDestination(Entity container) : this(container, null, false)
		{
		}

		public PasteDestination(Entity container, Entity anchor, bool isBefore)
		{
			if (container == null)
			{
				throw new Exception("Container is null");
			}
			// An anchor must be a direct child of the container; a null anchor skips this check.
			if (anchor != null && anchor.getParent() != container)
			{
				throw new Exception("Anchor entity has wrong parent");
			}
			myContainer = container;
			myAnchor = anchor;
			myIsBefore = isBefore;
		}

		public String toString()
		{
			return "<PasteDestination!" + myContainer.ToString() +
				"!" + myAnchor + "!" + myIsBefore + ">";
		}

		public override bool Equals(Object obj)
		{
			if (obj == this)
			{
				return true;
			}
			if (!(obj is PasteDestination))
			{
				return false;
			}
			PasteDestination other = (PasteDestination)obj;
			return this.myContainer == other.myContainer
				&& this.myAnchor == other.myAnchor
				&& (this.myIsBefore == other.myIsBefore);
		}

		public override int GetHashCode()
		{
			// Sums the container hash, the anchor hash when present, and one when before, so
			// destinations equal under Equals get equal hashes.
			int result = this.myContainer.GetHashCode();
			if (myAnchor != null)
				result += this.myAnchor.GetHashCode();
			if (myIsBefore)
				result++;
			return result;
		}
	}
}
