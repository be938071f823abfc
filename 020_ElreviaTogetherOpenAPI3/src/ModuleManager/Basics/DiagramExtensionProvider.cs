/*
 * Collects diagram extension registrations for one group in thirteen separate lists, one per kind
 * of extension, and exposes each list as an array. The base constructor receives the fixed
 * extension type "Module.ExtType.Diagram" together with the caller's group name. A module fills
 * the lists through the public add methods. Each of these wraps its argument array in a
 * RegistryItemDescriptor and appends it. Consumers later read the matching property, which copies
 * the list into a new array in registration order. The class never removes or deduplicates
 * entries, so registering the same arguments twice yields two descriptors.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using System.Collections;
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
	using Elrevia.Together.OpenAPI3.ServiceProvider;

	/// <summary>
	/// A representation context of an edit diagram..
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider']/doc/*"/>
	public class DiagramExtensionProvider : ExtensionProvider, IDiagramExtensionProvider
	{
		/// <summary>
		/// Every list holds only RegistryItemDescriptor objects created by the add methods below,
		/// and the typed getters depend on that. ArrayList.CopyTo into an IRegistryItemDescriptor
		/// array would fail for any element of another type.
		/// </summary>
		private IList myViewmaps = new ArrayList( );
		private IList mySatelliteViewmaps = new ArrayList( );
		private IList myDecorators = new ArrayList( );
		private IList myInplaceEditors = new ArrayList( );
		private IList myToolFactories = new ArrayList( );
		private IList myLayoutFactories = new ArrayList( );
		private IList myConfigOptionSetters = new ArrayList( );
		private IList myConfigOptionHandlers = new ArrayList( );
		private IList myDiagramHandlers = new ArrayList( );
		private IList myDiagramViewHandlers = new ArrayList( );
		private IList myPostDiagramUpdaters = new ArrayList();
		private IList myFilters = new ArrayList();
		private IList myToolbarItemFactories = new ArrayList();

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.#ctor(System.String)']/doc/*"/>
		public DiagramExtensionProvider( System.String groupName )
			: base( "Module.ExtType.Diagram", groupName )
		{

		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.Viewmaps']/doc/*"/>
		public IRegistryItemDescriptor[] Viewmaps
		{
			// Builds an array sized to the current count and copies the list into it, so the
			// caller gets a snapshot. Later registrations do not appear in it, and writing into
			// the returned array leaves the list untouched, although the descriptor objects
			// themselves are shared. With nothing registered the result is an empty array, never
			// null.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myViewmaps.Count];
				myViewmaps.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.SatelliteViewmaps']/doc/*"/>
		public IRegistryItemDescriptor[] SatelliteViewmaps
		{
			// Same snapshot copy as Viewmaps, taken from the satellite list, which only
			// addSatelliteViewmap fills.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[mySatelliteViewmaps.Count];
				mySatelliteViewmaps.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.Decorators']/doc/*"/>
		public IRegistryItemDescriptor[] Decorators
		{
			// Entries keep the order in which addDecorator was called. For example, calls for A
			// and then B give an array of length 2 with A's descriptor at index 0.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myDecorators.Count];
				myDecorators.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.InplaceEditors']/doc/*"/>
		public IRegistryItemDescriptor[] InplaceEditors
		{
			// The count is read before the copy, and CopyTo then fills exactly that many slots.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myInplaceEditors.Count];
				myInplaceEditors.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.ToolFactories']/doc/*"/>
		public IRegistryItemDescriptor[] ToolFactories
		{
			// Filled only by addToolFactory. The toolbar item factory list further down is a
			// separate list despite the similar name.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myToolFactories.Count];
				myToolFactories.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.LayoutFactories']/doc/*"/>
		public IRegistryItemDescriptor[] LayoutFactories
		{
			// Snapshot of the layout factory registrations in registration order.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myLayoutFactories.Count];
				myLayoutFactories.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.ConfigOptionSetters']/doc/*"/>
		public IRegistryItemDescriptor[] ConfigOptionSetters
		{
			// Setters and handlers for configuration options are kept apart, and each has its own
			// add method.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myConfigOptionSetters.Count];
				myConfigOptionSetters.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.ConfigOptionHandlers']/doc/*"/>
		public IRegistryItemDescriptor[] ConfigOptionHandlers
		{
			// Snapshot of the list filled by addConfigOptionHandler.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myConfigOptionHandlers.Count];
				myConfigOptionHandlers.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.DiagramHandlers']/doc/*"/>
		public IRegistryItemDescriptor[] DiagramHandlers
		{
			// Diagram handlers and diagram view handlers live in different lists, so registering
			// with the wrong method puts an entry in the other array.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myDiagramHandlers.Count];
				myDiagramHandlers.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.DiagramViewHandlers']/doc/*"/>
		public IRegistryItemDescriptor[] DiagramViewHandlers
		{
			// Snapshot of the list filled by addDiagramViewHandler.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myDiagramViewHandlers.Count];
				myDiagramViewHandlers.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.PostDiagramUpdaters']/doc/*"/>
		public IRegistryItemDescriptor[] PostDiagramUpdaters
		{
			// Snapshot of the list filled by addPostDiagramUpdater, in the order the calls were
			// made.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myPostDiagramUpdaters.Count];
				myPostDiagramUpdaters.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.Filters']/doc/*"/>
		public IRegistryItemDescriptor[] Filters
		{
			// Snapshot of the filter registrations.
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myFilters.Count];
				myFilters.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.ToolbarItemFactories']/doc/*"/>
		public IRegistryItemDescriptor[] ToolbarItemFactories
		{
			// Filled only by addToolbarItemFactory. The result is empty until that method has been
			// called at least once.
			get
			{
				IRegistryItemDescriptor[] _regDescs = new IRegistryItemDescriptor[myToolbarItemFactories.Count];
				myToolbarItemFactories.CopyTo(_regDescs, 0);
				return _regDescs;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addViewmap(System.Object[])']/doc/*"/>
		public void addViewmap( params System.Object[] descr )
		{
			// A null array is skipped silently. This happens only when null is passed as the array
			// itself, as in addViewmap(null). Calling addViewmap() with no arguments passes an
			// empty array instead; that array is stored and later yields a descriptor whose
			// RegistryItem is null.
			if( descr != null )
				myViewmaps.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addSatelliteViewmap(System.Object[])']/doc/*"/>
		public void addSatelliteViewmap( params System.Object[] descr )
		{
			// Same null rule as addViewmap, targeting the satellite list.
			if( descr != null )
				mySatelliteViewmaps.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addDecorator(System.Object[])']/doc/*"/>
		public void addDecorator( params System.Object[] descr )
		{
			// The descriptor keeps the caller's array object rather than a copy, so an array
			// passed explicitly should not be reused for another registration.
			if( descr != null )
				myDecorators.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addInplaceEditor(System.Object[])']/doc/*"/>
		public void addInplaceEditor( params System.Object[] descr )
		{
			// Appends to the in-place editor list; duplicates are kept.
			if( descr != null )
				myInplaceEditors.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addConfigOptionSetter(System.Object[])']/doc/*"/>
		public void addConfigOptionSetter( params System.Object[] descr )
		{
			// The last argument becomes the descriptor's RegistryItem, and any earlier arguments
			// become its descriptors.
			if( descr != null )
				myConfigOptionSetters.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addConfigOptionHandler(System.Object[])']/doc/*"/>
		public void addConfigOptionHandler( params System.Object[] descr )
		{
			// Appends to the handler list, which is separate from the setter list filled above.
			if( descr != null )
				myConfigOptionHandlers.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addDiagramHandler(System.Object[])']/doc/*"/>
		public void addDiagramHandler( params System.Object[] descr )
		{
			// Appends a new descriptor on every call, even for identical arguments.
			if( descr != null )
				myDiagramHandlers.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addDiagramViewHandler(System.Object[])']/doc/*"/>
		public void addDiagramViewHandler( params System.Object[] descr )
		{
			// Same null rule and wrapping as the other add methods.
			if( descr != null )
				myDiagramViewHandlers.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addPostDiagramUpdater(System.Object[])']/doc/*"/>
		public void addPostDiagramUpdater( params System.Object[] descr )
		{
			// Appends to the post-update list read by PostDiagramUpdaters.
			if( descr != null )
				myPostDiagramUpdaters.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addFilter(System.Object[])']/doc/*"/>
		public void addFilter( params System.Object[] descr )
		{
			// Appends to the filter list; order of calls is preserved.
			if( descr != null )
				myFilters.Add( new RegistryItemDescriptor( descr ) );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addToolbarItemFactory(System.Object[])']/doc/*"/>
		public void addToolbarItemFactory(params System.Object[] descr)
		{
			// Appends to the toolbar item factory list, which is separate from the tool factory
			// list.
			if (descr != null)
				myToolbarItemFactories.Add(new RegistryItemDescriptor(descr));
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addToolFactory(System.Object[])']/doc/*"/>
		public void addToolFactory( params System.Object[] descr )
		{
			// Appends to the list read by ToolFactories.
			if( descr != null )
				myToolFactories.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider.addLayoutFactory(System.Object[])']/doc/*"/>
		public void addLayoutFactory( params System.Object[] descr )
		{
			// Appends to the list read by LayoutFactories.
			if( descr != null )
				myLayoutFactories.Add( new RegistryItemDescriptor( descr ) );
		}
	}}
