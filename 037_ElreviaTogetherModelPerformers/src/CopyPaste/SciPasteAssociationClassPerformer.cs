/*
 * Moves a pasted association class to a new container by relocating its underlying code element.
 * Before the move it records the destination of the entity's association-class connector child.
 * After the move that destination's "SciElement" property is pointed at the moved code element.
 * The model element is then rebound to the moved code and a descriptor is built from it. The
 * caller's container reference may be replaced by the resolved entity container. Exceptions are
 * logged, not thrown, and the method returns whatever result had been set by then.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using BC = Elrevia.SCI;
using DMAccess = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <include file='Doc/C#/SciPasteAssociationClassPerformer.cs.xml' path='AssociationClassPastePerformer/SciPasteAssociationClassPerformer/Class[@name="SciPasteAssociationClassPerformer"]/ClassExplain/*'/>
	public class SciPasteAssociationClassPerformer : SciPasteNodePerformer
	{
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
            UniqueNameDescriptor result = null;

            try
            {
                // Keeps the caller's original target, because container is reassigned below and
                // PostMoveElement needs both the old and the new one.
                Entity originContainer = container;
                Entity entity = ModelSearchHelper.GetEntity(element);
                if (entity != null)
                {
                    Entity originDestination = null;
                    EntityEnumeration enumeration = entity.children();
                    Entity child;
                    while (enumeration.hasMoreElements())
                    {
                        child = enumeration.next();
                        // Only the first connector-aspect child counts; with none,
                        // originDestination stays null and no property is updated later.
                        if (child.getUniqueName().getMetaclass() == "AssociationClassConnectorAspect")
                        {
                            originDestination = ((Link)child).Destination as Entity;
                            break;
                        }
                    }
                    // A missing code container, code element or moved element ends the move with a
                    // null descriptor before the connector property or bindings are touched.
                    BC.SciContainer sciContainer = GetSciContainer(container, element);
                    if (sciContainer == null)
                    {
                        return result;
                    }
                    // Reassigns the ref parameter, so the caller receives the entity container
                    // matching the resolved code container.
                    container = GetEntityContainer(sciContainer as BC.SciObject, container);
                    BC.SciElement codeElement = Basics.SciUtils.FindCodeElement(element);
                    if (codeElement == null)
                    {
                        return result;
                    }
                    BC.SciElement sciElement = MoveSciElement(sciContainer, codeElement);
                    if (sciElement == null)
                    {
                        return result;
                    }
                    if (originDestination != null)
                    {
                        originDestination.setObjectPropertyValue("SciElement", sciElement);
                    }

                    // Binding comes before building the descriptor and running the post-move step,
                    // both of which work from the moved code element.
                    BindSciObject(element, sciElement);
                    result = CreateUniqueNameDescriptor(sciElement, element, container);
                    PostMoveElement(element, entity, container, originContainer, template, result);

                }
            }
            catch (Exception e)
            {
                // Exceptions are swallowed after tracing, so a failure inside PostMoveElement
                // still returns the descriptor created just before it.
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("ModelPerformers", this, e);
            }
            return result;
        }


	}
}
