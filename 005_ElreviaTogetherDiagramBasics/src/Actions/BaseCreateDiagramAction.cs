using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Basics.Actions {
  /// <summary> * A base implementation for diagram creation actions. 
  /// </summary>
  public class BaseCreateDiagramAction : BaseCreateAction, ICreateDiagramAction, ICreateElementAction {

    /// <summary> * The name of the new diagram.
    /// </summary>
    private String myDefaultName = null;

    /// <summary> * The profile of the model where the diagram can be created.
    /// </summary>
    private String myProfile = "uml15";

    /// <summary> * Constructs a substitutive action for creating a diagram of the
    /// type specified. The created diagram can be used for creation specific
    /// modeling elements.
    /// </summary>
    public BaseCreateDiagramAction(AbstractAction.ActionInitializer initializer, String metaclass)
      : base(initializer, metaclass) {
    }

    /// <summary> * Constructs a substitutive action for creating a diagram of the
    /// type specified. The created diagram can be used for creation specific
    /// modeling elements.
    /// </summary>
    public BaseCreateDiagramAction(AbstractAction.ActionInitializer initializer, String metaclass, String profile)
      : base(initializer, metaclass) {
      myProfile = profile;
    }

    /// <summary> * Returns the default name for create diagram actions.
    /// </summary>
    public virtual String DefaultName {
      get {
        if (myDefaultName == null) {
          myDefaultName = ResourcesAccess.ResManager.GetStringResource("MetaclassName", ElementRegistrationClass);
        }
        return myDefaultName;
      }
      set {
        myDefaultName = value;
      }
    }

    public override bool CanApply(IActionContext context) {
      bool canApply = false;

      if (LicenseManagerAccess.LicenseManager.IsDiagramAllowed(ElementRegistrationClass)) {
        Entity parent = GetParent(context);

        if (parent != null) {
          // fix for not allowing sequence diagram creation
          // for C++ projects, see bug # 1-5PP7G
          if ("rc:Sequence Diagram".Equals(ElementRegistrationClass) && "cpp".Equals(parent.getPropertyValue("$language"))) {
            return false;
          }

          // Elements carrying "$libraryImport" never accept new diagrams.
          if (parent.getPropertyValue("$libraryImport") == null) {
            Entity template = context.Template;
            try {
              // A veto from the model means the diagram cannot be created, so the result stays
              // false.
              canApply = parent.canCreateChildReferenceCollection(ElementRegistrationClass, template);
            } catch (VetoException e) {
            }
          }
        }
      }
      return canApply;
    }

    public override bool IsApplicable(IActionContext context) {
      bool isApplicable = false;

      if (base.IsApplicable(context)) {
        Entity project = ModelSearchHelper.FindParentByMetaclass(GetParent(context), "Project", true);
        if (project != null) {
          // A null profile allows any project; otherwise the project's "$profile" must match
          // exactly, default "uml15".
          isApplicable = myProfile == null || myProfile == project.getPropertyValue("$profile");
        }
      }
      return isApplicable;
    }

    public override bool Apply(IActionContext context) {
      ReferenceCollection parentReference = context.Diagram;
      Entity template = context.Template;

      CreatedEntity = CreateReferenceCollection(context);
      // CreatedReferenceCollection is CreatedEntity cast, so a failed creation passes null and
      // CreateReference returns null.
      CreatedReference = CreateReference(CreatedReferenceCollection, parentReference);

      // A diagram created under a package is not given the drawn bounds; this assumes the subject
      // always resolves to an entity.
      if (ModelSearchHelper.GetEntity(context.Subject).getUniqueName().getMetaclass() != "Package") {
        SetBoundsForCreatedReference(CreatedReference, context);
      }

      // Success depends only on the diagram being created; a missing reference still counts as
      // success.
      return !(CreatedEntity == null);
    }

    public override void PostApply(IActionContext context) {
      if (CreatedReferenceCollection != null) {
        DiagramDrawingManagerAccess.Manager.openDiagram(CreatedReferenceCollection);
      }
    }

    virtual protected ReferenceCollection CreateReferenceCollection(IActionContext context) {
      ReferenceCollection createdDiagram = null;
      if (context != null) {
        Entity parent = GetParent(context);

        if (parent != null) {
          // get the template. If context.Template is not null use that one
          Entity template = context.Template;
          try {
            if (parent.canCreateChildReferenceCollection(ElementRegistrationClass, template)) {
              createdDiagram = parent.createChildReferenceCollection(ElementRegistrationClass, template);
              if (createdDiagram != null) {
                // Once a diagram is created, the parent's default class diagram is marked changed
                // in the design model.
                ReferenceCollection defaultCD = ModelSearchHelper.FindDefaultClassDiagram(parent);
                if (defaultCD != null) {
                  IDSDiagram diagram = FindDSElement(defaultCD) as IDSDiagram;
                  if (diagram != null) {
                    DSUtils.PutDiagramToChanged(diagram);
                  }
                }
              }
            }
          } catch (VetoException e) {
          }
        }
      }
      // "$result" is always written, and holds null when creation was refused or vetoed.
      ActionsAccess.ContextCreator.AddContextParameter(context, "$result", createdDiagram);
      return createdDiagram;
    }

    virtual protected Entity GetParent(IActionContext context) {
      Entity parent = null;
      // -1 is passed on when no subject or diagram parent exists; the lookup is then expected to
      // find nothing and return null.
      int parentId = -1;

      // if the parent ReferenceDefinition is a diagram, retrieve the parent of
      // the diagram. Otherwise (like in a Class Diagram + inner modeling) get
      // the reference collection element as element
      Entity subject = GetRealSubject(context);

      if (subject != null) {
        // A diagram subject redirects to the diagram's owner, so the new diagram becomes its
        // sibling.
        if (subject is ReferenceCollection) {
          Element element = ((Element)subject).getParent();
          if (element != null) {
            parentId = element.getUniqueName().getID();
          }
        } else {
          parentId = ((Element) subject).getUniqueName().getID();
        }
      }

      parent = ModelAccess.getInstance().findElement(parentId) as Entity;
      return parent;
    }

    private IDSElement FindDSElement(Element element) {
      IDSElement dsElement = null;
      if (element != null) {
        IDSModel model = DesignModelAccess.Model;
        dsElement = model.FindById(element.getUniqueName().getID());
        // Falls back to a lookup by the UID derived from the element's UIN when the ID lookup
        // finds nothing.
        if (dsElement == null) {
          String uin = element.getUniqueName().getUin();
          dsElement = model.FindByUid(DSUtils.UinHelper.getUid(uin));
        }
      }
      return dsElement;
    }

    public ReferenceCollection CreatedReferenceCollection {
      get {
        return (ReferenceCollection)CreatedEntity;
      }
    }
  }
}
