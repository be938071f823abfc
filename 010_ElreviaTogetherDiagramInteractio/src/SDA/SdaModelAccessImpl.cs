/*
 * Creates SdaModel instances for interaction diagrams: one overload wraps an existing diagram, and
 * the other creates a new Sequence view diagram under a parent entity with a name not yet in use.
 * Each name is probed through canCreateChildReferenceCollection, which can rewrite the template's
 * $name, and the candidates run baseName, baseName(1), baseName(2) until one comes back unchanged.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using System.Collections;

namespace Elrevia.Together.DiagramInteraction.SDA
{
    public class SdaModelAccessImpl : SdaModelAccess
    {
        #region SdaModelAccess Members

        public override SdaModel setupModel(ReferenceCollection diagram)
        {
            return new SdaModelImpl(diagram);
        }

        public override SdaModel setupModel(Entity parent, string baseName)
        {
            // Passed by ref to getNextDiagramNumber; it holds the suffix the next candidate will
            // use.
            int suffix = 0;
            Entity entityTemplate =
                ModelAccess.getInstance().createEntityTemplate();
            Hashtable elementProperties = new Hashtable();
            elementProperties["@ViewType"] = "Sequence";
            string nextDiagramName = getNextDiagramNumber(baseName, ref suffix);
            elementProperties["$name"] = nextDiagramName;
            entityTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
            try
            {
                // If this first check fails, the loop is skipped and creation is still attempted;
                // a VetoException from the model is caught below and yields null.
                if (parent.canCreateChildReferenceCollection(
                    "Interaction Diagram", entityTemplate))
                {
                    // make sure we have a free diagram name
                    string nameToCheck = (string)elementProperties["$name"];
                    // The model's check writes the name it would give into the template's $name
                    // (048's CreateRefCollectionPerformer numbers a name whose file is there), so a
                    // name read back that differs means the candidate is taken.
                    while (nextDiagramName != nameToCheck)
                    {
                        nextDiagramName = getNextDiagramNumber(baseName, ref suffix);
                        elementProperties["$name"] = nextDiagramName;
                        if (!parent.canCreateChildReferenceCollection(
                            "Interaction Diagram", entityTemplate))
                        {
                            // Ends the search with null as soon as the model refuses a later
                            // candidate.
                            return null;
                        }
                        nameToCheck = (string)elementProperties["$name"];
                    }
                }

                ReferenceCollection diagram =
                    parent.createChildReferenceCollection(
                    "Interaction Diagram", entityTemplate);

                if (diagram != null)
                {
                    return new SdaModelImpl(diagram, false);
                }
            }
            catch (VetoException)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns baseName when the counter is 0 and baseName(n) otherwise, then increments the
        /// counter: starting from 0 the calls give Flow, then Flow(1), then Flow(2).
        /// </summary>
        private string getNextDiagramNumber(string baseName, ref int lastNumber)
        {
            string result;
            if (lastNumber == 0)
            {
                result = baseName;
            }
            else
            {
                result = string.Format("{0}({1})", baseName, lastNumber);
            }
            lastNumber = lastNumber + 1;
            return result;
        }
        #endregion
    }
}
