/*
 * Offers five fixed cardinality choices as combo box entries. Each row repeats the same text in
 * both columns.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

/// <summary>
/// <code>CardinalityEditor</code> is a <code>ComboBoxEditor</code> for the cardinality values.
/// </summary>
internal class CardinalityEditor : ComboBoxEditor
{
    public CardinalityEditor() : base("$property.editor.common.cardinality", false)
    {
    }

    protected override string[,] GetData()
    {
        string[,] arrayOfValues = {{"0..1", "0..1"}, {"1", "1"}, {"2", "2"}, {"0..*", "0..*"}, {"1..*", "1..*"}};

        return arrayOfValues;
    }

    /// <summary>
    /// No resource provider is supplied, because the entries are plain text rather than resource
    /// keys.
    /// </summary>
    protected override IResProvider GetResourceProvider()
    {
        return null;
    }
}
