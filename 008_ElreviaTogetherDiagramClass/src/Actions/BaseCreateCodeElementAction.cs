/*
 * Base for actions that create a code element as a diagram node. It resolves the parent, skips
 * library elements, fills the action context, and then lets the node-creation base do the work.
 * Entity creation and both ways of finishing the in-place name edit are wrapped in the same
 * source-policy bracket: the policy is set for the entity, reference renaming is turned off and
 * file renaming on, and finally file renaming goes off and reference renaming on again. Subclasses
 * tailor it by overriding PrepareContext and GetRealParent.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.SciService;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
    public class BaseCreateCodeElementAction : Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction
    {
        public BaseCreateCodeElementAction(AbstractAction.ActionInitializer initializer, string sMetaclass, string linkActionId)
            : base(initializer, sMetaclass, null, linkActionId)
        { }
        
        public BaseCreateCodeElementAction(AbstractAction.ActionInitializer initializer, string sMetaclass)
            : this(initializer, sMetaclass, null)
        { }        

        /// <summary>
        /// Uses the resolved parent, so on a diagram the library check is made against the
        /// diagram's owner.
        /// </summary>
        public override bool IsApplicable(IActionContext context)
        {
            Entity realSubject = GetRealParent(context);
            return !IsLibraryElement(context, realSubject) && base.IsApplicable(context);
        }

        public override bool Apply(IActionContext context)
        {
            // Preparation must run first so that the properties it adds are already in the context
            // when the base creates the node.
            PrepareContext(context);
            return base.Apply(context);
        }

        protected virtual void PrepareContext(IActionContext context)
        {
            GetTemplate(context);

            Entity parent = GetRealParent(context);

            // A null parent or an interface parent gets no @visibility property, and any other
            // parent gets "public".
            if (parent != null &&
                parent.getUniqueName().getMetaclass() != "Interface")
            {
                base.AddElementPropertyToContext(context, "@visibility", "public");
            }
        }

        /// <summary>
        /// A subject in the diagram category is replaced by its parent, so dropping onto a diagram
        /// creates the element in the element that owns the diagram. Any other subject is itself
        /// the parent, and no subject gives null.
        /// </summary>
        protected override Entity GetRealParent(IActionContext context)
        {
            Entity realSubject = GetRealSubject(context);

            if (realSubject == null)
            {
                return null;
            }

            Entity realParent = null;

            MetaInfo metaInfo = realSubject.getModel().getMetaInfo(realSubject);
            if (metaInfo != null &&
                metaInfo.TheMetaCategory ==
                    "Category_Diagram")
            {
                realParent = realSubject.getParent();
            }
            else
            {
                realParent = realSubject;
            }

            return realParent;
        }

        protected override Entity CreateEntity(Entity parent, string metaclass, Entity template, IActionContext context)
        {
            SciPolicyService scp = (SciPolicyService)ServiceProvider.Instance.GetService(typeof(SciPolicyService));
            SciHelperAccess.SciHelper.setSciPolicy(parent);

            Entity entity = null;

            // The finally block turns file renaming off and reference renaming on even when
            // creation throws.
            try
            {
                scp.disableReferenceRename(true);
                scp.disableFileRename(false);
                entity = base.CreateEntity(parent, metaclass, template, context);
            }
            finally
            {
                scp.disableFileRename(true);
                scp.disableReferenceRename(false);
            }

            return entity;
        }

        protected override Elrevia.Together.Diagram.Basics.Diagram.ShapeInplaceAdapter
            getShapeInplaceAdapter(IActionContext context)
        {
            bool createsLinkElement = false;
            // A non-null link-create action means the node comes from link creation, so the base
            // adapter is kept.
            Elrevia.Together.Diagram.Basics.Actions.ICreateElementAction lca = base.GetLinkCreateAction(context, out createsLinkElement);
            if (lca == null)
            {
                // The shape created is a node shape, wich also has a 
                // code element created for it. We need to rename this element,
                // renaming at the shape level is not adequate for the task
                return new CodeElementShapeInplaceAdapter(CreatedEntity);
            }
            else
            {
                return base.getShapeInplaceAdapter(context);
            }
        }

        protected override EditNodeHandler getEditNodeHandler()
        {
            return new EditNodeHandler(OnEditNodeFinished);
        }

        /// <summary>
        /// Runs the wrapped handler inside the same rename bracket as creation, with the entity
        /// created by this action as the policy target and null as the sender.
        /// </summary>
        private void OnEditNodeFinished(EditNodeHandler innerHandler,
            params object[] parameters)
        {
            SciPolicyService scp = (SciPolicyService)ServiceProvider.Instance.GetService(typeof(SciPolicyService));
            SciHelperAccess.SciHelper.setSciPolicy(CreatedEntity);

            try
            {
                scp.disableReferenceRename(true);
                scp.disableFileRename(false);
                innerHandler(null, parameters);
            }
            finally
            {
                scp.disableFileRename(true);
                scp.disableReferenceRename(false);
            }
        }

        /// <summary>
        /// Binds the in-place editor to the created code element, so the typed name is committed
        /// inside the rename bracket.
        /// </summary>
        private class CodeElementShapeInplaceAdapter :
            Elrevia.Together.Diagram.Basics.Diagram.ShapeInplaceAdapter
        {
            private Elrevia.Together.OpenAPI3.Model.Elements.Entity myCreatedEntity;

            internal CodeElementShapeInplaceAdapter(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
            {
                this.myCreatedEntity = entity;
            }

            public override void OnEditFinished(string newText)
            {
                SciPolicyService scp = (SciPolicyService)ServiceProvider.Instance.GetService(typeof(SciPolicyService));
                SciHelperAccess.SciHelper.setSciPolicy(this.myCreatedEntity);

                try
                {
                    scp.disableReferenceRename(true);
                    scp.disableFileRename(false);
                    base.OnEditFinished(newText);
                }
                finally
                {
                    scp.disableFileRename(true);
                    scp.disableReferenceRename(false);
                }
            }
        }
    }
}
