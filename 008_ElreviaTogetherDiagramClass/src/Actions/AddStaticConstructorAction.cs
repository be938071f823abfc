/*
 * Adds a static constructor by reusing the constructor action's availability logic with a stricter
 * check: it is refused when the class already has a live constructor that counts as static. Before
 * creation it marks the new element static unless the parent is a module. It replaces the base
 * preparation, so it does no template lookup and sets no visibility.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramClass.Actions
{
	public class AddStaticConstructorAction : AddConstructorAction
	{
        public AddStaticConstructorAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public AddStaticConstructorAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
        {
        }

        override protected bool DoCustomCheck(Entity clazz)
        {
            return !HasConstructor(clazz);
        }

		protected override void PrepareContext(IActionContext context)
		{
            Entity parent = GetRealParent(context);

            if (parent != null)
            {
                MetaInfo parentMeta = OpenAPI3.Model.Elements.ModelAccess.getInstance().getMetaInfo(parent);
                // Module parents get no @Static property, which matches HasConstructor, where
                // every constructor of a module counts as static.
                if ("mt:Module" != parentMeta.TheMetaType)
                {
                    base.AddElementPropertyToContext(context, "@Static",
                        bool.TrueString);
                }
            }
        }

        private bool HasConstructor(Entity clazz)
        {
            bool result = false;

            EntityEnumeration eeChildren = clazz.childEntities();
            while (eeChildren.hasMoreElements())
            {
                Entity entity = eeChildren.next();
                if (!entity.isDeleted())
                {
                    MetaInfo meta = OpenAPI3.Model.Elements.ModelAccess.getInstance().getMetaInfo(entity);
                    MetaInfo classMeta = OpenAPI3.Model.Elements.ModelAccess.getInstance().getMetaInfo(clazz);
                    if ("mt:Constructor".Equals(meta.TheMetaType))
                    {
                        // A constructor counts as static when the class is a module or when its
                        // @Static value equals "True" exactly. For example, a non-module class
                        // whose only constructor has @Static "False" still allows one to be added.
                        if ("mt:Module".Equals(classMeta.TheMetaType) ||
                            bool.TrueString.Equals(
                                entity.getPropertyValue("@Static")))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }
	}
}
