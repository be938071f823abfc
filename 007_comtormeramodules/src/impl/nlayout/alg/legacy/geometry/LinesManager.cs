/*
 * Indexes placed layout elements in four separate Lattice grids, one each for points, lines,
 * rectangles and GRectangles, and tests whether a new element may be placed among them. add and
 * remove walk the cells an element covers through forEachCell, using a shared AddAction or
 * RemoveAction. isCorrect walks the candidate's cells with a shared CheckAction against each grid
 * the flags leave enabled, and stops at the first conflict. That conflicting element is kept in
 * lastReason and retested first on the next check, so every add, remove, clear or flag change
 * drops it.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	
	using Optioner = com.tormera.modules.impl.nlayout.alg.legacy.Optioner;
	
	public sealed class LinesManager
	{
		private Optioner myOptioner;
		private Geometer myGeometer;
		
		private int nLinesSpace;
		private int nRectanglesSpace;
		private int nGRectanglesSpace;
		
		/// <summary>
		/// Each grid has its own cell size from the Optioner. The flags decide which grids an
		/// element kind is compared with.
		/// </summary>
		private Lattice myPointsKeeper;
		private Lattice myLinesKeeper;
		private Lattice myRectanglesKeeper;
		private Lattice myGRectanglesKeeper;
		
		/// <summary>
		/// These are single instances reused by every call. Each call resets their lattice and
		/// element before walking, so one call must finish before another starts.
		/// </summary>
		private AddAction myAddAction = new AddAction();
		private RemoveAction myRemoveAction = new RemoveAction();
		private CheckAction myCheckAction = new CheckAction();
		
		/// <summary>
		/// Incremented once per call of a typed isCorrect overload. Added elements receive the
		/// current value. lastReason receives the new value when it passes the quick retest, and
		/// CheckAction is handed that same value.
		/// </summary>
		private int currentMark;
		
		// Result of last isCorrect() invokation
		private Element lastReason;
		
		/// <summary>
		/// The bits from 1 to 128 read as Ignore&lt;stored kind&gt;With&lt;candidate kind&gt;. For
		/// example, IgnoreLinesWithPoint (16) makes isCorrect(Point) skip the lines grid and
		/// discard a line held in lastReason.
		/// </summary>
		public const int IgnorePointsWithPoint = 1;
		public const int IgnorePointsWithLine = 2;
		public const int IgnorePointsWithRectangle = 4;
		public const int IgnorePointsWithGRectangle = 8;
		public const int IgnorePoints = IgnorePointsWithPoint | IgnorePointsWithLine | IgnorePointsWithRectangle | IgnorePointsWithGRectangle;
		
		public const int IgnoreLinesWithPoint = 16;
		public const int IgnoreLinesWithLine = 32;
		public const int IgnoreLinesWithRectangle = 64;
		public const int IgnoreLinesWithGRectangle = 128;
		public const int IgnoreLines = IgnoreLinesWithPoint | IgnoreLinesWithLine | IgnoreLinesWithRectangle | IgnoreLinesWithGRectangle;
		
		public const int IgnoreRectanglesWithPoint = 256;
		public const int IgnoreRectanglesWithLine = 512;
		public const int IgnoreRectanglesWithRectangle = 1024;
		public const int IgnoreRectanglesWithGRectangle = 2048;
		public const int IgnoreRectangles = IgnoreRectanglesWithPoint | IgnoreRectanglesWithLine | IgnoreRectanglesWithRectangle | IgnoreRectanglesWithGRectangle;
		
		public const int IgnoreGRectanglesWithPoint = 4096;
		public const int IgnoreGRectanglesWithLine = 8192;
		public const int IgnoreGRectanglesWithRectangle = 16384;
		public const int IgnoreGRectanglesWithGRectangle = 32768;
		public const int IgnoreGRectangles = IgnoreGRectanglesWithPoint | IgnoreGRectanglesWithLine | IgnoreGRectanglesWithRectangle | IgnoreGRectanglesWithGRectangle;
		
		/// <summary>
		/// Each of these makes add and remove for its kind return at once. If one is set between an
		/// add and the matching remove, the element stays in its grid.
		/// </summary>
		public const int IgnoreAddRemovePoint = 65536;
		public const int IgnoreAddRemoveLine = 131072;
		public const int IgnoreAddRemoveRectangle = 262144;
		public const int IgnoreAddRemoveGRectangle = 524288;
		
		private int myFlags;
		
		/// <summary>
		/// The setter ORs bits in rather than replacing them, so setting IgnorePoints and then
		/// IgnoreLines leaves both set. Use assignFlags to replace the bits and clearFlags to drop
		/// some.
		/// </summary>
		public int Flags
		{
			set
			{
				myFlags |= value;
				lastReason = null;
			}
			
			get
			{
				return myFlags;
			}
		}
		
		/// <summary>
		/// The value is stored on the Geometer, which is the object isCorrect passes to mayCombine
		/// and hands to CheckAction.
		/// </summary>
		public CrossPermitter CrossPermitter
		{
			set
			{
				myGeometer.CrossPermitter = value;
			}
			
			get
			{
				return myGeometer.CrossPermitter;
			}
		}
		
		public ConflictIgnorer ConflictIgnorerBefore
		{
			set
			{
				myGeometer.ConflictIgnorerBefore = value;
			}
			
			get
			{
				return myGeometer.ConflictIgnorerBefore;
			}
		}
		public ConflictIgnorer ConflictIgnorerAfter
		{
			set
			{
				myGeometer.ConflictIgnorerAfter = value;
			}
			
			get
			{
				return myGeometer.ConflictIgnorerAfter;
			}
		}
		/// <summary>
		/// The conflicting element from the last failed check. It is null after a passing check and
		/// after any add, remove, clear or flag change.
		/// </summary>
		public Element Reason
		{
			get
			{
				return lastReason;
			}
		}
		
		/// <summary>
		/// Reads the spacing margins and the four cell sizes from the Optioner; the GRectangle
		/// margin is taken from nIconsSpace.
		/// </summary>
		public LinesManager(Optioner optioner)
		{
			myOptioner = optioner;
			
			nLinesSpace = myOptioner.nLinesSpace;
			nRectanglesSpace = myOptioner.nRectanglesSpace;
			nGRectanglesSpace = myOptioner.nIconsSpace;
			
			myGeometer = new Geometer(myOptioner);
			
			myPointsKeeper = new Lattice(myOptioner.pointsCellSize);
			myLinesKeeper = new Lattice(myOptioner.linesCellSize);
			myRectanglesKeeper = new Lattice(myOptioner.rectanglesCellSize);
			myGRectanglesKeeper = new Lattice(myOptioner.gRectanglesCellSize);
			
			// Every cell size must exceed nLinesSpace, because forEachCell for a point reaches at
			// most one neighbouring cell per side. A margin as wide as a cell could reach two
			// cells away and be missed. Each grid that fails throws its own code, checked in the
			// order points, lines, rectangles, GRectangles.
			if (myOptioner.pointsCellSize <= nLinesSpace)
			{
				throw new System.SystemException("LMGR001");
			}
            if (myOptioner.linesCellSize <= nLinesSpace)
            {
                throw new System.SystemException("LMGR002");
            }
            if (myOptioner.rectanglesCellSize <= nLinesSpace)
            {
                throw new System.SystemException("LMGR003");
            }
            if (myOptioner.gRectanglesCellSize <= nLinesSpace)
            {
                throw new System.SystemException("LMGR004");
            }
        }
		
		/// <summary>
		/// Replaces all bits at once, unlike the Flags setter.
		/// </summary>
		public void assignFlags(int flags)
		{
			myFlags = flags;
			lastReason = null;
		}
		
		public void  clearFlags(int flags)
		{
			myFlags &= ~flags;
			lastReason = null;
		}
		
		/// <summary>
		/// Empties all four grids; the flags and currentMark are kept.
		/// </summary>
		public void  clear()
		{
			clearPoints();
			clearLines();
			clearRectangles();
			clearGRectangles();
		}
		
		public void  clearPoints()
		{
			myPointsKeeper.clear();
			lastReason = null;
		}

		public void  clearLines()
		{
			myLinesKeeper.clear();
			lastReason = null;
		}

		public void  clearRectangles()
		{
			myRectanglesKeeper.clear();
			lastReason = null;
		}

		public void  clearGRectangles()
		{
			myGRectanglesKeeper.clear();
			lastReason = null;
		}

		/// <summary>
		/// Stores the point in its home cell and in every neighbouring cell within nLinesSpace of
		/// it, so the checks look up the points grid with the candidate's own cells and no margin.
		/// </summary>
		public void  add(Point point)
		{
			if ((myFlags & IgnoreAddRemovePoint) != 0)
				return ;
			
			myAddAction.setLattice(myPointsKeeper);
			myAddAction.Element = point;
			
			forEachCell(point, myAddAction, true);
			
			// Stamped with the mark of the most recent isCorrect call, not a new one.
			point.mark = currentMark;
			lastReason = null;
		}
		
		public void  add(Line line)
		{
			if ((myFlags & IgnoreAddRemoveLine) != 0)
				return ;
			
			myAddAction.setLattice(myLinesKeeper);
			myAddAction.Element = line;
			
			// Lines are stored only in the cells they pass through, with no margin. Checks of
			// points, rectangles and GRectangles against the lines grid add the margin on the
			// candidate's side instead.
			forEachCell(line, myAddAction);
			
			line.mark = currentMark;
			lastReason = null;
		}
		
		public void  add(Rectangle rectangle)
		{
			if ((myFlags & IgnoreAddRemoveRectangle) != 0)
				return ;
			
			myAddAction.setLattice(myRectanglesKeeper);
			myAddAction.Element = rectangle;
			
			// Stored in every cell of its box grown by nRectanglesSpace on each side, so the
			// checks use the candidate's plain cells against this grid.
			forEachCell(rectangle, myAddAction, true);
			
			rectangle.mark = currentMark;
			lastReason = null;
		}
		
		public void  add(GRectangle grect)
		{
			if ((myFlags & IgnoreAddRemoveGRectangle) != 0)
				return ;
			
			myAddAction.setLattice(myGRectanglesKeeper);
			myAddAction.Element = grect;
			
			forEachCell(grect, myAddAction, true);
			
			grect.mark = currentMark;
			lastReason = null;
		}
		
		public void  remove(Point point)
		{
			if ((myFlags & IgnoreAddRemovePoint) != 0)
				return ;
			
			myRemoveAction.setLattice(myPointsKeeper);
			myRemoveAction.Element = point;
			
			// Removal walks the cells computed from the element's current coordinates. If a stored
			// element is shifted, resized or transposed, the cells it was added to keep it.
			forEachCell(point, myRemoveAction, true);
			lastReason = null;
		}
		
		public void  remove(Line line)
		{
			if ((myFlags & IgnoreAddRemoveLine) != 0)
				return ;
			
			myRemoveAction.setLattice(myLinesKeeper);
			myRemoveAction.Element = line;
			
			forEachCell(line, myRemoveAction);
			lastReason = null;
		}
		
		public void  remove(Rectangle rectangle)
		{
			if ((myFlags & IgnoreAddRemoveRectangle) != 0)
				return ;
			
			myRemoveAction.setLattice(myRectanglesKeeper);
			myRemoveAction.Element = rectangle;
			
			forEachCell(rectangle, myRemoveAction, true);
			lastReason = null;
		}
		
		public void  remove(GRectangle grect)
		{
			if ((myFlags & IgnoreAddRemoveGRectangle) != 0)
				return ;
			
			myRemoveAction.setLattice(myGRectanglesKeeper);
			myRemoveAction.Element = grect;
			
			forEachCell(grect, myRemoveAction, true);
			lastReason = null;
		}

		public bool isCorrect(Element elem)
		{
			// Dispatches on the runtime type in the order written, so an element matching more
			// than one test goes to the first matching overload.
			if (elem is Point)
			{
				return isCorrect((Point) elem);
			}
            if (elem is Line)
            {
                return isCorrect((Line) elem);
            }
            if (elem is Rectangle)
            {
                return isCorrect((Rectangle) elem);
            }
            if (elem is GRectangle)
            {
                return isCorrect((GRectangle) elem);
            }
            if (elem is ElementGroup)
            {
                return isCorrect((ElementGroup) elem);
            }
            // Any other kind of element is rejected with LMGR005.
            throw new System.SystemException("LMGR005");
		}
		
		/// <summary>
		/// Checks a point against the grids in the order rectangles, lines, points, GRectangles,
		/// returns false at the first conflict and leaves that conflict in Reason.
		/// </summary>
		public bool isCorrect(Point point)
		{
			currentMark++;
			
			// The conflict from the previous call is tested first with a direct mayCombine, before
			// any grid is walked.
			if (lastReason != null)
			{
                // If the flags now ignore that element's kind for a point candidate, the element
                // is simply forgotten.
                if ((myFlags & IgnoreRectanglesWithPoint) != 0 && lastReason is Rectangle ||
                    (myFlags & IgnoreLinesWithPoint) != 0 && lastReason is Line ||
                    (myFlags & IgnorePointsWithPoint) != 0 && lastReason is Point ||
                    (myFlags & IgnoreGRectanglesWithPoint) != 0 && lastReason is GRectangle)
                {
                    lastReason = null;
                }
                else
                {
                    // On failure lastReason is left unchanged, so Reason still reports it, and no
                    // grid is walked.
                    if (!myGeometer.mayCombine(point, lastReason))
                    {
                        return false;
                    }
                    // The element is stamped with the new mark before CheckAction receives that
                    // same mark below.
                    lastReason.mark = currentMark;
                    lastReason = null;
                }
            }
			
			myCheckAction.CurrentMark = currentMark;
			myCheckAction.Geometer = myGeometer;
			myCheckAction.Element = point;
			
			// A grid is skipped when its Ignore bit is set or it holds nothing. start() precedes
			// each walk, and ContinueFlag is read right after the walk.
			if ((myFlags & IgnoreRectanglesWithPoint) == 0 && !myRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myRectanglesKeeper);
				myCheckAction.start();
				
				// withArea is false because stored rectangles already carry their margin.
				forEachCell(point, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreLinesWithPoint) == 0 && !myLinesKeeper.Empty)
			{
				myCheckAction.setLattice(myLinesKeeper);
				myCheckAction.start();
				
				// Lines are stored without a margin, so the candidate visits its neighbouring cells too.
				forEachCell(point, myCheckAction, true);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnorePointsWithPoint) == 0 && !myPointsKeeper.Empty)
			{
				myCheckAction.setLattice(myPointsKeeper);
				myCheckAction.start();
				
				// Stored points already sit in their neighbouring cells, so only the candidate's
				// home cell is needed.
				forEachCell(point, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreGRectanglesWithPoint) == 0 && !myGRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myGRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(point, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Follows the same sequence as the point check but uses the line bits. Every grid is
		/// walked along the cells the line crosses, with no margin on either side.
		/// </summary>
		public bool isCorrect(Line line)
		{
			currentMark++;
			
			if (lastReason != null)
			{
                if ((myFlags & IgnoreRectanglesWithLine) != 0 && lastReason is Rectangle ||
                    (myFlags & IgnoreLinesWithLine) != 0 && lastReason is Line ||
                    (myFlags & IgnorePointsWithLine) != 0 && lastReason is Point ||
                    (myFlags & IgnoreGRectanglesWithLine) != 0 && lastReason is GRectangle)
                {
                    lastReason = null;
                }
                else
                {
                    if (!myGeometer.mayCombine(line, lastReason))
                    {
                        return false;
                    }
                    lastReason.mark = currentMark;
                    lastReason = null;
                }
            }
			
			myCheckAction.CurrentMark = currentMark;
			myCheckAction.Geometer = myGeometer;
			myCheckAction.Element = line;
			
			if ((myFlags & IgnoreRectanglesWithLine) == 0 && !myRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(line, myCheckAction);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreLinesWithLine) == 0 && !myLinesKeeper.Empty)
			{
				myCheckAction.setLattice(myLinesKeeper);
				myCheckAction.start();
				
				forEachCell(line, myCheckAction);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnorePointsWithLine) == 0 && !myPointsKeeper.Empty)
			{
				myCheckAction.setLattice(myPointsKeeper);
				myCheckAction.start();
				
				forEachCell(line, myCheckAction);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreGRectanglesWithLine) == 0 && !myGRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myGRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(line, myCheckAction);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Follows the same sequence for a rectangle. Its own box is used against the rectangle,
		/// point and GRectangle grids, and the box grown by nRectanglesSpace is used against the
		/// lines grid, which stores no margin.
		/// </summary>
		public bool isCorrect(Rectangle rectangle)
		{
			currentMark++;
			
			if (lastReason != null)
			{
                if ((myFlags & IgnoreRectanglesWithRectangle) != 0 && lastReason is Rectangle ||
                    (myFlags & IgnoreLinesWithRectangle) != 0 && lastReason is Line ||
                    (myFlags & IgnorePointsWithRectangle) != 0 && lastReason is Point ||
                    (myFlags & IgnoreGRectanglesWithRectangle) != 0 && lastReason is GRectangle)
                {
                    lastReason = null;
                }
                else
                {
                    if (!myGeometer.mayCombine(rectangle, lastReason))
                    {
                        return false;
                    }
                    lastReason.mark = currentMark;
                    lastReason = null;
                }
            }
			
			myCheckAction.CurrentMark = currentMark;
			myCheckAction.Geometer = myGeometer;
			myCheckAction.Element = rectangle;
			
			if ((myFlags & IgnoreRectanglesWithRectangle) == 0 && !myRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(rectangle, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreLinesWithRectangle) == 0 && !myLinesKeeper.Empty)
			{
				myCheckAction.setLattice(myLinesKeeper);
				myCheckAction.start();
				
				forEachCell(rectangle, myCheckAction, true);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnorePointsWithRectangle) == 0 && !myPointsKeeper.Empty)
			{
				myCheckAction.setLattice(myPointsKeeper);
				myCheckAction.start();
				
				forEachCell(rectangle, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreGRectanglesWithRectangle) == 0 && !myGRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myGRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(rectangle, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Follows the same sequence for a GRectangle. Only the lines walk grows the box, here by
		/// nGRectanglesSpace.
		/// </summary>
		public bool isCorrect(GRectangle grect)
		{
			currentMark++;
			
			if (lastReason != null)
			{
                if ((myFlags & IgnoreRectanglesWithGRectangle) != 0 && lastReason is Rectangle ||
                    (myFlags & IgnoreLinesWithGRectangle) != 0 && lastReason is Line ||
                    (myFlags & IgnorePointsWithGRectangle) != 0 && lastReason is Point ||
                    (myFlags & IgnoreGRectanglesWithGRectangle) != 0 && lastReason is GRectangle)
                {
                    lastReason = null;
                }
                else
                {
                    if (!myGeometer.mayCombine(grect, lastReason))
                    {
                        return false;
                    }
                    lastReason.mark = currentMark;
                    lastReason = null;
                }
            }
			
			myCheckAction.CurrentMark = currentMark;
			myCheckAction.Geometer = myGeometer;
			myCheckAction.Element = grect;
			
			if ((myFlags & IgnoreRectanglesWithGRectangle) == 0 && !myRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(grect, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreLinesWithGRectangle) == 0 && !myLinesKeeper.Empty)
			{
				myCheckAction.setLattice(myLinesKeeper);
				myCheckAction.start();
				
				forEachCell(grect, myCheckAction, true);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnorePointsWithGRectangle) == 0 && !myPointsKeeper.Empty)
			{
				myCheckAction.setLattice(myPointsKeeper);
				myCheckAction.start();
				
				forEachCell(grect, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			if ((myFlags & IgnoreGRectanglesWithGRectangle) == 0 && !myGRectanglesKeeper.Empty)
			{
				myCheckAction.setLattice(myGRectanglesKeeper);
				myCheckAction.start();
				
				forEachCell(grect, myCheckAction, false);
				if (!myCheckAction.ContinueFlag)
				{
					lastReason = myCheckAction.Reason;
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Checks members in index order and stops at the first failure, so Reason then belongs to
		/// that member. An empty group passes, and each member check advances currentMark.
		/// </summary>
		public bool isCorrect(ElementGroup group)
		{
			for (int a = 0; a < group.ElementCount; a++)
			{
				if (!isCorrect(group.getElement(a)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Visits the home cell first. With withArea set, it then visits each neighbour whose
		/// shared edge or corner lies within nLinesSpace of the point, stopping as soon as the
		/// action clears ContinueFlag.
		/// </summary>
		private void  forEachCell(Point point, CellAction action, bool withArea)
		{
			Lattice lattice = action.getLattice();
			
			int row = lattice.calculateRow(point.Y);
			int col = lattice.calculateCol(point.X);
			
			// here we should start with mostly possible cell:
			// for now we do not know, therefore, let's start with
			// the middle cell
			action.process(row, col);
			if (!action.ContinueFlag)
			{
				return ;
			}
			
			if (!withArea)
				return ;
			
			// These are the point's offsets inside its cell. With cell width 20 and nLinesSpace 3,
			// innerX 2 adds the left neighbour (2 < 3) and innerX 17 adds the right one (20 - 17 =
			// 3, and the right test uses <=). innerX 10 adds neither.
			int innerX = lattice.calculateInnerX(point.X);
			int innerY = lattice.calculateInnerY(point.Y);
			
			// are we CATASTROPHE_ON_THE_LEFT?
			if (innerX < nLinesSpace)
			{
				action.process(row, col - 1);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			int cellWidth = lattice.CellWidth;
			// are we CATASTROPHE_ON_THE_RIGHT?
			if (cellWidth - innerX <= nLinesSpace)
			{
				action.process(row, col + 1);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			// are we CATASTROPHE_ON_THE_TOP?
			if (innerY < nLinesSpace)
			{
				action.process(row - 1, col);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			int cellHeight = lattice.CellHeight;
			// are we on the bottom?
			if (cellHeight - innerY <= nLinesSpace)
			{
				action.process(row + 1, col);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			// are we on the cell's corner [TOP LEFT]
			if ((innerX < nLinesSpace) && (innerY < nLinesSpace))
			{
				action.process(row - 1, col - 1);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			// are we on the cell's corner [TOP RIGHT]
			if (((cellWidth - innerX) <= nLinesSpace) && (innerY < nLinesSpace))
			{
				action.process(row - 1, col + 1);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			// are we on the cell's corner [BOTTOM LEFT]
			if ((innerX < nLinesSpace) && ((cellHeight - innerY) <= nLinesSpace))
			{
				action.process(row + 1, col - 1);
				if (!action.ContinueFlag)
				{
					return ;
				}
			}
			
			// are we on the cell's corner [BOTTOM RIGHT]
			if (((cellWidth - innerX) <= nLinesSpace) && ((cellHeight - innerY) <= nLinesSpace))
			{
				action.process(row + 1, col + 1);
			}
		}
		
		/// <summary>
		/// Walks, one cell per step, the grid cells the segment crosses from the cell of (x1,y1) to
		/// the cell of (x2,y2). The loop ends on reaching the end cell or when the action clears
		/// ContinueFlag.
		/// </summary>
		private void  forEachCell(Line line, CellAction action)
		{
			Lattice lattice = action.getLattice();
			
			int row1 = lattice.calculateRow(line.y1);
			int col1 = lattice.calculateCol(line.x1);
			int row2 = lattice.calculateRow(line.y2);
			int col2 = lattice.calculateCol(line.x2);
			
			// The start cell is processed unconditionally; ContinueFlag is first read by the loop
			// condition.
			action.process(row1, col1);
			
			int dx = line.x2 - line.x1;
			int dy = line.y2 - line.y1;
			
			int latticeCW = lattice.CellWidth;
			int latticeCH = lattice.CellHeight;
			
			// Each step first tries to leave the cell through a side, then through its top or
			// bottom. A move is taken when the line's crossing with the next boundary lies within
			// the current cell's span on the other axis.
			while (action.ContinueFlag && ((row1 != row2) || (col1 != col2)))
			{
				if (dx > 0)
				{
					// Probes the left edge of the next column. Going left, the probe is the last
					// pixel of the previous column, col1 * width - 1. With width 10 and col1 2,
					// the rightward probe is x = 30 and the leftward probe is x = 19.
					int probeX = (col1 + 1) * latticeCW;
					int probeY = line.calculateIntersectionWithVertical(probeX);
					if (row1 * latticeCH <= probeY && probeY < (row1 + 1) * latticeCH)
					{
						action.process(row1, ++col1);
						continue;
					}
				}
				
				if (dx < 0)
				{
					int probeX = col1 * latticeCW - 1;
					int probeY = line.calculateIntersectionWithVertical(probeX);
					if (row1 * latticeCH <= probeY && probeY < (row1 + 1) * latticeCH)
					{
						action.process(row1, --col1);
						continue;
					}
				}
				
				if (dy > 0)
				{
					// Vertical moves mirror the horizontal ones. The probe is the top of the next
					// row, or row1 * height - 1 going up, and the crossing x must fall within the
					// current column.
					int probeY = (row1 + 1) * latticeCH;
					int probeX = line.calculateIntersectionWithHorizontal(probeY);
					
					if (col1 * latticeCW <= probeX && probeX < (col1 + 1) * latticeCW)
					{
						action.process(++row1, col1);
						continue;
					}
				}
					
				if (dy < 0)
				{
					int probeY = row1 * latticeCH - 1;
					int probeX = line.calculateIntersectionWithHorizontal(probeY);
					
					if (col1 * latticeCW <= probeX && probeX < (col1 + 1) * latticeCW)
					{
						action.process(--row1, col1);
						continue;
					}
				}
				
				// When no side or top/bottom crossing fits, the line leaves through a corner and
				// both indices step diagonally. An axis-aligned line has no such step, so reaching
				// this point with dx or dy zero throws LMGR006.
				if (dx == 0 || dy == 0)
				{
					throw new System.SystemException("LMGR006");
				}
				
				col1 += (dx > 0)?1:- 1;
				row1 += (dy > 0)?1:- 1;
				
				action.process(row1, col1);
			}
		}
		
		/// <summary>
		/// Visits every cell of the box row by row, left to right, growing the box by
		/// nRectanglesSpace on each side when withArea is set. For example, Left 5 and Right 25
		/// with margin 3 span x 2 to 28 before conversion to columns.
		/// </summary>
		private void  forEachCell(Rectangle rectangle, CellAction action, bool withArea)
		{
			int top = rectangle.Top;
			int bottom = rectangle.Bottom;
			int left = rectangle.Left;
			int right = rectangle.Right;
			
			if (withArea)
			{
				top -= nRectanglesSpace;
				bottom += nRectanglesSpace;
				left -= nRectanglesSpace;
				right += nRectanglesSpace;
			}
			
			Lattice lattice = action.getLattice();
			int row1 = lattice.calculateRow(top);
			int col1 = lattice.calculateCol(left);
			int row2 = lattice.calculateRow(bottom);
			int col2 = lattice.calculateCol(right);
			for (int row = row1; row <= row2; row++)
			{
				for (int col = col1; col <= col2; col++)
				{
					action.process(row, col);
					if (!action.ContinueFlag)
						return ;
				}
			}
		}
		
		/// <summary>
		/// Same walk as for rectangles, but the box is grown by nGRectanglesSpace.
		/// </summary>
		private void  forEachCell(GRectangle grect, CellAction action, bool withArea)
		{
			int top = grect.Top;
			int bottom = grect.Bottom;
			int left = grect.Left;
			int right = grect.Right;
			
			if (withArea)
			{
				top -= nGRectanglesSpace;
				bottom += nGRectanglesSpace;
				left -= nGRectanglesSpace;
				right += nGRectanglesSpace;
			}
			
			Lattice lattice = action.getLattice();
			int row1 = lattice.calculateRow(top);
			int col1 = lattice.calculateCol(left);
			int row2 = lattice.calculateRow(bottom);
			int col2 = lattice.calculateCol(right);
			for (int row = row1; row <= row2; row++)
			{
				for (int col = col1; col <= col2; col++)
				{
					action.process(row, col);
					if (!action.ContinueFlag)
						return ;
				}
			}
		}
	}
	
	/// <summary>
	/// Deletes one element from every cell the walk visits. It keeps no result, and its
	/// ContinueFlag is always true, so the walk covers the whole area.
	/// </summary>
	sealed class RemoveAction : CellAction
	{
		private Lattice myLattice;
		private Element myElement;
		
		public Element Element
		{
			set
			{
				myElement = value;
			}
			
		}
		
		public bool ContinueFlag
		{
			get
			{
				return true;
			}
			
		}
		
		public RemoveAction()
		{
		}
		
		/// <summary>
		/// Must be set before forEachCell runs, because forEachCell reads the grid back through
		/// getLattice.
		/// </summary>
		public void  setLattice(Lattice lattice)
		{
			myLattice = lattice;
		}

		public void  process(int row, int col)
		{
			myLattice.remove(myElement, row, col);
		}

		public Lattice getLattice()
		{
			return myLattice;
		}
	}
}
