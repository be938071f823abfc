using System.Collections;

namespace Elrevia.Together.QAui.Core.Registry
{
	public class CommonParameters
	{
		public CommonParameters()
		{
		}
		
		/// <summary>
		/// get the child param count
		/// </summary>
		public int Count
		{
			get
			{
				return m_arrChildren.Count;
			}
		}
		/// <summary>
		/// overwrite index access
		/// </summary>
		public CommonParameter this[int nIndex]
		{
			// The indexer casts to CommonParameter, so a parameter added through Add
			// reads back as stored.
			get
			{
				return m_arrChildren[nIndex] as CommonParameter;
			}
		}

		/// <summary>
		/// add a child param to the param
		/// </summary>
		/// <param name="objChild"></param>
		public void Add ( CommonParameter objChild )
		{
			m_arrChildren.Add(objChild);
		}

		private ArrayList m_arrChildren = new ArrayList();

	}
}
