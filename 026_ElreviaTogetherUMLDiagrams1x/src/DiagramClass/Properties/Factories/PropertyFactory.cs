/*
 * Property factories for the design diagram's property inspector. Each creates a property bound to
 * the entity that ModelSearchHelper.GetEntity finds for the element and adds a rule through an
 * override. The abstract-flag property hides itself for interface members and sealed elements. The
 * class visibility property is read-only inside interfaces and picks its editor from the meta
 * types of the element and its parent. The design element property is hidden outside design
 * projects.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Properties;
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories
{
  class AbstractPropertyFactory: PropertyFactory
  {
    public AbstractPropertyFactory(string id , string propertyName ,
        string editorId , string categoryId , 
        String displayName, String description , IResProvider resProvider):
        base( id, propertyName, editorId, categoryId, displayName, description, resProvider)
    {}

    /// <summary>
    /// Same as the first constructor but also passes explicit property attributes.
    /// </summary>
    public AbstractPropertyFactory(string id, String propertyName,
        String editorId, PropertyAttributes attrs, String categoryId,
        String displayName, String description, IResProvider resProvider):
        base (id, propertyName, editorId, attrs, categoryId, displayName, description, resProvider)
    {}

    public override IProperty CreateProperty(Element element)
    {
      return new AbstractProperty(this, ModelSearchHelper.GetEntity(element) ,
          PropertyName);
    }

    class AbstractProperty: InspectorProperty
    {
      public AbstractProperty( Elrevia.Together.OpenAPI3.Inspector.IPropertyDescriptor descriptor, Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propertyName ): base( descriptor, element, propertyName)
      {}

      protected override bool IsHidden()
      {
        // Hidden when the owner is an interface or the element's "$Sealed" text is exactly
        // Boolean.TrueString ("True"). The comparison is ordinal, so any other spelling keeps the
        // property shown.
        string parentType = MetaInfoUtils.GetMetaType(ModelElement.getParent());
        bool behaveAsHidden =  ("mt:design:Interface" == parentType) ||
                  ((PropertyMap) ModelElement).getPropertyValue("$Sealed") == Boolean.TrueString;
        return behaveAsHidden;
      }
    }
  }

  class ClassVisibilityPropertyFactory: PropertyFactory
  {
    public ClassVisibilityPropertyFactory() : base("$property.classVisibility", "@visibility", "$property.editor.design.classvisibility_editor", "$property.category.general", "Property.Visibility.DisplayName", "Property.Visibility.Description", ResourcesAccess.ResManager.CallerResourceProvider())  {}

    public override IProperty CreateProperty(Element element)
    {
      return new VisibilityProperty(this, ModelSearchHelper.GetEntity(element),
          PropertyName);
    }
  
    class VisibilityProperty: InspectorProperty
    {
      public VisibilityProperty( Elrevia.Together.OpenAPI3.Inspector.IPropertyDescriptor descriptor, Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propertyName ): base( descriptor, element, propertyName)
        {}

      protected override bool IsReadOnly()
      {
        // Read-only when the element's parent has the interface meta type, the same test
        // AbstractProperty uses for hiding.
        string parentType = MetaInfoUtils.GetMetaType(ModelElement.getParent());
        return ("mt:design:Interface" == parentType);
      }

      public override IPropertyEditor Editor
      {
        get
        {
          Entity modelElement = ModelElement as Entity;
          string parentMetaType = ((Element)modelElement.getParent()).getMetaInfo().TheMetaType;
          string propertyEditor = "$property.editor.design.classvisibility_editor";
          // Only a class, interface or association class whose parent is a class, interface,
          // association class, namespace or project keeps the class visibility editor. For
          // example, a class under a namespace keeps it, while a class under any other meta type
          // gets the common visibility editor. Any other element gets the common editor regardless
          // of its parent.
          switch (((Element)modelElement).getMetaInfo().TheMetaType)
          {
            case "mt:design:Class":
            case "mt:design:Interface":
            case "mt:design:AssociationClass":
              switch (parentMetaType)
              {
                case "mt:design:Class":
                case "mt:design:Interface":
                case "mt:design:AssociationClass":
                case "mt:design:Namespace":
                case "mt:Project":
                  break;
                default:
                  propertyEditor = "$property.editor.common.visibility";
                  break;
              }
              break;
            default:
              propertyEditor = "$property.editor.common.visibility";
              break;
          }
          return PropertyManagerAccess.PropertyManager.GetEditor(propertyEditor);
        }
      }
    }
  }
  class DesignElementPropertyFactory : DesignPropertyFactory
  {
		public DesignElementPropertyFactory( String id, String propertyName, String editorId, String categoryId, String displayName, String description, IResProvider resProvider ) : base(id, propertyName, editorId, categoryId, displayName, description ,resProvider )
		{}

    public override IProperty CreateProperty( Element element )
    {
      return new DesignElementProperty( this, ModelSearchHelper.GetEntity( element ), PropertyName);
    }

		protected class DesignElementProperty : DesignProperty
    {
			public DesignElementProperty( IPropertyDescriptor descriptor, Element element, string propertyName ) : base(descriptor, element, propertyName ) 
			{}

			protected override bool IsHidden()
			{
				// Shown only when ProjectUtils.IsDesignProject reports that the element belongs to
				// a design project.
				return !(ProjectUtils.IsDesignProject( ModelElement ));
			}
    }
  }
}
