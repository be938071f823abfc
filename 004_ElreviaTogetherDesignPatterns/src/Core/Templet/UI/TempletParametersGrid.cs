/*
 * Builds a property sheet with one item per templet input parameter and writes edits from the grid
 * back into those parameters. Prepare, run by the constructor, subscribes to the grid's change
 * event and adds an item from CreateItem for each parameter. CreateItem picks the value type, the
 * ElementEditor and the converters from the parameter's type and validation string.
 * DoOnPropertyChanged copies the edited value into the parameter found by the item name, then
 * notifies the single callback set through setGridPropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.InternalAPI.UI.PropertySheet;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    internal class TempletParametersGrid : ITempletePropertyListener
    {
        public TempletParametersGrid(IDictionary<string, ITempletInputParameter> objParameters, int container)
        {
            m_objParameters = objParameters;
            containerID = container;
            Prepare();
        }

        /// <summary>
        /// Only valid after Prepare has run, which the constructor guarantees.
        /// </summary>
        public Control UI
        {
            get { return m_objPropertySheet.TgPropertyGrid.PropertyGridControl; }
        }

        private void Prepare()
        {
            m_objPropertySheet = new PropertySheet();
            m_objPropertySheet.TgPropertyGrid.OnPropertyChanged += DoOnPropertyChanged;

            foreach (ITempletInputParameter param in m_objParameters.Values)
            {
                m_objPropertySheet.TgPropertyGrid.Items.Add(CreateItem(param));
            }
        }

        private PropertySheetItem CreateItem(ITempletInputParameter objParameter)
        {
            PropertySheetItem item;

            Type valueType = typeof(string);

            // Creating an item also changes the parameter: a missing value takes the default, and
            // a model-element parameter whose value is not an Entity is reset to null, so the grid
            // never starts with a non-entity there.
            if (objParameter.DefaultValue != null && objParameter.Value == null)
            {
                objParameter.Value = objParameter.DefaultValue;
            }
            if (TempletVariableType.TVT_ModelElement.Equals(objParameter.Type))
            {
                valueType = typeof(Entity);
                if (!(objParameter.Value is Entity))
                {
                    objParameter.Value = null;
                }
            }

            item = new PropertySheetItem(objParameter.Name, valueType, objParameter.Value, objParameter.DisplayName, null, objParameter.Description);

            // A validation string mentioning any of these tokens gets the element chooser as its
            // editor; only model-element parameters also get a converter that shows entity names.
            if (objParameter.Validation != null)
            {
                if(objParameter.Validation.IndexOf("ClassName") >= 0 || objParameter.Validation.IndexOf("InterfaceName") >= 0
                   || objParameter.Validation.IndexOf("ClassifierName") >= 0 || objParameter.Validation.IndexOf("Element") >= 0)
                {
                    item.Editor = new ElementEditor(objParameter, containerID);
                    if (TempletVariableType.TVT_ModelElement.Equals(objParameter.Type))
                    {
                        item.Converter = new EntityTypeConverter();
                    }
                }
            }

            // An enumeration validation is handled after the editor check, so its converter
            // replaces the EntityTypeConverter set above.
            if (objParameter.Validation != null && objParameter.Validation.StartsWith("Enumeration{") &&
                objParameter.Validation.EndsWith("}"))
            {
                string s = objParameter.Validation.Substring("Enumeration{".Length);
                // Strips the prefix and the closing brace, then splits on commas without trimming;
                // for example, "Enumeration{A,B}" gives ["A", "B"], while "Enumeration{A, B}"
                // keeps the leading space in " B".
                string[] enumValues = s.Substring(0, s.Length - 1).Split(',');
                if(TempletVariableType.TVT_ModelElement.Equals(objParameter.Type))
                {
                    item.Converter = new EnumEntityConverter(objParameter.Entities, enumValues);
                }
                else {
                    string[,] data = new string[enumValues.Length, 2];

                    // Exactly True and False, in either order, form a boolean list whose stored
                    // values stay True and False but which displays localized texts; any other
                    // list displays each value as itself.
                    if(enumValues.Length == 2 &&
                       ((enumValues[0].Equals("True") && enumValues[1].Equals("False")) ||
                        (enumValues[1].Equals("True") && enumValues[0].Equals("False"))))
                    {
                        for (int i = 0; i < enumValues.Length; i++)
                        {
                            data[i, 0] = enumValues[i];
                            if(enumValues[i].Equals("True"))
                            {
                                data[i, 1] = DPResources.GetString("$pattern_template_boolean_ui_true");
                            }
                            else
                            {
                                data[i, 1] = DPResources.GetString("$pattern_template_boolean_ui_false");
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < enumValues.Length; i++)
                        {
                            data[i, 0] = enumValues[i];
                            data[i, 1] = enumValues[i];
                        }
                    }
                    item.Converter = new EnumTypeConverter(data);
                }
            }

            return item;
        }

        private void DoOnPropertyChanged(ITgPropertyGrid objSender, IPropertySheetItem item)
        {
            string name = item.Name;
            ITempletInputParameter param;
            // The item was created with the parameter's Name, so an edit is only written back when
            // the dictionary is keyed by that same name; other items are ignored and no callback
            // fires.
            if (m_objParameters.TryGetValue(name, out param))
            {
                param.Value = item.Value;
                if (callback != null)
                {
                    callback(this, param);
                }
            }
        }

        private GridPropertyChanged callback;

        private IDictionary<string, ITempletInputParameter> m_objParameters;

        private PropertySheet m_objPropertySheet;
        int containerID;

        /// <summary>
        /// Keeps one callback; a later call replaces the earlier one, and null turns notification
        /// off.
        /// </summary>
        public void setGridPropertyChanged(GridPropertyChanged cb)
        {
            callback = cb;
        }
    }
}
