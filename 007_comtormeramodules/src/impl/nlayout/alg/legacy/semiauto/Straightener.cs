/*
 * Shortens edges by replacing runs of bends with one straight line whenever that does not raise
 * the number of crossings. For the whole run, a CountCrossPermitter is installed on the
 * LinesManager so that isCorrect calls count crossings; at the end it is removed and the flags are
 * reset.
 */
using Point = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point;
using Geometer = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Geometer;
using Line = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Line;
using Element = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Element;
using LinesManager = com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager;
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	/// <summary> Класс, предназначенный для выпрямления положения ребер графа.
	/// 
	/// </summary>
	internal sealed class Straightener
	{
		
		private Optioner myOptioner;
		private LinesManager myLinesManager;
		private Geometer myGeometer;
		private EdgeL[] myEdges;
		private CountCrossPermitter myCountCrossPermitter = new CountCrossPermitter();
		/// <summary>
		/// Reusable scratch lines; myLine holds the candidate shortcut and is cloned before being
		/// stored, since it is overwritten by later candidates.
		/// </summary>
		private Line myLine = new Line(0, 0, 0, 0, null);
		private Line myLine1 = new Line(0, 0, 0, 0, null);
		
		/// <summary> Создает экземпляр класса.
		/// </summary>
		public Straightener(Optioner optioner, LinesManager linesManager)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
			myGeometer = new Geometer(myOptioner);
		}
		
		/// <summary> Применяет устранение ступенчатости.
		/// </summary>
		public void  straighten(EdgeL[] edges)
		{
            myEdges = edges;
            myLinesManager.CrossPermitter = myCountCrossPermitter;
			// Passes repeat until one makes no change. Each change deletes at least one point, so
			// the loop ends.
			bool edgeChanged = true;
			while (edgeChanged)
			{
				edgeChanged = false;
				for (int e = 0; e < myEdges.Length; e++)
				{
					EdgeL edge = myEdges[e];
					// -------------------------------
                    if (edge.Selected && edge.PointCount > 2 && edge.SelectedPoint == null && edge.vertex1 != edge.vertex2)
					{
						int count = edge.PointCount;
						bool repeat = false;
						// Longer shortcuts are tried first: with points A,B,C,D, span 3 tries A–D,
						// then span 2 tries A–C and B–D.
						for (int span = count - 1; span > 1; span--)
						{
							for (int i = 0; i < count - span; i++)
							{
								if (edge.SelectedPoint != null)
								{
									int j;
									for (j = i + 1; j < i + span; j++)
									{
										if (edge.getPointAt(j) == edge.SelectedPoint)
											break;
									}
									if (j < i + span)
									{
										continue;
									}
								}
								Point p1 = edge.getPointAt(i);
								Point p2 = edge.getPointAt(i + span);
								myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, edge);
								bool ok = true;
								// A shortcut is refused if the Geometer reports mayCombine for any
								// point it would skip.
								for (int j = i + 1; j < i + span; j++)
								{
									if (myGeometer.mayCombine(edge.getPointAt(j), myLine))
									{
										ok = false;
										break;
									}
								}
								if (!ok)
									continue;
								
								// The counter is reset and then counts the crossings of the
								// candidate line; a rejected candidate is skipped.
								myCountCrossPermitter.maxCrossings = System.Int32.MaxValue;
								myCountCrossPermitter.crossCounter = 0;
								if (!myLinesManager.isCorrect(myLine))
									continue;
								int counter = myCountCrossPermitter.crossCounter;
								
								//  -------------
								//  now analize all intersections:
								myCountCrossPermitter.maxCrossings = System.Int32.MaxValue;
								myCountCrossPermitter.crossCounter = 0;
								
								// The replaced segments are measured the same way under these
								// flags, and a rejection of any of them throws SSTRT001.
								myLinesManager.assignFlags(3855);
								
								for (int ii = i; ii < i + span; ii++)
								{
									p1 = edge.getPointAt(ii);
									p2 = edge.getPointAt(ii + 1);
									Line line = new Line(p1.X, p1.Y, p2.X, p2.Y, edge);
									if (!myLinesManager.isCorrect(line))
									{
										throw new System.SystemException("SSTRT001");
									}
								}
								myLinesManager.assignFlags(0);
								// Ties keep the shortcut, which has fewer bends at no cost in
								// crossings.
								if (counter > myCountCrossPermitter.crossCounter)
									continue;
								//-----------------------------
								// remove old lines:
                                for (int ii = i; ii < i + span; ii++)
								{
									p1 = edge.getPointAt(ii);
									p2 = edge.getPointAt(ii + 1);
									myLine1.setPoints(p1.X, p1.Y, p2.X, p2.Y, edge);
									myLinesManager.remove(myLine1);
									
									// Skipped points are removed from the manager too; point i
									// stays because it still starts the new line.
									if (ii != i)
									{
										// remove p1 from LinesManager:
										myLinesManager.remove(p1);
									}
								}
								//-----------------------------
								// remove points:
								for (int ii = 1; ii < span; ii++)
								{
									// Deleting at i+1 span-1 times removes every skipped point,
									// because later points shift down after each deletion.
									edge.deletePointAt(i + 1);
								}
								
								//-----------------------------
								// add new line to LinesManager:
								myLinesManager.add((Line) myLine.Clone());
								edgeChanged = true;
								// e is stepped back so that the for loop revisits the shortened
								// edge.
								e--;
								repeat = true;  //repeat for edge[e];
								break;
							}
							if (repeat)
								break;
						}
					}
				}
			}
			// The permitter and flags are cleared so that later LinesManager checks do not count
			// crossings.
			myLinesManager.CrossPermitter = null;
			myLinesManager.assignFlags(0);
		}
	}
}
