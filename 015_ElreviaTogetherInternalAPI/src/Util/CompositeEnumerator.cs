using System;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// Enumerates the added enumerators one after another.
	/// </summary>
	public class CompositeEnumerator : IEnumerator						
	{

		private ArrayList m_Enums = new ArrayList();
		private int m_nCurIndex;
		
		//------ IEnumerator members  ------	

		public bool MoveNext()
		{
			// Runs through the enumerators in the order they were added, moving on when the
			// current one is exhausted.
			IEnumerator curEnum = GetCurEnum();

			if (curEnum == null)
			{
				return false;
			}

			if (curEnum.MoveNext())
			{
				return true;
			}
			
			// Moves on to the next enumerator and keeps going past any that are empty.
			m_nCurIndex++;

			return MoveNext();
		}

		public object Current
		{
			get
			{
				// Throws NullReferenceException once every enumerator has been used up.
				return GetCurEnum().Current;
			}
		}

		/// <summary>
		/// Resets the current enumerator and each earlier one, walking back to index 0. With no
		/// enumerators added this throws.
		/// </summary>
		public void Reset()
		{
			if (m_nCurIndex == 0)
			{
				GetCurEnum().Reset();
			}
			else
			{
				if (GetCurEnum() != null)
				{
					GetCurEnum().Reset();
				}
				m_nCurIndex--;
				this.Reset();
			}
		}

		//------------------------------------------

		public void AddEnumerator(IEnumerator enumerator)
		{
			m_Enums.Add(enumerator);
		}

		private IEnumerator GetCurEnum()
		{
			if (m_nCurIndex >= m_Enums.Count)
			{
				return null;
			}
			else
			{
				return m_Enums[m_nCurIndex] as IEnumerator;
			}
		}

		
	}
}
