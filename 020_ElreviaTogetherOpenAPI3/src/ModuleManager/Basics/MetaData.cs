/*
 * Holds the descriptive data for one model element type: its metaclass, registration class,
 * category, family, type and internal flag. It also holds the child metaclasses, outgoing links
 * and self links that subclasses declare. Every constructor except the parameterless one funnels
 * into the six-argument constructor, which is the only one that assigns the fields. Parameter
 * order differs between the overloads: some take the metaclass first and others the category
 * first. Subclasses fill the three collections through the protected initializer methods, and
 * readers inspect them through the properties.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	using System.Collections;

	/// <summary>
	/// A context provider for extending the model with additional element types.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData']/doc/*"/>
	public abstract class MetaData
	{
		private string myMetaclass= null;
		private string myRegistrationClass = null;

		private string myMetaFamily = null;
		private string myMetaType = null;

		/// <summary>
		/// Only the parameterless constructor leaves this default in place. The six-argument
		/// constructor overwrites it with whatever category it is given, null included.
		/// </summary>
		private string myMetaCategory = "Category_Node";
		private bool myIsInternal = false;

		/// <summary>
		/// ChildNodes and OutgoingLinks hand out these collections themselves, so outside code can
		/// add to them. SelfLinks returns only a copy.
		/// </summary>
		private IList myChildren = new ArrayList( );
		/// <summary>
		/// Maps each link metaclass to an ArrayList of allowed destination metaclasses.
		/// </summary>
		private IDictionary myOutgoings = new Hashtable( );
		private IList mySelfLinks = new ArrayList( );

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor']/doc/*"/>
		protected MetaData( )
		{

		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String,System.String)']/doc/*"/>
		protected MetaData( System.String metaclass, System.String metaCategory, System.String registrationClass)
			: this( metaclass, metaCategory , false, registrationClass)
		{

		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String)']/doc/*"/>
		protected MetaData( System.String metaclass, System.String metaCategory )
			: this( metaclass, metaCategory , false, metaclass )
		{

		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String,System.Boolean)']/doc/*"/>
		protected MetaData( System.String metaclass, System.String metaCategory, System.Boolean isInternal)
			: this( metaclass, metaCategory , isInternal, metaclass)
		{

		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String,System.String,System.String,System.String,System.Boolean)']/doc/*"/>
		protected MetaData( System.String metaCategory, System.String metaFamily,
							System.String metaType, System.String metaclass,
							System.String registrationClass, System.Boolean isInternal)
		{
			myMetaCategory = metaCategory;

			myMetaclass = metaclass;

			// A null registration class falls back to the metaclass. For example, metaclass "X"
			// with registrationClass null gives TheRegistrationClass "X". The two-argument and
			// boolean overloads pass the metaclass explicitly, with the same effect.
			myRegistrationClass = ( registrationClass == null ? metaclass : registrationClass );

			myIsInternal = isInternal;

			myMetaFamily = metaFamily;
			myMetaType = metaType;
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String,System.String,System.String,System.String)']/doc/*"/>
		protected MetaData(System.String metaCategory, System.String metaFamily,
						   System.String metaType, System.String metaclass,
						   System.String registrationClass)
			: this(metaCategory, metaFamily, metaType, metaclass, registrationClass, false)
		{
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.#ctor(System.String,System.String,System.Boolean,System.String)']/doc/*"/>
		protected MetaData( System.String metaclass, System.String metaCategory,
							System.Boolean isInternal, System.String registrationClass)
			: this( metaCategory, null, null, metaclass, registrationClass, isInternal)
		{

		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.TheMetaclass']/doc/*"/>
		public virtual System.String TheMetaclass
		{
			get
			{
				return myMetaclass;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.TheRegistrationClass']/doc/*"/>
		public virtual System.String TheRegistrationClass
		{
			get
			{
				return myRegistrationClass;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.TheMetaFamily']/doc/*"/>
		public virtual System.String TheMetaFamily
		{
			get
			{
				return myMetaFamily;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.TheMetaType']/doc/*"/>
		public virtual System.String TheMetaType
		{
			get
			{
				return myMetaType;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.TheMetaCategory']/doc/*"/>
		public virtual System.String TheMetaCategory
		{
			get
			{
				return myMetaCategory;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.IsInternal']/doc/*"/>
		public virtual System.Boolean IsInternal
		{
			get
			{
				return myIsInternal;
			}
		}


		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.ChildNodes']/doc/*"/>
		public IList ChildNodes
		{
			// Returns the live list, not a copy.
			get
			{
				return myChildren;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.OutgoingLinks']/doc/*"/>
		public IDictionary OutgoingLinks
		{
			// Returns the live table. Its values are the ArrayLists built by addOutgoing.
			get
			{
				return myOutgoings;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.SelfLinks']/doc/*"/>
		public System.String[] SelfLinks
		{
			get
			{
				// Copies the self-link list into a new string array on each read. An empty list
				// gives a zero-length array.
				System.String[] _metaClasses = new System.String[this.mySelfLinks.Count];
				this.mySelfLinks.CopyTo( _metaClasses, 0 );
				return _metaClasses;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.Language']/doc/*"/>
		public virtual System.String Language
		{
			get
			{
				// Virtual, so a subclass can supply a value; this base version reports none.
				return null;
			}
		}

		#region Meta-Model Initializers
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.addChild(System.String)']/doc/*"/>
		protected void addChild( System.String metaclass)
		{
			// Duplicates are not checked, so adding the same metaclass twice lists it twice.
			myChildren.Add( metaclass );
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.addOutgoing(System.String,System.String[])']/doc/*"/>
		protected void addOutgoing( System.String linkMetaclass, params System.String[] destinationMetaclasses)
		{
			// Copies the destinations into a new list and stores it under the link metaclass,
			// replacing any earlier entry for that key rather than merging. For example,
			// addOutgoing("L", "A") followed by addOutgoing("L", "B") leaves only ["B"]. A null
			// destination array makes the ArrayList constructor throw ArgumentNullException;
			// calling with no destinations stores an empty list.
			ArrayList _ch = new ArrayList( destinationMetaclasses );
			this.myOutgoings[ linkMetaclass ] = _ch;
		}

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.MetaData.addSelfLink(System.String)']/doc/*"/>
		protected void addSelfLink( System.String metaclass )
		{
			// Appends without a duplicate check. SelfLinks later returns these entries in
			// insertion order.
			this.mySelfLinks.Add( metaclass );			
		}
		#endregion  Meta-Model Initializers
	}
}
