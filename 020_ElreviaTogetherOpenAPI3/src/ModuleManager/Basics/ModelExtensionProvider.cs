/*
 * Gathers model extensions for one group under the extension type "Module.ExtType.Model". These
 * are metadata objects for element types, registry descriptors for performers and three kinds of
 * reference updaters, delta providers and property descriptors. A module registers each kind
 * through its add method, and consumers read the matching property, which returns a new array
 * copied from the list in registration order. Metadata, delta providers and property descriptors
 * are stored as given, while the other four kinds are wrapped in RegistryItemDescriptor objects.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Extension.Update;
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
	
	///<summary>
	///A <see cref="ExtensionProvider"/> providing model type extensions.
	///</summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider']/doc/*"/>
	public class ModelExtensionProvider : ExtensionProvider, IModelExtensionProvider
	{
		private IList myMetaDatas = new ArrayList( );
		private IList myPFs = new ArrayList( );
		private IList myNRUs = new ArrayList();
		private IList myLRUs = new ArrayList();
		private IList myRCUs = new ArrayList();
		private IList myDPs = new ArrayList();
		/// <summary>
		/// Declared as ArrayList rather than IList because the Properties getter calls
		/// ArrayList.ToArray with an element type.
		/// </summary>
		private ArrayList myProperties = new ArrayList();

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.#ctor(System.String)']/doc/*"/>
		public ModelExtensionProvider( System.String groupName )
			: base( "Module.ExtType.Model", groupName )
		{
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.MetaDatas']/doc/*"/>
		public MetaData[] MetaDatas
		{
			get
			{
				// Returns a new array on each call, but the MetaData objects in it are the same
				// instances that were registered.
				MetaData[] _mds = new MetaData[myMetaDatas.Count];
				myMetaDatas.CopyTo( _mds, 0 );
				return _mds;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.Performers']/doc/*"/>
		public IRegistryItemDescriptor[] Performers
		{
			get
			{
				// Snapshot of the performer descriptors, empty rather than null when none are
				// registered.
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myPFs.Count];
				myPFs.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.NodeReferenceUpdaters']/doc/*"/>
		public IRegistryItemDescriptor[] NodeReferenceUpdaters
		{
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myNRUs.Count];
				myNRUs.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.LinkReferenceUpdaters']/doc/*"/>
		public IRegistryItemDescriptor[] LinkReferenceUpdaters
		{
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myLRUs.Count];
				myLRUs.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.ReferenceCollectionUpdaters']/doc/*"/>
		public IRegistryItemDescriptor[] ReferenceCollectionUpdaters
		{
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myRCUs.Count];
				myRCUs.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}	
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.DeltaProviders']/doc/*"/>
		public DeltaProvider[] DeltaProviders
		{
			get
			{
				// Copies the delta providers in the order addDeltaProvider received them.
				DeltaProvider[] _regDescs= new DeltaProvider[myDPs.Count];
				myDPs.CopyTo( _regDescs, 0 );
				return _regDescs;				
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.Properties']/doc/*"/>
		public IPropertyDescriptor[] Properties
		{
			get
			{
				// ToArray with typeof(IPropertyDescriptor) creates an array of that element type,
				// so the cast to IPropertyDescriptor[] succeeds. With no properties added, the
				// result is an empty array.
				return (IPropertyDescriptor[])myProperties.ToArray( typeof( IPropertyDescriptor ) );     
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addDeltaProvider(Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider)']/doc/*"/>
		public void addDeltaProvider(DeltaProvider deltaProvider)
		{
			// Unlike the descriptor methods below, this method does no null check, so a null
			// argument is stored and comes back as a null element of DeltaProviders.
			myDPs.Add( deltaProvider );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addMetaData(Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData)']/doc/*"/>
		public void addMetaData( MetaData data )
		{
			// Stored as given without a null or duplicate check.
			myMetaDatas.Add( data );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addPerformer(System.Object[])']/doc/*"/>
		public void addPerformer( params System.Object[] descr )
		{
			// Only a null array is skipped. The descriptor keeps the argument array, and its last
			// element becomes the RegistryItem.
			if( descr != null )
				myPFs.Add( new RegistryItemDescriptor( descr ) );
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addNodeReferenceUpdater(System.Object[])']/doc/*"/>
		public void addNodeReferenceUpdater(params System.Object[] descr)
		{
			// Same wrapping and null rule as addPerformer, for node reference updaters.
			if( descr != null )
				myNRUs.Add(new RegistryItemDescriptor(descr));
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addLinkReferenceUpdater(System.Object[])']/doc/*"/>
		public void addLinkReferenceUpdater(params System.Object[] descr)
		{
			if( descr != null )
				myLRUs.Add(new RegistryItemDescriptor(descr));
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addReferenceCollectionUpdater(System.Object[])']/doc/*"/>
		public void addReferenceCollectionUpdater(params System.Object[] descr)
		{
			if( descr != null )
				myRCUs.Add(new RegistryItemDescriptor(descr));
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider.addPropertyData(System.String,System.Boolean)']/doc/*"/>
		public void addPropertyData(string propertyName, bool isCachable)
		{
			// Each call appends a new descriptor, so adding the same property name twice yields
			// two entries, possibly with different caching flags.
			myProperties.Add( new PropertyDescriptor( propertyName, isCachable) );
		}
	}
}
