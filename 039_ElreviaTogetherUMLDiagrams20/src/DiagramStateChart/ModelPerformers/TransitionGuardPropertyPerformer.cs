/*
 * Keeps a transition's guard as the $body of its first Constraint child entity, creating that
 * child only when a non-null value is written.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behaviour for model (UML 2.5) elements.</p>
 */
internal class TransitionGuardPropertyPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertyPerformer
{
    public TransitionGuardPropertyPerformer() : base("@guard")
    {
    }

    /// <summary>
    /// Returns null when no Constraint child exists.
    /// </summary>
    override protected string GetValue(Element element, string propName)
    {
        string value = null;
        
        Entity entity = ModelSearchHelper.GetEntity(element);
        Entity child = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity , "Constraint" );
        if ( child != null)
        {
            value = child.getPropertyValue("$body");
        }
        
        return value;
    }
    
    override protected Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template)
    {
        Entity entity = ModelSearchHelper.GetEntity(element);
        Entity child = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");
        // A null propValue never creates a constraint. A newly created one is named "guard".
        if ( child == null && propValue != null)
        {
            child = entity.createChildEntity("Constraint", null);
            child.setPropertyValue("$name", "guard");
        }

        // With an existing constraint, even a null value is written through to its body. With no
        // constraint and a null value, nothing changes and null is returned.
        if (child != null)
        {
            return child.setPropertyValue("$body", propValue);
        }

        return null;
    }
 }
}
