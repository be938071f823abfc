/*
 * Offers the three UML aggregation kinds (none, shared, composite) as combo box choices. Their
 * labels are resolved through the caller's resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

/// <summary>
/// <code>AggregationKindEditor</code> is a <code>ComboBoxEditor</code> for the aggregation kind values.
/// </summary>
internal class AggregationKindEditor : ComboBoxEditor
{
    public AggregationKindEditor() : base("$property.editor.common.aggregation_kind", true)
    {
    }

    protected override string[,] GetData()
    {
        // Each row pairs the value stored in the model with the key used to look up its label.
        string[,] arrayOfValues = {{"$aggregationNone", "aggregation.none"}, {"$aggregationShared", "aggregation.shared"}
            , {"$aggregationComposite", "aggregation.composite"}
        };

        return arrayOfValues;
    }

    protected override IResProvider GetResourceProvider()
    {
        return ResourcesAccess.ResManager.CallerResourceProvider();
    }
}
