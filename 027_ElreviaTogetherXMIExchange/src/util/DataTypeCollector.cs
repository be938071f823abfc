/*
 * Gathers the data types referenced during export and writes them as XMI 1.1 data type elements
 * afterwards. The shared list holds entities and plain type names side by side, each added once.
 * The add methods return the model id, so callers can reference a type before it is written.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.util
{
    public class DataTypeCollector : ElementCollectorImpl
    {

        public DataTypeCollector()
            : base(null)
        {
        }


        public override void addElement(Entity dataType)
        {
            if (dataType != null && !myElements.Contains(dataType))
            {
                myElements.Add(dataType);
            }
        }

        /// <summary>
        /// The model id is looked up whether or not the entity was newly added.
        /// </summary>
        public virtual String addDataType(Entity dataType)
        {
            if (dataType != null && !myElements.Contains(dataType))
            {
                myElements.Add(dataType);
            }

            return XMI11Export.getModelID(dataType);
        }

        public virtual String addDataType(String dataTypeName)
        {
            // ArrayList.Contains compares strings by value, so the same name added twice is stored
            // once.
            if (dataTypeName != null && !myElements.Contains(dataTypeName))
            {
                myElements.Add(dataTypeName);
            }

            return XMI11Export.getModelID(dataTypeName);
        }

        public override void write(XMLWriter writer)
        {
            int idx;
            for (idx = 0; idx < myElements.Count; idx++)
            {
                Object dataType = myElements[idx];
                String modelID = XMI11Export.getModelID(dataType);
                XMIExchange.elements.XMIDataType xWriter;

                if (dataType is Element)
                {
                    xWriter = new XMIExchange.elements.XMIDataType(writer, (Entity)dataType);
                }
                else if (dataType is String)
                {
                    xWriter = new XMIExchange.elements.XMIDataType(writer, (String)dataType);
                }
                else
                {
                    // Entries that are neither a model element nor a string produce no output.
                    continue;
                }
                xWriter.writeXMI11Element();
            }
        }
    }
}
