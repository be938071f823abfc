using Elrevia.Together.ModelBasics.DesignPerformers;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
    /// <summary>
    /// PropertyPerformer, that calculates the properties of classifier attribute, including name.
    /// </summary>
    public class AttributeNamePropertyPerformer : NamePropertyPerformer
    {
        private static readonly string MSG_DUPLICATE_NAME = ResManager.CallerResourceProvider().GetString("duplicate_name");
        public AttributeNamePropertyPerformer()
        {}

        /// <summary>
        /// Check if parametr name is valid for attribute and is not already exist.
        /// </summary>
        /// <param name="element">Model element</param>
        /// <param name="propName">Property name</param>
        /// <param name="propValue">Setting value</param>
        /// <param name="template"></param>
        /// <returns>True if name is valid and unique.</returns>
        protected override bool CanSetValue (
            Element element, 
            string propName, 
            string propValue, 
            Element template)
        {
            bool result = false;
            // Only names that pass the base check are parsed and checked for duplicates.
            if (base.CanSetValue(element, propName, propValue, template))
            {
				string message;
				if( !InplaceParser.ValidateName( propValue, out message ) )
				{
						// An invalid name throws rather than returning false, so callers get the
						// parser's message.
						throw new VetoException( message );
				}

                result = true;
                string metaclass = element.getUniqueName().getMetaclass();
                // Only siblings with the same metaclass count, so an attribute may share a name
                // with, say, an operation.
                EntityEnumeration en = ((Container)element.getParent()).childEntities();
                while (en.hasMoreElements())
                {
                    Entity attrib = en.next();
                    // The element itself is skipped, so setting a name to its current value
                    // passes.
                    if (attrib != element)
                        if (attrib.getUniqueName().getMetaclass() == metaclass)
                            if (attrib.getPropertyValue("$name") == propValue)
                            {
                                result = false;
                                // A duplicate throws; result is never returned false from here.
                                throw new VetoException(MSG_DUPLICATE_NAME + propValue);
                            }
                }
            }
            return result;
        }
    }
}
