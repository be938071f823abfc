using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
	/// <summary>
	/// Range checks and lookups are delegated to the AnchorProcessorInput given at construction;
	/// this class only holds the bounds.
	/// </summary>
	public class PasteRange
	{
		/**
   * Represents target range for paste and creation operation algorithm.
   * Range of lifeLineElements, the whole interaction or interactionOperation is scanned only between range boundaries.
   */
		private readonly LifeLineElement myRangeUpperElement;
		private readonly LifeLineElement myRangeLowerElement;

		/**
   * if rangeUpperElement and rangeLowerElement are elements of one lifeLine then range 
   * is defined by them
   * if they differ in lifelines PasteRange defines by 2 new elements
   * UpperLifelineForInsertion for lifeline of rangeUpperElement and 
   * LowerLifelineForInsertion for lifeline of rangeLowerElement
   */
		private readonly AnchorProcessorInput myAnchorProcessorInputImpl;

		/// <summary>
		/// No argument is checked; the bounds may come from different lifelines.
		/// </summary>
		internal PasteRange(LifeLineElement rangeUpperElement, LifeLineElement rangeLowerElement, AnchorProcessorInput anchorProcessorInputImpl)
		{
			this.myRangeUpperElement = rangeUpperElement;
			this.myRangeLowerElement = rangeLowerElement;
			this.myAnchorProcessorInputImpl = anchorProcessorInputImpl;
		}

		internal LifeLineElement getRangeLowerElement()
		{
			return myRangeLowerElement;
		}

		internal LifeLineElement getRangeUpperElement()
		{
			return myRangeUpperElement;
		}

		/**
    * Check that range include create target.
    * Required for getting anchor provider from template during paste operation
    */
		public bool includes(CreateTarget createTarget)
		{
			// The range passes itself so the input can read its bounds.
			return myAnchorProcessorInputImpl.doesInclude(this, createTarget);
		}

		/**
   * Check that range include entity.
   * Required for getting anchorProvider from template during paste operation
   */
		public bool includes(Entity entity)
		{
			return myAnchorProcessorInputImpl.doesInclude(this, entity);
		}

		public CreateTarget findTargetByContainer(Entity container)
		{
			// The result comes from the input implementation; a null return is not excluded here.
			return myAnchorProcessorInputImpl.findTargetByContainer(this, container);
		}

		public override String ToString()
		{
			return "<PasteRange:" + myRangeUpperElement + ":" + myRangeLowerElement + ">";
		}
	}
}
