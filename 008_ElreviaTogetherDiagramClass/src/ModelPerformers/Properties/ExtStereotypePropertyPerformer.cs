/*
 * Maps the source-code element behind a model element to a stereotype name, which serves as the
 * internal stereotype. The code element is found through SciUtils, and its kind picks the text.
 * Plain classes, unlisted kinds and ordinary methods get null. Fields become "enum_value" only
 * inside an enum, and methods become "operator" only when they are not accessors and carry the
 * operator-overload flag. One instance is created lazily through Instance; the private constructor
 * keeps others from being made.
 */
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Properties
{
    internal class ExtStereotypePropertyPerformer : StereotypePropertyPerformer
    {
        private static ExtStereotypePropertyPerformer ourInstance;

        /// <summary>
        /// Creates the instance on first access and returns that same object on every later access.
        /// </summary>
        public static ExtStereotypePropertyPerformer Instance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new ExtStereotypePropertyPerformer();
                }
                return ourInstance;
            }
        }

        private ExtStereotypePropertyPerformer()
        {
        }

        protected override string GetInternalStereotype(Element element)
        {
            // Stays null when no code element is found or when its kind has no stereotype.
            string stereotype = null;
            // The entity is needed only in the field case, to reach its parent.
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciElement sciElement = SciUtils.FindCodeElement(element);
            if (sciElement != null)
            {
                switch (sciElement.Kind)
                {
                    // Plain classes fall through with a null stereotype, unlike structs, unions
                    // and the other kinds below.
                    case SciElementKind.eClass:
                        break;
                    case SciElementKind.eDispInterface:
                        stereotype = "dispinterface";
                        break;
                    case SciElementKind.eStruct:
                        stereotype = "struct";
                        break;
                    case SciElementKind.eUnion:
                        stereotype = "union";
                        break;
                    case SciElementKind.eAlias:
                        stereotype = "type";
                        break;
                    case SciElementKind.eEnum:
                        stereotype = "enumeration";
                        break;
                    case SciElementKind.eDelegate:
                        stereotype = "delegate";
                        break;
                    case SciElementKind.eModule:
                        stereotype = "module";
                        break;
                    case SciElementKind.eEvent:
                        stereotype = "event";
                        break;
                    case SciElementKind.eProperty:
                        stereotype = "property";
                        break;
                    case SciElementKind.eField:
                    {
                        // The parent entity's code element decides: a field inside an enum becomes
                        // "enum_value", and any other field keeps null.
                        Entity parentEntity = entity.getParent();
                        SciElement parent = SciHelperAccess.SciHelper.FindSciElement(parentEntity);
                        if (parent.Kind != SciElementKind.eEnum)
                        {
                            break;
                        }
                        stereotype = "enum_value";
                        break;
                    }
                    case SciElementKind.eIndexer:
                        stereotype = "indexer";
                        break;
                    case SciElementKind.eConstructor:
                        stereotype = "constructor";
                        break;
                    case SciElementKind.eDestructor:
                        stereotype = "destructor";
                        break;
                    case SciElementKind.eMethod:
                        // Accessors are excluded even though their kind is eMethod. For other
                        // methods, the OperatorOverload entry of SciProperties is read as a bool.
                        if (sciElement is SciAccessor == false)
                        {
                            bool operatorOverload = sciElement.SciProperties[SciProperty.OperatorOverload];
                            if (operatorOverload)
                            {
                                stereotype = "operator";
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return stereotype;
        }
    }
}
