using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	static class UsesSectionNode_Helper
	{
		/// <summary>
		/// Value at end of section
		/// </summary>
		public static int InsertPosition(Elrevia.Delphi.UsesSectionNode thiss)
		{
			int loc = thiss.insertPosition;
			if (thiss.usesClause != null)
			{
				// An existing uses clause takes priority over the stored insert position.
				loc = thiss.usesClause.endLoc;
			}
			return loc;
		}
	}
}
