/*
 * Option bag read by the legacy engines: public fields with defaults, some derived in the
 * constructor. Setters translate high-level choices (link mode, quality, orientation,
 * justification) into tuning fields. LayoutQuality depends on bOrthogonalMode, so LinkLayoutMode
 * must be set first. setPrintGrid turns paging on, and setStartOffset replaces the margin-based
 * start.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public sealed class Optioner : com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptions
	{
		/// <summary>
		/// Stays -1 only until the constructor runs; Layouter accepts only 1, 2 or 3.
		/// </summary>
		public int layoutType = - 1;

		public bool bOrthogonalMode = true;

		public int nSpaceH = 40;
		public int nSpaceV = 40;
		public int nLinesSpace = 10;
		public int nIconsSpace;
		public int nRectanglesSpace = 10;
		public int nComponentsSpace = 20;
		public int nMinComponentsSpace = 10;
		public int nDummiesSpaceH;
		public int nDummySpaceH;
		public int rightBoundStep = 20;
		public bool pagingFlag;
		public int nOutermostSpacePercents = 20;
		public int selfConnectYLinkSize = 40;
		public int nInjectionChangeThreshold = 30;
		public int noIconsExt = 10;
		public int minExpandPipe = 40;
		public int minFirstSegLength = 10;
		public int mediumIconAdd = 20;
		public int levelsJustification = 3;
		public const int LevelAlignTop = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptionsConstants.Top;
		public const int LevelAlignBottom = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptionsConstants.Bottom;
		public const int LevelAlignCenter = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptionsConstants.Center;
		public const int LevelAlignEnterance = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptionsConstants.Smart;
		public int pageWidth = 1000;
		public int pageHeight = 1400;
		public int pageMargin = 10;
		/// <summary>
		/// The constructor starts both at pageMargin (10) unless setStartOffset overrides them.
		/// </summary>
		public int startX;
		public int startY;
		public int orientation = 1;
		public int semiautoNodeLayoutStep = 10;
		public int semiautoNodeLayoutMinLinkedDistance = 20;
		public int pointsCellSize = 300;
		public int linesCellSize = 300;
		public int rectanglesCellSize = 300;
		public int gRectanglesCellSize = 300;

		public Optioner(int layoutType)
		{
			// Derived from the current field values, giving 10 and 20 with defaults;
			// LinkLayoutMode recomputes both later.
			nDummiesSpaceH = nLinesSpace;
			nDummySpaceH = nSpaceH / 2;
			startX = pageMargin;
			startY = pageMargin;
			this.layoutType = layoutType;
		}
		
		public int LayoutQuality
		{
			set
			{
				// Quality only matters for types 1 and 2; type 3 and any other type ignore it
				// without checking the value.
				switch (layoutType)
				{
					
					case 1: 
					case 2: 
						
						// Valid levels are 1 to 4, and levels 3 and 4 share every setting. Within
						// a level the three phase arrays have equal lengths of 2, 5 and 10. The
						// non-orthogonal branches leave the near-injection flags at their previous
						// values.
						switch (value)
						{
							
							case 1: 
								adjustComponents = false;
								fineTuneLevels = false;
								BCMethodPhasesDirected = new bool[]{true, false};
								BCMethodPhasesHOrdering = new bool[]{false, false};
								BCMethodPhasesMixing = new bool[]{false, false};
								nXCoordsPhase1Iterations = 1;
								nXCoordsPhase2Iterations = 0;
								nInjectionsAssignerPasses = 1;
								if (bOrthogonalMode)
								{
									routingFlags = 1048575;
									addStrongOrders = false;
									addNearInjectionsOrders = false;
									optimizeBends = false;
									stupidIcons = true;
								}
								else
								{
									routingFlags = 782591;
									addStrongOrders = false;
									optimizeBends = false;
									stupidIcons = true;
								}
								break;
							case 2: 
								adjustComponents = true;
								fineTuneLevels = false;
								BCMethodPhasesDirected = new bool[]{true, true, true, false, false};
								BCMethodPhasesHOrdering = new bool[]{false, true, false, true, true};
								BCMethodPhasesMixing = new bool[]{false, true, false, true, false};
								nXCoordsPhase1Iterations = 1;
								nXCoordsPhase2Iterations = 1;
								nInjectionsAssignerPasses = 1;
								if (bOrthogonalMode)
								{
									routingFlags = 1048575;
									addStrongOrders = true;
									addNearInjectionsOrders = true;
									separateNearInjections = true;
									optimizeBends = false;
									stupidIcons = true;
								}
								else
								{
									routingFlags = 32;
									addStrongOrders = true;
									optimizeBends = false;
									stupidIcons = true;
								}
								break;
							
							case 3: 
							case 4: 
								adjustComponents = true;
								fineTuneLevels = true;
								BCMethodPhasesDirected = new bool[]{true, true, true, true, true, false, false, false, false, false};
								BCMethodPhasesHOrdering = new bool[]{true, true, true, true, false, true, true, true, true, true};
								BCMethodPhasesMixing = new bool[]{false, true, true, true, false, false, true, true, false, false};
								nXCoordsPhase1Iterations = 2;
								nXCoordsPhase2Iterations = 2;
								nInjectionsAssignerPasses = 2;
								if (bOrthogonalMode)
								{
									routingFlags = 1048575;
									addStrongOrders = true;
									addNearInjectionsOrders = true;
									separateNearInjections = true;
									optimizeBends = true;
									stupidIcons = false;
								}
								else
								{
									routingFlags = 0;
									addStrongOrders = true;
									optimizeBends = true;
									stupidIcons = false;
								}
								break;
							default: 
								// Any quality other than 1 to 4 throws for types 1 and 2.
								throw new System.SystemException("OPTN002");
							
						}
						break;
					
					case 3: 
					default: 
						
						break;
					
				}
				// Quality 4 on type 1 also sets incrementAfterAuto; nothing here sets it back to
				// false.
				if (layoutType == 1)
				{
					if (value == 4)
						incrementAfterAuto = true;
				}
			}
		}

		public int VerticalDirection
		{
			set
			{
				orientation = value;
			}
		}

		public int NodeJustification
		{
			set
			{
				levelsJustification = value;
			}
		}

		public int LinkLayoutMode
		{
			set
			{
				// Mode 1 turns orthogonal routing off and widens both dummy spacings to nSpaceH
				// (40). Mode 2 restores the constructor values, 10 and 20. Any other mode throws.
				switch (value)
				{
					
					case 1: 
						bOrthogonalMode = false;
						nDummiesSpaceH = nSpaceH;
						nDummySpaceH = nSpaceH;
						break;
					
					case 2: 
						bOrthogonalMode = true;
						nDummiesSpaceH = nLinesSpace;
						nDummySpaceH = nSpaceH / 2;
						break;
					
					default: 
						throw new System.SystemException("OPTN001");
					
				}
			}
		}

        public bool smartLevels = true;    

        public int nXCoordsPhase1Iterations = 2;
        public int nXCoordsPhase2Iterations = 1;
        public int nInjectionsAssignerPasses = 1; 
        public bool adjustComponents = false;

        public bool[] BCMethodPhasesDirected;
        public bool[] BCMethodPhasesHOrdering;
        public bool[] BCMethodPhasesMixing;

        public int routingFlags;
        public bool addStrongOrders = true;
        public bool addNearInjectionsOrders = true;
        public bool separateNearInjections = true;
        public bool optimizeBends = true;
        public bool stupidIcons = false;
        public bool incrementAfterAuto;

        public int nIconsShiftStep = 5;
        public bool fineTuneLevels = true;

        /// <summary>
        /// The grid sizes replace the page size, and paging stays on from here.
        /// </summary>
        public void setPrintGrid(int w, int h)
		{
			pagingFlag = true;
			pageWidth = w;
			pageHeight = h;
		}
		
		public void setStartOffset(int x, int y)
		{
			startX = x;
			startY = y;
		}
		
		public void  setUserFocus(int x, int y)
		{
            userFocusX = x;
            userFocusY = y;
		}

        public int userFocusX;
        public int userFocusY;
    }
}
