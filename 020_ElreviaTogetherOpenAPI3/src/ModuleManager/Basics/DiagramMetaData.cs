using System;
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{	/// <summary>
	/// A context provider for extending the model with additional element types.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData']/doc/*"/>

	public abstract class DiagramMetaData: MetaData
	{
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData.#ctor(System.String)']/doc/*"/>
		protected DiagramMetaData( System.String metaclass)
			: this( null, null, metaclass, null, false )
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData.#ctor(System.String,System.String)']/doc/*"/>
		protected DiagramMetaData( System.String metaclass, System.String registrationClass)
			: this( null, null, metaclass, registrationClass, false )
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData.#ctor(System.String,System.String,System.String)']/doc/*"/>
		protected DiagramMetaData( System.String metaType, System.String metaclass, System.String registrationClass)
			: this( null, metaType, metaclass, registrationClass, false )
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData.#ctor(System.String,System.String,System.String,System.String)']/doc/*"/>
		protected DiagramMetaData( System.String metaFamily, System.String metaType, System.String metaclass,
			System.String registrationClass)
			: this( metaFamily, metaType, metaclass, registrationClass, false )
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramMetaData.#ctor(System.String,System.String,System.String,System.String,System.Boolean)']/doc/*"/>
		protected DiagramMetaData( System.String metaFamily, System.String metaType, System.String metaclass,
								   System.String registrationClass, System.Boolean isInternal)
			: base( "Category_Diagram", metaFamily, metaType,
			        metaclass, registrationClass, isInternal)
		{
		}
	}
}
