/*
 * Positions the icons of polyline edges using each icon's horizontal code (1, 2 or 3) and vertical
 * code (10 to 15). The public entry points sweep all edges once per code pair, in a fixed order,
 * and mark each placed icon processed. Codes 1 and 2 anchor an icon at the first or last point
 * beside that end's vertex, stacked against icons already placed there. Code 3 puts an icon or a
 * group on a segment near the middle of the path, or at the shared end of grouped edges, then
 * slides it until myLinesManager.isCorrect and the page test accept it. The current edge, codes
 * and point count are fields set before each placement.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com
{
  namespace tormera
  {
    namespace modules
    {
      namespace impl
      {
        namespace nlayout
        {
          namespace alg
          {
            namespace legacy
            {
              /// <summary>
              /// Holds the state of the placement in progress in fields that each placeIcons pass
              /// overwrites: edge, horPos, vertPos, n, distances, total, best, myPoint and myGroup.
              /// One instance therefore carries one placement at a time.
              /// </summary>
              public sealed class IconsPlacer
              {
                /// <summary>
                /// The values 0 to 4 match the codes that tryMoveAlongSegment returns. Lower means
                /// a better placement, and placeMediumPos keeps the lowest code it sees.
                /// </summary>
                private const int OK = 0;
                private const int PAGING_CONFLICT = 1;
                private const int CONFLICT = 2;
                private const int STRONG_CONFLICT = 3;
                private const int TOO_SHORT = 4;
                private Optioner myOptioner;
                private LinesManager myLinesManager;
                /// <summary>
                /// When set, any code 1 or 2 placement that has a neighbour to stack against runs
                /// between transponate calls on every object it reads or moves.
                /// </summary>
                private bool myTransponateFlag;
                /// <summary>
                /// The edge and code pair of the current pass; placeIcons() and every method below
                /// it read these instead of taking parameters.
                /// </summary>
                private EdgeL edge;
                private int horPos;
                private int vertPos;
                /// <summary>
                /// Point count of edge, refreshed by place before each placement; segment indices
                /// run from 0 to n - 2.
                /// </summary>
                private int n;
                /// <summary>
                /// Cumulative path length at each point of edge, filled by placeMediumPos;
                /// distances[0] is 0 and distances[n - 1] equals total.
                /// </summary>
                private int[] distances;
                private int total;
                /// <summary>
                /// Half of total: the path-length position whose nearest segments placeMediumPos
                /// tries first.
                /// </summary>
                private int best;
                /// <summary>
                /// Scratch point for an anchor. Anything kept beyond one call is cloned from it,
                /// because the next call overwrites its coordinates.
                /// </summary>
                private Point myPoint = new Point(0, 0, null);
                /// <summary>
                /// Reused buffer for gathering grouped icons; it is reset before each edge is
                /// scanned.
                /// </summary>
                private ElementGroup myGroup = new ElementGroup();

                public IconsPlacer(
                  Optioner optioner,
                  LinesManager linesManager,
                  bool transponate)
                {
                  myOptioner = optioner;
                  myLinesManager = linesManager;
                  myTransponateFlag = transponate;
                }

                /// <summary>
                /// Runs the sweep for horPos 1, 2 and 3 in turn, and within each for vertPos 15
                /// first, then 10, 12, 11, 13 and 14; each pass visits every edge. The order
                /// matters: placeNotMediumPos stacks a new icon against processed icons of the same
                /// pair, and for non-15 codes against a processed vertPos 15 icon, so those must
                /// already be placed. An icon whose codes match none of these pairs is never
                /// placed.
                /// </summary>
                public void placeIcons(EdgeL[] edges)
                {
                  placeIcons(edges, 1, 15);
                  placeIcons(edges, 1, 10);
                  placeIcons(edges, 1, 12);
                  placeIcons(edges, 1, 11);
                  placeIcons(edges, 1, 13);
                  placeIcons(edges, 1, 14);
                  placeIcons(edges, 2, 15);
                  placeIcons(edges, 2, 10);
                  placeIcons(edges, 2, 12);
                  placeIcons(edges, 2, 11);
                  placeIcons(edges, 2, 13);
                  placeIcons(edges, 2, 14);
                  placeIcons(edges, 3, 15);
                  placeIcons(edges, 3, 10);
                  placeIcons(edges, 3, 12);
                  placeIcons(edges, 3, 11);
                  placeIcons(edges, 3, 13);
                  placeIcons(edges, 3, 14);
                }

                /// <summary>
                /// Same sweep and order as the array overload, for an ArrayList. Every item must be
                /// an EdgeL, since each one is cast.
                /// </summary>
                public void placeIcons(ArrayList edgesArray)
                {
                  placeIcons(edgesArray, 1, 15);
                  placeIcons(edgesArray, 1, 10);
                  placeIcons(edgesArray, 1, 12);
                  placeIcons(edgesArray, 1, 11);
                  placeIcons(edgesArray, 1, 13);
                  placeIcons(edgesArray, 1, 14);
                  placeIcons(edgesArray, 2, 15);
                  placeIcons(edgesArray, 2, 10);
                  placeIcons(edgesArray, 2, 12);
                  placeIcons(edgesArray, 2, 11);
                  placeIcons(edgesArray, 2, 13);
                  placeIcons(edgesArray, 2, 14);
                  placeIcons(edgesArray, 3, 15);
                  placeIcons(edgesArray, 3, 10);
                  placeIcons(edgesArray, 3, 12);
                  placeIcons(edgesArray, 3, 11);
                  placeIcons(edgesArray, 3, 13);
                  placeIcons(edgesArray, 3, 14);
                }

                /// <summary>
                /// One pass: makes each edge current with the same code pair and places its
                /// matching icons. The pair is written again for every edge because the fields are
                /// shared state.
                /// </summary>
                private void placeIcons(EdgeL[] edges, int horPos, int vertPos)
                {
                  for (int index = 0; index < edges.Length; ++index)
                  {
                    edge = edges[index];
                    this.horPos = horPos;
                    this.vertPos = vertPos;
                    placeIcons();
                  }
                }

                /// <summary>
                /// ArrayList twin of the pass above; the cast throws if an item is not an EdgeL.
                /// </summary>
                private void placeIcons(ArrayList edgesArray, int horPos, int vertPos)
                {
                  for (int index = 0; index < edgesArray.Count; ++index)
                  {
                    edge = (EdgeL) edgesArray[index];
                    this.horPos = horPos;
                    this.vertPos = vertPos;
                    placeIcons();
                  }
                }

                /// <summary>
                /// Places the current edge's icons whose codes equal the current pair. Icons
                /// already marked Processed are skipped, so a later pass does not move them.
                /// </summary>
                private void placeIcons()
                {
                  int iconCount = edge.IconCount;
                  if (iconCount == 0)
                    return;
                  // For code 3 with a vertPos other than 15, the grouped icons that share the pair
                  // are placed together as one ElementGroup when there are at least two. With
                  // fewer, control falls through to the per-icon loop.
                  if (horPos == 3 && vertPos != 15 && edge.IconCount > 1)
                  {
                    myGroup.resetElements();
                    for (int index = 0; index < edge.IconCount; ++index)
                    {
                      Icon iconAt = edge.getIconAt(index);
                      if (!iconAt.Processed && iconAt.HorPos == horPos && (iconAt.VertPos == vertPos && iconAt.Grouped))
                        myGroup.addElement((Element) iconAt);
                    }
                    if (myGroup.ElementCount > 1)
                    {
                      // The group is positioned as a whole. Then each member is marked processed
                      // and, unless stupidIcons is set, added to myLinesManager.
                      place((Element) myGroup);
                      for (int index1 = 0; index1 < myGroup.ElementCount; ++index1)
                      {
                        Icon element = (Icon) myGroup.getElement(index1);
                        element.process();
                        if (!myOptioner.stupidIcons)
                          myLinesManager.add((GRectangle) element);
                      }
                      // Returns without running the per-icon loop for this edge in this pass.
                      return;
                    }
                  }
                  // Each matching icon is placed alone, marked processed and added to
                  // myLinesManager unless stupidIcons is set. This runs in index order, so an icon
                  // later in the list is placed after the earlier ones have been added.
                  for (int index = 0; index < edge.IconCount; ++index)
                  {
                    Icon iconAt = edge.getIconAt(index);
                    if (!iconAt.Processed && iconAt.HorPos == horPos && iconAt.VertPos == vertPos)
                    {
                      place((Element) iconAt);
                      iconAt.process();
                      if (!myOptioner.stupidIcons)
                        myLinesManager.add((GRectangle) iconAt);
                    }
                  }
                }

                /// <summary>
                /// Refreshes n and dispatches on the current codes. horPos 1 or 2 goes to
                /// placeNotMediumPos; horPos 3 goes to placeMediumPos, or to placeSpecialPos when
                /// the edge is Groupable.
                /// </summary>
                private void place(Element elem)
                {
                  n = edge.PointCount;
                  if (horPos != 3)
                    placeNotMediumPos(elem);
                  else if (!edge.Groupable)
                    placeMediumPos(elem);
                  else
                    placeSpecialPos(elem);
                }

                private void placeNotMediumPos(Element elem)
                {
                  // Handles a single icon at one end of the edge; elem must be an Icon, since the
                  // cast throws otherwise.
                  Icon icon = (Icon) elem;
                  int segment = icon.Segment;
                  Point startPoint;
                  Point nextPoint;
                  VertexL vertex;
                  // horPos 1 uses the first segment (points 0 and 1) and vertex1; any other code
                  // uses the last segment (points n - 1 and n - 2) and vertex2. The icon's Segment
                  // must be -1 or already that index, else ICPL001 or ICPL002 is thrown; it is
                  // then set to that index.
                  if (horPos == 1)
                  {
                    if (segment != -1 && segment != 0)
                      throw new SystemException("ICPL001");
                    startPoint = edge.getPointAt(0);
                    nextPoint = edge.getPointAt(1);
                    vertex = edge.vertex1;
                    icon.Segment = 0;
                  }
                  else
                  {
                    if (segment != -1 && segment != n - 2)
                      throw new SystemException("ICPL002");
                    startPoint = edge.getPointAt(n - 1);
                    nextPoint = edge.getPointAt(n - 2);
                    vertex = edge.vertex2;
                    icon.Segment = n - 2;
                  }
                  // sameIcon is the processed icon of the same code pair with the highest index on
                  // this edge; the new icon stacks against it.
                  Icon sameIcon = null;
                  for (int index = edge.IconCount - 1; index >= 0; --index)
                  {
                    Icon iconAt = edge.getIconAt(index);
                    if (iconAt.Processed && iconAt.HorPos == horPos && iconAt.VertPos == vertPos)
                    {
                      sameIcon = iconAt;
                      break;
                    }
                  }
                  // centerIcon is the highest-index processed icon with the same horPos and
                  // vertPos 15. It is looked up only for non-15 codes, which are placed beside it.
                  Icon centerIcon = null;
                  if (vertPos != 15)
                  {
                    for (int index = edge.IconCount - 1; index >= 0; --index)
                    {
                      Icon iconAt = edge.getIconAt(index);
                      if (iconAt.Processed && iconAt.HorPos == horPos && iconAt.VertPos == 15)
                      {
                        centerIcon = iconAt;
                        break;
                      }
                    }
                  }
                  // With transponate on and a neighbour present, the icon, neighbours, segment
                  // points and vertex are transponated before placement; the block at the end of
                  // the method does the same to them again.
                  if (myTransponateFlag && (sameIcon != null || centerIcon != null))
                  {
                    icon.transponate();
                    sameIcon?.transponate();
                    centerIcon?.transponate();
                    startPoint.transponate();
                    nextPoint.transponate();
                    vertex.transponate();
                  }
                  // Sin and Cos come from the segment leaving the vertex; placeOrientedLabel and
                  // the directed branches depend on them.
                  icon.setSinCosForLine(startPoint, nextPoint);
                  int x1 = startPoint.X;
                  int y1 = startPoint.Y;
                  int x2 = nextPoint.X;
                  int y2 = nextPoint.Y;
                  // side records which face of the vertex box the start point lies on. It is 1 or
                  // 2 when x1 equals Left or Right (2 when x2 >= x1), and 3 or 4 when y1 equals
                  // Top or Bottom (4 when y2 >= y1). Example: start (100, 40) with vertex.Right
                  // 100 and next point (150, 40) gives side 2.
                  int side;
                  if (x1 == vertex.Left || x1 == vertex.Right)
                    side = x2 >= x1 ? 2 : 1;
                  else if (y1 == vertex.Top || y1 == vertex.Bottom)
                  {
                    side = y2 >= y1 ? 4 : 3;
                  }
                  else
                  {
                    icon.X = (startPoint.X + nextPoint.X) / 2;
                    icon.Y = (startPoint.Y + nextPoint.Y) / 2;
                    return;
                  }
                  // corner combines vertPos with side. On sides 1 and 2, codes 10 and 12 give
                  // corner 3 and codes 11 and 13 give 4; on sides 3 and 4, codes 10 and 11 give 1
                  // and codes 12 and 13 give 2; code 15 gives 0. So corners 1 and 2 occur only
                  // with sides 3 and 4, and corners 3 and 4 only with sides 1 and 2, which the
                  // inner switches rely on. Any other vertPos, 14 included, throws ICPL003.
                  int corner;
                  switch (vertPos)
                  {
                    case 10:
                      corner = side != 1 && side != 2 ? 1 : 3;
                      break;
                    case 11:
                      corner = side != 1 && side != 2 ? 1 : 4;
                      break;
                    case 12:
                      corner = side != 1 && side != 2 ? 2 : 3;
                      break;
                    case 13:
                      corner = side != 1 && side != 2 ? 2 : 4;
                      break;
                    case 15:
                      corner = 0;
                      break;
                    default:
                      throw new SystemException("ICPL003");
                  }
                  switch (corner)
                  {
                    // Corner 0 anchors on the start point itself. Directed icons use their left
                    // centre. Others use right centre for side 1, left centre for side 2, centre
                    // bottom for side 3 and centre top for side 4.
                    case 0:
                      if (icon.Directed)
                      {
                        icon.setLeftCenterAt(x1, y1);
                        break;
                      }
                      switch (side)
                      {
                        case 1:
                          icon.setRightCenterAt(x1, y1);
                          break;
                        case 2:
                          icon.setLeftCenterAt(x1, y1);
                          break;
                        case 3:
                          icon.setCenterBottomAt(x1, y1);
                          break;
                        case 4:
                          icon.setCenterTopAt(x1, y1);
                          break;
                      }

                      break;
                    // Corner 1 anchors the icon's right side at the start point; directed icons go
                    // through placeOrientedLabel instead.
                    case 1:
                      if (icon.Directed)
                      {
                        placeOrientedLabel(icon, x1, y1, 1, sameIcon);
                        break;
                      }
                      switch (side)
                      {
                        case 3:
                        {
                          // The bottom may move up to sameIcon's Top plus both IconsDistCorrection
                          // values, and the right may move left to centerIcon's Left plus both
                          // corrections, so the icon stacks against them. Example: y1 = 200,
                          // sameIcon.Top = 180 and corrections 2 and 3 give bottom 185.
                          int bottom = y1;
                          if (sameIcon != null)
                            bottom = Math.Min(bottom, sameIcon.Top + sameIcon.IconsDistCorrection + icon.IconsDistCorrection);
                          int right = x1;
                          if (centerIcon != null)
                            right = Math.Min(right, centerIcon.Left + centerIcon.IconsDistCorrection + icon.IconsDistCorrection);
                          icon.setRightBottomAt(right, bottom);
                          // On a diagonal segment the icon is laid against the line with
                          // setRightAt, but X is never allowed to grow past where the corner
                          // anchor put it.
                          if (x1 != x2 && y1 != y2)
                          {
                            int oldX = icon.X;
                            icon.setRightAt(x1, y1, x2, y2);
                            if (icon.X > oldX)
                              icon.X = oldX;
                            // limit is vertex.Left minus nRectanglesSpace, or sameIcon's corrected
                            // Left less nIconsSpace. When the icon's Right falls short of it, the
                            // icon moves right to meet it (limit 90 and Right 80 give a shift of
                            // 10), and setTopAt refits it to the line.
                            int limit = vertex.Left - myOptioner.nRectanglesSpace;
                            if (sameIcon != null)
                              limit = sameIcon.Left + sameIcon.IconsDistCorrection + icon.IconsDistCorrection - myOptioner.nIconsSpace;
                            int shift = limit - icon.Right;
                            if (shift > 0)
                            {
                              icon.shift(shift, 0);
                              icon.setTopAt(x1, y1, x2, y2);
                            }
                          }
                          break;
                        }
                        case 4:
                        {
                          // Side 4 mirrors side 3. The top may move down to sameIcon's Bottom less
                          // both corrections, and setBottomAt refits the icon after a shift.
                          int top = y1;
                          if (sameIcon != null)
                            top = Math.Max(top, sameIcon.Bottom - sameIcon.IconsDistCorrection - icon.IconsDistCorrection);
                          int right = x1;
                          if (centerIcon != null)
                            right = Math.Min(right, centerIcon.Left + centerIcon.IconsDistCorrection + icon.IconsDistCorrection);
                          icon.setRightTopAt(right, top);
                          if (x1 != x2 && y1 != y2)
                          {
                            int oldX = icon.X;
                            icon.setRightAt(x1, y1, x2, y2);
                            if (icon.X > oldX)
                              icon.X = oldX;
                            int limit = vertex.Left - myOptioner.nRectanglesSpace;
                            if (sameIcon != null)
                              limit = sameIcon.Left + sameIcon.IconsDistCorrection + icon.IconsDistCorrection - myOptioner.nIconsSpace;
                            int shift = limit - icon.Right;
                            if (shift > 0)
                            {
                              icon.shift(shift, 0);
                              icon.setBottomAt(x1, y1, x2, y2);
                            }
                          }
                          break;
                        }
                      }
                      break;
                    // Corner 2 mirrors corner 1 to the other side. The left edge is anchored, and
                    // centerIcon pushes it via its Right. X may only grow after setLeftAt, and a
                    // Left beyond limit pulls the icon back by the negative shift.
                    case 2:
                      if (icon.Directed)
                      {
                        placeOrientedLabel(icon, x1, y1, 2, sameIcon);
                        break;
                      }
                      switch (side)
                      {
                        case 3:
                        {
                          int bottom = y1;
                          if (sameIcon != null)
                            bottom = Math.Min(bottom, sameIcon.Top + sameIcon.IconsDistCorrection + icon.IconsDistCorrection);
                          int left = x1;
                          if (centerIcon != null)
                            left = Math.Max(left, centerIcon.Right - centerIcon.IconsDistCorrection - icon.IconsDistCorrection);
                          icon.setLeftBottomAt(left, bottom);
                          if (x1 != x2 && y1 != y2)
                          {
                            int oldX = icon.X;
                            icon.setLeftAt(x1, y1, x2, y2);
                            if (icon.X < oldX)
                              icon.X = oldX;
                            int limit = vertex.Right + myOptioner.nRectanglesSpace;
                            if (sameIcon != null)
                              limit = sameIcon.Right - sameIcon.IconsDistCorrection - icon.IconsDistCorrection + myOptioner.nIconsSpace;
                            int shift = limit - icon.Left;
                            if (shift < 0)
                            {
                              icon.shift(shift, 0);
                              icon.setTopAt(x1, y1, x2, y2);
                            }
                          }
                          break;
                        }
                        case 4:
                        {
                          int top = y1;
                          if (sameIcon != null)
                            top = Math.Max(top, sameIcon.Bottom - sameIcon.IconsDistCorrection - icon.IconsDistCorrection);
                          int left = x1;
                          if (centerIcon != null)
                            left = Math.Max(left, centerIcon.Right - centerIcon.IconsDistCorrection - icon.IconsDistCorrection);
                          icon.setLeftTopAt(left, top);
                          if (x1 != x2 && y1 != y2)
                          {
                            int oldX = icon.X;
                            icon.setLeftAt(x1, y1, x2, y2);
                            if (icon.X < oldX)
                              icon.X = oldX;
                            int limit = vertex.Right + myOptioner.nRectanglesSpace;
                            if (sameIcon != null)
                              limit = sameIcon.Right - sameIcon.IconsDistCorrection - icon.IconsDistCorrection + myOptioner.nIconsSpace;
                            int shift = limit - icon.Left;
                            if (shift < 0)
                            {
                              icon.shift(shift, 0);
                              icon.setBottomAt(x1, y1, x2, y2);
                            }
                          }
                          break;
                        }
                      }
                      break;
                    // Corner 3 arises on sides 1 and 2. The icon's bottom sits at the start point,
                    // with its right edge (side 1) or left edge (side 2) at x1.
                    case 3:
                    {
                      if (icon.Directed)
                      {
                        placeOrientedLabel(icon, x1, y1, 3, sameIcon);
                        break;
                      }
                      // When y2 < y1 and the segment is not vertical, the bottom moves by the
                      // line's rise over the icon's width, but never to a value below vertex.Top -
                      // nRectanglesSpace. Example: width 40, y2 - y1 = -30 and |x1 - x2| = 60 give
                      // bottom y1 - 20.
                      int bottom = y1;
                      if (y2 < y1 && x1 != x2)
                      {
                        bottom += icon.Width * (y2 - y1) / Math.Abs(x1 - x2);
                        bottom = Math.Max(bottom, vertex.Top - myOptioner.nRectanglesSpace);
                      }
                      if (sameIcon != null)
                        bottom = Math.Min(bottom, sameIcon.Top + sameIcon.IconsDistCorrection + icon.IconsDistCorrection);
                      if (centerIcon != null)
                        bottom = Math.Min(bottom, centerIcon.Top + centerIcon.IconsDistCorrection + icon.IconsDistCorrection);
                      if (side == 1)
                        icon.setRightBottomAt(x1, bottom);
                      else
                        icon.setLeftBottomAt(x1, bottom);
                      // If bottom <= vertex.Top - nRectanglesSpace and the segment is not
                      // horizontal, the icon is laid against the line. For side 1, X may only
                      // grow; for side 2, it may only shrink.
                      if (y1 != y2 && bottom <= vertex.Top - myOptioner.nRectanglesSpace)
                      {
                        int oldX = icon.X;
                        if (side == 1)
                        {
                          icon.setLeftAt(x1, y1, x2, y2);
                          if (icon.X >= oldX)
                            break;
                          icon.X = oldX;
                          break;
                        }
                        icon.setRightAt(x1, y1, x2, y2);
                        if (icon.X <= oldX)
                          break;
                        icon.X = oldX;
                        break;
                      }
                      break;
                    }
                    // Corner 4 mirrors corner 3 below the start point. The top follows a line with
                    // y2 > y1, bounded by vertex.Bottom + nRectanglesSpace, and sameIcon and
                    // centerIcon push it via their Bottom.
                    case 4:
                    {
                      if (icon.Directed)
                      {
                        placeOrientedLabel(icon, x1, y1, 4, sameIcon);
                        break;
                      }
                      int top = y1;
                      if (y2 > y1 && x1 != x2)
                      {
                        top += icon.Width * (y2 - y1) / Math.Abs(x1 - x2);
                        top = Math.Min(top, vertex.Bottom + myOptioner.nRectanglesSpace);
                      }
                      if (sameIcon != null)
                        top = Math.Max(top, sameIcon.Bottom - sameIcon.IconsDistCorrection - icon.IconsDistCorrection);
                      if (centerIcon != null)
                        top = Math.Max(top, centerIcon.Bottom - centerIcon.IconsDistCorrection - icon.IconsDistCorrection);
                      if (side == 1)
                        icon.setRightTopAt(x1, top);
                      else
                        icon.setLeftTopAt(x1, top);
                      if (y1 != y2 && top >= vertex.Bottom + myOptioner.nRectanglesSpace)
                      {
                        int oldX = icon.X;
                        if (side == 1)
                        {
                          icon.setLeftAt(x1, y1, x2, y2);
                          if (icon.X >= oldX)
                            break;
                          icon.X = oldX;
                          break;
                        }
                        icon.setRightAt(x1, y1, x2, y2);
                        if (icon.X < oldX)
                          break;
                        icon.X = oldX;
                        break;
                      }
                      break;
                    }
                    default:
                      throw new SystemException("ICPL004");
                  }
                  // Transponates the same objects as before placement, when the same condition
                  // held.
                  if (!myTransponateFlag || sameIcon == null && centerIcon == null)
                    return;
                  icon.transponate();
                  sameIcon?.transponate();
                  centerIcon?.transponate();
                  startPoint.transponate();
                  nextPoint.transponate();
                  vertex.transponate();
                }

                /// <summary>
                /// A single icon is placed once. A group is first placed with adjust set. If that
                /// is not clean, it is placed without adjust, and that layout is kept when its code
                /// is strictly lower. Otherwise the adjusted placement runs again, because the
                /// unadjusted run moved the icons.
                /// </summary>
                private void placeMediumPos(Element elem)
                {
                  if (elem is Icon)
                  {
                    placeMediumPos(elem, false);
                  }
                  else
                  {
                    int adjustedResult = placeMediumPos(elem, true);
                    if (adjustedResult == 0)
                      return;
                    int plainResult = placeMediumPos(elem, false);
                    if (plainResult < adjustedResult)
                      return;
                    placeMediumPos(elem, true);
                  }
                }

                /// <summary>
                /// Walks the segments outward from the middle of the path length and returns on the
                /// first clean (0) result. Failing that, it re-places elem on the segment and
                /// variant with the lowest code seen. It needs at least two points, and for vertPos
                /// 14 each segment is tried with two variants.
                /// </summary>
                private int placeMediumPos(Element elem, bool adjust)
                {
                  // Builds cumulative lengths, each segment rounded to a whole unit. Points (0,0),
                  // (100,0), (100,50) give distances 0, 100 and 150, total 150 and best 75.
                  distances = new int[n];
                  distances[0] = 0;
                  for (int index = 0; index < n - 1; ++index)
                  {
                    Point pointAt1 = edge.getPointAt(index);
                    Point pointAt2 = edge.getPointAt(index + 1);
                    int dx = pointAt2.X - pointAt1.X;
                    int dy = pointAt2.Y - pointAt1.Y;
                    int length = (int) Math.Round(Math.Sqrt(dx * dx + dy * dy), MidpointRounding.AwayFromZero);
                    distances[index + 1] = distances[index] + length;
                  }
                  total = distances[n - 1];
                  best = total / 2;
                  bool[] visited = new bool[n - 1];
                  for (int index = 0; index < n - 1; ++index)
                    visited[index] = false;
                  int remaining = n - 1;
                  int bestResult = int.MaxValue;
                  int bestSeg = -1;
                  int bestVariant = 0;
                  // Each round picks the unvisited segment whose span from distances[i] to
                  // distances[i + 1] is nearest to best, with distance zero when the span contains
                  // it; ties keep the lower index. In the example, segment 0 (distance 0) is tried
                  // before segment 1 (distance 25).
                  while (remaining > 0)
                  {
                    int closestSeg = -1;
                    int closestDist = int.MaxValue;
                    for (int index = 0; index < n - 1; ++index)
                    {
                      if (!visited[index])
                      {
                        int dist = 0;
                        if (best < distances[index])
                          dist = distances[index] - best;
                        else if (best > distances[index + 1])
                          dist = best - distances[index + 1];
                        if (dist < closestDist)
                        {
                          closestDist = dist;
                          closestSeg = index;
                        }
                      }
                    }
                    // Reached only if no unvisited segment has a distance below int.MaxValue.
                    if (closestSeg == -1)
                      throw new SystemException("ICPL005");
                    // Codes run from 0 to 4, so the first try always beats int.MaxValue and
                    // bestSeg gets set.
                    for (int variant = 0; variant < (vertPos == 14 ? 2 : 1); ++variant)
                    {
                      int result = placeMediumOnSeg(elem, closestSeg, adjust, variant);
                      if (result == 0)
                        return 0;
                      if (result < bestResult)
                      {
                        bestResult = result;
                        bestSeg = closestSeg;
                        bestVariant = variant;
                      }
                    }
                    visited[closestSeg] = true;
                    --remaining;
                  }
                  // The final call re-places elem, since the last trial left it on whatever
                  // segment was tried last.
                  return placeMediumOnSeg(elem, bestSeg, adjust, bestVariant);
                }

                /// <summary>
                /// Puts a single icon at the segment midpoint, or arranges a group there, then
                /// returns the code from tryMoveAlongSegment.
                /// </summary>
                private int placeMediumOnSeg(Element elem, int seg, bool adjust, int variant)
                {
                  if (elem is Icon)
                  {
                    placeMediumOnSegStupid((Icon) elem, seg, variant);
                  }
                  else
                  {
                    // The segment runs from point seg + 1 toward point seg, the same direction
                    // that placeMediumOnSegStupid and tryMoveAlongSegment use.
                    Point pointAt1 = edge.getPointAt(seg + 1);
                    Point pointAt2 = edge.getPointAt(seg);
                    int dx = pointAt2.X - pointAt1.X;
                    int dy = pointAt2.Y - pointAt1.Y;
                    // adjust is overridden for axis-aligned segments: vertical forces it on,
                    // horizontal forces it off. The second test wins, so with adjust on, dy is
                    // never zero in the division below.
                    if (dx == 0)
                      adjust = true;
                    if (dy == 0)
                      adjust = false;
                    ElementGroup elementGroup = (ElementGroup) elem;
                    if (adjust)
                    {
                      // Each member is placed at the midpoint, then slid along the segment by the
                      // running sum of member heights less their corrections, with the X step
                      // scaled by dx / dy to follow the line. With dx = 50 and dy = 100, an offset
                      // of 30 moves a member by (15, 30).
                      int offset = 0;
                      for (int index = 0; index < elementGroup.ElementCount; ++index)
                      {
                        Icon element = (Icon) elementGroup.getElement(index);
                        placeMediumOnSegStupid(element, seg, variant);
                        int shiftY = offset;
                        int shiftX = shiftY * dx / dy;
                        element.shift(shiftX, shiftY);
                        offset += element.Height - element.IconsDistCorrection;
                      }
                    }
                    else
                    {
                      // Otherwise the members form a vertical stack. The start member (the last
                      // one when above is true, the first otherwise) is placed normally. Each next
                      // member copies its predecessor's X, Sin, Cos and a clone of its inner
                      // vector.
                      bool above = vertPos == 10 || vertPos == 12 || vertPos == 14 && variant == 0;
                      int index1 = above ? elementGroup.ElementCount - 1 : 0;
                      Icon element1 = (Icon) elementGroup.getElement(index1);
                      placeMediumOnSegStupid(element1, seg, variant);
                      Icon previous = element1;
                      while (above ? index1 > 0 : index1 < elementGroup.ElementCount - 1)
                      {
                        if (above)
                          --index1;
                        else
                          ++index1;
                        Icon element2 = (Icon) elementGroup.getElement(index1);
                        // Above, a member of height 24 with correction 4 sits 20 higher than the
                        // previous one. Below, it sits the previous member's height minus its own
                        // correction lower.
                        int offsetY = above ? -element2.Height + element2.IconsDistCorrection : previous.Height - element2.IconsDistCorrection;
                        element2.X = previous.X;
                        element2.Y = previous.Y + offsetY;
                        element2.Sin = previous.Sin;
                        element2.Cos = previous.Cos;
                        element2.setInnerVector((Point) ((Point) previous.getInnerVector()).Clone());
                        // Stacked members lose their base point, so only the start member keeps
                        // one for tryMoveAlongSegment.
                        element2.setBasePoint((Point) null);
                        element2.Segment = seg;
                        previous = element2;
                      }
                    }
                  }
                  // The whole elem, single icon or group, is then slid along the segment.
                  return tryMoveAlongSegment(elem, seg);
                }

                /// <summary>
                /// Anchors one icon at the midpoint of segment seg, stored as a cloned base point,
                /// and picks the anchor corner and inner vector from the segment direction and the
                /// code. Code 10 sets both leftSide and above, 11 leftSide only, 12 above only and
                /// 13 neither. For 14, variant 0 sets above and variant 1 sets leftSide.
                /// </summary>
                private void placeMediumOnSegStupid(Icon icon, int seg, int variant)
                {
                  Point pointAt1 = edge.getPointAt(seg + 1);
                  Point pointAt2 = edge.getPointAt(seg);
                  icon.setSinCosForLine(pointAt1, pointAt2);
                  // The midpoint uses integer halving, so (0,0) and (101,0) give (50, 0).
                  myPoint.setCoords((pointAt1.X + pointAt2.X) / 2, (pointAt1.Y + pointAt2.Y) / 2, null);
                  icon.setBasePoint((Point) myPoint.Clone());
                  icon.Segment = seg;
                  int dx = pointAt2.X - pointAt1.X;
                  int dy = pointAt2.Y - pointAt1.Y;
                  bool leftSide = vertPos == 10 || vertPos == 11 || vertPos == 14 && variant == 1;
                  bool above = vertPos == 10 || vertPos == 12 || vertPos == 14 && variant == 0;
                  // Code 15 centres the icon on the line with a zero inner vector.
                  if (vertPos == 15)
                  {
                    icon.setCenterAt(myPoint.X, myPoint.Y);
                    icon.setInnerVector(0, 0);
                  }
                  else if (!icon.Directed)
                  {
                    // For non-directed icons, a horizontal segment puts the icon above or below by
                    // its centre bottom or centre top, and a vertical segment puts it left or
                    // right by its right centre or left centre.
                    if (dy == 0)
                    {
                      if (above)
                      {
                        icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(0, -1);
                      }
                      else
                      {
                        icon.setCenterTopAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(0, 1);
                      }
                    }
                    else if (dx == 0)
                    {
                      if (leftSide)
                      {
                        icon.setRightCenterAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(-1, 0);
                      }
                      else
                      {
                        icon.setLeftCenterAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(1, 0);
                      }
                    }
                    else if (dx * dy > 0)
                    {
                      bool leftBottom = Math.Abs(dx) > Math.Abs(dy) ? above : !leftSide;
                      if (leftBottom)
                      {
                        icon.setLeftBottomAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(1, -1);
                      }
                      else
                      {
                        icon.setRightTopAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(-1, 1);
                      }
                    }
                    else
                    {
                      bool rightBottom = Math.Abs(dx) > Math.Abs(dy) ? above : leftSide;
                      if (rightBottom)
                      {
                        icon.setRightBottomAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(-1, -1);
                      }
                      else
                      {
                        icon.setLeftTopAt(myPoint.X, myPoint.Y);
                        icon.setInnerVector(1, 1);
                      }
                    }
                  }
                  else if (vertPos == 13)
                  {
                    if (icon.Cos >= icon.Sin)
                      icon.setCenterTopAt(myPoint.X, myPoint.Y);
                    else
                      icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                  }
                  else if (icon.Cos >= icon.Sin)
                    icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                  else
                    icon.setCenterTopAt(myPoint.X, myPoint.Y);
                }

                /// <summary>
                /// Slides elem along segment seg and returns a code. It returns 0 when the element
                /// ends clear and 1 when a place was found only by ignoring paging. It returns 2
                /// when the edge flags also had to be set, 3 when nothing fitted, and 4 when a
                /// group's allowed range is empty. With stupidIcons it returns 0 without moving
                /// anything.
                /// </summary>
                private int tryMoveAlongSegment(Element elem, int seg)
                {
                  if (myOptioner.stupidIcons)
                    return 0;
                  Point pointAt1 = edge.getPointAt(seg + 1);
                  Point pointAt2 = edge.getPointAt(seg);
                  int dx = pointAt2.X - pointAt1.X;
                  int dy = pointAt2.Y - pointAt1.Y;
                  // The start and end shifts bound how far the base point may move before it
                  // passes an end of the segment.
                  int startShiftX = 0;
                  int startShiftY = 0;
                  int endShiftX = 0;
                  int endShiftY = 0;
                  int midShiftX = 0;
                  int midShiftY = 0;
                  switch (elem)
                  {
                    // For an icon, the bounds are the two segment ends relative to its base point.
                    // End minus start is exactly (dx, dy), so an icon never gets code 4, and since
                    // its base is the integer midpoint, the mid shift comes out as 0.
                    case Icon _:
                      Point basePoint1 = (Point) ((Icon) elem).getBasePoint();
                      startShiftX = pointAt1.X - basePoint1.X;
                      startShiftY = pointAt1.Y - basePoint1.Y;
                      endShiftX = pointAt2.X - basePoint1.X;
                      endShiftY = pointAt2.Y - basePoint1.Y;
                      midShiftX = (startShiftX + endShiftX) / 2;
                      midShiftY = (startShiftY + endShiftY) / 2;
                      break;
                    // For a group, the range starts at the widest values for the segment's
                    // direction. It is narrowed to what every member with a base point allows, so
                    // the group moves only as far as its tightest member. An axis with zero extent
                    // keeps bounds of 0.
                    case ElementGroup _:
                      ElementGroup elementGroup = (ElementGroup) elem;
                      if (dx > 0)
                      {
                        startShiftX = int.MinValue;
                        endShiftX = int.MaxValue;
                      }
                      else if (dx < 0)
                      {
                        startShiftX = int.MaxValue;
                        endShiftX = int.MinValue;
                      }
                      if (dy > 0)
                      {
                        startShiftY = int.MinValue;
                        endShiftY = int.MaxValue;
                      }
                      else if (dy < 0)
                      {
                        startShiftY = int.MaxValue;
                        endShiftY = int.MinValue;
                      }
                      for (int index = 0; index < elementGroup.ElementCount; ++index)
                      {
                        Icon element = (Icon) elementGroup.getElement(index);
                        Point basePoint2 = (Point) element.getBasePoint();
                        if (basePoint2 != null)
                        {
                          int elementStartX = pointAt1.X - basePoint2.X;
                          int elementStartY = pointAt1.Y - basePoint2.Y;
                          int elementEndX = pointAt2.X - basePoint2.X;
                          int elementEndY = pointAt2.Y - basePoint2.Y;
                          if (dx > 0)
                          {
                            startShiftX = Math.Max(startShiftX, elementStartX);
                            endShiftX = Math.Min(endShiftX, elementEndX);
                          }
                          else if (dx < 0)
                          {
                            startShiftX = Math.Min(startShiftX, elementStartX);
                            endShiftX = Math.Max(endShiftX, elementEndX);
                          }
                          if (dy > 0)
                          {
                            startShiftY = Math.Max(startShiftY, elementStartY);
                            endShiftY = Math.Min(endShiftY, elementEndY);
                          }
                          else if (dy < 0)
                          {
                            startShiftY = Math.Min(startShiftY, elementStartY);
                            endShiftY = Math.Max(endShiftY, elementEndY);
                          }
                        }
                      }
                      midShiftX = (startShiftX + endShiftX) / 2;
                      midShiftY = (startShiftY + endShiftY) / 2;
                      break;
                  }
                  // An empty range, where end minus start runs against the segment direction,
                  // yields 4 before anything moves.
                  if ((endShiftX - startShiftX) * dx < 0 || (endShiftY - startShiftY) * dy < 0)
                    return 4;
                  // elem first moves to the middle of its range; toStart and toEnd are then the
                  // remaining moves to either bound.
                  elem.shift(midShiftX, midShiftY);
                  int toStartX = startShiftX - midShiftX;
                  int toStartY = startShiftY - midShiftY;
                  int toEndX = endShiftX - midShiftX;
                  int toEndY = endShiftY - midShiftY;
                  bool ignoreEdges = false;
                  bool ignorePaging = false;
                  // If that spot fails, both directions are probed, and a ratio above 1 means no
                  // accepted spot up to that bound. When both fail, the probes repeat with the
                  // paging test ignored (only when pagingFlag is set), then with the edge flags
                  // too. If nothing is found even then, the method returns 3.
                  if (!myLinesManager.isCorrect(elem) || isTherePagingConflict(elem))
                  {
                    double startRatio = tryToShift(elem, toStartX, toStartY, ignoreEdges, ignorePaging);
                    double endRatio = tryToShift(elem, toEndX, toEndY, ignoreEdges, ignorePaging);
                    if (1.0 < startRatio && 1.0 < endRatio)
                    {
                      if (myOptioner.pagingFlag)
                      {
                        ignorePaging = true;
                        startRatio = tryToShift(elem, toStartX, toStartY, ignoreEdges, ignorePaging);
                        endRatio = tryToShift(elem, toEndX, toEndY, ignoreEdges, ignorePaging);
                      }
                      if (1.0 < startRatio && 1.0 < endRatio)
                      {
                        ignoreEdges = true;
                        startRatio = tryToShift(elem, toStartX, toStartY, ignoreEdges, ignorePaging);
                        endRatio = tryToShift(elem, toEndX, toEndY, ignoreEdges, ignorePaging);
                        if (1.0 < startRatio && 1.0 < endRatio)
                          return 3;
                      }
                    }
                    // direction 1 moves toward the start bound and 2 toward the end. A failed
                    // start picks the end, a failed end picks the start, and when both succeed the
                    // shorter move wins by squared length, ties going to start. Example: ratio 0.2
                    // of (-50, 0) and 0.4 of (50, 0) give 100 and 400, so direction 1.
                    int direction;
                    if (1.0 < startRatio)
                    {
                      direction = 2;
                    }
                    else
                    {
                      if (1.0 >= endRatio)
                      {
                        int startX = (int) Math.Round(toStartX * startRatio, MidpointRounding.AwayFromZero);
                        int startY = (int) Math.Round(toStartY * startRatio, MidpointRounding.AwayFromZero);
                        int endX = (int) Math.Round(toEndX * endRatio, MidpointRounding.AwayFromZero);
                        int endY = (int) Math.Round(toEndY * endRatio, MidpointRounding.AwayFromZero);
                        int startLength = startX * startX + startY * startY;
                        int endLength = endX * endX + endY * endY;
                        direction = startLength > endLength ? 2 : 1;
                      }
                      else
                        direction = 1;
                    }
                    // Applies the accepted fraction of the chosen bound, repeating the offset that
                    // tryToShift found and then undid.
                    if (direction == 1)
                    {
                      dx = (int) Math.Round(toStartX * startRatio, MidpointRounding.AwayFromZero);
                      dy = (int) Math.Round(toStartY * startRatio, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                      dx = (int) Math.Round(toEndX * endRatio, MidpointRounding.AwayFromZero);
                      dy = (int) Math.Round(toEndY * endRatio, MidpointRounding.AwayFromZero);
                    }
                    elem.shift(dx, dy);
                  }
                  // The returned code reports the strongest relaxation that was active when the
                  // search ended.
                  if (ignoreEdges)
                    return 2;
                  return ignorePaging ? 1 : 0;
                }

                /// <summary>
                /// Probes moving elem toward (maxShiftX, maxShiftY) in steps and returns the first
                /// fraction that myLinesManager.isCorrect accepts, along with the page test unless
                /// paging is off or ignored. A result above 1 means no step was accepted. Before
                /// returning, elem goes back to where it started and myLinesManager.Flags is
                /// restored.
                /// </summary>
                private double tryToShift(
                  Element elem,
                  int maxShiftX,
                  int maxShiftY,
                  bool ignoreEdges,
                  bool ignorePaging)
                {
                  // A zero-length move cannot be probed; 2.0 reports it as failed without dividing
                  // by zero.
                  if (maxShiftX == 0 && maxShiftY == 0)
                    return 2.0;
                  int flags = myLinesManager.Flags;
                  // When ignoreEdges is set, bits 128 and 8 are ORed into the flags for the
                  // duration of the probe only.
                  if (ignoreEdges)
                    myLinesManager.Flags = flags | 128 /*0x80*/ | 8;
                  double length = Math.Sqrt(maxShiftX * maxShiftX + maxShiftY * maxShiftY);
                  // step is the fraction of the vector per probe. A move of (30, 40), length 50,
                  // with nIconsShiftStep 10 gives 0.2, probing (6, 8), (12, 16) and so on. If step
                  // exceeds 1, the loop never runs and step itself is returned.
                  double step = myOptioner.nIconsShiftStep / length;
                  int shiftX = 0;
                  int shiftY = 0;
                  int doneX = 0;
                  int doneY = 0;
                  double ratio = step;
                  while (ratio <= 1.0)
                  {
                    shiftX = (int) Math.Round(maxShiftX * ratio, MidpointRounding.AwayFromZero);
                    shiftY = (int) Math.Round(maxShiftY * ratio, MidpointRounding.AwayFromZero);
                    // Moves are applied as differences from what was already applied, so elem sits
                    // at the rounded total shift for the current ratio.
                    elem.shift(shiftX - doneX, shiftY - doneY);
                    doneX = shiftX;
                    doneY = shiftY;
                    if (!myLinesManager.isCorrect(elem))
                    {
                      ratio += step;
                    }
                    else
                    {
                      if (myOptioner.pagingFlag && !ignorePaging && isTherePagingConflict(elem))
                        ratio += step;
                      else
                        break;
                    }
                  }
                  // doneX and doneY equal shiftX and shiftY here, so this undoes the full probe.
                  elem.shift(-shiftX, -shiftY);
                  myLinesManager.Flags = flags;
                  return ratio;
                }

                /// <summary>
                /// Reports whether elem straddles a page border while paging is on: its Left and
                /// Right, or Top and Bottom, fall in different page indices under integer division.
                /// With pageWidth 500, Left 480 and Right 520 give indices 0 and 1, which is a
                /// conflict. pageWidth and pageHeight must be non-zero while pagingFlag is set.
                /// </summary>
                private bool isTherePagingConflict(Element elem)
                {
                  if (myOptioner.pagingFlag)
                  {
                    int left = elem.Left;
                    int right = elem.Right;
                    int pageWidth = myOptioner.pageWidth;
                    if (left / pageWidth != right / pageWidth)
                      return true;
                    int top = elem.Top;
                    int bottom = elem.Bottom;
                    int pageHeight = myOptioner.pageHeight;
                    if (top / pageHeight != bottom / pageHeight)
                      return true;
                  }
                  return false;
                }

                /// <summary>
                /// Handles code 3 icons on Groupable edges. elem must be an Icon. The anchor starts
                /// at point n - 2, on the segment leading back from the last point.
                /// </summary>
                private void placeSpecialPos(Element elem)
                {
                  Icon icon = (Icon) elem;
                  int seg = n - 2;
                  icon.Segment = seg;
                  Point pointAt1 = edge.getPointAt(seg + 1);
                  Point pointAt2 = edge.getPointAt(seg);
                  icon.setSinCosForLine(pointAt1, pointAt2);
                  int dx = pointAt2.X - pointAt1.X;
                  int dy = pointAt2.Y - pointAt1.Y;
                  myPoint.setCoords(pointAt2.X, pointAt2.Y, null);
                  // Only edges in the group whose last point equals this edge's last point are
                  // compared. If their last segment leaves along the same axis in the same
                  // direction, the anchor moves to the nearest of their second-to-last points.
                  // Example: shared end (0,0), this bend at (0,80) and another at (0,50), both
                  // with dy > 0, moves the anchor to (0,50).
                  EdgesGroup edgesGroup = edge.myGroup;
                  int sameDirectionCount = 0;
                  if (edgesGroup != null)
                  {
                    foreach (EdgeL myEdge in edgesGroup.myEdges)
                    {
                      Point pointAt3 = myEdge.getPointAt(myEdge.PointCount - 1);
                      Point pointAt4 = myEdge.getPointAt(myEdge.PointCount - 2);
                      if (pointAt3.X == pointAt1.X && pointAt3.Y == pointAt1.Y)
                      {
                        int otherDx = pointAt4.X - pointAt3.X;
                        int otherDy = pointAt4.Y - pointAt3.Y;
                        if (dx == 0)
                        {
                          if (dy > 0)
                          {
                            if (otherDx == 0 && otherDy > 0)
                            {
                              myPoint.Y = Math.Min(myPoint.Y, pointAt4.Y);
                              ++sameDirectionCount;
                            }
                          }
                          else if (otherDx == 0 && otherDy < 0)
                          {
                            myPoint.Y = Math.Max(myPoint.Y, pointAt4.Y);
                            ++sameDirectionCount;
                          }
                        }
                        else
                        {
                          // A last segment that is neither vertical nor horizontal throws ICPL006,
                          // but only when some edge in the group shares the end point.
                          if (dy != 0)
                            throw new SystemException("ICPL006");
                          if (dx > 0)
                          {
                            if (otherDy == 0 && otherDx > 0)
                            {
                              myPoint.X = Math.Min(myPoint.X, pointAt4.X);
                              ++sameDirectionCount;
                            }
                          }
                          else if (otherDy == 0 && otherDx < 0)
                          {
                            myPoint.X = Math.Max(myPoint.X, pointAt4.X);
                            ++sameDirectionCount;
                          }
                        }
                      }
                    }
                  }
                  // With only two points and at most one matching edge, the icon is placed as a
                  // single mid-segment icon instead.
                  if (n == 2 && sameDirectionCount <= 1)
                  {
                    placeMediumPos((Element) icon);
                  }
                  else
                  {
                    // Otherwise the code picks the anchor. For non-directed icons, code 10 uses
                    // centre bottom (horizontal segment) or right centre (vertical), and 13 uses
                    // centre top or left centre; a diagonal throws ICPL007 or ICPL008. Directed
                    // icons compare Cos with Sin. Code 15 anchors by right centre, and any other
                    // code throws ICPL009.
                    switch (vertPos)
                    {
                      case 10:
                        if (icon.Directed)
                        {
                          if (icon.Cos >= icon.Sin)
                          {
                            icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                            break;
                          }
                          icon.setCenterTopAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        if (dy == 0)
                        {
                          icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        if (dx == 0)
                        {
                          icon.setRightCenterAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        throw new SystemException("ICPL007");
                      case 13:
                        if (icon.Directed)
                        {
                          if (icon.Cos >= icon.Sin)
                          {
                            icon.setCenterTopAt(myPoint.X, myPoint.Y);
                            break;
                          }
                          icon.setCenterBottomAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        if (dy == 0)
                        {
                          icon.setCenterTopAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        if (dx == 0)
                        {
                          icon.setLeftCenterAt(myPoint.X, myPoint.Y);
                          break;
                        }
                        throw new SystemException("ICPL008");
                      case 15:
                        icon.setRightCenterAt(myPoint.X, myPoint.Y);
                        break;
                      default:
                        throw new SystemException("ICPL009");
                    }
                  }
                }

                /// <summary>
                /// Anchors a directed icon's left centre near (x, y), offset so that it clears the
                /// line and any stacked sameIcon. position is the corner number from
                /// placeNotMediumPos, and gap is a fixed 5-unit spacing.
                /// </summary>
                private void placeOrientedLabel(
                  Icon icon,
                  int x,
                  int y,
                  int position,
                  Icon sameIcon)
                {
                  int gap = 5;
                  int offsetX = 0;
                  int offsetY = 0;
                  switch (position)
                  {
                    // Positions 1 and 2 move left or right by half of (height + gap) over |Sin|,
                    // which is the run along a sloped line, plus half of sameIcon's height over
                    // its |Sin|. Then a gap-sized step along Cos and Sin is added. Example: height
                    // 20 and Sin 0.5 give a run of 25; a zero Sin skips that term.
                    case 1:
                      if (icon.Sin != 0.0)
                        offsetX -= (int) Math.Round((icon.Height + gap) / Math.Abs(icon.Sin) / 2.0, MidpointRounding.AwayFromZero);
                      if (sameIcon != null && sameIcon.Sin != 0.0)
                        offsetX -= (int) Math.Round(sameIcon.Height / Math.Abs(sameIcon.Sin) / 2.0, MidpointRounding.AwayFromZero);
                      offsetX -= (int) Math.Round(gap * icon.Cos, MidpointRounding.AwayFromZero);
                      offsetY += (int) Math.Round(gap * icon.Sin, MidpointRounding.AwayFromZero);
                      icon.setLeftCenterAt(x + offsetX, y + offsetY);
                      break;
                    case 2:
                      if (icon.Sin != 0.0)
                        offsetX += (int) Math.Round((icon.Height + gap) / Math.Abs(icon.Sin) / 2.0, MidpointRounding.AwayFromZero);
                      if (sameIcon != null && sameIcon.Sin != 0.0)
                        offsetX += (int) Math.Round(sameIcon.Height / Math.Abs(sameIcon.Sin) / 2.0, MidpointRounding.AwayFromZero);
                      offsetX += (int) Math.Round(gap * icon.Cos, MidpointRounding.AwayFromZero);
                      offsetY += (int) Math.Round(gap * icon.Sin, MidpointRounding.AwayFromZero);
                      icon.setLeftCenterAt(x + offsetX, y + offsetY);
                      break;
                    // Positions 3 and 4 offset vertically by height over |Cos| instead, skipping
                    // that term when Cos is zero. They end by anchoring the left centre at x +
                    // offsetX and y + offsetY.
                    case 3:
                    case 4:
                      if (position == 3)
                      {
                        if (icon.Cos != 0.0)
                          offsetY -= (int) Math.Round(icon.Height / Math.Abs(icon.Cos));
                        if (sameIcon != null && sameIcon.Cos != 0.0)
                          offsetY -= (int) Math.Round((sameIcon.Height + gap) / Math.Abs(sameIcon.Cos), MidpointRounding.AwayFromZero);
                        offsetX += (int) Math.Round(gap * icon.Cos, MidpointRounding.AwayFromZero);
                        offsetY -= (int) Math.Round(gap * icon.Sin, MidpointRounding.AwayFromZero);
                        icon.setLeftCenterAt(x + offsetX, y + offsetY);
                      }
                      if (icon.Cos != 0.0)
                        offsetY += (int) Math.Round(icon.Height / Math.Abs(icon.Cos) / 2.0, MidpointRounding.AwayFromZero);
                      if (sameIcon != null && sameIcon.Cos != 0.0)
                        offsetY += (int) Math.Round((sameIcon.Height + gap) / Math.Abs(sameIcon.Cos) / 2.0, MidpointRounding.AwayFromZero);
                      offsetX += (int) Math.Round(gap * icon.Cos, MidpointRounding.AwayFromZero);
                      offsetY += (int) Math.Round(gap * icon.Sin, MidpointRounding.AwayFromZero);
                      icon.setLeftCenterAt(x + offsetX, y + offsetY);
                      break;
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
