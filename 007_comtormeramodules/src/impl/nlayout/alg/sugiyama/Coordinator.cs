/*
 * Computes coordinates for a layered drawing of one connected component and then routes its edges.
 * positionVertices adds room for self-loops and spreads each layer's elements along the aux axis.
 * It then repeatedly pulls them toward the median of their neighbours until the total edge slant
 * stops changing, counts lying edges, stacks the layers along the main axis and returns the
 * component's bounding box. packCCs moves whole components to packed placements; positionEdges
 * adds bends where straight lines would cross neighbouring elements, and finalizeEdges turns each
 * edge's slice of bends into line segments. Coordinates live in vertex descriptors and Bend
 * objects, and the neighbour, slice and loop maps are read from and written to the
 * SugiyamaAlgorithm owner. scanCoordinatorInstructions must run before positioning.
 */
using System;
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.util;
using Rectangle = System.Drawing.Rectangle;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	public class Coordinator
	{
		
		/// <summary>
		/// Extra gap used only in the first aux-axis spread, before penduleLayer pulls elements
		/// together; validateLayer later enforces only myMinAuxiliaryDistance.
		/// </summary>
		private const int LARGE_DISTANCE = 111;
		
		/// <summary>
		/// How far a rerouted bend point is set past the main-axis side of an element that a
		/// straight segment would cross.
		/// </summary>
		private static readonly int INTERSECTION_AVOID_DISTANCE = 10;
		/// <summary>
		/// Gap between component bounding boxes, passed to the box packer.
		/// </summary>
		private const int PACK_GAP = 10;
		
		private const int LOOP_EDGE_SIDE = 25;
		/// <summary>
		/// Extra room for each self-loop after the first; calculateLoopInducedOffset starts from 16
		/// for one loop.
		/// </summary>
		private const int LOOP_EDGE_DELTA = 9;
		
		private const int LYING_GAP = 10;
		
		/// <summary>
		/// Where a vertex sits inside its layer band on the main axis: 0 at the band start, 1 at
		/// its end, 0.5 centred. It also splits the lying-edge room before and after a layer.
		/// </summary>
		private double myVertexAlignment;
		
		/// <summary>
		/// True makes Y the main (layer) axis and X the aux axis; false swaps them. Every get/set
		/// helper below branches on it.
		/// </summary>
		private bool myHierarchyDirection;
		
		private int myMinAuxiliaryDistance;
		
		private int myMinMainDistance;
		
		/// <summary>
		/// Smaller spacing used between two adjacent bends in a layer.
		/// </summary>
		private int myMinAuxiliaryDistanceForBend;
		
		private PrintOptions myPrintOptions = null;
		
		/// <summary>
		/// Aspect value passed to packBoxes when no print options are set; clear resets it to 1.
		/// </summary>
		private double myVisibleAreaPropertion;
		
		private SugiyamaAlgorithm myDataOwner;
		
		/// <summary>
		/// Scratch rectangle that avoidIntersection overwrites for each element it tests.
		/// </summary>
		private Rectangle myAuxRect = Rectangle.Empty;
		
		public virtual PrintOptions PrintOptions
		{
			set
			{
				myPrintOptions = value;
			}
			
		}
		public virtual double VisibleAreaPropertion
		{
			set
			{
				myVisibleAreaPropertion = value;
			}
			
		}

		public Coordinator(SugiyamaAlgorithm dataOwner)
		{
			myDataOwner = dataOwner;
		}
		
		/// <summary>
		/// Reads the layout options into fields; without this call the distances are zero and the
		/// axis flag is false. Justification code 1 maps to alignment 0, code 4 to 1, and any other
		/// code to centred.
		/// </summary>
		public virtual void  scanCoordinatorInstructions(PropertyManager propertyManager)
		{
			sbyte vertAlign = Constants.findVertexAlignCorrespondence(SugiyamaPropertyProvider.getSelectValue("option.justification", propertyManager));
			if (vertAlign == 1)
			{
				myVertexAlignment = 0.0d;
			}
			else if (vertAlign == 4)
			{
				myVertexAlignment = 1.0d;
			}
			else // CENTERED
			{
				myVertexAlignment = 0.5d;
			}
			
			myHierarchyDirection = Constants.findHierarchDirectionCorrespondence(SugiyamaPropertyProvider.getSelectValue("option.inheritance", propertyManager));
			
			myMinAuxiliaryDistance = SugiyamaPropertyProvider.getIntValue("option.layout.sugiyama.minHorizontalDistance", propertyManager);
			myMinMainDistance = SugiyamaPropertyProvider.getIntValue("option.layout.sugiyama.minVerticalDistance", propertyManager);
			
			// The bend-to-bend gap is a seventh of the normal gap but at least 7: 70 gives 10, 20
			// gives 7.
			myMinAuxiliaryDistanceForBend = Math.Max(myMinAuxiliaryDistance / 7, 7);
		}
		
		/// <summary>
		/// Drops per-run packing state only; the distances and axis choice read by
		/// scanCoordinatorInstructions stay.
		/// </summary>
		public virtual void  clear()
		{
			myPrintOptions = null;
			myVisibleAreaPropertion = 1.0d;
			myAuxRect = Rectangle.Empty;
		}

		/// <summary>
		/// Adds avoidance bends for each pair of adjacent layers, then visits each layer's lying
		/// edges. The first layer number comes from the key at the last sorted position, and the
		/// component is read as Count consecutive layers from there. mi is a probe key whose Value
		/// is changed before each lookup; the same pattern appears in the other per-layer methods.
		/// </summary>
		public virtual void  positionEdges(SortedList layeredCC)
		{
			int layerNo = ((MutableInteger) layeredCC.GetKey(layeredCC.Count - 1)).Value;
			MutableInteger mi = myDataOwner.getMI(0);
			int lastLayer = layerNo + layeredCC.Count - 1;
			
			// Stops one short of lastLayer because each step also reads layer i + 1.
			for (int i = layerNo; i < lastLayer; i++)
			{
				mi.Value = i;
				IList upperLayer = (IList) layeredCC[mi];
				mi.Value = i + 1;
				IList lowerLayer = (IList) layeredCC[mi];
				validateEdges(upperLayer, lowerLayer);
			}
			
			for (int i = layerNo; i <= lastLayer; i++)
			{
				mi.Value = i;
				validateLyingEdges((IList) layeredCC[mi]);
			}
		}

		/// <summary>
		/// Rebuilds the body of each edge in mySlicedEdges as a polyline: the start attach point,
		/// the points of each bend in slice order, then the end attach point. An empty slice falls
		/// back to the default body.
		/// </summary>
		public virtual void  finalizeEdges()
		{
			IEnumerator edgeEnum = myDataOwner.mySlicedEdges.Keys.GetEnumerator();
			GraphElementFactory gef = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
			IList felica = new ArrayList();
			
            while (edgeEnum.MoveNext())
			{
				Edge edge = (Edge) edgeEnum.Current;
				SimpleEdgeBody body = edge.Body;
				body.reset(null);
				IList slice = (IList) myDataOwner.mySlicedEdges[edge];
            	
				if (slice.Count == 0)
				{
					body.calculateDefaultBody();
					continue;
				}

				// The layer comparison tells whether the edge runs downward. That decides which
				// side of each end vertex it uses and in which order a bend's two points are
				// taken.
				int sourceLayer = ((Layered) myDataOwner.myVertexToLayeredMap[edge.getStart()]).LayerNo;
				int targetLayer = ((Layered) myDataOwner.myVertexToLayeredMap[edge.getEnd()]).LayerNo;
            	
				felica.Clear();
				
				// "traverse" through the path
				for (int i = 0; i < slice.Count; i++)
				{
					appendBendToPoints((Bend) slice[i], felica, sourceLayer < targetLayer);
				}
				
				// adjust the edge ends
				System.Drawing.Point startAtt = System.Drawing.Point.Empty;
				System.Drawing.Point endAtt = System.Drawing.Point.Empty;
				// For a downward edge the start attaches on its lower side and the end on its
				// upper side; for an upward edge it is the other way round.
				sketchAttach((Layered) myDataOwner.myVertexToLayeredMap[edge.getStart()], ref startAtt, sourceLayer < targetLayer);
				sketchAttach((Layered) myDataOwner.myVertexToLayeredMap[edge.getEnd()], ref endAtt, sourceLayer > targetLayer);
				felica.Insert(0, startAtt);
				felica.Add(endAtt);
				
				// create the body segments
				for (int i = 0; i < felica.Count - 1; i++)
				{
					System.Drawing.Point prev = (System.Drawing.Point) felica[i];
					System.Drawing.Point next = (System.Drawing.Point) felica[i + 1];
					EdgeSegmentLine newSegment = gef.createEdgeSegmentLine();
					newSegment.OutPoint = prev;
					newSegment.InPoint = next;
					body.addSegment(newSegment);
				}

			}
		}
		
		/// <summary>
		/// A bend adds its (Pos, AuxPos) point and, when it has a main-axis length, a second point
		/// at Pos + Size. For an upward edge the second point goes before the first so the list
		/// still follows the edge: with Pos 100 and Size 20 the main coordinates come out as 120
		/// then 100.
		/// </summary>
		private void  appendBendToPoints(Bend bend, IList points, bool downDirection)
		{
			bool auxCoord = getAuxCoord();
			
			System.Drawing.Point leftTop = System.Drawing.Point.Empty;
			BoxInfo.setPointCoordinate(ref leftTop, bend.Pos, !auxCoord);
			BoxInfo.setPointCoordinate(ref leftTop, bend.AuxPos, auxCoord);
			points.Add(leftTop);

			if (bend.Size != 0)
			{
				System.Drawing.Point rightBottom = System.Drawing.Point.Empty;
				BoxInfo.setPointCoordinate(ref rightBottom, bend.Pos + bend.Size, !auxCoord);
				BoxInfo.setPointCoordinate(ref rightBottom, bend.AuxPos, auxCoord);
				
				if (downDirection)
				{
					points.Add(rightBottom);
				}
				else
				{
					points.Insert(points.Count - 1, rightBottom);
				}
			} 
		}

		private void  validateLyingEdges(IList layer)
		{
			for (int i = 0; i < layer.Count; i++)
			{
				Layered layered = (Layered) layer[i];
				
				// Bends are skipped before the cast to Vert below.
				if (layered.Bend)
				{
					continue;
				}
				
				IList lyings = (IList) myDataOwner.myLayeredToLyingEdgesMap[layered];
				if (lyings == null)
				{
					continue;
				}

				int loopo = Int32.MaxValue;
				
				Vert vert = (Vert) layered;
				int prevLay = vert.NoAtLayer;
				
				for (int j = 0; j < lyings.Count; j++)
				{
					Edge edge = (Edge) lyings[j];
					Vert anotherVert = (Vert) myDataOwner.myVertexToLayeredMap[edge.getAnotherEndPoint(vert.VertexRO.Id)];
					int anotherLay = anotherVert.NoAtLayer;
					
					for (int l = prevLay; l <= anotherLay; l++)
					{
						loopo = Math.Min(loopo, getMainCoord(anotherVert));
					}
					
					prevLay = anotherLay;
				}
			}
		}
		
		/// <summary>
		/// For each link between an upper-layer element and one of its lower neighbours, checks
		/// whether the straight line between their attach points crosses other elements of either
		/// layer. If it does, each edge joining the pair gets avoidance bends, fanned out on the
		/// aux axis so parallel edges do not coincide.
		/// </summary>
		private void  validateEdges(IList upperLayer, IList lowerLayer)
		{
			bool auxCoord = getAuxCoord();
			myAuxRect = Rectangle.Empty;
			
			IList brothers = new ArrayList();
			
			System.Drawing.Point upperAtt = System.Drawing.Point.Empty;
			System.Drawing.Point lowerAtt = System.Drawing.Point.Empty;

			for (int i = 0; i < upperLayer.Count; i++)
			{
				Layered upperLayered = (Layered) upperLayer[i];
				sketchAttach(upperLayered, ref upperAtt, true);
				
				int upAxisCoord = BoxInfo.getPointCoordinate(upperAtt, auxCoord);
				int upLayerEnd = getAuxCoord(upperLayered);
				// Twice the smaller distance from the attach point to either aux end of the
				// element: the room available for fanning parallel edges. A vertex of aux size 60
				// without self-loops and with a central attach point gives 60; a bend, of aux size
				// 0, gives 0.
				int upSizeMinOffset = Math.Min(upAxisCoord - upLayerEnd, upLayerEnd + getAuxSize(upperLayered) - upAxisCoord) * 2;
				
				IList lowerNeighbours = (IList) myDataOwner.myLayeredToLowerNeighbours[upperLayered];
				if (lowerNeighbours == null)
				{
					continue;
				}
				
				for (int j = 0; j < lowerNeighbours.Count; j++)
				{
					Layered lowerLayered = (Layered) lowerNeighbours[j];
					sketchAttach(lowerLayered, ref lowerAtt, false);
					
					int lowAxisCoord = BoxInfo.getPointCoordinate(lowerAtt, auxCoord);
					int lowLayerEnd = getAuxCoord(lowerLayered);
					int lowSizeMinOffset = Math.Min(lowAxisCoord - lowLayerEnd, lowLayerEnd + getAuxSize(lowerLayered) - lowAxisCoord) * 2;
					
					System.Drawing.Point flipUpAI = avoidIntersection(upperLayer, i, true, upperAtt, lowerAtt);
					// The lower-layer test starts from the rerouted upper point when one was
					// found, so it checks the line that will actually be drawn.
					System.Drawing.Point flipLowAI = avoidIntersection(lowerLayer, lowerLayered.NoAtLayer, false, (flipUpAI.IsEmpty) ? upperAtt : flipUpAI, lowerAtt);
					
					// Point.Empty doubles as "no crossing found", so nothing is added unless at
					// least one test rerouted.
					if (!flipUpAI.IsEmpty || !flipLowAI.IsEmpty)
					{
						collectBrothers(upperLayered, lowerLayered, brothers);
						
						int upOffsetDelta = upSizeMinOffset / brothers.Count;
						int lowOffsetDelta = lowSizeMinOffset / brothers.Count;

						for (int ii = 0; ii < brothers.Count; ii++)
						{
							Edge edge = (Edge) brothers[ii];
							// Offsets alternate around zero: for ii = 0, 1, 2, 3, 4 they are 0,
							// +d, -d, +2d, -2d. Room 60 shared by 3 edges gives d = 20 and offsets
							// 0, +20, -20.
							int upOffset = (ii + 1) / 2 * upOffsetDelta * (((ii + 1) % 2) == 0 ? 1 : -1);
							int lowOffset = (ii + 1) / 2 * lowOffsetDelta * (((ii + 1) % 2) == 0 ? 1 : -1);
							
							insertInSlice(edge, upperLayered, lowerLayered, flipUpAI, flipLowAI, upOffset, lowOffset);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Finds the gap in the edge's chain (start vertex, slice bends, end vertex) that spans the
		/// upper and lower layer; index -1 stands for the gap right after the start vertex. Both
		/// bends go into that gap in the edge's direction of travel: upper then lower when the edge
		/// enters from the upper layer, otherwise lower then upper.
		/// </summary>
		private void  insertInSlice(Edge edge, Layered upper, Layered lower, System.Drawing.Point upAI, System.Drawing.Point lowAI, int uOffset, int lOffset)
		{
			myDataOwner.getOrCreate(edge, myDataOwner.mySlicedEdges, false);
			
            IList slice = myDataOwner.getOrCreate(edge, myDataOwner.mySlicedEdges, false);
			
			bool flip = false;
			int index = -1;
			for (; index < slice.Count; index++)
			{
				Layered ll = (Layered) (index > -1 ? slice[index] : myDataOwner.myVertexToLayeredMap[edge.getStart()]);
				Layered hh = (Layered) (index < slice.Count - 1 ? slice[index + 1] : myDataOwner.myVertexToLayeredMap[edge.getEnd()]);
				if (ll.LayerNo == upper.LayerNo && hh.LayerNo == lower.LayerNo)
				{
					flip = true;		// upperLayer refer to the edge start
					break;
				}
				else if (ll.LayerNo == lower.LayerNo && hh.LayerNo == upper.LayerNo)
				{
					flip = false;
					break;
				}
			}
			
			if (flip)
			{
				// Inserting twice at the same index puts the second insert first, so this pair
				// ends up as upAI, lowAI.
				addBend(edge, slice, index + 1, lowAI, lOffset);
				addBend(edge, slice, index + 1, upAI, uOffset);
			}
			else
			{
				addBend(edge, slice, index + 1, upAI, uOffset);
				addBend(edge, slice, index + 1, lowAI, lOffset);
			}
		}
		
		/// <summary>
		/// Turns a reroute point into a zero-length bend, shifted on the aux axis by the fan-out
		/// offset; an empty point adds nothing.
		/// </summary>
		private void  addBend(Edge edge, IList slice, int index, System.Drawing.Point ai, int auxOffset)
		{
			if (ai.IsEmpty)
			{
				return ;
			}
			bool auxCoord = getAuxCoord();
			
			Bend bend = myDataOwner.getBend(-77, edge, index);

			bend.Pos = BoxInfo.getPointCoordinate(ai, !auxCoord);
			bend.AuxPos = BoxInfo.getPointCoordinate(ai, auxCoord) + auxOffset;
			bend.Size = 0;
			slice.Insert(index, bend);
		}
		
		/// <summary>
		/// Walks the layer from fromIndex toward the other end's aux coordinate and tests each
		/// element passed against the segment between the attach points. Each hit moves this
		/// layer's end of the segment to a point on the attach's own aux line, just past the
		/// element on the main axis: below it for the upper layer, above it for the lower. Returns
		/// that point, or Point.Empty when nothing is crossed.
		/// </summary>
		private System.Drawing.Point avoidIntersection(IList layer, int fromIndex, bool isUpper, System.Drawing.Point upperAtt, System.Drawing.Point lowerAtt)
		{
			bool auxCoord = getAuxCoord();
			int upperCoord = BoxInfo.getPointCoordinate(upperAtt, auxCoord);
			int lowerCoord = BoxInfo.getPointCoordinate(lowerAtt, auxCoord);
			int inBound = isUpper ? lowerCoord : upperCoord;
			int outBound = isUpper ? upperCoord : lowerCoord;
			// The walk goes toward larger indices when the other end lies at a larger aux
			// coordinate.
			bool left2right = isUpper ? upperCoord < lowerCoord : upperCoord > lowerCoord;

			int direction = left2right ? 1 : -1;

			System.Drawing.Point newLineStart = System.Drawing.Point.Empty;
			
			for (int index = fromIndex + direction; (left2right ? index < layer.Count : index >= 0); index += direction)
			{
				Layered interLayered = (Layered) layer[index];
				
				// Uses the element's near edge in the walk direction, so the walk stops at the
				// first element that reaches past the other end's aux coordinate.
				int interSacAuxCoord = left2right ? getAuxCoord(interLayered) : getAuxCoord(interLayered) + getAuxSize(interLayered);
				
				if ((left2right && interSacAuxCoord >= inBound) || 
				    (!left2right && interSacAuxCoord <= inBound))
				{
					break;
				}
				
				fillRect(ref myAuxRect, interLayered);

				// Widens degenerate rectangles to at least 2 in each direction before the crossing
				// test; a bend has no aux extent.
				myAuxRect.Width = Math.Max(myAuxRect.Width, 2);
				myAuxRect.Height = Math.Max(myAuxRect.Height, 2);
				// After a reroute the new point replaces this layer's attach point, so later
				// elements are tested against the bent line.
				System.Drawing.Point upperSketch = (!newLineStart.IsEmpty && isUpper) ? newLineStart : upperAtt;
				System.Drawing.Point lowerSketch = (!newLineStart.IsEmpty && !isUpper) ? newLineStart : lowerAtt;
				if (PlaneSegment.intersecrsWithRect(myAuxRect, upperSketch, lowerSketch))
				{
					
					// For the upper layer, an element spanning main coordinates 0 to 40 gives a
					// new point at main 50.
					int newLsMain = isUpper ? getMainCoord(interLayered) + getMainSize(interLayered, true) + INTERSECTION_AVOID_DISTANCE :
					                          getMainCoord(interLayered) - INTERSECTION_AVOID_DISTANCE;
					if (!newLineStart.IsEmpty)
					{
						// With several hits, the point furthest past all of them is kept.
						newLsMain = isUpper ? Math.Max(newLsMain, BoxInfo.getPointCoordinate(newLineStart, !auxCoord)) :
						                      Math.Min(newLsMain, BoxInfo.getPointCoordinate(newLineStart, !auxCoord));
					}
					
					BoxInfo.setPointCoordinate(ref newLineStart, outBound, auxCoord);
					BoxInfo.setPointCoordinate(ref newLineStart, newLsMain, !auxCoord);
				}
			}
			return newLineStart;
		}
		
		/// <summary>
		/// Fills storage with the edges joining the two elements. A bend stands for its single
		/// edge. Between two vertices, edges in either direction are gathered from first's in- and
		/// out-edge lists, so parallel edges share one detour.
		/// </summary>
		private void  collectBrothers(Layered first, Layered second, IList storage)
		{
			storage.Clear();
			if (first.Bend || second.Bend)
			{
				storage.Add(first.Bend ? ((Bend) first).EdgeRO : ((Bend) second).EdgeRO);
				return ;
			}

			Vertex formElementFirst = ((Vert) first).VertexRO;
			GraphElementId secondId = ((Vert) second).VertexRO.Id;
			
			IList inEdges = (IList) myDataOwner.myInEdges[formElementFirst];
			int i;
			for (i = 0; i < inEdges.Count; i++)
			{
				Edge relo = (Edge) inEdges[i];
				if (relo.getStart().Id.Equals(secondId))
				{
					storage.Add(relo);
				}
			}
			
			IList outEdges = (IList) myDataOwner.myOutEdges[formElementFirst];
			for (i = 0; i < outEdges.Count; i++)
			{
				Edge relo = (Edge) outEdges[i];
				if (relo.getEnd().Id.Equals(secondId))
				{
					storage.Add(relo);
				}
			}
		}
		
		/// <summary>
		/// Sets att where a line meets the element: on its far main-axis side when isUpper (the
		/// element is the upper end of the link), otherwise on its near side. Vertices use the
		/// middle of that side, ignoring LoopOffset; bends use AuxPos with Pos + Size or Pos.
		/// </summary>
		private void  sketchAttach(Layered layered, ref System.Drawing.Point att, bool isUpper)
		{
			bool auxAxis = getAuxCoord();
			if (layered.Bend)
			{
				Bend bend = (Bend) layered;
				BoxInfo.setPointCoordinate(ref att, bend.AuxPos, auxAxis);
				BoxInfo.setPointCoordinate(ref att, bend.Pos + (isUpper ? bend.Size : 0), !auxAxis);
			}
			else
			{
				VertexDescriptor vd = ((Vert) layered).VertexRO.getDescriptor();
				if (myHierarchyDirection)
				{
					att = new System.Drawing.Point(vd.X + vd.Width / 2, vd.Y + (isUpper ? vd.Height : 0));
				}
				else
				{
					att = new System.Drawing.Point(vd.X + (isUpper ? vd.Width : 0), vd.Y + vd.Height / 2);
				}
			}
		}

		/// <summary>
		/// The order matters. Loop offsets enlarge the sizes used by aux placement, and lying
		/// counts must exist before the main-axis pass reserves room for them.
		/// </summary>
		public virtual Rectangle positionVertices(SortedList layeredCC)
		{
			calculateLoopInducedOffset();
            positionVerticesOnAuxAxis(layeredCC);
            calculateLyingEdgesOffset(layeredCC);
            return positionVerticesOnMainAxis(layeredCC);
		}
		
		/// <summary>
		/// layeredCCs and bounds are parallel lists. Each bounding box is packed, onto pages when
		/// print options are set, and each element of the component is moved by the placement minus
		/// the box origin. A box at (30, 40) placed at (0, 200) shifts by (-30, +160).
		/// </summary>
		public virtual void  packCCs(IList layeredCCs, IList bounds)
		{
			System.Drawing.Size[] boxSizes = new System.Drawing.Size[bounds.Count];
			for (int i = 0; i < bounds.Count; i++)
			{
				Rectangle rect = (Rectangle) bounds[i];
				System.Drawing.Size boxSize;
				boxSize = default(System.Drawing.Size);
				boxSize = new System.Drawing.Size(rect.Width, rect.Height);
				ref System.Drawing.Size boxSlot = ref boxSizes[i];
				boxSlot = boxSize;
			}

            GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
			System.Drawing.Point[] placements = (myPrintOptions == null) ? graphUtil.packBoxes(boxSizes, PACK_GAP, PACK_GAP, myVisibleAreaPropertion) :
				graphUtil.packBoxesOnPages(boxSizes, PACK_GAP, myPrintOptions);

			for (int i = 0; i < layeredCCs.Count; i++)
			{
				Rectangle ccBBox = (Rectangle) bounds[i];
				// These are X and Y shifts; for bends they go to AuxPos or Pos depending on which
				// of the two is X in the current direction.
				int auxShift = placements[i].X - ccBBox.X;
				int mainShift = placements[i].Y - ccBBox.Y;

				IEnumerator layerEnum = ((SortedList) layeredCCs[i]).Values.GetEnumerator();
				while (layerEnum.MoveNext())
				{
					IList layer = (IList) layerEnum.Current;
					
					for (int j = 0; j < layer.Count; j++)
					{
						Layered layered = (Layered) layer[j];
						
						if (layered.Bend)
						{
							Bend bend = (Bend) layered;
							if (myHierarchyDirection) 
							{
								bend.AuxPos += auxShift;
                                bend.Pos += mainShift;
							}
							else
							{
								bend.Pos += auxShift;
								bend.AuxPos += mainShift;
							}
						}
						else
						{
							VertexDescriptor vd = ((Vert) layered).VertexRO.getDescriptor();
                            
                            vd.X = vd.X + auxShift;
                            vd.Y = vd.Y + mainShift;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Gives each vertex with self-loops a LoopOffset of 16 plus LOOP_EDGE_DELTA for each
		/// further loop, so 3 loops give 34. The offset is added to the vertex's aux size, and to
		/// its main size where requested.
		/// </summary>
		private void  calculateLoopInducedOffset()
		{
			IEnumerator vertexEnum = myDataOwner.myLoopEdges.Keys.GetEnumerator();
			while (vertexEnum.MoveNext())
			{
				Vertex vertex = (Vertex) vertexEnum.Current;
				IList edges = (IList) myDataOwner.myLoopEdges[vertex];
				if (edges.Count == 0)
				{
					continue;
				}
				
				Vert vert = (Vert) myDataOwner.myVertexToLayeredMap[vertex];
                vert.LoopOffset = 16 + (edges.Count - 1) * LOOP_EDGE_DELTA;
			}
		}
		
		/// <summary>
		/// For each lying edge (both ends in one layer), increments Lyings on each element strictly
		/// between its ends. The range is non-empty only when the other end has the higher
		/// position: ends at 1 and 4 mark positions 2 and 3.
		/// </summary>
		private void  calculateLyingEdgesOffset(SortedList layeredCC)
		{
			int layerNo = ((MutableInteger) layeredCC.GetKey(layeredCC.Count - 1)).Value;
			MutableInteger mi = myDataOwner.getMI(0);
			int lastLayer = layerNo + layeredCC.Count - 1;
			
			for (int i = layerNo; i <= lastLayer; i++)
			{
				mi.Value = i;
				IList layer = (IList) layeredCC[mi];
				for (int j = 0; j < layer.Count; j++)
				{
					Layered layered = (Layered) layer[j];
					int layerNo2 = layered.NoAtLayer;
					
					IList lyings = (IList) myDataOwner.myLayeredToLyingEdgesMap[layered];
					if (lyings == null)
					{
						continue;
					}
					for (int k = 0; k < lyings.Count; k++)
					{
						Edge edge = (Edge) lyings[k];
						Vertex anotherVertex = (Vertex) edge.getAnotherEndPoint(((Vert) layered).VertexRO.Id);
						Layered anotherLayered = (Layered) myDataOwner.myVertexToLayeredMap[anotherVertex];
						int anotherLayerNo = anotherLayered.NoAtLayer;
						
						for (int loop3i = anotherLayerNo, k2 = layerNo2 + 1; k2 < loop3i; k2++)
						{
							Layered middleLayered = (Layered) layer[k2];
							middleLayered.increaseLyings();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Spreads each layer from 0 with wide gaps. It then repeats a downward sweep, centring
		/// each layer on its upper neighbours, and an upward sweep, centring on lower neighbours,
		/// until weightPositioning returns the same value twice in a row.
		/// </summary>
		private void  positionVerticesOnAuxAxis(SortedList layeredCC)
		{
			int layerNo = ((MutableInteger) layeredCC.GetKey(layeredCC.Count - 1)).Value;
			MutableInteger mi = myDataOwner.getMI(0);
			int lastLayer = layerNo + layeredCC.Count - 1;
			
			for (int i = layerNo; i <= lastLayer; i++)
			{
				mi.Value = i;
				IList layer = (IList) layeredCC[mi];
				int topPos = 0;
				for (int j = 0; j < layer.Count; j++)
				{
					Layered layered = (Layered) layer[j];
					setAuxCoord(layered, topPos);
					topPos += getAuxSize(layered) + myMinAuxiliaryDistance + LARGE_DISTANCE;
				}
			}
			
			int weight = weightPositioning(layeredCC);
			// Starting at weight - 1 ensures at least one round of sweeps.
			int prevWeight = weight - 1;
			
			int magicCounter = 0;
			while (weight != prevWeight)
			{
				for (int i = layerNo + 1; i <= lastLayer; i++)
				{
					mi.Value = i;
					IList layer = (IList) layeredCC[mi];
					penduleLayer(layer, myDataOwner.myLayeredToUpperNeighbours);
				}
				
				for (int i = lastLayer - 1; i >= layerNo; i--)
				{
					mi.Value = i;
					IList layer = (IList) layeredCC[mi];
					penduleLayer(layer, myDataOwner.myLayeredToLowerNeighbours);
				}
				
				prevWeight = weight;
				weight = weightPositioning(layeredCC);
				
				// Throws after more than 100 rounds if the weight keeps changing.
				if (++magicCounter > 100)
				{
					throw new System.SystemException("mazafaka[bedug] we are hinging at positioning in aux axis (sugiyama)");
				}
			}
		}
		
		/// <summary>
		/// Sums the aux-axis distances between the centre of each element and the centres of its
		/// lower neighbours; this total is the convergence measure. An element without a
		/// lower-neighbour list ends the scan of its layer.
		/// </summary>
		private int weightPositioning(SortedList layeredCC)
		{
			int weight = 0;
			
			int layerNo = ((MutableInteger) layeredCC.GetKey(layeredCC.Count - 1)).Value;
			MutableInteger mi = myDataOwner.getMI(0);
			int lastLayer = layerNo + layeredCC.Count - 1;
			
			for (int i = layerNo; i <= lastLayer; i++)
			{
				mi.Value = i;
				IList layer = (IList) layeredCC[mi];
				for (int j = 0; j < layer.Count; j++)
				{
					Layered layered = (Layered) layer[j];
					int auxCenter = getAuxCoord(layered) + getAuxSize(layered) / 2;
					
					IList lowNeighbours = (IList) myDataOwner.myLayeredToLowerNeighbours[layered];
					if (lowNeighbours == null)
					{
						break;
					}
					
					for (int k = 0; k < lowNeighbours.Count; k++)
					{
						Layered neighLayered = (Layered) lowNeighbours[k];
						int neighAuxCenter = getAuxCoord(neighLayered) + getAuxSize(neighLayered) / 2;
						weight += Math.Abs(neighAuxCenter - auxCenter);
					}
				}
			}
			return weight;
		}
		
		/// <summary>
		/// Moves each element in list order so that its centre lines up with the median of its
		/// anchors, then pushes the rest of the layer apart in both directions to restore minimum
		/// gaps. Elements without anchors keep their position but still trigger the gap check.
		/// </summary>
		private void  penduleLayer(IList movableLayer, IDictionary neighboursMap)
		{
			int layerSize = movableLayer.Count;
			for (int j = 0; j < layerSize; j++)
			{
				Layered movableLayered = (Layered) movableLayer[j];
				IList pendullumAnchors = (IList) neighboursMap[movableLayered];
				
				int delta = 0;
				int oldPos = getAuxCoord(movableLayered);

				if (pendullumAnchors != null && pendullumAnchors.Count != 0)
				{
					int cnt = pendullumAnchors.Count;
					
					int X = 0;
					int Z = 0;
					// With an odd count, the target is the median anchor's centre. With an even
					// count, it is the centre of the span from the left edge of the lower median
					// to the right edge of the upper one. Anchors at 0 and 100, each of size 40,
					// give centre 70, so an element of size 30 moves to 55.
					if (cnt % 2 == 1)
					{
						Layered firstLayered = (Layered) pendullumAnchors[cnt / 2];
						X = getAuxCoord(firstLayered);
						Z = getAuxSize(firstLayered);
					}
					else
					{
						Layered layered3 = (Layered) pendullumAnchors[cnt / 2 - 1];
						Layered gege = (Layered) pendullumAnchors[cnt / 2];
						X = getAuxCoord(layered3);
						Z = getAuxCoord(gege) + getAuxSize(gege) - X;
					}
					
					delta = X + Z / 2 - getAuxSize(movableLayered) / 2 - oldPos;
				}
				
				setAuxCoord(movableLayered, oldPos + delta);
				validateLayer(movableLayer, j, true);
				validateLayer(movableLayer, j, false);
			}
		}
		
		// bool regular if from < to
		private void  validateLayer(IList layer, int from, bool regularDir)
		{
			// Starting at from, checks each neighbouring pair toward the end of the layer
			// (regularDir) or its start, and shifts the second element away until the minimum gap
			// holds. It stops at the first pair that already has the gap. With gap 20, first at 0
			// of size 50 and second at 60, delta is -10 and second moves to 70.
			int sign = regularDir ? 1 : -1;
			for (int dix = from; (regularDir ? dix < layer.Count - 1 : dix > 0); dix += sign)
			{
				Layered first = (Layered) layer[dix];
				Layered second = (Layered) layer[dix + sign];
				
				int minAux = (first.Bend && second.Bend) ? myMinAuxiliaryDistanceForBend : myMinAuxiliaryDistance;
				
				int prevAux = getAuxCoord(second);
				int delta = regularDir ? 
				           (prevAux - (getAuxCoord(first) + getAuxSize(first) + minAux)) : 
				           (getAuxCoord(first) - minAux - (prevAux + getAuxSize(second)));
				if (delta >= 0)
				{
					break;
				}

				setAuxCoord(second, prevAux - delta * sign);
			}
		}
		
		/// <summary>
		/// Stacks layers along the main axis from 0. The band used for placement is the largest
		/// vertex main size without loop offset; the step to the next layer uses the size with it
		/// plus myMinMainDistance. Lying edges reserve 10 units each, split before and after the
		/// band by myVertexAlignment: alignment 0.5 with 2 lyings gives 10 before and 10 after.
		/// Returns the union of all element rectangles.
		/// </summary>
		private Rectangle positionVerticesOnMainAxis(SortedList layeredCC)
		{
			Rectangle size = Rectangle.Empty;
			int layerNo = ((MutableInteger) layeredCC.GetKey(layeredCC.Count - 1)).Value;
			int lastLayer = layerNo + layeredCC.Count - 1;
			MutableInteger mi = myDataOwner.getMI(0);
			int topPos = 0;
			
			for (int i = layerNo; i <= lastLayer; i++)
			{
				mi.Value = i;
				IList layer = (IList) layeredCC[mi];
				int beforeLyingSize = Int32.MinValue;
				int lyingSize = Int32.MinValue;
				int maxLyings = 0;
				
				for (int j = 0; j < layer.Count; j++)
				{
					Layered layered = (Layered) layer[j];
					if (!layered.Bend)
					{
						beforeLyingSize = Math.Max(beforeLyingSize, getMainSize(layered, false));
						lyingSize = Math.Max(lyingSize, getMainSize(layered, true));
					}
					// Lyings are counted over bends too, while band sizes come only from vertices.
					maxLyings = Math.Max(maxLyings, layered.Lyings);
				}

				topPos += (int) Math.Round(maxLyings * (1.0d - myVertexAlignment) * 10, MidpointRounding.AwayFromZero); 
				
				for (int j = 0; j < layer.Count; j++)
				{
					Layered layered = (Layered) layer[j];
					
					setMainPosOnLayer(layered, beforeLyingSize, topPos);
					if (size.IsEmpty)
					{
						fillRect(ref size, layered);
					}
					else
					{
						addToRect(ref size, layered);
					}
				}
				topPos += (int) (myMinMainDistance + lyingSize + (long) Math.Round(maxLyings * (myVertexAlignment), MidpointRounding.AwayFromZero) * 10);
			}
			
			return size;
		}
		
		/// <summary>
		/// Sets rect to the element's X/Y extent: a bend becomes a zero-thickness rectangle along
		/// the main axis, and a vertex is enlarged by LoopOffset in both directions.
		/// </summary>
		private void  fillRect(ref Rectangle rect, Layered layered)
		{
			if (layered.Bend)
			{
				Bend bend = (Bend) layered;
				if (myHierarchyDirection) 
				{
					rect = new Rectangle(bend.AuxPos, bend.Pos, 0, bend.Size); 
				}
				else
				{
					rect = new Rectangle(bend.Pos, bend.AuxPos, bend.Size, 0);
				}
			}
			else
			{
				Vert vert = (Vert) layered;
				VertexDescriptor desc = vert.VertexRO.getDescriptor();
				rect = new Rectangle(desc.X, desc.Y, desc.Width + vert.LoopOffset, desc.Height + vert.LoopOffset);
			}
		}

		/// <summary>
		/// Extends rect with the element's two extreme corner points, the same extent fillRect
		/// gives.
		/// </summary>
		private void  addToRect(ref Rectangle rect, Layered layered)
		{
			if (layered.Bend)
			{
				Bend bend = (Bend) layered;
				if (myHierarchyDirection) 
				{
                    SupportClass.RectangleSupport.AddXYToRectangle(ref rect, bend.AuxPos, bend.Pos);
                    SupportClass.RectangleSupport.AddXYToRectangle(ref rect, bend.AuxPos, bend.Pos + bend.Size);
				}
				else
				{
                    SupportClass.RectangleSupport.AddXYToRectangle(ref rect, bend.Pos, bend.AuxPos);
                    SupportClass.RectangleSupport.AddXYToRectangle(ref rect, bend.Pos + bend.Size, bend.AuxPos);
				}
			}
			else
			{
				Vert vert = (Vert) layered;
				VertexDescriptor desc = vert.VertexRO.getDescriptor();
                SupportClass.RectangleSupport.AddXYToRectangle(ref rect, desc.X, desc.Y);
                SupportClass.RectangleSupport.AddXYToRectangle(ref rect, desc.X + desc.Width + vert.LoopOffset, desc.Y + desc.Height + vert.LoopOffset);
			}
		}
		
		/// <summary>
		/// A bend fills the middle half of the band: a band of 40 gives Pos top + 10 and Size 20. A
		/// vertex is offset by the free space times myVertexAlignment: band 60, size 40 and
		/// alignment 0.5 give top + 10.
		/// </summary>
		private void  setMainPosOnLayer(Layered layered, int layerSize, int topPos)
		{
			if (layered.Bend)
			{
				Bend bend = (Bend) layered;
				bend.Pos = topPos + layerSize / 4;
				bend.Size = layerSize / 2;
			}
			else
			{
				Vert vert = (Vert) layered;
				VertexDescriptor descriptor = vert.VertexRO.getDescriptor();
				setMainCoord(descriptor, topPos + (int) ((layerSize - getMainSize(layered, false)) * myVertexAlignment));
			}
		}
		
		/// <summary>
		/// A bend's Size, or a vertex's height when Y is the main axis and its width otherwise,
		/// optionally plus LoopOffset.
		/// </summary>
		private int getMainSize(Layered layered, bool includeLoopOffset)
		{
			if (layered.Bend)
			{
				return ((Bend) layered).Size;   
			}
			else
			{
				Vert vert = (Vert) layered;
				VertexDescriptor descriptor = vert.VertexRO.getDescriptor();
				int lo = includeLoopOffset ? vert.LoopOffset : 0;
				return myHierarchyDirection ? descriptor.Height + lo : descriptor.Width + lo;
			}
		}
		
		private int getMainCoord(Layered layered)
		{
			if (layered.Bend)
			{
				return ((Bend) layered).Pos;
			}
			else
			{
				VertexDescriptor descriptor = ((Vert) layered).VertexRO.getDescriptor();
				return myHierarchyDirection ? descriptor.Y : descriptor.X;
			}
		}
		
		/// <summary>
		/// Bends have no aux extent; vertices always include LoopOffset.
		/// </summary>
		private int getAuxSize(Layered layered)
		{
			if (layered.Bend)
			{
				return 0;
			}
			else
			{
				Vert vert = (Vert) layered;
				VertexDescriptor descriptor = vert.VertexRO.getDescriptor();
				return myHierarchyDirection ? descriptor.Width + vert.LoopOffset : descriptor.Height + vert.LoopOffset;
			}
		}
		
		/// <summary>
		/// The aux coordinate is X when myHierarchyDirection is true and Y otherwise; bends keep it
		/// in AuxPos.
		/// </summary>
		private int getAuxCoord(Layered layered)
		{
			if (layered.Bend)
			{
				return ((Bend) layered).AuxPos;
			}
			else
			{
				VertexDescriptor descriptor = ((Vert) layered).VertexRO.getDescriptor();
				return myHierarchyDirection ? descriptor.X : descriptor.Y;
			}
		}
		
		private void  setAuxCoord(Layered layered, int coordinate)
		{
			if (layered.Bend)
			{
				((Bend) layered).AuxPos = coordinate;
			}
			else
			{
				VertexDescriptor descriptor = ((Vert) layered).VertexRO.getDescriptor();
				if (myHierarchyDirection)
				{
					descriptor.X = coordinate;
				}
				else
				{
					descriptor.Y = coordinate;
				}
			}
		}
		
		private void  setMainCoord(VertexDescriptor descriptor, int coordinate)
		{
			if (myHierarchyDirection)
			{
				descriptor.Y = coordinate;
			}
			else
			{
				descriptor.X = coordinate;
			}
		}
		
		// true means XY
		private bool getAuxCoord()
		{
            return (myHierarchyDirection) ? true : false;
		}
	}
}
