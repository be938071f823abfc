using System;
using System.Collections;


namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for Cell.
	/// </summary>
	internal sealed class Cell
	{
		private ArrayList myElements = new ArrayList();

		public Cell()
		{
		}

		/// <summary>
		/// Adds the specified object to the cell
		/// </summary>
		public void add(Element obj)
		{
			myElements.Add(obj);
		}

		/// <summary>
		/// Removes the specified object from the cell
		/// </summary>
		public void remove(Element obj)
		{
			// Removes only the first match, so an element added twice stays once.
			int index = myElements.IndexOf(obj);
			if (index >= 0)
				myElements.RemoveAt(index);
			else
				throw new System.SystemException("CELL001");
		}

		//iterator emulator
		private int currentIndex;
		/// <summary>
		/// Shares one cursor with Next, so only one walk over a cell may run at a time.
		/// </summary>
		public Element First
		{
			get
			{
				currentIndex = 0;
				// An empty cell yields null at once, ending the caller's loop.
				if (myElements.Count == 0)
					return null;
				else
					return (Element) myElements[0];
			}
		}
		public Element Next
		{
			get
			{
				currentIndex++;
				if (currentIndex >= myElements.Count)
					return null;
				else
					return (Element) myElements[currentIndex];
			}
		}
	}
}
