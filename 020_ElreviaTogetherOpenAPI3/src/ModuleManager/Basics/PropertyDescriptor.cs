/*
 * Stores a property name and a flag telling whether the property may be cached. Both are set once
 * in the constructor and only read afterwards, and ModelExtensionProvider.addPropertyData creates
 * the instances.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
	
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyDescriptor']/doc/*"/>
	public class PropertyDescriptor : IPropertyDescriptor
	{
		private string myPropertyName = null;
		/// <summary>
		/// The true initializer never takes effect, because the only constructor always assigns the
		/// passed flag.
		/// </summary>
		private bool myIsCachable = true;


		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyDescriptor.#ctor(System.String,System.Boolean)']/doc/*"/>
		public PropertyDescriptor( string propertyName, bool isCachable)
		{
			myPropertyName = propertyName;
			myIsCachable = isCachable;
		}
		#region IPropertyDescriptor Members
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyDescriptor.PropertyName']/doc/*"/>
		public string PropertyName
		{
			get
			{
				return myPropertyName;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyDescriptor.IsCachable']/doc/*"/>
		public bool IsCachable
		{
			get
			{
				return myIsCachable;
			}
		}
		#endregion
	}
}
