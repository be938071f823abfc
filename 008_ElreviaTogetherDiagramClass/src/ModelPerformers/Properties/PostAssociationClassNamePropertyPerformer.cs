/*
 * After the name of an association class, or of its class part, changes, copies the new name to
 * the other part so both share it. ClassUtils collects the pair from the renamed entity. When the
 * renamed entity's metaclass is "AssociationClass", the LinkAspect is renamed; otherwise the Class
 * is renamed.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Properties
{
    internal class PostAssociationClassNamePropertyPerformer : BasicPostPropertyPerformer
    {
        /// <summary>
        /// Set while this instance renames the partner. Any nested PostSetValue call reaching the
        /// same instance during that rename returns without acting, so the two parts do not rename
        /// each other in a loop.
        /// </summary>
        private bool myIsInvoked = false;
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            if (myIsInvoked == false)
            {
                try
                {
                    myIsInvoked = true;
                    Entity entity = ModelSearchHelper.GetEntity(element);
                    string metaclass = entity.getUniqueName().getMetaclass();
                    AssociationClass assClass = ClassUtils.CollectAssociationClass(entity);
                    Entity renamedEntity = (metaclass == "AssociationClass")
                        ? assClass.LinkAspect
                        : assClass.Class;
                    try
                    {
                        // If the partner's rename is vetoed, the veto is ignored and the two names
                        // stay different.
                        renamedEntity.setPropertyValue("$name", newValue);
                    }
                    catch (OpenAPI3.Model.Elements.VetoException) { }
                }
                finally
                {
                    // Reset in finally, so an exception while collecting or renaming cannot leave
                    // the guard set and block every later rename.
                    myIsInvoked = false;
                }
            }
        }
    }
}
