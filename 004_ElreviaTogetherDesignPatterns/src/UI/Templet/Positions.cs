namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	/// <summary>
	/// The diagram position of one shape saved into a template: its "positions" property is
	/// rewritten relative to the top left corner of all saved shapes.
	/// </summary>
	internal class Positions
	{
		private CTWDataStatementProperty m_objProperty;
		private int m_nLeft;
		private int m_nTop;
		private string m_sSize;

		/// <param name="size">the rest of the bounds after left and top, e.g. ",80,40"</param>
		public Positions(CTWDataStatementProperty property, int left, int top, string size)
		{
			m_objProperty = property;
			m_nLeft = left;
			m_nTop = top;
			m_sSize = size;
		}

		public int Left
		{
			get { return m_nLeft; }
		}

		public int Top
		{
			get { return m_nTop; }
		}

		/// <summary>
		/// Shifts the shape so that (left, top) becomes the origin.
		/// </summary>
		public void Move(int left, int top)
		{
			m_nLeft -= left;
			m_nTop -= top;
			m_objProperty.Value = m_nLeft + "," + m_nTop + m_sSize;
		}
	}
}
