/*
 * Keeps a state's invariant as the $body of its first Constraint child entity, reading it from
 * there and writing it back there.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behaviour for model (UML 2.5) elements.</p>
 */
internal class StateInvariantPropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertyPerformer
{
    public StateInvariantPropertyPerformer() : base("@stateInvariant")
    {
    }

    /// <summary>
    /// Returns null, not an empty string, when the entity has no Constraint child.
    /// </summary>
    override protected string GetValue(Element element, string propName)
    {
        string value = null;
        
        Entity entity = ModelSearchHelper.GetEntity(element);
        Entity child = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");
        if ( child != null)
        {
            value = child.getPropertyValue("$body");
        }
        
        return value;
    }
    
    /// <summary>
    /// If no Constraint child exists, one is created and named "State Invariant" before the body is
    /// set, even when propValue is null. The returned Property is the one setPropertyValue gives
    /// for $body.
    /// </summary>
    override protected Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
    {
        Entity entity = ModelSearchHelper.GetEntity(element);
        Entity child = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");
        if ( child == null)
        {
            child = entity.createChildEntity("Constraint", null);
            child.setPropertyValue("$name", "State Invariant");
        }

        return child.setPropertyValue("$body", propValue);
    }
}
}
