namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
	using static Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.SDVerticalLayoutInput;

	using Diagram = Elrevia.Together.Diagram.Basics.Diagram;
	//---------------------
	

	
	/// <summary>
	/// Certain mounting regions are not at <b><i>any</i></b> lifeline (tile, execution occurrence, found invocation).
	/// Instead, tiles are attached to lifelines.
	/// </summary>
	internal class LmTileMountingRegion : LMMountingRegion
	{
		// two 'variables', since the object of a tile mounting region 
		// is immutable
		private TopHolder myTopHolder = null;
		/// <summary>
		/// Each holder can be set once while it is null; a non-null holder cannot replace another
		/// one.
		/// </summary>
		private BottomHolder myBottomHolder = null;
		private readonly TileEdgePosition myTopPosition;
		private readonly TileEdgePosition myBottomPosition;

		private readonly LmBracketsList myChildBracketsList = new LmBracketsListSimple();


		/// <summary>
		/// Creates a new instance.
		/// 
		/// @param lmOwner Owner must be specified, since tile-specializations may not be
		/// attached to any lifeline heads/bars.
		/// </summary>
		internal LmTileMountingRegion(Diagram.IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner) : base(diagramBracketNode, bracketMetaObject, lmOwner)
		{
			// The position wrappers are created once per region and never replaced, so callers may
			// keep the returned objects.
			this.myTopPosition = new TileEdgePosition(new MountingRegionTopPosition(this));
			this.myBottomPosition = new TileEdgePosition(new MountingRegionBottomPosition(this));
		}

		#region Overridden

		/// <summary>
		/// The list of brackets which are mounted on this LM and have been added to
		/// the shape. Contains all execution occurrences (incl. found invocation).
		/// </summary>
		public override LmBracketsList getChildBracketsList()
		{
			return this.myChildBracketsList;
		}

		public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements()
		{
			// Yields three elements in this order: the clue value, the child brackets, then the
			// clue value again, so the brackets sit between two clue entries.
			return new TileMountingRegionVerticalLayoutElements(this);
		}

		private class TileMountingRegionVerticalLayoutElements : SDVerticalLayoutInputImpl.NullFreeIteratorForArray
		{
			private readonly LmTileMountingRegion myTileMountingRegion;

			/// <summary>
			/// The count of 3 must match the number of cases in the indexer below.
			/// </summary>
			internal TileMountingRegionVerticalLayoutElements(LmTileMountingRegion tileMountingRegion) : base(3)
			{
				myTileMountingRegion = tileMountingRegion;
			}

			protected override object this[int pos]
			{
				get
				{
					switch (pos)
					{
				case 0:
					return myTileMountingRegion.getClueValue();
				case 1:
					return new LMBracketContainer.ChildBracketsNFIterator(myTileMountingRegion);
				case 2:
					return myTileMountingRegion.getClueValue();
				default:
					// Any position outside 0..2 is outside the declared count.
					throw new System.IndexOutOfRangeException();
				}
				}
			}
		}//end of class

		#endregion Overridden

		#region Tile special

		/// <returns> May return <code>null</code>. </returns>
		internal BottomHolder getBottomHolder()
		{
			return this.myBottomHolder;
		}

		/// <returns> May return <code>null</code>. </returns>
		internal TopHolder getTopHolder()
		{
			return this.myTopHolder;
		}

		/// <summary>
		/// It is <b>not</b> possible to change a bottom-holder. (Restricted design. Could be changed.)
		/// 
		/// @since 27.02.2004
		/// </summary>
		internal void setBottomHolder(BottomHolder bottomHolder)
		{
			// Passing null is always allowed, but a second non-null holder throws.
			if (bottomHolder != null && this.myBottomHolder != null)
			{
				throw new System.Exception("bottom holder already set");
			}

			this.myBottomHolder = bottomHolder;
		}

		/// <summary>
		/// It is <b>not</b> possible to change a top-holder. (Restricted design. Could be changed.)
		/// </summary>
		internal void setTopHolder(TopHolder topHolder)
		{
			// Same once-only rule as for the bottom holder: a non-null holder may not replace
			// another one.
			if (topHolder != null && this.myTopHolder != null)
			{
				throw new System.Exception("top holder already set");
			}

			// "unlink" first
			if (this.myTopHolder != null && this.myTopHolder.getConstraintedElement() != null)
			{
				// Clearing the old holder's horizontal constraint first means a replaced holder is
				// not left pointing at the frame's top constraint.
				this.myTopHolder.setHorizontalConstrinat(null);
			}

			// link "new" holder
			if (topHolder != null && topHolder.getConstraintedElement() != null && getMountingLink() != null)
			{
				// The new holder is only tied to the frame's top constraint when both a
				// constrained element and a mounting link exist; otherwise setMountLink attaches
				// it once a link arrives.
				topHolder.setHorizontalConstrinat(getMountingLink().getFrame().getTopConstraint());
			}
			
			this.myTopHolder = topHolder;
		}

		#endregion Tile special

		#region Position-related and some Z-Order-related

		internal override void setMountLink(LMMountingLink mountingLink)
		{
			// On a link change, the top holder's constraint is cleared and then re-bound to the
			// new link's frame, or left cleared when the link is null.
			if (this.myTopHolder != null && this.myTopHolder.getConstraintedElement() != null)
			{
				this.myTopHolder.setHorizontalConstrinat(null);
				// potentially attach it "later"
				if (mountingLink != null)
				{
					this.myTopHolder.setHorizontalConstrinat(mountingLink.getFrame().getTopConstraint());
				}
			}//end of if link changed

			// The base call runs after rebinding, so the holder never stays bound to the old
			// frame.
			base.setMountLink(mountingLink);
		}//end of method

		/// <returns> A position wrapper object which allows the code to categorize the height of the 
		/// bottom edge according to this category. </returns>
		internal TileEdgePosition getBottomPosition()
		{
			return this.myBottomPosition;
		}

		/// <returns> A position wrapper object which allows the code to categorize the height of the 
		/// top edge according to this category. </returns>
		internal TileEdgePosition getTopPosition()
		{
			return this.myTopPosition;
		}
		
		internal override LifeLineElement getTopLifeLineElementForConstraint()
		{
			// Without a top holder there is no lifeline element to constrain the top edge.
			if (this.myTopHolder == null)
			{
				return null;
			}
			return this.myTopHolder.getConstraintedElement();
		}
		
		internal override LifeLineElement getBottomLifeLineElementForConstraint()
		{
			// According to the rules currently defined for 2.0, you could say that always the whole region 
			// should be defined by the two holders.
			return null;
		}

		internal class TileEdgePosition
		{
			private readonly LMMountingRegion.MountingRegionPosition myMountingRegionPosition;

			internal TileEdgePosition(LMMountingRegion.MountingRegionPosition mountingRegionPosition)
			{
				this.myMountingRegionPosition = mountingRegionPosition;
			}

			internal void setPositionValue(int pos, bool doNotReshapeFrame)
			{
				this.myMountingRegionPosition.setPositionValue(pos, doNotReshapeFrame);
			}

			/// <returns> The value which this category of position serves, always
			/// 'y-value'. (Position 'category' and value in one ...) </returns>
			internal int getPositionValue()
			{
				return this.myMountingRegionPosition.getPositionValue();
			}
		}//end of nested class category


		internal override void setYAndHeightFromFrame(int y, int height, JustReshapedState justReshapedState)
		{
			// Both holders must be set before this is called; a null holder throws
			// NullReferenceException here. The bottom edge gets y + height, so y 100 with height
			// 40 puts it at 140.
			this.myTopHolder.setVerticalPositionFromFrame(y, justReshapedState);
			this.myBottomHolder.setVerticalPositionFromFrame(y + height, justReshapedState);
		}
		#endregion position

		#region weirdness 7.0

		internal interface TopHolder
		{
			LifeLineElement getConstraintedElement();
			void setHorizontalConstrinat(HorizontalConstraint horizontalConstraint);
			void setVerticalPositionFromFrame(int y, JustReshapedState justReshapedState);
		}

		internal interface BottomHolder
		{
			void setVerticalPositionFromFrame(int y, JustReshapedState justReshapedState);
		}
		#endregion weirdness 7.0

	}//end of class

}//end of package
