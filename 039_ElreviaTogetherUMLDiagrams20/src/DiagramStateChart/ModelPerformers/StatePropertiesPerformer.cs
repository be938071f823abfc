/*
 * Derives four read-only state flags from a state's children and passes every other property to
 * the base PropertiesPerformer. GetValue counts direct children by the metaclass in their unique
 * name, Region20 or submachine, and returns bool.TrueString or bool.FalseString. CanSetValue
 * refuses writes to the four flags, and SetValue forwards entity writes to the base.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behaviour for model (UML 2.5) elements.</p>
 */
internal class StatePropertiesPerformer : Elrevia.Together.ModelBasics.DesignPerformers.PropertiesPerformer
{
    override protected string GetValue(Element element, string propName)
    {
        // Non-entity elements yield an empty string for every property, including ones the base
        // would otherwise answer.
        if (!(element is Entity)) return "";
        
        Entity entity = (Entity)element;

        string result = "";
        switch (propName)
        {
            case "$isCompositeState":
                // Example: a state with two Region20 children is composite and orthogonal. With
                // one region it is composite but not orthogonal.
                result = (GetChildCount(entity, "Region20") > 0) ? bool.TrueString : bool.FalseString;
                break;
            case "$isOrthogonalState":
                result = (GetChildCount(entity, "Region20") > 1) ? bool.TrueString : bool.FalseString;
                break;
            case "$isSimpleState":
                // A state is simple only when no child is a Region20 or a submachine. A state with
                // one submachine and no regions is therefore not simple, but it is a submachine
                // state.
                result = (GetChildCount(entity, new []{"Region20", "submachine"}) == 0) ? bool.TrueString : bool.FalseString;
                break;
            case "$isSubmachineState":
                result = (GetChildCount(entity, "submachine") > 0) ? bool.TrueString : bool.FalseString;
                break;
            default:
                result = base.GetValue(element, propName);
                break;
        }

        return result;
    }

    /// <summary>
    /// The four derived flags can never be set; every other name follows the base rule.
    /// </summary>
    override protected bool CanSetValue(Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
    {
        bool canSetValue = false;

        switch (propName)
        {
            case "$isCompositeState":
            case "$isOrthogonalState":
            case "$isSimpleState":
            case "$isSubmachineState":
                canSetValue = false;
                break;
            default:
                canSetValue = base.CanSetValue(element, propName, propValue, template);
                break;
        }

        return canSetValue; 
    }

    /// <summary>
    /// Non-entity elements get null and the base is not called; for entities the write goes
    /// straight to the base.
    /// </summary>
    override protected Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
    {
        if (!(element is Entity)) return null;

        Entity entity = (Entity) element;
        Elrevia.Together.OpenAPI3.Model.Elements.Property result = null;

        result = base.SetValue(element, propName, propValue, template);

        return result;
    }

    /// <summary>
    /// Counts only direct children from entity.children(), comparing metaclass strings by value. A
    /// state with no children gives 0.
    /// </summary>
    private int GetChildCount(Entity entity, string metaclass)
    {
        int childCount = 0;
        EntityEnumeration children = entity.children();
        while (children.hasMoreElements())
        {
           if (children.next().getUniqueName().getMetaclass() == metaclass)
           {
               childCount++;
           }
        }
        return childCount;
    }
    
    /// <summary>
    /// A child is counted once for each array entry its metaclass equals, so with distinct entries
    /// each child counts at most once.
    /// </summary>
    private int GetChildCount(Entity entity, string[] metaclasses)
    {
        int childCount = 0;
        EntityEnumeration children = entity.children();
        while (children.hasMoreElements())
        {
            string mc = children.next().getUniqueName().getMetaclass();
            foreach (string metaclass in metaclasses)
            {
                if (mc == metaclass)
                {
                    childCount++;
                }
            }
        }
        return childCount;
    }
}
}
