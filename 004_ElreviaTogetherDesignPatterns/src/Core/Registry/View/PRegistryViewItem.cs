/*
 * Wraps one pattern registry item for a registry view. It stores the item passed to the
 * constructor and returns that same reference through RegistryItem.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	/// <summary>
	/// Implementation of the interface to the registry view item.
	///</summary> 	
	internal class PRegistryViewItem : IPRegistryViewItem
	{
		#region Attributes

		private PatternRegistryItem m_objRegistryItem = null;

		#endregion Attributes

		#region .ctor

		public PRegistryViewItem(PatternRegistryItem objRegistryItem)
		{
			m_objRegistryItem = objRegistryItem;
		}

		#endregion .ctor
		
		#region IPRegistryViewItem members

		public IPatternRegistryItem RegistryItem
		{
			get {return m_objRegistryItem; }
		}

		#endregion IPRegistryViewItem members
	}
}
