/*
 * A filtered view over the shortcut registry. It owns a tree of view nodes whose root wraps the
 * registry root, and a builder that fills that tree. The constructor builds the tree once, and
 * setting Filter or calling Refresh rebuilds it. For each add or delete the registry calls the
 * builder directly, and the builder calls InternalNotification, which raises OnAddNode or
 * OnRemoveNode with the affected node.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	/// <summary>
	/// Implementation of the interface to the shortcut registry view.
	///</summary> 	
	internal class SRegistryView : ISRegistryView
	{
		#region Attributes

		/// <summary>
		/// Assigned by the registry, which uses it as the key to drop this view in RemoveView.
		/// </summary>
		private int m_nViewId = -1;
		private PatternShortcutRegistry m_objRegistry = null;
		private IPatternShortcutRegistryFilter m_objFilter = null;
		private SRegistryViewNode m_objRoot = null;
		private SRegistryViewBuilder m_objBuilder = null;

		#endregion Attributes

		#region .ctor

		public SRegistryView(int nViewId, PatternShortcutRegistry objRegistry, IPatternShortcutRegistryFilter objFilter)
		{
			m_nViewId = nViewId;
			m_objRegistry = objRegistry;
			m_objFilter = objFilter;
			// The root node has to exist before the builder runs, because Build clears and refills
			// its children.
			m_objRoot = new SRegistryViewNode(null, objRegistry.Root as PatternShortcutItem);
			m_objBuilder = new SRegistryViewBuilder(this);
			m_objBuilder.Build();
		}

		#endregion .ctor
		
		#region ISRegistryView members

		/// <summary>
		/// OnAddNode - SRegistryViewEventHandler.
		///</summary> 	
		public event SRegistryViewEventHandler OnAddNode;

		/// <summary>
		/// OnRemoveNode - SRegistryViewEventHandler.
		///</summary> 	
		public event SRegistryViewEventHandler OnRemoveNode;

		/// <summary>
		/// Root
		///</summary> 	
		public ISRegistryViewNode Root
		{
			get {return m_objRoot; }
		}

		/// <summary>
		/// Filter
		///</summary> 	
		public IPatternShortcutRegistryFilter Filter
		{
			get {return m_objFilter; }
			set 
			{
				m_objFilter = value; 
				// A filter change rebuilds the whole tree and raises no node events.
				Refresh();
			}
		}

		/// <summary>
		/// Refresh
		///</summary> 	
		public void Refresh()
		{
			m_objBuilder.Build();
		}

		#endregion ISRegistryView members
		
		#region Additional public members

		/// <summary>
		/// Registry
		///</summary> 	
		public PatternShortcutRegistry Registry
		{
			get {return m_objRegistry; }
		}

		/// <summary>
		/// Builder
		///</summary> 	
		public SRegistryViewBuilder Builder
		{
			get {return m_objBuilder; }
		}

		/// <summary>
		/// Notification.
		///</summary> 	
		public enum RegistryViewNotification 
		{
			NodeAdded,
			NodeRemoved
		}

		/// <summary>
		/// InternalNotification
		///</summary> 	
		public void InternalNotification(RegistryViewNotification enKind, SRegistryViewNode objNode)
		{
			switch (enKind)
			{
				case RegistryViewNotification.NodeAdded:
					// An event with no subscribers is skipped, so changes made before a handler is
					// attached are not reported.
					if (OnAddNode!=null)
						OnAddNode(this, objNode);
					break;
				case RegistryViewNotification.NodeRemoved:
					if (OnRemoveNode!=null)
						OnRemoveNode(this, objNode);
					break;
			}
		}

		/// <summary>
		/// ViewId
		///</summary> 	
		public int ViewId
		{
			get {return m_nViewId; }
		}

		#endregion Additional public members
	}
}
