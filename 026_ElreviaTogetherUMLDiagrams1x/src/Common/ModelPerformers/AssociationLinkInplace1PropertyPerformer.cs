using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Performs get/set/canset/add/canadd operations to show/edit the upper label of an association link.
    /// </summary>
    public class AssociationLinkInplace1PropertyPerformer : BasicInplacePropertyPerformer
    {
        /// <summary>
        /// Flag that indicates, if this is the client label performer or the supplier label performer
        /// </summary>
        private bool myClient;

        /// <summary>
        /// Custom constructor.
        /// </summary>
        /// <param name="client">
        /// Flag that indicates, if this is the client label performer or the supplier label performer
        /// </param>
        public AssociationLinkInplace1PropertyPerformer (bool client)
        {
            // Chooses whether the label is built for the client end or the supplier end.
            myClient = client;
        }

        /// <summary>
        /// Gets the value of the property with the specified name of the specified element. The method 
        /// returns <tt>null</tt> if the specified element has no property with the specified name.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <returns>
        /// property value, e.g. +Foo[0..*].
        /// </returns>
        protected override string GetValue(Element element, string propName)
        {
            // The label is always built from the entity, whatever property name is asked for, e.g.
            // "+Foo[0..*]".
            return ComplexLabelTextUtil.createAssociationLinkUpperLabel(ModelSearchHelper.GetEntity(element), myClient);
        }

        /// <summary>
        /// Checks if it is possible to set the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// Is always false, cause this property can only be changed (indirectly) by the item topologies.
        /// </returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            // The upper label is read only: setting is always refused.
            return false;
        }

        /// <summary>
        /// Sets the value for the property with the specified name of the specified element and returns the property.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// always null.
        /// </returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // Nothing is written, so the result is always null.
            return null;
        }

        /// <summary>
        /// Checks if it is possible to add the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <returns>
        /// always false.
        /// </returns>
        protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            // Adding the property is never allowed.
            return false;
        }

        /// <summary>
        /// Adds a new property with the specified name and value to the specified element. The method may fail
        /// returning <tt>null</tt> for example, if the specified element cannot be modified.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <returns>
        /// always null.
        /// </returns>
        protected override Property AddProperty(Element element, string propName, string propValue)
        {
            // Nothing is added, so the result is always null.
            return null;
        }
    }
}
