/*
 * Limits shallow history pseudostates to one per parent. CanCreate scans the parent's child
 * entities for one whose $registrationClass is "rc:pseudostate:shallowhistory", and only when none
 * is found does it defer to the base checks for the "shallowHistory" kind.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behaviour for model (UML 2.5) elements.</p>
 */
internal class ShallowHistoryCreatePerformer : CreatePseudoStatePerformer
{
    public ShallowHistoryCreatePerformer() : base("shallowHistory")
    {
    }

    override protected bool CanCreate(Entity parent, string childMetaclass, Entity template)
    {
        bool hasShallowHistory = false;

        // The parent is cast to Container, so a parent that is not a Container throws
        // InvalidCastException here.
        EntityEnumeration childEntities = ((Container) parent).childEntities();
        while ( childEntities.hasMoreElements())
        {
            if ("rc:pseudostate:shallowhistory" == childEntities.next().getPropertyValue("$registrationClass"))
            {
                hasShallowHistory = true;
                break;
            }
        }

        // Short-circuit evaluation skips the base check once a shallow history has been found.
        return !hasShallowHistory && base.CanCreate(parent, childMetaclass, template);
    }
}
}
