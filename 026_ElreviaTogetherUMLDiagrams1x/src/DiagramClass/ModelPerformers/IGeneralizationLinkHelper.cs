/*
 * Declares what a generalization-link helper offers over model entities: adjusting a link's
 * metaclass and registration class, checking for existing links, inheritance and interfaces,
 * mapping a link metaclass to a property name, and listing inheritance link metaclasses.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    public interface IGeneralizationLinkHelper
    {
        string AdjustLinkMetaclass(Entity source, Entity destination, string childRegclass);
        string AdjustLinkRegistrationClass(Entity source, Entity destination, string childRegclass);
        bool IsLinkExists(Entity parent, Entity source, Entity destination);
        bool IsInterface(Entity entity);
        string GetDSPropertyName(string linkMetaclass);
        bool IsInheritanceExists(Entity clazz, Entity superClass);
        string[] InheritanceLinkMetaClasses { get; }
    }
}
