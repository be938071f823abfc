/*
 * Offers destructor creation only on an element that has no live destructor child, found by
 * scanning its children's metatypes. Creation goes directly under the subject. Context preparation
 * is emptied, so no template lookup and no visibility property are added before creation.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramClass.Actions
{
    public class AddDestructorAction : BaseCreateCodeElementAction
    {
        public AddDestructorAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "rc:Destructor")
        {
        }

        public AddDestructorAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
        {
        }

        /// <summary>
        /// GetRealParent here returns the subject itself, so a null subject makes the action
        /// unavailable.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            bool result = false;

            if (base.CanApply(context))
            {
                Entity element = GetRealParent(context);
                if (element != null)
                {
                    result = this.DoCustomCheck(element);
                }
            }

            return result;
        }

        protected override Entity GetRealParent(IActionContext context)
        {
            return this.GetRealSubject(context);
        }
        
        protected bool DoCustomCheck(Entity objClass)
        {
            return !HasDestructor(objClass);
        }

        protected override void PrepareContext(IActionContext context)
        {
        }

        /// <summary>
        /// Walks the children and stops at the first one that is not deleted and whose metatype is
        /// "mt:Destructor". Deleted children are skipped, so a class whose only destructor was
        /// deleted can get a new one.
        /// </summary>
        private bool HasDestructor(Entity objClass)
        {
            bool result = false;

            EntityEnumeration eeChildren = objClass.childEntities();
            while (eeChildren.hasMoreElements())
            {
                Entity entity = eeChildren.next();
                if (!entity.isDeleted())
                {
                    MetaInfo meta = OpenAPI3.Model.Elements.ModelAccess.getInstance().getMetaInfo(entity);
                    if ("mt:Destructor".Equals(meta.TheMetaType))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
