/*
 * Defines property-grid items that each expose one string value of a parameter row
 * (ParameterData2) under a fixed key, with a display label read once from resources. The base
 * class passes null to PropertyItem and keeps the row, so values are read from and written to the
 * row rather than straight to a model element. TypePropertyItem also handles the browse entry of
 * the type combo by opening an external chooser before storing the result.
 */
using System;
using System.Text;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
    public abstract class ParameterPropertyItem : PropertyItem
    {
        public ParameterPropertyItem(ParameterPropertyHolder.ParameterData2 parameterData) : base(null)
        {
            myParameterData = parameterData;
        }

        public ParameterPropertyHolder.ParameterData2 ParameterData
        {
            get { return myParameterData; }
        }

        private ParameterPropertyHolder.ParameterData2 myParameterData;
    }

    /// <summary>
    /// Each item class differs only in the key it reads and writes and the resource name of its
    /// label.
    /// </summary>
    public class NamePropertyItem : ParameterPropertyItem
    {
        public NamePropertyItem(ParameterPropertyHolder.ParameterData2 parameterData) : base(parameterData)
        {
            base.DisplayName = DISPLAY_NAME;
        }

        protected override string GetValue()
        {
            return ParameterData.GetValue("$name");
        }

        protected override void SetValue(string val)
        {
            ParameterData.SetValue("$name", val);
        }

        static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_name");
    }

    public class TypePropertyItem : ParameterPropertyItem
    {
        /// <summary>
        /// key names the row value to edit, and editorProvider builds the chooser opened for the
        /// browse entry. DesignParameterPropertyHolder passes "$typeName" and a factory for
        /// TypeExternalEditor.
        /// </summary>
        public TypePropertyItem(Entity entity, ParameterPropertyHolder.ParameterData2 parameterData, string key, TypeEditorProvider editorProvider) : base(parameterData)
        {
            base.DisplayName = DISPLAY_NAME;
            myEntity = entity;
            myKey = key;
            myEditorProvider = editorProvider;
        }

        protected override String GetValue()
        {
            return ParameterData.GetValue(myKey);
        }

        protected override void SetValue(string val)
        {
            // The display text is converted back to its underlying value only to detect the browse
            // sentinel. For the listed built-in types, value and text are the same, so "int" is
            // stored as "int".
            string dv = Editor.Converter.ConvertFromDisplayValue(val);
            if (dv == Editors.TypeEditor.BROWSE_MODEL)
            {
                IExternalPropertyEditor editor = myEditorProvider(myEntity, PropertyName);
                val = editor.EditValue(null);
                // A null result from the chooser is treated as a cancel: the method returns before
                // touching the row, so the previous type stays.
                if (val == null)
                {
                    return;
                }
            }
            // Both the row and the base item receive the same value, which is either the chosen
            // model type or the combo text.
            ParameterData.SetValue(myKey, val);
            base.SetValue(val);
        }

        Entity myEntity;
        string myKey;
        TypeEditorProvider myEditorProvider;

        static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_type");
    }

    public class DefaultPropertyItem : ParameterPropertyItem
    {
        public DefaultPropertyItem(ParameterPropertyHolder.ParameterData2 parameterData) : base(parameterData)
        {
            base.DisplayName = DISPLAY_NAME;
        }

        protected override string GetValue()
        {
            return ParameterData.GetValue("defaultValue");
        }

        protected override void SetValue(string val)
        {
            ParameterData.SetValue("defaultValue", val);
        }

        static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_default");
    }

    public class ModifiersPropertyItem : ParameterPropertyItem
    {
        public ModifiersPropertyItem(ParameterPropertyHolder.ParameterData2 parameterData) : base(parameterData)
        {
            base.DisplayName = DISPLAY_NAME;
        }

        protected override string GetValue()
        {
            return ParameterData.GetValue("$$modifiers");
        }

        protected override void SetValue(string val)
        {
            ParameterData.SetValue("$$modifiers", val);
        }

        static readonly string DISPLAY_NAME = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_modifiers");
    }
}
