/*
 * Enumeration backed by an ArrayList and a cursor index. hasMoreElements compares the cursor with
 * the count, and nextElement returns the item there and moves on. Add appends an item and rewinds
 * the cursor to the start.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	public class EnumerationAdapter : Enumeration
	{
		private ArrayList m_arrHolder;

		private int m_nCounter;

		public ICollection Collection
		{
			get
			{
				return m_arrHolder;
			}
		}

		public EnumerationAdapter()
		{
			m_arrHolder = new ArrayList();
		}

		public EnumerationAdapter(ICollection arrSource)
		{
			// The source is copied, so later changes to it are not seen here.
			m_arrHolder = new ArrayList(arrSource);
		}

		public void Add(object objElement)
		{
			m_arrHolder.Add(objElement);
			m_nCounter = 0;
		}

		public bool hasMoreElements()
		{
			return m_nCounter < m_arrHolder.Count;
		}

		/// <summary>
		/// Calling this after hasMoreElements turns false throws ArgumentOutOfRangeException from
		/// the list.
		/// </summary>
		public object nextElement()
		{
			object result = m_arrHolder[m_nCounter];
			m_nCounter++;
			return result;
		}

		public void Reset()
		{
			m_nCounter = 0;
		}

		public int getCount()
		{
			return m_arrHolder.Count;
		}
	}
}
