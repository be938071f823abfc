namespace Elrevia.Together.DiagramClass.Properties
{
	using System;
	using Elrevia.SCI;
	using Elrevia.Together.InternalAPI.Diagnostics;
	using Elrevia.Together.ModelPerformers.Basics;
	using Elrevia.Together.OpenAPI3.Inspector;
	using Elrevia.Together.OpenAPI3.Inspector.Basics;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories;
	/// <summary>
	/// Factory for the inner properties of the InterfaceExtends property. 
	/// </summary>
	public class InterfaceExtendsPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory
	{
		private string myTitle;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">the id</param>
		/// <param name="displayName">the display name</param>
		/// <param name="description">the description</param>
		/// <param name="resProvider">the resource provider</param>
		/// <param name="title">the dialog title</param>
		public InterfaceExtendsPropertyFactory(string id, string displayName, string description, IResProvider resProvider, 
			string title) : base(id, "$ExtendsText", null, "$property.category.general", displayName, description, resProvider)
		{
			this.myTitle = title;
		}

		/// <summary>
		/// Create the inner property.
		/// </summary>
		/// <param name="element">the parent element</param>
		/// <returns>an interface extends inner property</returns>
		public override IProperty CreateProperty( Element element) 
		{
			// The property is built for the entity behind the element, not for the diagram element
			// itself.
			return new InterfaceExtendsProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName, myTitle);
		}
		/// <summary>
		/// Inner property with its own editor.
		/// </summary> 
		class InterfaceExtendsProperty : ClassProperty 
		{
			private IPropertyEditor myEditor;
			private string myTitle;
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			/// <param name="title">the dialog title</param>
			public InterfaceExtendsProperty(IPropertyDescriptor descriptor, Element element, string propertyName, string title) 
				: base(descriptor, element, propertyName)
			{
				this.myTitle = title;
			}

			/// <summary>
			/// Gets the editor.
			/// </summary>
			/// <returns>The property editor</returns>
			public override IPropertyEditor Editor 
			{
				get 
				{
					// The editor is created once and reused on later reads.
					if (myEditor == null) 
					{
						// The editor gets the dialog title passed in from the factory.
						myEditor = new InterfaceExtendsEditor(this.ModelElement, this.myTitle);
					}
					return myEditor;
				}
			}
		}
	}

	/// <summary>
	/// Factory for the nullable type property.
	/// </summary>
	public class TypeNullablePropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public TypeNullablePropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Create a property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new TypeNullableProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		internal class TypeNullableProperty : ClassProperty
		{
			public TypeNullableProperty( IPropertyDescriptor descriptor, Element element, string propertyName ) : base( descriptor, element, propertyName )
			{

			}

			protected override bool IsHidden( )
			{
				// The meta type of the element's entity decides visibility: only operations,
				// attributes and properties show the nullable field; every other kind hides it.
				Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi = ModelAccess.getInstance().getMetaInfo( ModelSearchHelper.GetEntity( this.ModelElement ) );
				bool hidden = true;

				switch ( mi.TheMetaType )
				{
					case "mt:Operation":
					case "mt:Attribute":
					case "mt:Property":
						hidden = false;
						break;
				}	
	
				return hidden;
			}
		}
		#endregion
	}

	/// <summary>
	/// Factory for a property of members of interfaces and modules.
	/// </summary>
	public class InterfaceModuleHiddenPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="attributes">special attributes</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public InterfaceModuleHiddenPropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attributes, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, editorId, attributes, categoryId, displayName, description, resProvider)
		{
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public InterfaceModuleHiddenPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Create a property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new InterfaceModuleHiddenProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		/// <summary>
		/// Property hidden for members of modules and interfaces.
		/// </summary>
		protected class InterfaceModuleHiddenProperty : ClassProperty 
		{
			#region Constructors

			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public InterfaceModuleHiddenProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			#endregion

			#region Protected Methods

			/// <summary>
			/// Test if this property is hidden.
			/// </summary>
			/// <returns>if it is hidden</returns>
			protected override bool IsHidden()
			{
				// With no parent entity the property stays hidden.
				bool hidden = true;
				if (ParentEntity != null)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
					// Hidden for members of interfaces and modules, shown for members of any other
					// parent.
					hidden = ("mt:Interface".Equals(parentMI.TheMetaType) || "mt:Module".Equals(parentMI.TheMetaType));
				}

				return hidden;
			}

			#endregion
		}

		#endregion
	}

	/// <summary>
	/// Factory for the property of interfaces and stucts.
	/// </summary>
	public class InterfaceAndStructHiddenPropertyFactory : InterfaceHiddenPropertyFactory
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public InterfaceAndStructHiddenPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : base (id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		/// <summary>
		/// Create a property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new InterfaceAndStructHiddenProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		/// <summary>
		/// Property for interfaces' and structs' members.
		/// </summary>
		internal class InterfaceAndStructHiddenProperty : InterfaceHiddenPropertyFactory.InterfaceHiddenProperty
		{
			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public InterfaceAndStructHiddenProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Determines is the property hidden.
			/// </summary>
			/// <returns>if the property is hidden</returns>
			protected override bool IsHidden()
			{
				// Hidden when there is no parent entity.
				bool hidden = true;
				if (ParentEntity != null)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(this.ModelElement));
					// Nested classes always show this property, whatever their parent is.
					if (mi.TheMetaType != "mt:Class")
					{
						switch (parentMI.TheMetaType)
						{
							case "mt:Module": 
							case "mt:Interface":
							case "mt:Union":
								hidden = true;
								break;
							case "mt:Struct":
								// For struct members this shows only when the language property is
								// exactly "cpp".
								hidden = (((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)ModelEntity).getPropertyValue("$language") != "cpp");
								break;
							// Members of any parent kind not listed above show the property.
							default:
								hidden = false;
								break;
						}
					}
					else
					{
						hidden = false;
					}
				}

				return hidden;
			}
		}
	}


	/// <summary>
	/// Factory for properties that are visible if the member of an interface.
	/// </summary>
	public class ExternPropertyFactory : InterfaceHiddenPropertyFactory
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public ExternPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : base (id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		/// <summary>
		/// Create a property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new ExternProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		/// <summary>
		/// Property for interfaces' and structs' members.
		/// </summary>
		internal class ExternProperty : InterfaceHiddenPropertyFactory.InterfaceHiddenProperty
		{
			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public ExternProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Determines is the property hidden.
			/// </summary>
			/// <returns>if the property is hidden</returns>
			protected override bool IsHidden()
			{
				bool hidden = true;
				if (ParentEntity != null)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(this.ModelElement));
					// Shown for nested classes; for other members it is hidden inside interfaces,
					// and inside structs except for operations.
					hidden = (mi.TheMetaType != "mt:Class" && ("mt:Interface".Equals(parentMI.TheMetaType) 
						|| ("mt:Struct".Equals(parentMI.TheMetaType) && mi.TheMetaType != "mt:Operation")));
				}

				return hidden;
			}
		}
	}

	/// <summary>
	/// Factory for a property of members of interfaces, structs and modules.
	/// </summary>
	public class InterfaceStructModuleHiddenPropertyFactory : InterfaceHiddenPropertyFactory
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval property name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public InterfaceStructModuleHiddenPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Create a property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new InterfaceStructModuleHiddenProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		/// <summary>
		/// Property hidden for members of modules, interfaces and structs.
		/// </summary>
		private class InterfaceStructModuleHiddenProperty : InterfaceHiddenPropertyFactory.InterfaceHiddenProperty 
		{
			#region Constructors

			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public InterfaceStructModuleHiddenProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			#endregion

			#region Protected Methods

			/// <summary>
			/// Test if this property is hidden.
			/// </summary>
			/// <returns>if it is hidden</returns>
			protected override bool IsHidden()
			{
				bool hidden = true;
				if (ParentEntity != null)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
					// Hidden for members of interfaces, structs and modules; shown otherwise, and
					// hidden when there is no parent.
					hidden = ("mt:Interface".Equals(parentMI.TheMetaType) 
						|| "mt:Struct".Equals(parentMI.TheMetaType) || "mt:Module".Equals(parentMI.TheMetaType));
				}

				return hidden;
			}

			#endregion
		}

		#endregion
	}

	/// <summary>
	/// Factory for the 'New' property.
	/// </summary>
	public class NewPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		public NewPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) 
			: base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}
		/// <summary>
		/// Create a property for a specific element.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new NewProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}
		internal class NewProperty : ClassProperty
		{
			public NewProperty(IPropertyDescriptor descriptor, Element element, string propertyName): base(descriptor, element, propertyName)
			{
			}
			/// <summary>
			/// The property can be hidden or not. By default return true.
			/// </summary>
			/// <returns>true if this property is hidden, false if this property is visible</returns>
			protected override bool IsHidden() 
			{
				// Stays hidden unless the base rules allow it and the parent is a class, struct or
				// interface.
				bool result = true;
				if (!base.IsHidden() && ParentEntity != null) 
				{
					Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
					switch (parentMI.TheMetaType) 
					{
						case "mt:Class":
						case "mt:Struct":
						case "mt:Interface":
							// Even inside those parents, enum elements hide it.
							result = (((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)(this.ModelElement)).getPropertyValue(
								"$registrationClass") == "rc:Enum");
							break;
					}
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Factory for the parameters of operations. It is hidden for the initializers
	/// of modules and for static initializers.
	/// </summary>
	public class ParamsPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval name</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		public ParamsPropertyFactory(string id, string propertyName, string categoryId, string displayName, string description, IResProvider resProvider) 
			: base(id, propertyName, null, categoryId, displayName, description, resProvider)
		{
		}
		
		#endregion

		#region PropertyFactory Overrides

		/// <summary>
		/// Create a property for a specific element.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new ParamsProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}
		
		#endregion

		internal class ParamsProperty : ClassProperty
		{
			public ParamsProperty(IPropertyDescriptor descriptor, Element element, string propertyName): base(descriptor, element, propertyName)
			{
			}
			/// <summary>
			/// Test if the operation is initializer of a module or a static initializer
			/// </summary>
			/// <returns>if the property is hidden</returns>
			protected override bool IsHidden() 
			{
				// ParentEntity is used without a null check, so this property is only meant for
				// elements that have a parent.
				Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
				Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo mi = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(this.ModelElement));
				// Hidden only for constructors that are module initializers or static ("@Static"
				// is "True"); ordinary operations always show parameters.
				return (mi.TheMetaType == "mt:Constructor" && (parentMI.TheMetaType == "mt:Module" || ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)this.ModelElement).getPropertyValue("@Static") == bool.TrueString));
			}
		}
	}

	/// <summary>
	/// Factory for the Initial property of enum literals (in order to provide simple editing).
	/// </summary>
	public class InitialPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propertyName">the property value retrieval name</param>
		/// <param name="editorId">the editor identification</param>
		/// <param name="categoryId">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		public InitialPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) 
			: base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}
		/// <summary>
		/// Create a property for a specific element.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new InitialProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}
		/// <summary>
		/// Class for Initial property.
		/// </summary>
		protected class InitialProperty : ClassProperty
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public InitialProperty(IPropertyDescriptor descriptor, Element element, string propertyName): base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Returns true if the property is read-only.
			/// </summary>
			/// <returns>true if the property is read-only, false otherwise</returns>
			protected override bool IsReadOnly()
			{
				// The base read-only state is kept; this only adds further read-only cases.
				bool readOnly = base.IsReadOnly();
				Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo parentMI = ModelAccess.getInstance().getMetaInfo(this.ParentEntity);
				// In a struct, the initial value is editable only for members that are const or
				// static; others become read-only.
				if (!readOnly && parentMI.TheMetaType == "mt:Struct" 
					&& bool.TrueString  != ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)this.ModelElement).getPropertyValue("$Const")
					&& bool.TrueString  != ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)this.ModelElement).getPropertyValue("@Static"))
				{
					readOnly = true;
				}
				return readOnly;
			}
			/// <summary>
			/// Test if initial expression is hidden.
			/// </summary>
			/// <returns>if the property is hidden</returns>
			protected override bool IsHidden() 
			{
				// Only adds hiding rules on top of the base ones, never shows a property the base
				// hid.
				bool hidden = base.IsHidden();
				if (!hidden)
				{
					Elrevia.Together.OpenAPI3.Model.Elements.Entity ent = ModelSearchHelper.GetEntity(this.ModelElement);
					// Hidden for members of unions and for thread variables.
					hidden = (((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)this.ParentEntity).getPropertyValue("$registrationClass") == "rc:Union"
						|| (bool.TrueString  == ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)ent).getPropertyValue("threadvar")));
				}

				return hidden;
			}
		}
	}

	/// <summary>
	/// Factory for the Associates attribute property.
	/// </summary>
	public class AssociatesPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		#region Constants

		/// <summary>
		/// The display name
		/// </summary>
		private static readonly string DISPLAY_NAME = "Property.Attribute.Associates.DisplayName";

		/// <summary>
		/// The description
		/// </summary>
		private static readonly string DESCRIPTION = "Property.Attribute.Associates.Description";

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public AssociatesPropertyFactory(): base("$property.associates",
			"@Associates", null, "$property.category.general",
			DISPLAY_NAME, DESCRIPTION, ResourcesAccess.ResManager.CallerResourceProvider())
		{
		}
		
		#endregion

		#region The PropertyFactory Overriden Method

		/// <summary>
		/// Create a property object for the specified element.
		/// </summary>
		/// <param name="element">The specified model element</param>
		/// <returns>A property object</returns>
		public override IProperty CreateProperty(Element element) 
		{
			return new AssociatesProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		#endregion
		
		#region AssociatesProperty Nested Class
		/// <summary>
		/// Inner class for Associates Property
		/// </summary>
		private class AssociatesProperty : InspectorProperty 
		{
			/// <summary>
			/// Created on first use and kept for the life of this property object.
			/// </summary>
			private IPropertyEditor myEditor = null;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public AssociatesProperty(IPropertyDescriptor descriptor, Element element, string propertyName): base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Gets the associated editor
			/// </summary>
			/// <value>The editor object, which relies on its property member being set and if it is not set -- the editor will not work correctly</value>
			public override IPropertyEditor Editor 
			{
				get 
				{
					if (myEditor == null) 
					{
						myEditor = new AssociatesEditor(base.ModelElement);
					}
					return myEditor;
				}
			}

			/// <summary>
			/// Sets the property value.
			/// </summary>
			/// <param name="propValue">a String containing the new property value</param>
			protected override void SetValue(string propValue) 
			{
				try
				{
					// Nothing is written when no code element backs this model element, so the
					// value change and any link update are skipped together.
					SciElement sciel = SciUtils.FindCodeElement(this.ModelElement);
					if (sciel == null)
					{
						return;
					}
					// The old value is read before base.SetValue overwrites it; it is needed below
					// to tell whether a value is being cleared or was already empty.
					string oldProps = SciUtils.GetDocCommentPropertyIgnoreCase(sciel, base.PropertyName);

					base.SetValue(propValue);
					// The link is looked up after the new value is stored, so it reflects whatever
					// link the code element maps to at that point.
					Entity linkEntity = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelLink((SciObject)sciel) as Entity;
					
					// An existing association link is reused and only its direction is changed; a
					// new link is created only when none exists.
					if (linkEntity != null && "Association Link" == linkEntity.getUniqueName().getMetaclass())
					{
						LinkParticipantsCache cacheLink = linkEntity as LinkParticipantsCache;
						if (cacheLink != null)
						{					
							// The cached participants are dropped because the associated class may
							// have changed, so the link's ends must be resolved again.
							cacheLink.ClearParticipantsCache(true);
						}		
						
						// A non-blank value makes the link directed; whitespace alone counts as
						// blank, so "  " is treated as clearing the value.
						if (propValue != null && propValue.Trim().Length > 0)
						{
							try 
							{
								linkEntity.setPropertyValue("@directed", bool.TrueString);
							} 
							catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) 
							{
							}
						}
						else if (oldProps != null && oldProps.Trim().Length > 0)
						{
							try 
							{
								linkEntity.setPropertyValue("@directed", bool.FalseString);
							} 
							catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) 
							{
							}
						}
					}
					else
					{
						// With no existing link, a link is created only for a non-blank value that
						// resolves to a class; an unknown name creates nothing.
						if (propValue != null && propValue.Trim().Length > 0)
						{
							Element classEntity = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindClassByFQName(propValue, base.ModelElement);
							if (classEntity != null)
							{
								// The new link is created as a child of the attribute's parent,
								// with the attribute as source and the found class as destination,
								// both given by ID.
								Entity parent = this.ModelElement.getParent();
								Entity linkTemplate = OpenAPI3.Model.Elements.ModelAccess.getInstance().createEntityTemplate();
								// The template ties the new link to the same code element, so
								// later lookups through FindModelLink can find it.
								linkTemplate.setObjectPropertyValue("SciElement", sciel);
								linkTemplate.setPropertyValue("Source", 
									this.ModelElement.getUniqueName().getID().ToString());
								linkTemplate.setPropertyValue("Destination", 
									classEntity.getUniqueName().getID().ToString());
								
								try 
								{
									linkEntity = ((Elrevia.Together.OpenAPI3.Model.Elements.Container)parent).createChildEntity("rc:sc:AssociationLink", linkTemplate);
									if (linkEntity != null) 
									{
										linkEntity.setPropertyValue("@directed", bool.TrueString);
									}
								} 
								catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) 
								{
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}
			}
		}

		#endregion
	}

	#region CircleViewPropertyFactory

	/// <summary>
	/// This factory is used to create the "As Circle" lollipop/socket property for
	/// interfaces.
	/// </summary>
	internal class CircleViewPropertyFactory : Elrevia.Together.Diagram.Basics.Properties.DesignPropertyFactory
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CircleViewPropertyFactory() 
			: base("$property.asCircle", "$circleView", "$editor.boolean", 
			"$property.category.design", "Property.Interface.AsCircle.DisplayName", 
			"Property.Interface.AsCircle.Description", ResourcesAccess.ResManager.CallerResourceProvider())
		{

		}

		/// <summary>
		/// Create our new instance of <see cref="CircleViewProperty"/>.
		/// </summary>
		/// <param name="element">The diagram element.</param>
		/// <returns>New instance.</returns>
		public override IProperty CreateProperty(Element element) 
		{
			// Unlike the other factories, this one passes the diagram element as given, because
			// visibility depends on its reference.
			return new CircleViewProperty(this, element, base.PropertyName);
		}

		private class CircleViewProperty : DesignProperty
		{
			public CircleViewProperty(IPropertyDescriptor descriptor, Element element, string propertyName) 
				: base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Return true if the inspector property should be hidden.
			/// </summary>
			/// <returns>if the property is hidden</returns>
			protected override bool IsHidden()
			{
				bool shouldHide = false;
				// Anything the base rules hide stays hidden.
				if (base.IsHidden())
				{
					shouldHide = true;
				}
				else
				{
					// Hidden for references that do not sit in a reference collection.
					shouldHide = this.ModelElement is Elrevia.Together.OpenAPI3.Model.Elements.Reference && 
						!(((Elrevia.Together.OpenAPI3.Model.Elements.Reference)this.ModelElement).getParentReference() is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection);
				}
				return shouldHide;
			}
		}
	}

	#endregion

	#region ClassTypePropertyFactory

	/// <summary>
	/// Factory for the type property of class members.
	/// </summary>
	public class ClassTypePropertyFactory : TypePropertyFactory 
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="id">unique identifier</param>
		/// <param name="propName">the property value retrieval property name</param>
		/// <param name="editor">the editor identification</param>
		/// <param name="category">the category name</param>
		/// <param name="displayName">the display name (property name in the inspector)</param>
		/// <param name="description">the long description</param>
		/// <param name="resProvider">resource provider for this property</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public ClassTypePropertyFactory(string id, string propName, string editor, string category, string displayName, string description, IResProvider resProvider)
			:base(id, propName, editor, category, displayName, description, resProvider)
		{
		}

		#endregion

		#region PropertyFactory Overrides

		/// <summary>
		/// Create the concrete property.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a class type inner property</returns>
		public override IProperty CreateProperty(Element element) 
		{
			return new ClassTypeProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}
		
		#endregion

		#region Classes		
		
		#region InnerProperties
		/// <summary>
		/// Type property that can browse the model for a type.
		/// </summary>
		protected class ClassTypeProperty : TypeProperty 
		{
			#region Constructors

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="descriptor">associated descriptor</param>
			/// <param name="element">model element</param>
			/// <param name="propertyName">property name</param>
			public ClassTypeProperty(IPropertyDescriptor descriptor, Element element, string propertyName) 
				: base(descriptor, element, propertyName)
			{
			}

			#endregion

			#region TypeProperty

			/// <summary>
			/// Sets the given value. If the value is the constant "$browse_model"
			/// then instead of setting this value, the Select Type dialog is shown.
			/// </summary>
			/// <param name="val">The value to be set</param>
			protected override void SetValue(string val) 
			{
				// The display value is converted first, so a choice shown under a localized label
				// still matches the internal "$browse_model" key.
				string browseModel = this.Editor.Converter.ConvertFromDisplayValue(val) as string;
				if (browseModel != null && browseModel == "$browse_model") 
				{
					// Choosing the browse entry opens the type selection dialog; its result
					// replaces the sentinel, and a cancelled dialog (null) leaves the type
					// unchanged.
					ClassTypeEditor typeEditor = new ClassTypeEditor(base.ModelElement, base.PropertyName);
					val = typeEditor.EditValue(null) as string;
					if (val == null)
					{
						return;
					}
				}
				// Surrounding spaces are trimmed before storing; null is passed on as is.
				base.SetValue(val == null ? val : val.Trim());
			}

			#endregion
		}

		#endregion

		#endregion
	}
	#endregion
	#region QualifierLinkPropertyFactory

	/// <summary>
	/// Property factory class for link properties such as the qualifier, which are
	/// shown only for links whose source is an attribute.
	/// </summary>
	internal class QualifierLinkPropertyFactory : Elrevia.Together.InternalAPI.Inspector.MultiValuePropertyFactory 
	{
		#region Constructors
		/// <summary>
		/// Constructs a new QualifierLinkPropertyFactory.
		/// </summary>
		/// <param name="id">unique identifier.</param>
		/// <param name="propertyName">the property value retrieval property name.</param>
		/// <param name="editorId">the editor identification.</param>
		/// <param name="categoryId">the category name.</param>
		/// <param name="displayName">the display name (property name in the inspector).</param>
		/// <param name="description">the long description.</param>
		/// <param name="resProvider">resource provider for this property.</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public QualifierLinkPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}
		/// <summary>
		/// Constructs a new QualifierLinkPropertyFactory using the default editor.
		/// </summary>
		/// <param name="id">unique identifier.</param>
		/// <param name="propertyName">the property value retrieval property name.</param>
		/// <param name="categoryId">the category name.</param>
		/// <param name="displayName">the display name (property name in the inspector).</param>
		/// <param name="description">the long description.</param>
		/// <param name="resProvider">resource provider for this property.</param>
		/// <exception cref="ArgumentNullException">
		/// if property name is null, if property category is null.
		/// </exception>
		public QualifierLinkPropertyFactory(string id, string propertyName, string categoryId, string displayName, string description, IResProvider resProvider)
			:base(id, propertyName, categoryId, displayName, description, resProvider)
		{
		}
		#endregion Constructors
		#region PropertyFactory Overrides
		/// <summary>
		/// Create a property for a specific element.
		/// </summary>
		/// <param name="element">the element.</param>
		/// <returns>a property.</returns>
		public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) 
		{
			return new QualifierLinkProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		#endregion
		#region Private classes
		/// <summary>
		/// Nested class used in CreateProperty() to determine if the inspector property is hidden or not.
		/// </summary>
		private class QualifierLinkProperty : Elrevia.Together.InternalAPI.Inspector.MultiValuePropertyFactory.MultiValueInspectorProperty 
		{
			/// <summary>
			/// Constructs a new QualifierLinkProperty.
			/// </summary>
			/// <param name="descriptor">associated descriptor.</param>
			/// <param name="element">model element.</param>
			/// <param name="propertyName">property name.</param>
			public QualifierLinkProperty(IPropertyDescriptor descriptor, Element element, string propertyName) 
				: base(descriptor, element, propertyName)
			{
			}
			/// <summary>
			/// Gets a value indicating whether the property is hidden for this link.
			/// The property is hidden when both participants exist and the source is not an attribute.
			/// </summary>
			/// <returns>true if this property is hidden, false if this property is visible.</returns>
            protected override bool IsHidden()
            {
                // Either end may fail to resolve to an entity; the qualifier then stays visible
                // rather than being hidden on incomplete data.
                Elrevia.Together.OpenAPI3.Model.Elements.Entity dest = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)this.ModelElement).Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                Elrevia.Together.OpenAPI3.Model.Elements.Entity source = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)this.ModelElement).Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;

                // Hidden only when both ends exist and the source is not an attribute, so links
                // from attributes always show it.
                return dest != null && source != null && source.getMetaInfo().TheMetaType != "mt:Attribute";
            }
		} // private class QualifierLinkProperty
		#endregion Private classes
	}
	#endregion QualifierLinkPropertyFactory

	#region TestPropertyFactory

	/// <summary>
	/// The Class Name Test Property Factory
	/// </summary>
	public class TestPropertyFactory : Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory 
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public TestPropertyFactory() 
			: base("Test", "$file", null, "$property.category.general", "Property.Class.Test.DisplayName", "Property.Class.Test.Description", ResourcesAccess.ResManager.CallerResourceProvider())
		{
		}

		#endregion

		#region PropertyFactory Overrides

		/// <summary>
		/// Create a property for a specific element.
		/// </summary>
		/// <param name="element">the element</param>
		/// <returns>a property</returns>
		public override IProperty CreateProperty(Element element) 
		{
			// The diagram element is passed as given, without looking up its entity.
			return new TestProperty(this, element, base.PropertyName);
		}
		
		#endregion
	}

	#endregion

	#region TestProperty
	/// <summary>
	/// Property for Test
	/// </summary>
	internal class TestProperty : Elrevia.Together.OpenAPI3.Inspector.Basics.InspectorProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="descriptor">associated descriptor</param>
		/// <param name="element">model element</param>
		/// <param name="propertyName">property name</param>
		public TestProperty(IPropertyDescriptor descriptor, Element element, string propertyName) 
			: base(descriptor, element, propertyName)
		{
		}

		/// <summary>
		/// Get the child properties.
		/// </summary>
		/// <returns>an array of properties</returns>
		public override IProperty[] GetChildProperties() 
		{
			Elrevia.Together.OpenAPI3.Resources.IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();
			// Always returns exactly two children, built afresh on each call.
			IProperty[] props = new IProperty[2];
			// The first child shows the file value and the second the namespace value of the same
			// element.
			Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory pf1 = new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("Test1", "$file", null, "$property.category.general", "Property.Class.Test1.DisplayName", "Property.Class.Test1.Description", rp);
			Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory pf2 = new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("Test2", "$Namespace", null, "$property.category.general", "Property.Class.Test2.DisplayName", "Property.Class.Test2.Description", rp);
			
			props[0] = pf1.CreateProperty(this.ModelElement);
			props[1] = pf2.CreateProperty(this.ModelElement);
			return props;
		}
	} // class TestProperty

	#endregion TestProperty
}
