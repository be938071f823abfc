/*
 * Decides whether a link can join a source and a destination reference, and creates it. The
 * participants are read from the context parameters "Source" and "Destination", and the source
 * reference's entity becomes the parent that owns the new link entity. Apply creates the link
 * entity and, when the context has a diagram, a reference under the source reference carrying any
 * "$points". PostApply then finds a missing reference on the diagram and selects it.
 * CanAcceptSource and CanAcceptDestination ask the source entity directly, or fall back to
 * registration-class metainfo when an entity is missing.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Basics.Actions {
  /// <summary> * A base implementation for link creation actions. 
  /// </summary>
  public class BaseCreateLinkAction : BaseCreateAction, ICreateElementAction {

    /// <summary> * The constructor. </summary> * <param name="initializer"></param>
    ///  * <param name="metaclassToCreate"></param>
    ///  </summary>
    public BaseCreateLinkAction(AbstractAction.ActionInitializer initializer, String metaclassToCreate)
      : base(initializer, metaclassToCreate) {
    }

    /// <summary>
    /// The extra participant check runs only in the DELETE use area, on a context built from the
    /// given one by the context creator.
    /// </summary>
    public override bool IsApplicable(IActionContext context) {
      bool applicable = base.IsApplicable(context);

      if (applicable && context.UseArea == ActionUseArea.DELETE) {
        applicable = IsApplicableByHandle(ActionsAccess.ContextCreator.CreateContext(context));
      }

      return applicable;
    }

    /// <summary>
    /// The resolved participants are written back as "Source" and "Destination" because
    /// CanAcceptSource reads the destination only from the context. An override of
    /// ResolveLinkParticipants may resolve them differently from the raw parameters.
    /// </summary>
    virtual protected bool IsApplicableByHandle(IActionContext context) {
      Entity parent;
      Reference parentRef;
      Reference sourceReference = null;
      Reference destinationReference = null;

      ResolveLinkParticipants(context, out parent, out parentRef, out sourceReference, out destinationReference);
      Hashtable parameters = new Hashtable();
      parameters["Source"] = sourceReference;
      parameters["Destination"] = destinationReference;
      ActionsAccess.ContextCreator.AddContextParameters(context, parameters);

      bool applicable = CanAcceptSource(context, sourceReference) && CanAcceptDestination(context, destinationReference);

      return applicable;
    }

    /// <summary> * The method returns the right link's registration class to create,
    /// depending on whether the source element is placed in a project with
    /// sourcecode or not * e.g rc:design:GeneralizationLink, or
    /// rc:sc:GeneralizationLink </summary> * <param
    ///  name="source">Entity</param> * <param name="regClass">String</param> *
    ///  <return>String </return>
    ///  </summary>
    public static String adjustRegistrationClass(Entity source, String regClass) {
      // Only the presence of "$isSourceCode" is checked, not its value, and source must not be
      // null. Only the four design links below are mapped; for example,
      // "rc:design:AssociationLink" becomes "rc:sc:AssociationLink", and any other class is
      // returned unchanged.
      if (source.hasProperty("$isSourceCode")) {
        switch (regClass) {
          case "rc:design:GeneralizationLink":
            return "rc:sc:GeneralizationLink";

          case "rc:design:ImplementationLink":
            return "rc:sc:ImplementationLink";

          case "rc:design:AssociationLink":
            return "rc:sc:AssociationLink";

          case "rc:design:DependencyLink":
            return "rc:sc:DependencyLink";
        }
      }

      // design level only links or links in a project without source code
      // generation
      return regClass;
    }

    /// <summary>
    /// The parent, source, destination and a diagram must all exist. Here the registration class is
    /// used as registered, without adjustRegistrationClass, and a VetoException leaves the result
    /// false.
    /// </summary>
    public override bool CanApply(IActionContext context) {
      bool canApply = false;

      Entity parent;
      Reference parentRef;
      Reference source;
      Reference destination;

      ResolveLinkParticipants(context, out parent, out parentRef, out source, out destination);

      if (parent != null && source != null && destination != null) {
        Entity template = context.Template;
        ReferenceCollection diagram = context.Diagram;

        if (diagram != null) {
          TemplateHelper.CreateTemplateForLink(ref template, source.getEntity(), destination.getEntity());
          try {
            canApply = parent.canCreateChildEntity(ElementRegistrationClass, template);
          } catch (VetoException e) {
          }
        }
      }
      return canApply;
    }

    public override bool Apply(IActionContext context) {
      // Both results are reset so that values from an earlier run cannot reach PostApply when this
      // run creates nothing.
      CreatedEntity = null;
      CreatedReference = null;
      bool result = false;

      Entity parent;
      Reference parentRef;
      Reference source;
      Reference destination;

      ResolveLinkParticipants(context, out parent, out parentRef, out source, out destination);

      if (parent != null && source != null && destination != null) {
        Entity template = context.Template;
        // The template is passed by ref, so it may be replaced by one that carries the source and
        // destination entities.
        TemplateHelper.CreateTemplateForLink(ref template, source.getEntity(), destination.getEntity());

        Reference referenceTemplate = TemplateHelper.CreateTemplateForLinkReference(source, destination);
 
        ReferenceCollection refCollection = context.Diagram;
        if (refCollection != null) {
          // "$points" is optional; a missing value or one that is not an IList gives null, and
          // then no points are saved.
          IList points = context.GetParameter("$points") as IList;
          CreatedReference = createLink(parent, ElementRegistrationClass, template, referenceTemplate, refCollection, parentRef, points);
          if (CreatedReference != null) {
            result = true;
          }
        } else {
          // Without a diagram, only the link entity is created and no reference is made, so
          // success depends on CreatedEntity alone.
          try {
            CreatedEntity = parent.createChildEntity(ElementRegistrationClass, template);
            result = (CreatedEntity != null);
          } catch (VetoException e) {
          }
        }
      }

      return result;
    }

    public override void PostApply(IActionContext context) {
      base.PostApply(context);
      ReferenceCollection diagram = context.Diagram;
      if (CreatedReference == null && diagram != null) {
        // When a diagram is present, Apply may have created only the entity, so its
        // reference is looked up afterwards.
        CreatedReference = diagram.FindReferenceForOrigin(CreatedEntity);
      }

      // IsFilteredOnDiagram shows a warning when the new link is hidden by the diagram's filter;
      // otherwise the link is selected by its ID.
      if (CreatedReference != null) {
        IDiagramDrawing dd = DiagramDrawingManagerAccess.Manager.getDiagram(diagram);

        if (!IsFilteredOnDiagram(dd, CreatedReference)) {
          dd.DiagramSelection.setSelection(CreatedReference.getUniqueName().getID());
        }
      }
    }

    /// <summary>
    /// The entity is created first; a veto leaves CreatedEntity as it was before the call, which
    /// Apply has set to null. A reference is made only when parentReference is given and
    /// isCreateReference agrees. An existing reference under parentReference is reused before a new
    /// one is added, and points are stored on the reference, not the entity.
    /// </summary>
    virtual protected Reference createLink(Entity parent, String metaclass, Entity template, Reference referenceTemplate, ReferenceCollection refCollection, Reference parentReference, IList points) {
      Reference createdRef = null;

      try {
        CreatedEntity = parent.createChildEntity(metaclass, template);
      } catch (VetoException e) {
      }

      if (CreatedEntity != null && parentReference != null && isCreateReference(CreatedEntity, parentReference, referenceTemplate)) {

        createdRef = FindReferenceForEntity(CreatedEntity, parentReference);

        if (createdRef == null) {
          try {
            createdRef = parentReference.addReference(CreatedEntity, referenceTemplate);
          } catch (VetoException e) {
          }
        }

        if (createdRef != null && points != null) {
          DesignPropUtil.SaveReferencePoints(createdRef, points);
        }
      }

      return createdRef;
    }

    /// <summary>
    /// Lets a subclass keep the link entity but skip making its reference; the default always
    /// creates one.
    /// </summary>
    virtual protected bool isCreateReference(Entity origin, Reference parentRef, Reference template) {
      return true;
    }

    /// <summary>
    /// By default the parent is the source reference's entity, so the source element owns the link.
    /// The casts throw if a parameter is set but is not a Reference.
    /// </summary>
    virtual protected void ResolveLinkParticipants(IActionContext context, out Entity parent, out Reference parentRef, out Reference source, out Reference destination) {
      source = (Reference) context.GetParameter("Source");
      destination = (Reference) context.GetParameter("Destination");

      parentRef = source;
      parent = (parentRef != null) ? parentRef.getEntity() : null;
    }

    /// <summary>
    /// The participant argument takes precedence; the context's "Source" is used only when the
    /// participant has no entity. The destination may be null and the template is still built.
    /// </summary>
    public override bool CanAcceptSource(IActionContext context, Element participant) {
      bool canAccept = false;

      // first try to get the entity for the participant
      Entity source = GetEntity(participant);

      // if there's no participant (e.g. we're calling this method from
      // CheckHandle)
      // try to get the source from the context
      // bug 5D37D1
      if (source == null) {
        source = GetEntity(context.GetParameter("Source") as Element);
      }

      // get the destination
      Entity destination = GetEntity(context.GetParameter("Destination") as Element);

      if (source != null) {
        Entity template = context.Template;
        TemplateHelper.CreateTemplateForLink(ref template, source, destination);
        // The "CreateAction" flag is set on the template before the source entity is asked.
        template.setObjectPropertyValue("CreateAction", true);
        try {
          canAccept = source.canCreateChildEntity(adjustRegistrationClass(source, ElementRegistrationClass), template);
        } catch (VetoException e) {
        }
      } else {
        // also try to get the metainfo from the participant class registration
        String sourceClass = (String)context.GetParameter("Sourceregclass");
        // The fallback needs both registration-class parameters; the source key is read as
        // "Sourceregclass", exactly as written.
        String destinationClass = (String)context.GetParameter("DestinationRegClass");
        if (sourceClass != null && destinationClass != null) {
          // Source is always null on this branch, so the destination entity is used; without it
          // the link is not accepted.
          Entity target = source != null ? source : GetEntity(context.GetParameter("Destination") as Element);
          // Asks the metainfo of the source registration class, in the target's "$language",
          // whether the adjusted link class can join it to the destination class.
          canAccept = target != null && ModelAccess.getInstance().getMetaInfo(sourceClass, target.getPropertyValue("$language")).canBeLinked(adjustRegistrationClass(target, ElementRegistrationClass), destinationClass);
        }
      }

      return canAccept;
    }

    /// <summary>
    /// A direct check needs both entities. Otherwise each missing side supplies its registration
    /// class from the context, and an existing side supplies it from its own metainfo. For example,
    /// with a known source and no destination, sourceClass comes from the source, destinationClass
    /// comes from "DestinationRegClass", and the source is the target.
    /// </summary>
    public override bool CanAcceptDestination(IActionContext context, Element participant) {
      bool canAccept = false;

      // get the source
      Entity source = GetEntity(context.GetParameter("Source") as Element);

      // first try to get the entity from the participant
      Entity destination = GetEntity(participant);

      // if the participant is null (e.g. CheckHandle) try the context
      // bug 5D37D1
      if (destination == null) {
        destination = GetEntity(context.GetParameter("Destination") as Element);
      }

      if (source != null && destination != null) {
        Entity template = context.Template;
        TemplateHelper.CreateTemplateForLink(ref template, source, destination);
        template.setObjectPropertyValue("CreateAction", true);
        try {
          canAccept = source.canCreateChildEntity(adjustRegistrationClass(source, ElementRegistrationClass), template);
        } catch (VetoException e) {
        }
      } else {
        // also try to get the metainfo from the participant class registration
        String sourceClass = (source == null) ? (String)context.GetParameter("Sourceregclass") :
                                                source.getMetaInfo().TheRegistrationClass;
        String destinationClass = (destination == null) ? (String)context.GetParameter("DestinationRegClass") : 
                                                          destination.getMetaInfo().TheRegistrationClass;

        if (sourceClass != null && destinationClass != null) {
          // The source is preferred as the target that supplies the language and the adjusted link
          // class; with neither entity, the link is refused.
          Entity target = source != null ? source : destination;
          canAccept = target != null && ModelAccess.getInstance().getMetaInfo(sourceClass, target.getPropertyValue("$language")).canBeLinked(adjustRegistrationClass(target, ElementRegistrationClass), destinationClass);
        }
      }
      return canAccept;
    }
  }
}
