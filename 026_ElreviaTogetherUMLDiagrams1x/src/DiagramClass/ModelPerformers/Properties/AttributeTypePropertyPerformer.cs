/*
 * Treats an attribute's type as a referenced type bound to $typeName, @mod__type, $TypeRefElement,
 * @mod__typeReferencedElement and TypeLink.
 */
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
    internal class AttributeTypePropertyPerformer : ReferencedTypePropertyPerformer
	{
        public AttributeTypePropertyPerformer()
            : base("$typeName", "@mod__type", "$TypeRefElement", 
                    "@mod__typeReferencedElement", "TypeLink")
        {}
	}
}
