using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Sets the registration class of the Attribute.
    /// </summary>
    internal class AttributeRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public AttributeRegPropertyPerformer ()
        {
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement (Element element)
        {
            // Returned for every element, with no project or profile check, unlike the other
            // registration performers.
            return "rc:design:Attribute20";
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass (string metaClass, Element template, Entity parent)
        {
            // Returned for every new element, whatever metaclass or parent is given.
            return "rc:design:Attribute20";
        }
    }
}
