using System;
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{	/// <summary>
	/// A context provider for extending the model with additional element types.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData']/doc/*"/>

	public abstract class NodeMetaData: MetaData
	{
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String)']/doc/*"/>
		protected NodeMetaData(System.String metaclass)
			: this( null, null, metaclass, null, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String,System.String)']/doc/*"/>
		protected NodeMetaData(System.String metaclass, System.String registrationClass)
			: this( null, null, metaclass, registrationClass, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String,System.Boolean)']/doc/*"/>
		protected NodeMetaData(System.String metaclass, System.Boolean isInternal)
			: this( null, null, metaclass, null, isInternal)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String,System.Boolean,System.String)']/doc/*"/>
		protected NodeMetaData(System.String metaclass, System.Boolean isInternal, System.String registrationClass)
			: this( null, null, metaclass, registrationClass, isInternal)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String,System.String,System.String,System.String)']/doc/*"/>
		protected NodeMetaData(System.String metaFamily, System.String metaType,
			System.String metaclass, System.String registrationClass)
			: this( metaFamily, metaType, metaclass, registrationClass, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.NodeMetaData.#ctor(System.String,System.String,System.String,System.String,System.Boolean)']/doc/*"/>
		protected NodeMetaData(System.String metaFamily, System.String metaType,
			System.String metaclass, System.String registrationClass, System.Boolean isInternal)
			: base( "Category_Node", metaFamily, metaType, metaclass, registrationClass, isInternal)
		{
		}
	}
}
