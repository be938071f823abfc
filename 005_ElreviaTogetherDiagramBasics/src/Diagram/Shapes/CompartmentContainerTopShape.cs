/*
 * Gives a named top shape a table of compartments keyed by registration id and routes each child
 * element into the compartment whose key matches the child entity's "$registrationClass" property.
 * Adding, removing, offsets, expand and collapse, ordering and showing a child all go through
 * getCompartment, so compartments must be registered through registerCompartment before children
 * arrive. updateView refreshes each compartment's visibility and sort order before the base
 * update. The shape's background and gradient settings are copied onto every compartment's
 * SuperHeader when the background area is "CaptionAndCompartments", and the fixed style state is
 * cancelled otherwise.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram.Comparers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram.Basics.Util;

#region VSCode dependencies

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Resources;

#endregion

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes {
public abstract class CompartmentContainerTopShape : NamedStereoTopShape, IDiagramElementContainerSet, IShowChild {
    public CompartmentContainerTopShape( Reference reference, IDiagramElement parent ) : this( reference, parent, true ) {}

    public CompartmentContainerTopShape( Reference reference, IDiagramElement parent, string editorId) : base(reference, parent, editorId) { }

    public CompartmentContainerTopShape(Reference reference, IDiagramElement parent, bool defaultNameInplace)
      : base(reference, parent, defaultNameInplace) {}

    public CompartmentContainerTopShape( Reference reference, IDiagramElement parent, string editorId, bool defaultNameInplace) : base(reference, parent, editorId, defaultNameInplace) { }

    private Hashtable myCompartments = new Hashtable();

    /// <summary>
    /// Each header takes the shape's opacity and colour and has the BACKGROUND state fixed only
    /// when the background covers compartments; in any other area mode that state is cancelled.
    /// </summary>
    protected override void setBackgroundColor() {
      base.setBackgroundColor();

      System.Collections.ICollection compartments = getCompartments();
      CompartmentShape cmpShape;
      foreach( CompartmentShape comp in compartments ) {
        cmpShape = comp as CompartmentShape;
        if( BackgroundAreaValue == "CaptionAndCompartments" ) {
          cmpShape.SuperHeader.Style.BackOpacity = Style.BackOpacity;
          cmpShape.SuperHeader.Style.BackgroundColor = Style.BackgroundColor;
          cmpShape.SuperHeader.Style.fixState( StyleStates.BACKGROUND );
        } else {
          cmpShape.SuperHeader.Style.cancelState( StyleStates.BACKGROUND );
        }
      }
    }

    protected override void setGradientStyle() {
      base.setGradientStyle();

      if( Style.GradientOn && BackgroundAreaValue == "CaptionAndCompartments" ) {
        foreach( CompartmentShape cmpShape in getCompartments() ) {
          cmpShape.SuperHeader.Style.GradientOn = true;
          cmpShape.SuperHeader.Style.GradientColor1 = Style.GradientColor1;
          cmpShape.SuperHeader.Style.GradientColor2 = Style.GradientColor2;
          cmpShape.SuperHeader.Style.GradientMode = Style.GradientMode;
          // The header's direction is false only when the shape's gradient runs forward in a mode
          // other than Vertical; e.g. forward with Horizontal gives false, forward with Vertical
          // gives true, and any non-forward gradient gives true.
          cmpShape.SuperHeader.Style.GradientForward = Style.GradientForward &&
            Style.GradientMode != System.Drawing.Drawing2D.LinearGradientMode.Vertical
            ? false : true;
          cmpShape.SuperHeader.Style.BackOpacity = Style.BackOpacity;
          cmpShape.SuperHeader.Style.fixState( StyleStates.GRADIENT );
        }
      } else {
        foreach( CompartmentShape cmpShape in getCompartments() ) {
          cmpShape.SuperHeader.Style.cancelState( StyleStates.GRADIENT );
        }
      }
    }

    /// <summary>
    /// Point.Empty means the child is in no compartment, which subclasses use as a not-found
    /// signal; otherwise the offset is the top-left of that compartment's content container bounds.
    /// </summary>
    public override Point getChildOffset( Reference child ) {
      Point ret = Point.Empty;
      CompartmentShape com = getCompartment( child );
      if( com != null ) {
        ret = com.ContentContainer.getBounds().Location;
      }

      return ret;
    }

    /// <summary>
    /// Returns false with no side effects when no compartment matches, so an override can place the
    /// element elsewhere. On success an AutoVisible compartment is shown and the child's selection
    /// changes are subscribed to.
    /// </summary>
    public virtual bool addDiagramElement( IDiagramElement diagElem ) {
      bool ret = false;
      CompartmentShape comp = this.getCompartment( diagElem.ElementReference );
      if( comp != null ) {
        comp.ContentContainer.add( diagElem );
        if (comp.AutoVisible)
          comp.Visible = true;
        ret = true;
        diagElem.SelectionChanged += OnChildElementSelectionChanged;
      }

      return ret;
    }

    /// <summary>
    /// The child's selection state is mirrored onto every compartment, not only the one holding the
    /// child.
    /// </summary>
    private void OnChildElementSelectionChanged(IDiagramElement diagel) {
      selectCompartments(diagel.Selected);
    }

    public virtual bool removeDiagramElement( IDiagramElement diagElem ) {
      bool ret = false;
      CompartmentShape comp = null;
      // Lookup errors, such as an entity without a usable key, are swallowed so the containment
      // scan below still runs.
      try {
        comp = this.getCompartment(diagElem.ElementReference);
      } catch {}
        
      // The first compartment whose content container holds the shape is used.
      if (comp == null) {
        // Try to find the shape in all compartments
        foreach( CompartmentShape com in getCompartments() ) {
          if (com.ContentContainer.containsShape(diagElem)) {
            comp = com;
            break;
          }
        }
      }

      if( comp != null ) { 
        ret = (comp.ContentContainer as IShapeContainer).remove( diagElem );
        // An auto-visible compartment hides itself once its last element is gone.
        if (comp.AutoVisible && comp.ContentContainer.IsEmpty)
          comp.Visible = false; 
        // The handler is detached whenever a compartment was found, even if the container reported
        // that nothing was removed.
        diagElem.SelectionChanged -= OnChildElementSelectionChanged;
      }

      return ret;
    }

    /// <summary>
    /// Collapse and Expand are offered once any compartment is registered, even if all of them are
    /// empty.
    /// </summary>
    public override Modifiers PossibleModifiers {
      get {
        Modifiers res = Modifiers.None;
        if( getCompartments().Count > 0 ) {
          res = Modifiers.Collapse | Modifiers.Expand;
        }

        return res;
      }
    }

    /// <summary>
    /// willChange is called before any compartment changes, and empty compartments are skipped.
    /// With both flags set, each non-empty compartment is expanded and then collapsed.
    /// </summary>
    public override void modify( Modifiers modifiers ) {
      willChange();
      foreach( CompartmentShape comp in getCompartments() ) {
        if( ( modifiers & Modifiers.Expand ) > Modifiers.None && !comp.ContentContainer.IsEmpty ) {
          comp.expand();
        }
        if( ( modifiers & Modifiers.Collapse ) > Modifiers.None && !comp.ContentContainer.IsEmpty ) {
          comp.collapse();
        }
      }
    }

    public override void setContainerOrdered( IDiagramElement oneOfContainedElements, bool value ) {
      CompartmentShape comp = getCompartment( oneOfContainedElements.ElementReference );
      // An element outside every compartment has no compartment ordering to save.
      if( comp != null ) {
        DesignPropUtil.SaveCompartmentOrdered( ElementReference, comp.Name, value );
      }
    }

    /// <summary>
    /// The entity behind the reference is cast to PropertyMap and its "$registrationClass" value is
    /// the table key; an unregistered key gives null, while a null key makes the Hashtable throw.
    /// </summary>
    protected virtual CompartmentShape getCompartment( Reference reference ) {
      return myCompartments[( (PropertyMap)ModelSearchHelper.GetEntity( reference ) ).getPropertyValue( "$registrationClass" ) ] as CompartmentShape;
    }

    /// <summary>
    /// Reusing an id replaces the table entry, yet registerDiagramElementContainer is still called
    /// with a new wrapper.
    /// </summary>
    protected virtual void registerCompartment( CompartmentShape containerShape, string regId ) {
      myCompartments[regId] = containerShape;
      registerDiagramElementContainer( new CompartmentLayoutableContainer( containerShape ) );
    }

    /// <summary>
    /// Returns the live value collection, whose order is the Hashtable's and not the order of
    /// registration.
    /// </summary>
    protected virtual ICollection getCompartments() {
      return myCompartments.Values;
    }

    protected Hashtable CompartmentTable {
      get { return myCompartments; }
    }

    public override void updateView() {
      updateCompartmentStates();
      base.updateView();
    }

    /// <summary>
    /// With "$briefView" on the element, the user size is dropped, the shape takes its preferred
    /// size and every compartment is hidden. Otherwise only compartments that are not auto-visible
    /// or hold content are set visible; an empty auto-visible one keeps its current visibility.
    /// Each compartment is then processed.
    /// </summary>
    protected virtual void updateCompartmentStates() {
      bool isBriefView = ( (PropertyMap)ElementReference ).hasProperty( "$briefView" );
      if( isBriefView ) {
        this.UserSize = false;
        this.setToPreferredSize();
      }

      ICollection compartments = getCompartments();
      foreach( CompartmentShape comp in compartments ) {
        if( !isBriefView ) {
          if( !comp.AutoVisible || !comp.ContentContainer.IsEmpty )
            comp.Visible = true;

          processCompartment( comp );
        } else {
          comp.Visible = false;
        }
      }
    }

    /// <summary>
    /// Manual order needs both the saved per-compartment flag and a true "Diagram.ManualSort"
    /// option; any exception while reading them leaves automatic sorting. A null comparer skips
    /// sorting, and in manual mode the resulting order numbers are saved after the sort.
    /// </summary>
    protected virtual void processCompartment( CompartmentShape shape ) {
      shape.ReloadState();
      bool isManualSort = false;
      try {
        isManualSort = DesignPropUtil.LoadCompartmentOrdered( ElementReference, shape.Name ) &&
                                       (bool)Diagram.getOption( "Diagram.ManualSort" );
      }
      catch (Exception) {
        ; // if no such compartments
      }
      IComparer comparer = isManualSort ? getOrderingComparer( shape ) : getCompartmentComparer ( shape );

      if( comparer != null ) {
        shape.ContentContainer.sort( comparer );
      }

      shape.clearContainerStates();

      if( isManualSort ) {
        DesignPropUtil.SaveReferencesOrderNumber(shape.ContentContainer.Shapes);
      }
    }

    /// <summary>
    /// Compartments are sorted by name unless a subclass picks another comparer for a given
    /// compartment.
    /// </summary>
    protected virtual IComparer getCompartmentComparer( CompartmentShape shape ) {
      return NameComparer.Instance;
    }

    /// <summary>
    /// Both options stay true when reading them fails, and they are written into the comparer
    /// returned by NameVisibilityComparer.Instance before it is handed out.
    /// </summary>
    protected IComparer getNameVisibilityComparer() {
      Elrevia.Together.Diagram.Basics.Diagram.Comparers.NameVisibilityComparer comparer = Elrevia.Together.Diagram.Basics.Diagram.Comparers.NameVisibilityComparer.Instance;
      bool sortAlphabetically = true;
      bool sortIntoVisibilityGroups = true;
      try {
         sortAlphabetically = (bool)this.Diagram.getOption("Diagram.AlphabeticallySort");
         sortIntoVisibilityGroups = (bool)this.Diagram.getOption("Diagram.SortByVisibility");
      }
      catch (Exception) {;}
      comparer.setOptions(sortAlphabetically, sortIntoVisibilityGroups);
      return comparer;
    }

    /// <summary>
    /// The compartment's automatic comparer is passed in through setComparerForNotOrderedElements.
    /// </summary>
    protected IComparer getOrderingComparer( CompartmentShape shape ) {
      OrderingNumberComparer comparer = OrderingNumberComparer.Instance;
      comparer.setComparerForNotOrderedElements( this.getCompartmentComparer( shape ) );
      return comparer;
    }

    /// <summary>
    /// Compartments take on the shape's selection state before the base handler runs.
    /// </summary>
    protected override void OnSelected(bool selected) {
      selectCompartments(selected);
      base.OnSelected (selected);
    }

    private void selectCompartments(bool selected) {
      System.Collections.ICollection compCol = getCompartments();
      foreach( CompartmentShape comp in compCol ) {
        comp.Selected = selected;
      }
    }

    /// <summary>
    /// A child whose key matches no compartment is left as it is.
    /// </summary>
    public void ensureChildShown( IDiagramElement child ) {
      CompartmentShape cs = this.getCompartment( child.ElementReference );
      if (cs != null) {
        cs.ensureShapeShown( child );
      }
    }

    /// <summary>
    /// The image is loaded on first use and cached in a static field shared by all instances.
    /// </summary>
    protected static System.Drawing.Image GetAddToCompImage() {
      if (ourAddToCompImage == null) {
        ourAddToCompImage = ResourcesAccess.ResManager.CoreResourceProvider().GetBitmap( "blue_plus_shorter" );
      }
      return ourAddToCompImage;
    }
    
    private static System.Drawing.Image ourAddToCompImage;

    #region ------ layoutable ------
    /// <summary>
    /// Pairs a compartment with its content container for layout; moveElementToFront does nothing
    /// here, so bringing a child to front keeps the compartment's sorted order.
    /// </summary>
    public class CompartmentLayoutableContainer : LayoutableDiagramElementContainer {
      public CompartmentLayoutableContainer( CompartmentShape containerShape ) : base( containerShape, containerShape.ContentContainer ) {}

      public override void moveElementToFront( IDiagramElement diagel ) { }
    }
    #endregion - layoutable -
  }
}
