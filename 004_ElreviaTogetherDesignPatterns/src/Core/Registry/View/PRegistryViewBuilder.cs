/*
 * Rebuilds a pattern registry view from scratch: it empties the view's list, then adds one view
 * item for each registry item the view's filter returns, in the order the registry gives them.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	/// <summary>
	/// Builds pattern registry view.
	///</summary> 	
	internal class PRegistryViewBuilder
	{
		#region Attributes

		private PRegistryView m_objView = null;

		#endregion Attributes

		#region .ctor

		public PRegistryViewBuilder(PRegistryView objView)
		{
			m_objView = objView;
		}

		#endregion .ctor
		
		#region Public members

		/// <summary>
		/// Build
		///</summary> 	
		public void Build()
		{
			// Clearing first keeps repeated Refresh calls from adding duplicates.
			m_objView.InternalClear();
			foreach (IPatternRegistryItem objItem in 
				m_objView.Registry.getFilteredItems(m_objView.Filter))
			{
				m_objView.InternalAdd(
					new PRegistryViewItem(objItem as PatternRegistryItem));
			}
		}

		#endregion Public members
	}
}
