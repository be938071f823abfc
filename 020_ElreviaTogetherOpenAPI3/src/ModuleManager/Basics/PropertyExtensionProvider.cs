/*
 * Collects property inspector extensions for one group under the extension type
 * "Module.ExtType.Property": categories, property infos, factories and editors, each kept in its
 * own list. All add methods are protected, so only a subclass can fill the lists. The public
 * properties give any reader a copy of each list as a typed array. Two convenience overloads turn
 * an array of property keys into one PropertyInfo per key for a given metaclass and, optionally, a
 * language.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Inspector;
	using Elrevia.Together.OpenAPI3.Inspector.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
	using Elrevia.Together.OpenAPI3.Resources;

	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider']/doc/*"/>
	public class PropertyExtensionProvider : ExtensionProvider, IPropertyExtensionProvider
	{
	
		/// <summary>
		/// The lists keep insertion order and accept duplicates and null entries, since the add
		/// methods pass values straight through.
		/// </summary>
		private IList m_Categories = new ArrayList( );
		private IList m_Infos = new ArrayList( );
		private IList m_Factories = new ArrayList( );
		private IList m_Editors = new ArrayList( );


		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.#ctor(System.String)']/doc/*"/>
		public PropertyExtensionProvider( System.String groupName )
			: base( "Module.ExtType.Property", groupName )
		{
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.PropertyCategories']/doc/*"/>
		public IPropertyCategory[] PropertyCategories
		{
			get
			{
				// The copy is sized to the current count, so callers who change the returned array
				// do not affect the stored list.
				IPropertyCategory[] _resultArray = new IPropertyCategory[m_Categories.Count];
				m_Categories.CopyTo( _resultArray, 0 );
				return _resultArray;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.PropertyInfos']/doc/*"/>
		public IPropertyInfo[] PropertyInfos
		{
			get
			{
				IPropertyInfo[] _resultArray = new IPropertyInfo[m_Infos.Count];
				m_Infos.CopyTo( _resultArray, 0 );
				return _resultArray;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.PropertyFactories']/doc/*"/>
		public IPropertyFactory[] PropertyFactories
		{
			get
			{
				IPropertyFactory[] _resultArray = new IPropertyFactory[m_Factories.Count];
				m_Factories.CopyTo( _resultArray, 0 );
				return _resultArray;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.PropertyEditors']/doc/*"/>
		public IPropertyEditor[] PropertyEditors
		{
			get
			{
				IPropertyEditor[] _resultArray = new IPropertyEditor[m_Editors.Count];
				m_Editors.CopyTo( _resultArray, 0 );
				return _resultArray;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddPropertyEditor(Elrevia.Together.OpenAPI3.Inspector.IPropertyEditor)']/doc/*"/>
		protected void AddPropertyEditor(IPropertyEditor editor)
		{
			// Appended without checks; PropertyEditors returns editors in the order they were
			// added.
			m_Editors.Add( editor );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddCategory(Elrevia.Together.OpenAPI3.Inspector.IPropertyCategory)']/doc/*"/>
		protected void AddCategory( IPropertyCategory category )
		{
			m_Categories.Add( category );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddPropertyInfo(Elrevia.Together.OpenAPI3.Inspector.IPropertyInfo)']/doc/*"/>
		protected void AddPropertyInfo( IPropertyInfo propertyInfo )
		{
			m_Infos.Add( propertyInfo );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddPropertyFactory(Elrevia.Together.OpenAPI3.Inspector.IPropertyFactory)']/doc/*"/>
		protected void AddPropertyFactory( IPropertyFactory factory )
		{
			m_Factories.Add( factory );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddPropertyInfo(System.String[],System.String)']/doc/*"/>
		protected void AddPropertyInfo( string[ ] properties, string metaclass )
		{
			// Creates one PropertyInfo per key, all sharing the same metaclass. For example, keys
			// {"a", "b"} with metaclass "M" add two infos in that order. An empty array adds
			// nothing, and a null array makes the foreach throw NullReferenceException.
			foreach( string _propertyKey in properties )
			{
				AddPropertyInfo( new PropertyInfo( _propertyKey, metaclass ) );
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.AddPropertyInfo(System.String[],System.String,System.String)']/doc/*"/>
		protected void AddPropertyInfo(string[] properties, string metaclass, string language)
		{
			// Same loop as the two-argument overload, but it also passes the language to each
			// PropertyInfo.
			foreach (string _propertyKey in properties)
			{
				AddPropertyInfo(new PropertyInfo(_propertyKey, metaclass, language));
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider.ResProvider']/doc/*"/>
		protected IResProvider ResProvider
		{
			get
			{
				// Asks the resource manager on every access instead of caching the result, so each
				// read reflects what CallerResourceProvider returns at that moment.
				return ResourcesAccess.ResManager.CallerResourceProvider( );
			}
		}
	}
}
