/*
 * Base for bracket kinds that stores fixed vertical spacing values, set once in the constructor,
 * and leaves child lookup and child-bracket creation to subclasses. Top and bottom inner space are
 * not stored separately: getTopInSpace and getBottomInSpace both return the single in-space value,
 * while the outer space keeps distinct top and bottom values.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;
using System;
using int32 = System.Int32;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal abstract class BracketMetaObject_Adapter : BracketMetaObject
	{
        /// <summary>
        /// Subclasses decide which bracket kind a child entity maps to; BracketMetaObject_Ruled
        /// returns null when nothing matches.
        /// </summary>
        public abstract BracketMetaObject getChildBracketMetaObject( Entity entity);

        

		public abstract LMLifeLineBracket createChildBracket( IDiagramNode diagramNode,
         LmOwner lmOwner);

		internal BracketMetaObject_Adapter( int32 verticalInSpace,
									int32 verticalTopOutSpace,
									int32 verticalBottomOutSpace,
									bool needsOffsetRight)
		{
			myVerticalInSpace = verticalInSpace;
			myVerticalTopOutSpace = verticalTopOutSpace;
			myVerticalBottomOutSpace = verticalBottomOutSpace;
			myNeedsOffsetRight = needsOffsetRight;
		}

        private readonly int32 myVerticalTopOutSpace;
        private readonly int32 myVerticalBottomOutSpace;
		private readonly int32 myVerticalInSpace;
		private readonly bool myNeedsOffsetRight;

        #region LMBracketMetaObject,


        #region Attributes
		/// <summary>
		/// Reported exactly as given to the constructor; this class does not apply the offset
		/// itself.
		/// </summary>
		public bool needsOffsetRight()
		{
			return myNeedsOffsetRight;
		}

		public int32 getBottomInSpace()
		{
			return myVerticalInSpace;
		}

		public int32 getBottomOutSpace()
		{
			return myVerticalBottomOutSpace;
		}

		public int32 getTopInSpace()
		{
			return myVerticalInSpace;
		}

		public int32 getTopOutSpace()
		{
			return myVerticalTopOutSpace;
		}
        #endregion,

        #endregion,
	}
}
