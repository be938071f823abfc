/*
 * Keeps free lists of reusable layout objects so a layout pass can recycle state instead of
 * allocating. Each get method pops the most recently returned object of its type, or creates a new
 * one when its list is missing or empty. Each return method ignores null, resets the object and
 * pushes it, creating the list on first use. HCProcessState and LifeLineState reach the pool
 * through DummyLayoutSession.ourLocalPool.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{
	
	internal class LocalPool 
	{

		private IList myLLStateObjects;
		private IList myHCProcessStates;
		private IList myHashMaps;
		private IList myMIs;
		private IList myRectangles;
		private IList myPoints;
		private IList myArrayLists;
		
		public LifeLineState getLifeLineState()
		{
			Object result = popObjectFromList(myLLStateObjects);
			if (result == null)
			{
				result = new LifeLineState();
			}
			return (LifeLineState) result;
		}
		
		public HCProcessState getHorizontalConstraintProcess()
		{
			Object result = popObjectFromList(myHCProcessStates);
			if (result == null)
			{
				result = new HCProcessState();
			}
			return (HCProcessState) result;
		}
		
		public Hashtable getHashMap()
		{
			Object result = popObjectFromList(myHashMaps);
			if (result == null)
			{
				result = new Hashtable();
			}
			return (Hashtable) result;
		}
		
		public ArrayList getArrayList()
		{
			Object result = popObjectFromList(myArrayLists);
			if (result == null)
			{
				result = new ArrayList();
			}
			return (ArrayList) result;
		}
		
		public Rectangle getRectangle()
		{
			Object result = popObjectFromList(myRectangles);
			if (result == null)
			{
				result = new Rectangle();
			}
			return (Rectangle) result;
		}
		
		public Point getPoint()
		{
			Object result = popObjectFromList(myPoints);
			if (result == null)
			{
				result = new Point();
			}
			return (Point) result;
		}
		
		public MutableInteger getMutableInteger()
		{
			Object result = popObjectFromList(myMIs);
			if (result == null)
			{
				result = new MutableInteger(System.Int32.MinValue);
			}
			// Fresh boxes start at Int32.MinValue; recycled ones hold the value their return
			// method left, 0 from addObject and Int32.MinValue from addPoint.
			return (MutableInteger) result;
		}
		
		/// <summary>
		/// Returns the last pushed object, so each list behaves as a stack.
		/// </summary>
		private Object popObjectFromList(IList objects)
		{
			if (objects == null || objects.Count == 0)
			{
				return null;
			}
			Object result = objects[objects.Count - 1];
			objects.Remove(result);
			return result;
		}
		
		public void  addObject(LifeLineState stateObject)
		{
			if (stateObject == null)
			{
				return ;
			}
			// Pooled states are left with no iterator or positions, so a state from
			// getLifeLineState needs init before use.
			stateObject.clear();
			if (myLLStateObjects == null)
			{
				myLLStateObjects = new ArrayList();
			}
			myLLStateObjects.Add(stateObject);
		}
		
		public void  addObject(HCProcessState hcProcess)
		{
			if (hcProcess == null)
			{
				return ;
			}
			// clear also returns the state's own pooled coordinate box to this pool.
			hcProcess.clear();
			if (myHCProcessStates == null)
			{
				myHCProcessStates = new ArrayList();
			}
			myHCProcessStates.Add(hcProcess);
		}
		
		public void  addObject(MutableInteger mi)
		{
			if (mi == null)
			{
				return ;
			}
			mi.setValue(0);
			if (myMIs == null)
			{
				myMIs = new ArrayList();
			}
			myMIs.Add(mi);
		}
		
		public void  addHashMap(Hashtable hashMap)
		{
			if (hashMap == null)
			{
				return ;
			}
			hashMap.Clear();
			if (myHashMaps == null)
			{
				myHashMaps = new ArrayList();
			}
			myHashMaps.Add(hashMap);
		}
		
		public void  addArrayList(ArrayList arrayList)
		{
			if (arrayList == null)
			{
				return ;
			}
			arrayList.Clear();
			if (myArrayLists == null)
			{
				myArrayLists = new ArrayList();
			}
			myArrayLists.Add(arrayList);
		}
		
		/// <summary>
		/// Rectangle is a value type: empty rectangles are not pooled, and the assignment changes
		/// only the parameter, so the copy added to the list is Rectangle.Empty.
		/// </summary>
		public void  addRectangle(Rectangle rect)
		{
			if (rect.IsEmpty)
			{
				return ;
			}
			rect = Rectangle.Empty;
			if (myRectangles == null)
			{
				myRectangles = new ArrayList();
			}
			myRectangles.Add(rect);
		}
		
		/// <summary>
		/// As in addRectangle, Point is a value type: only non-empty points are accepted, and the
		/// copy added is Point.Empty.
		/// </summary>
		public void  addPoint(Point point)
		{
			if (point.IsEmpty)
			{
				return ;
			}
			point = Point.Empty;
			if (myPoints == null)
			{
				myPoints = new ArrayList();
			}
			myPoints.Add(point);
		}
		
		public void  addPoint(MutableInteger mi)
		{
			if (mi == null)
			{
				return ;
			}
			mi.setValue(System.Int32.MinValue);
			if (myMIs == null)
			{
				myMIs = new ArrayList();
			}
			myMIs.Add(mi);
		}
	}
}
