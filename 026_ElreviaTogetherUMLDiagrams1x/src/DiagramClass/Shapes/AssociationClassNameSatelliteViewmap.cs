/*
 * Shows an association class's name as a satellite label beside its link aspect. Every shape this
 * viewmap builds gets the one shared provider, which returns the element's alias or fully
 * qualified name. Each shape's update then sets the label italic from the parent element's
 * "$abstract" property.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
  public class AssociationClassNameSatelliteViewmap : PropertySatelliteViewmap {

    public AssociationClassNameSatelliteViewmap(string propName)
      : base(propName, AssociationClassSatellitePropertyProvider.Instance, false) {
    }

    protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
      return new AssociationClassPropertySatelliteShape(reference, parent, PropertyName, myPropertyProvider);
    }

    public class AssociationClassPropertySatelliteShape : PropertySatelliteShape {

      public AssociationClassPropertySatelliteShape(Reference reference, IDiagramElement parent, string propName, ISatellitePropertyProvider valueConverter)
        : base(reference, parent, propName, valueConverter, false) {
      }

      protected override void doSpecificUpdate() {
        base.doSpecificUpdate();
        // The flag is read from the parent reference's element, the association class, not from
        // the satellite itself.
        bool isAbstract = ViewmapUtil.getPropertyAsBool(((PropertyMap)ParentReferenceElement.ElementEntity).getPropertyValue("$abstract"));
        LabelShape.Style.FontStyleItalic = isAbstract;        
        LabelShape.Style.fixState(StyleStates.ABSTRACT);
      }
    }

    public class AssociationClassSatellitePropertyProvider : ISatellitePropertyProvider
    {
      private static ISatellitePropertyProvider ourInstance = null;

      private AssociationClassSatellitePropertyProvider() {
      }

      /// <summary>
      /// propertyName is ignored: the text is the alias or qualified name, whatever property the
      /// satellite was registered for.
      /// </summary>
      public string GetValue(IDiagramElement diagel, string propertyName) {
        return InplaceUtils.getAliasOrFQNameText(diagel);
      }

      public static ISatellitePropertyProvider Instance
      {
        get {
          // Created lazily on first access, then the same instance is returned to every caller.
          if (ourInstance == null) {
            ourInstance = new AssociationClassSatellitePropertyProvider();
          }
          return ourInstance;
        }
      }
    }
  }
}
