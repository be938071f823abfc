/*
 * Registers string and image resources for one group under the extension type
 * "Module.ExtType.Resource" and records which assembly those resources belong to. Each add method
 * wraps its arguments in a RegistryItemDescriptor. The properties return copies of the two lists
 * as arrays in registration order.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using System.Collections;
	using System.Reflection;
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;

	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider']/doc/*"/>
	public class ResourceExtensionProvider : ExtensionProvider, IResourceExtensionProvider
	{
		private Assembly myAssembly;
		private ArrayList myStringResources = new ArrayList( );
		private ArrayList myImageResources = new ArrayList( );


		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.#ctor(System.String,System.Reflection.Assembly)']/doc/*"/>
		public ResourceExtensionProvider( System.String groupName,System.Reflection.Assembly assembly)
			: base( "Module.ExtType.Resource", groupName )
		{
			// Without an explicit assembly, this falls back to GetCallingAssembly, which gives the
			// assembly of the code that called this constructor. For a subclass whose constructor
			// passes null through, that is the subclass's assembly.
			if( assembly != null )
				myAssembly = assembly;
			else
				myAssembly = System.Reflection.Assembly.GetCallingAssembly( );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.StringResources']/doc/*"/>
		public IRegistryItemDescriptor[] StringResources
		{
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myStringResources.Count];
				myStringResources.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.ImageResources']/doc/*"/>
		public IRegistryItemDescriptor[] ImageResources
		{
			get
			{
				IRegistryItemDescriptor[] _regDescs= new IRegistryItemDescriptor[myImageResources.Count];
				myImageResources.CopyTo( _regDescs, 0 );
				return _regDescs;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.Assembly']/doc/*"/>
		public Assembly Assembly
		{
			get
			{
				// Fixed at construction; there is no setter.
				return myAssembly;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.addImageResource(System.Object[])']/doc/*"/>
		public void addImageResource( params System.Object[] descr )
		{
			// A null array is ignored, while an empty call stores a descriptor with no item.
			if( descr != null )
				myImageResources.Add( new RegistryItemDescriptor( descr ) );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider.addStringResource(System.Object[])']/doc/*"/>
		public void addStringResource( params System.Object[] descr )
		{
			// Same wrapping and null rule as addImageResource, but it targets the string list.
			if( descr != null )
				myStringResources.Add( new RegistryItemDescriptor( descr ) );
		}
	}
}
