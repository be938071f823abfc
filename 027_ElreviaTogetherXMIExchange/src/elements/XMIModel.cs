/*
 * Describes the model element as an XMI package whose registry class is "xmi:model". When built
 * with a writer, it names its element "Model" and takes its ID from XMI11Export.getElementID. When
 * built from a parent entity alone, it only records that entity.
 */
using System.Drawing.Text;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
    public class XMIModel : XMIPackage
    {
        public override string getRegClass() {
            return "xmi:model";
        }

        /// <summary>
        /// Uses the one entity as both parent and element, and assigns neither myName nor myID,
        /// unlike the writer constructor below.
        /// </summary>
        public XMIModel(Entity parent) {
            this.myParent =  parent;
            this.myElement = parent;
        }

        #region Constructors

        /// <summary>
        /// Creates a XMI model.
        /// </summary>
        /// <param name="writer">Target XML writer.</param>
        /// <param name="element">Entity.</param>
        public XMIModel(XMLWriter writer, Entity element)
            : base(writer, element)
        {
            // Runs after the base constructor, so the name and ID assigned here are what this
            // instance keeps.
            myName = XMINames.MODEL;
            myID   = Elrevia.Together.XMIExchange.util.XMI11Export.getElementID(myElement);
        }

        #endregion

        #region Store Routine

        /// <summary>
        /// The empty override means a model sets no entity properties in this step.
        /// </summary>
        public override void setEntityProperties() {
        }
        #endregion
    }
}
