/*
 * Builds the rows of the design-language parameter table. Each row is a ParameterData2 holding
 * five string values keyed by model property name, with the model entity as its identity.
 * GetPropertyItem turns each key into a grid item with its own editor. Rows come either from
 * existing Parameter entities through AddParameterProperties(Entity) or, for a new row, from fixed
 * defaults. The nested item classes read and write one key of the row, and ParametersEditor later
 * copies those keys back to the model.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
    public class DesignParameterPropertyHolder : ParameterPropertyHolder
    {
        public DesignParameterPropertyHolder(Entity e) : base(e)
        { }

        /// <summary>
        /// The passed property is not used. A new row gets the default name from the base class,
        /// type "Integer", direction "undefined", no multiplicity or default value, and a null
        /// identity.
        /// </summary>
        public override void AddNewParameterProperties(Property parameter)
        {
            AddParameterProperties(null);
        }

        public void AddParameterProperties(Entity parameter)
        {
            String parameterName = (parameter == null) ? GetDefaultPropertyName() : ((PropertyMap)parameter).getPropertyValue("$name");
            String parameterType = (parameter == null) ? "Integer" : ((PropertyMap)parameter).getPropertyValue("$typeName");
            String multiplicity = (parameter == null) ? null : ((PropertyMap)parameter).getPropertyValue("@multiplicity");
            String defaultValue = (parameter == null) ? null : ((PropertyMap)parameter).getPropertyValue("defaultValue");
            String direction = (parameter == null) ? "undefined" : ((PropertyMap)parameter).getPropertyValue("@direction");
            // These keys must match the cases in GetPropertyItem and the property names written
            // back by ParametersEditor, since the same strings are used to read the grid and to
            // set entity properties.
            ParameterData2 data = new ParameterData2(new String[,] { { "$name", parameterName }, { "$typeName", parameterType }, { "@multiplicity", multiplicity }, { "defaultValue", defaultValue }, { "@direction", direction } }, parameter);
            AddParameterProperties(data);
        }

        protected override PropertyItem GetPropertyItem(ParameterData2 data, string propertyName)
        {
            PropertyItem ret = null;
            switch (propertyName)
            {
                case "$name":
                    ret = base.GetPropertyItem(data, propertyName);
                    break;

                case "$typeName":
                    // The delegate lets the type item open a TypeExternalEditor on this holder's
                    // entity when the user chooses the browse entry of the type combo.
                    ret = new TypePropertyItem(Entity, data, "$typeName", delegate(Entity e, string pname) { return new TypeExternalEditor(e, pname); });
                    ret.Attributes = PropertyAttributes.Editable;
                    ret.Editor = PropertyManagerAccess.PropertyManager.GetEditor("$property.editor.design.type_editor");
                    break;

                case "@multiplicity":
                    ret = new MultiplicityPropertyItem(data);
                    ret.Attributes = PropertyAttributes.Editable;
                    ret.Editor = PropertyManagerAccess.PropertyManager.GetEditor("$property.editor.common.multiplicity");
                    break;

                case "defaultValue":
                    // The default value item gets neither attributes nor an editor here, leaving
                    // both as PropertyItem sets them.
                    ret = new DefaultPropertyItem(data);
                    break;

                case "@direction":
                    ret = new DirectionPropertyItem(data);
                    ret.Attributes = PropertyAttributes.Editable | PropertyAttributes.Multiline;
                    ret.Editor = PropertyManagerAccess.PropertyManager.GetEditor("$property.common.parameter_direction_editor");
                    break;
                default:
                    ret = base.GetPropertyItem(data, propertyName);
                    break;
            }

            return ret;
        }

        protected override IPropertyEditor GetParameterModifierPropertyEditor()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returning the same type keeps holders created through the base class on the design
        /// variant.
        /// </summary>
        protected override ParameterPropertyHolder newParameterPropertyHolder(Entity e)
        {
            return new DesignParameterPropertyHolder(e);
        }



        private class MultiplicityPropertyItem : ParameterPropertyItem
        {
            public MultiplicityPropertyItem(ParameterData2 parameterData) : base(parameterData)
            {
                base.DisplayName = DISPLAY_NAME;
            }

            protected override string GetValue()
            {
                return ParameterData.GetValue("@multiplicity");
            }

            protected override void SetValue(string val)
            {
                ParameterData.SetValue("@multiplicity", val);
            }

            /// <summary>
            /// Resolved once, when the nested type is initialized, and reused for every item.
            /// </summary>
            static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_multiplicity");
        }

        private class DirectionPropertyItem : ParameterPropertyItem
        {
            public DirectionPropertyItem(ParameterData2 parameterData) : base(parameterData)
            {
                base.DisplayName = DISPLAY_NAME;
            }

            protected override string GetValue()
            {
                return ParameterData.GetValue("@direction");
            }

            protected override void SetValue(string val)
            {
                ParameterData.SetValue("@direction", val);
            }

            static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_direction");
        }
    }
}
