using System;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Basics.Actions {
  /// <summary> * A base class for creation diagram actions, to support partial
  /// implementation of the interface <code>ICreateAction</code>. A child action
  /// can extend this class in order to delegate the implementation for some
  /// methods. Otherwise the child action can implement entirely the interface
  /// <code>ICreateAction</code>. 
  /// 
  /// </summary>
  public class BaseCreateAction : BaseDiagramAction {

    /// <summary> * The metaclass that can be linked by the action.
    /// </summary>
    private String myMetaclass;

    /// <summary> * The registration class of the element(e.g. UseCase) that is
    /// being created by the action.
    /// </summary>
    private String myRegistrationClass;

    /// <summary> * The created entity.
    /// </summary>
    private Entity myCreatedEntity;

    /// <summary> * The created reference.
    /// </summary>
    private Reference myCreatedReference;

    /// <summary>
    ///  * BaseCreateAction constructor 
    ///  * 
    ///  * @param initializer the ActionInitializer that carries parameters for
    /// initializing the action.
    ///  </summary>
    public BaseCreateAction(AbstractAction.ActionInitializer initializer, String registationClass)
      : base(initializer) {
      myRegistrationClass = registationClass;
    }

    /// <summary>
    ///  * Returns true when the element we are creating(represented by the
    /// reference parameter) is filtered on the diagram parameter. The method
    /// also opens a dialog box with warning for creating the respective element.
    ///  </summary>
    protected bool IsFilteredOnDiagram(IDiagramDrawing diagram, Reference reference) {
      bool isFiltered = false;

      // The cast assumes every reference passed in is also an Element; the diagram looks it up by
      // that element's unique ID.
      IDiagramElement de = diagram.getDiagramElement(((Element) reference).getUniqueName().getID());

      // When the reference has no drawn counterpart on this diagram it is treated as not filtered
      // and no warning is shown.
      if (de != null) {
        isFiltered = diagram.DiagramVisibility.IsElementFiltered(de);

        if (isFiltered) {
          String message = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Warning.FilteredOnDiagram.Text");
          String caption = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Warning.FilteredOnDiagram.Caption");

          // The warning is modal, so this check blocks until the user closes it; call it only from
          // UI-thread code such as PostApply.
          MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }

      return isFiltered;
    }

    /// <summary>
    ///  * This method initializes the descriptor with default UI resources.
    ///  * 
    ///  * @param descriptor the descriptor that will be completed with default UI
    /// resources
    ///  </summary>
    protected override void InitDescriptor(IActionUIDescriptorEx descriptor) {
      if (descriptor != null) {
        // Text defaults come from the registration class's "MetaclassName" resource; if that
        // resource is missing or blank, no text slot is filled here.
        String strMetaclass = ResourcesAccess.ResManager.GetStringResource("MetaclassName", myRegistrationClass);

        if (strMetaclass != null && strMetaclass.Trim().Length > 0) {
          // TextFull
          SetDefaultTextResource(descriptor, ActionUIResource.TextFull, strMetaclass);

          // Text
          SetDefaultTextResource(descriptor, ActionUIResource.Text, strMetaclass);

          // Menu
          SetDefaultTextResource(descriptor, ActionUIResource.MenuText, strMetaclass);

          // ToolbarToolTip
          SetDefaultTextResource(descriptor, ActionUIResource.ToolbarToolTip, strMetaclass);

          // Description
          String strMetaclassLower = ResourcesAccess.ResManager.CoreResourceProvider().GetString("ActionDescription.Prefix") + " " + strMetaclass.ToLower();
          // The description is the core prefix followed by the metaclass name in lower case, e.g.
          // prefix "Create" and "Use Case" give "Create use case".
          SetDefaultTextResource(descriptor, ActionUIResource.DescriptionText, strMetaclassLower);
        }

        // Menu and Toolbar Icon Small
        Image imgSmall = ResourcesAccess.ResManager.GetImageResource("GreenSmall", myRegistrationClass);

        // One small image serves both the menu and the small toolbar slot; the setters keep any
        // image the descriptor already carries.
        if (imgSmall != null) {
          SetDefaultImageResource(descriptor, ActionUIResource.MenuImage, imgSmall);
          SetDefaultImageResource(descriptor, ActionUIResource.ToolbarSmallImage, imgSmall);
        }

        // Toolbar Icon Large
        Image imgLarge = ResourcesAccess.ResManager.GetImageResource("TransparentLarge", myRegistrationClass);

        if (imgLarge != null) {
          SetDefaultImageResource(descriptor, ActionUIResource.ToolbarLargeImage, imgLarge);
        }
      }
    }

    /// <summary>
    ///  * @return Returns the element metaclass that the action was registered
    /// with.
    ///  </summary>
    public String ElementMetaclass {
      get {
        // Resolved once on first access and cached; this assumes getFirstMetaInfo returns a
        // non-null MetaInfo for the registration class.
        if (myMetaclass == null) {
          MetaInfo metaInfo = ModelAccess.getInstance().getFirstMetaInfo(myRegistrationClass);
          myMetaclass = metaInfo.TheMetaclass;
        }

        return myMetaclass;
      }
    }

    public String ElementRegistrationClass {
      get {
        return myRegistrationClass;
      }
    }

    /// <summary>
    ///  * Creates a reference for the entity parameter.
    ///  * 
    ///  * @param entity the newly created entity for which a reference is about to
    /// be created.
    ///  * 
    ///  * @return the created reference if it doesn't exist. Otherwise it will
    /// return the exisiting one.
    ///  </summary>
    protected virtual Reference CreateReference(Entity entity, Reference parentReference) {
      Reference createdReference = null;

      // A null entity or parent yields null rather than throwing, so callers must check the
      // result.
      if (entity != null && parentReference != null) {
        // check if a reference for this entity already exists on the
        // diagram
        createdReference = FindReferenceForEntity(entity, parentReference);

        // Reusing a reference already under this parent keeps the same entity from appearing twice
        // on the diagram.
        if (createdReference == null) {
          try {
            // A veto from the model is swallowed and leaves the result null.
            createdReference = parentReference.addReference(entity, null);
          } catch (VetoException e) {
          }
        }
      }

      return createdReference;
    }

    /// <summary>
    ///  * This method can be overriden by a child action for setting properties
    /// for the reference that has just been created. </summary> * <param
    ///  name="createdRef">the newly created reference</param> * <param
    ///  name="context">the action context</param> * <seealso
    ///  cref="Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction#Apply(IActionContext)"/>
    ///  </summary>
    protected virtual void SetPropertiesForCreatedReference(Reference createdRef, IActionContext context) {
      return;
    }

    /// <summary>
    ///  * Assigns bounds for the newly created reference if such exist in the
    /// context.
    ///  * 
    ///  * @param createdRef the createdRef. Null value is suported.
    ///  * @param context the action context.
    ///  </summary>
    protected void SetBoundsForCreatedReference(Reference createdRef, IActionContext context) {
      ReferenceCollection diagram = context.Diagram;

      // Bounds apply only when the reference was placed directly on the context diagram; a
      // reference nested elsewhere keeps its own placement.
      if (createdRef != null && createdRef.getReferenceCollection() == diagram) {
        Rectangle bounds = retrieveBounds(context);
        // Subclasses adjust the user-drawn rectangle here before it is snapped and saved.
        bounds = specifyBounds(bounds);

        SetBoundsForCreatedReference(createdRef, bounds);
      }
    }

    /// <summary>
    ///  * Assigns bounds for the newly created reference if such exist in the
    /// context.
    ///  * 
    ///  * @param createdRef the createdRef. Null value is suported.
    ///  * @param bounds the new bounds.
    ///  </summary>
    protected void SetBoundsForCreatedReference(Reference createdRef, Rectangle bounds) {
      // null references are supported
      if (createdRef == null) {
        return;
      }

      ReferenceCollection dgmCollection = createdRef.getReferenceCollection();

      // An empty rectangle means the user drew no bounds, so nothing is saved and the default
      // placement stays.
      if (!bounds.IsEmpty) {
        IDiagramDrawing dgm = DiagramDrawingManagerAccess.Manager.getDiagram(dgmCollection);

        if (dgm != null && dgm.SnapToGrid) {
          // Only the top-left corner is snapped; the size is kept as drawn.
          bounds = new Rectangle(dgm.getNearestGridPoint(bounds.X, bounds.Y), bounds.Size);
        }

        DesignPropUtil.SaveReferenceBounds(createdRef, bounds);
      }
    }

    /// <summary>
    ///  * The default implementation returns the same rectangle. </summary> *
    ///  <param name="bounds">the rectangle from the action context</param>
    ///  * <returns>the rectangle to be used when creating the model
    /// element</returns>
    ///  </summary>
    virtual protected Rectangle specifyBounds(Rectangle bounds) {
      return bounds;
    }

    /// <summary>
    ///  * Gets the bounds context parameter. The bounds essentially are the
    /// rectangle that the end user has graphically defined for placing the new
    /// element(using Drag&Drop).
    ///  * 
    ///  * @param context the current action context
    ///  * 
    ///  * @return a rectangle, if stored on the context, as the dragged by the
    /// user. An empty rectangle otherwise.
    ///  </summary>
    protected Rectangle retrieveBounds(IActionContext context) {
      Rectangle bounds = Rectangle.Empty;

      // Any value under "$bounds" that is not a Rectangle is ignored and yields Rectangle.Empty.
      Object obj = context.GetParameter("$bounds");

      if (obj is Rectangle) {
        bounds = (Rectangle) obj;
      }

      return bounds;
    }

    /// <summary>
    ///  * Finds a reference on parentReference for the entity parameter. For
    /// links the parentReference is the reference for the link source
    /// participant and the parameter entity is the entity of the link (which must
    /// be equal to reference.getEntity()).
    ///  * 
    ///  * <p> This method is used for both returning an existing reference and for
    /// creating a new reference. Override this method to access the
    /// parentReference in order to add whatever action needs with the reference.
    ///  * 
    ///  * @param entity the entity to be searched for reference; it must be not-null
    ///  * @param parentReference the refeference reference for this entity; it must
    /// be not null
    ///  * 
    ///  * @return the reference corresponding to the entity parameter on the
    /// parentReference parameter, or null.
    ///  </summary>
    virtual protected Reference FindReferenceForEntity(Entity entity, Reference parentReference) {
      Reference reference = null;

      ReferenceCollection refCollection = parentReference.getReferenceCollection();
      // Several references to the same entity may sit in one collection; only the one whose parent
      // is parentReference counts.
      ReferenceEnumeration originRefs = refCollection.FindReferencesForOrigin(entity, refCollection.AcceptEntityReferences);
      while (originRefs.hasMoreElements()) {
        Reference childRef = originRefs.next();
        if (childRef.getParentReference() == parentReference) {
          reference = childRef;
          break;
        }
      }

      return reference;
    }

    virtual protected Reference ResolveParentReference(IActionContext context, ref bool skipLocation) {
      Reference parentReference = context.Subject as Reference;
      // When the subject is a plain reference whose entity is itself a collection, creation
      // targets that inner collection, and skipLocation tells the caller not to use the drawn
      // location.
      if (parentReference != null && !(parentReference is ReferenceCollection) && parentReference.getEntity() is ReferenceCollection) {
        parentReference = parentReference.getEntity() as ReferenceCollection;
        skipLocation = true;
      }
      return parentReference;
    }

    private void SetDefaultTextResource(IActionUIDescriptorEx descriptor, ActionUIResource resource, String text) {
      if (descriptor != null) {
        String txt = descriptor.GetUIResourceText(resource);

        // Blank or whitespace-only text counts as unset; text the descriptor already has is never
        // overwritten.
        if (txt == null || txt.Trim().Length == 0) {
          descriptor.SetUIResourceText(resource, text, null);
        }
      }
    }

    private void SetDefaultImageResource(IActionUIDescriptorEx descriptor, ActionUIResource resource, Image image) {
      if (descriptor != null) {
        Image img = descriptor.GetUIResourceImage(resource);

        if (img == null) {
          descriptor.SetUIResourceImage(resource, image, null);
        }
      }
    }

    /// <summary>
    ///  * Puts a property value for the element about to be created on the
    /// template of the context.
    ///  </summary>
    protected void AddElementPropertyToContext(IActionContext context, String propertyName, String propertyValue) {
      Entity template = GetTemplate(context);
      // the create performers read the new element's values from the template's "ElementProperties"
      System.Collections.Hashtable elementProperties = template.getObjectPropertyValue("ElementProperties") as System.Collections.Hashtable;
      if (elementProperties == null) {
        elementProperties = new System.Collections.Hashtable();
        template.setObjectPropertyValue("ElementProperties", elementProperties);
      }
      elementProperties[propertyName] = propertyValue;
    }

    /// <summary>
    /// The template of the context, put on the context first if it has none.
    /// </summary>
    protected Entity GetTemplate(IActionContext context) {
      Entity template = context.Template;
      if (template == null) {
        template = ModelAccess.getInstance().createEntityTemplate();
        System.Collections.Hashtable data = new System.Collections.Hashtable();
        data["$template"] = template;
        ActionsAccess.ContextCreator.AddContextParameters(context, data);
      }
      return template;
    }

    public Entity CreatedEntity {
      get {
        return myCreatedEntity;
      }
      protected set {
        myCreatedEntity = value;
      }
    }

    public Reference CreatedReference {
      get {
        return myCreatedReference;
      }
      protected set {
        myCreatedReference = value;
      }
    }
  }
}
