namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using System.Collections;
    using Elrevia.Together.OpenAPI3.Model.Enums;

    /// <summary>
    /// Brings {@link Enumeration} interface to
    /// <code>System.Collections.IEnumerator</code> interface.
    /// </summary>
    /// <date>1/4/2002</date>
    public class IEnumeratorAdapter : IEnumerator
	{
		/// <summary>
		/// A pointer to adapted {@link Enumeration} object
		/// </summary>
		private Enumeration m_Enum;

		/// <summary>
		/// A pointer to current element
		/// </summary>
		private object m_Current;

		/// <summary> A constructor </summary>
		/// <param name="enumeration">
		/// {@link Enumeration} object to adapt
		/// </param>
		public IEnumeratorAdapter (Enumeration enumeration)
		{
			m_Enum = enumeration;
		}

		
		/// <summary>
		/// same as {@link System.Collections.IEnumerator#MoveNext}
		/// </summary>
		/// <returns>true if the iteration has more elements.
		/// </returns>
		public bool MoveNext()
		{
			// A null element returned by the adapted enumeration also ends the iteration here,
			// even if hasMoreElements was still true.
			if (m_Enum.hasMoreElements())
			{
				m_Current = m_Enum.nextElement();
				return (m_Current != null);
			}
			else
			{
				// Current is cleared once the end is reached, so reading it afterwards gives null.
				m_Current = null;
				return false;
			}
		}

		/// <summary>
		/// calls {@link Enumeration#Reset} and set current pointer to null
		/// </summary>
		public void Reset()
		{
			// Only as complete as the adapted enumeration's own Reset.
			m_Enum.Reset();
			m_Current = null;
		}

		/// <summary>
		/// Gets the current element
		/// </summary>
		/// <value>the current element in the iteration</value>
		public object Current => m_Current;
	}
}
