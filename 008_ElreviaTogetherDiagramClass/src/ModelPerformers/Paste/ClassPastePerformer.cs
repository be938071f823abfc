/*
 * Keeps pasted or moved class members consistent with their new owner. After the base paste or
 * move step completes, both hooks pass the resulting entity and its container to one helper. That
 * helper clears the abstract flag on an operation, property or indexer that is abstract while its
 * new container is not.
 */
using Elrevia.Together.ModelPerformers.CopyPaste;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Paste
{
    public class ClassPastePerformer : SciPasteNodePerformer
    {
        protected override void PostPasteElement(Element element, Entity newEntity, Entity container, IClipboardBuffer buffer)
        {
            base.PostPasteElement(element, newEntity, container, buffer);
            FixUpAbstractProperty(newEntity, container);
        }
        protected override void PostMoveElement(Element element, Entity entity, Entity container, Entity target, Entity template, UniqueNameDescriptor descriptor)
        {
            base.PostMoveElement(element, entity, container, target, template, descriptor);
            FixUpAbstractProperty(entity, container);
        }

        /// <summary>
        /// Compares the "$abstract" texts with bool.TrueString, so any other value, including null,
        /// counts as not abstract. Example: an abstract operation pasted into a class whose
        /// "$abstract" is "False" is set to "False", while one pasted into an abstract class keeps
        /// "True".
        /// </summary>
        private void FixUpAbstractProperty(Entity member, Entity container)
        {
            MetaInfo mdata = ModelAccess.getInstance().getMetaInfo(member);
            // Other metatypes, such as attributes or nested classes, are left untouched.
            if ("mt:Operation" == mdata.TheMetaType || "mt:Property" == mdata.TheMetaType || "mt:Indexer" == mdata.TheMetaType)
            {
                bool containerAbstract = container.getPropertyValue("$abstract") == bool.TrueString;
                bool memberAbstract = member.getPropertyValue("$abstract") == bool.TrueString;
                if (memberAbstract == true && containerAbstract == false)
                {
                    // If the model vetoes the change, the member stays abstract and the veto is
                    // swallowed, so the paste or move still completes.
                    try
                    {
                        member.setPropertyValue("$abstract", bool.FalseString);
                    }
                    catch (VetoException)
                    {

                    }
                }
            }
        }
    }
}
