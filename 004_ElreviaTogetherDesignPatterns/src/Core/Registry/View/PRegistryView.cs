using System.Collections;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	/// <summary>
	/// Implementation of the interface to the registry view.
	///</summary> 	
	internal class PRegistryView : IPRegistryView
	{
		#region Attributes

		private PatternRegistry m_objRegistry = null;
		private IPatternRegistryFilter m_objFilter = null;
		private PRegistryViewBuilder m_objBuilder = null;
		private ArrayList m_arrItems = new ArrayList();

		#endregion Attributes

		#region .ctor

		/// <summary>
		/// The view builds its item list at once, and again whenever the filter is replaced.
		/// </summary>
		public PRegistryView(PatternRegistry objRegistry, IPatternRegistryFilter objFilter)
		{
			m_objRegistry = objRegistry;
			m_objFilter = objFilter;
			m_objBuilder = new PRegistryViewBuilder(this);
			Refresh();
		}

		#endregion .ctor

		#region IPRegistryView members

		/// <summary>
		/// Filter
		///</summary> 	
		public IPatternRegistryFilter Filter
		{
			get {return m_objFilter; }
			set 
			{
				m_objFilter = value; 
				Refresh();
			}
		}

		/// <summary>
		///  Returns the number of elements in this view.
		///</summary> 	
		public int Count
		{
			get {return m_arrItems.Count; }
		}

		/// <summary>
		/// Return the indexed elemnt in the view.
		///</summary> 	
		public IPRegistryViewItem this[int nIndex]
		{
			get {return m_arrItems[nIndex] as IPRegistryViewItem; }
		}

		/// <summary>
		/// Refresh
		///</summary> 	
		public void Refresh()
		{
			m_objBuilder.Build();
		}

		#endregion IPRegistryView members
		
		#region Additional public members

		/// <summary>
		/// Registry
		///</summary> 	
		internal PatternRegistry Registry
		{
			get {return m_objRegistry; }
		}

		/// <summary>
		/// InternalClear
		///</summary> 	
		internal void InternalClear()
		{
			m_arrItems.Clear();
		}

		/// <summary>
		/// InternalAdd
		///</summary> 	
		internal void InternalAdd(PRegistryViewItem objViewItem)
		{
			m_arrItems.Add(objViewItem);
		}

		#endregion Additional public members
	}
}
