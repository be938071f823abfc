/*
 * Base class for link metadata. Every constructor chains to the six-argument MetaData constructor
 * with the category "Category_Link", and unspecified family, type and registration class become
 * null while isInternal becomes false. After the base has stored these values, the final
 * constructor registers two outgoing link rules, so each link metaclass starts with entries for
 * "Note Link" and "Image Link" in OutgoingLinks. Subclass constructors run after this body. They
 * can replace either entry by calling addOutgoing with the same link name.
 */
using System;
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{	/// <summary>
	/// A context provider for extending the model with additional element types.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData']/doc/*"/>

	public abstract class LinkMetaData: MetaData
	{
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String)']/doc/*"/>
		protected LinkMetaData( System.String metaclass )
			: this( null, null, metaclass, null, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String,System.String)']/doc/*"/>
		protected LinkMetaData( System.String metaclass, System.String registrationClass )
			: this( null, null, metaclass, registrationClass, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String,System.Boolean)']/doc/*"/>
		protected LinkMetaData( System.String metaclass, System.Boolean isInternal)
			: this( null, null, metaclass, null, isInternal)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String,System.Boolean,System.String)']/doc/*"/>
		protected LinkMetaData( System.String metaclass, System.Boolean isInternal, System.String registrationClass)
			: this( null, null, metaclass, registrationClass, isInternal)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String,System.String,System.String,System.String)']/doc/*"/>
		protected LinkMetaData( System.String metaFamily, System.String metaType,
								System.String metaclass, System.String registrationClass)
			: this( metaFamily, metaType, metaclass, registrationClass, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.LinkMetaData.#ctor(System.String,System.String,System.String,System.String,System.Boolean)']/doc/*"/>
		protected LinkMetaData( System.String metaFamily, System.String metaType,
								System.String metaclass, System.String registrationClass,
								System.Boolean isInternal)
			: base( "Category_Link", metaFamily, metaType,
			metaclass, registrationClass, isInternal)
		{
			// Records that a "Note Link" may end at the metaclass "Note".
			string[] _noteDest = new string[1] { "Note" };
			this.addOutgoing( "Note Link", _noteDest);
			
			// Two destinations for "Image Link". addOutgoing copies them into a new list in this
			// order.
			string[] _imgDest = new string[2] { "Image Point", "Image Node" };
			this.addOutgoing( "Image Link", _imgDest);
		}
	}
}
