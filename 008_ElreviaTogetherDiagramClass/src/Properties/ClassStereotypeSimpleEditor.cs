/*
 * Simple-type property editor that shows localized names while storing internal values, plus a
 * class stereotype editor built on it. SimpleEditor builds its two lookup tables lazily. The first
 * read of Converter creates a SimpleConverter and fills the tables from the subclass's GetData
 * rows, resolving each resource key through GetResourceProvider. The converter then maps display
 * text to internal values and back, passing unknown strings through unchanged.
 * ClassStereotypeSimpleEditor supplies the same 29 stereotype rows as ClassStereotypeEditor.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    abstract class SimpleEditor : PropertyEditor
    {
        /// <summary>
        /// Both tables are filled only by SetValues and read only by SimpleConverter; they stay
        /// empty until Converter is first read.
        /// </summary>
        private Hashtable myDisplay2Internal = new Hashtable();
        private Hashtable myInternal2Display = new Hashtable();
        private string[] myValues;
        private IPropertyValueConverter myConverter;

        public SimpleEditor(string id)
            : base(id, PropertyEditorType.EDITOR_SIMPLE)
        {
        }

        public override IPropertyValueConverter Converter
        {
            get
            {
                // GetData and GetResourceProvider are called once, on first access; later changes
                // to what they return are not picked up.
                if (myConverter == null)
                {
                    myConverter = new SimpleConverter(this);
                    SetValues(GetData(), GetResourceProvider());
                }
                return myConverter;
            }
        }

        protected abstract string[,] GetData();

        protected abstract IResProvider GetResourceProvider();
        /// <summary>
        /// Replaces each resource key with its localized string and keeps the stored value in
        /// column 0. Example: the row actor / Stereotype.actor becomes actor paired with whatever
        /// the provider returns for Stereotype.actor.
        /// </summary>
        void SetValues(string[,] data, IResProvider resProvider)
        {
            string[,] keyValues = new string[data.GetLength(0), 2];
            for (int i=0; i < data.GetLength(0); i++)
            {
                keyValues[i, 0] = data[i, 0];
                keyValues[i, 1] = resProvider.GetString(data[i, 1]);
            }
            SetValues(keyValues);
        }
        void SetValues(string[,] values)
        {
            if (values != null)
            {
                myValues = new string[values.GetLength(0)];
                for(int i = 0; i < values.GetLength( 0 ); i++)
                {
                    string val = values[i, 0];
                    string key = values[i, 1];
                    // A null display string falls back to the stored value, so the row still maps
                    // both ways.
                    if (key == null)
                    {
                        key = val;
                    }
                    // If two rows share a stored value or a display string, the later row
                    // overwrites the earlier mapping in that table.
                    myInternal2Display[val] = key;
                    myDisplay2Internal[key] = val;
                    myValues[i] = key;
                }//end of for
            }//end of if            
        }

        private class SimpleConverter : IPropertyValueConverter
        {
            private SimpleEditor myEditor;
            public SimpleConverter(SimpleEditor editor)
            {
                myEditor = editor;
            }

            /// <summary>
            /// Null stays null, and display text not in the table is returned as-is, so values
            /// outside the list are stored verbatim.
            /// </summary>
            public string ConvertFromDisplayValue(string displayValue)
            {
                string result = null;
                if (displayValue != null)
                {
                    string val = myEditor.myDisplay2Internal[displayValue] as string;
                    result = (val == null) ? displayValue : val;
                }
                return result;
            }

            /// <summary>
            /// Works like ConvertFromDisplayValue in the other direction: unknown stored values are
            /// shown unchanged.
            /// </summary>
            public string ConvertToDisplayValue(string val)
            {
                string result = null;
                if (val != null)
                {
                    string displayStr = myEditor.myInternal2Display[val] as string;
                    result = (displayStr == null) ? val : displayStr;
                }
                return result;
            }
        }
    }

    class ClassStereotypeSimpleEditor : SimpleEditor
    {
        public ClassStereotypeSimpleEditor()
            : base("$property.common.class_stereotype_simple_editor")
        {
        }

        protected override string[,] GetData()
        {
        string[,] result;
        // Holds the same 29 rows as ClassStereotypeEditor.GetData; the array size must match the
        // number of rows written.
        string[,] data = new string[29,2];
        data[0,0] = "abstract_factory";
        data[0,1] = "Stereotype.abstractfactory";
        data[1,0] = "actor";
        data[1,1] = "Stereotype.actor";
        data[2,0] = "boundary";
        data[2,1] = "Stereotype.boundary";
        data[3,0] = "container";
        data[3,1] = "Stereotype.container";
        data[4,0] = "control";
        data[4,1] = "Stereotype.control";
        data[5,0] = "description";
        data[5,1] = "Stereotype.description";
        data[6,0] = "entity";
        data[6,1] = "Stereotype.entity";
        data[7,0] = "enumeration";
        data[7,1] = "Stereotype.enumeration";
        data[8,0] = "factory";
        data[8,1] = "Stereotype.factory";
        data[9,0] = "IDL";
        data[9,1] = "Stereotype.IDL";
        data[10,0] = "implementation_class";
        data[10,1] = "Stereotype.implementationClass";
        data[11,0] = "interface";
        data[11,1] = "Stereotype.interface";
        data[12,0] = "metaclass";
        data[12,1] = "Stereotype.metaclass";
        data[13,0] = "mi_detail";
        data[13,1] = "Stereotype.mi-detail";
        data[14,0] = "moment_interval";
        data[14,1] = "Stereotype.moment-interval";
        data[15,0] = "party";
        data[15,1] = "Stereotype.party";
        data[16,0] = "place";
        data[16,1] = "Stereotype.place";
        data[17,0] = "plug_in_point";
        data[17,1] = "Stereotype.plug-in-point";
        data[18,0] = "powertype";
        data[18,1] = "Stereotype.powertype";
        data[19,0] = "process";
        data[19,1] = "Stereotype.process";
        data[20,0] = "role";
        data[20,1] = "Stereotype.role";
        data[21,0] = "stereotype";
        data[21,1] = "Stereotype.stereotype";
        data[22,0] = "struct";
        data[22,1] = "Stereotype.struct";
        data[23,0] = "thing";
        data[23,1] = "Stereotype.thing";
        data[24,0] = "thread";
        data[24,1] = "Stereotype.thread";
        data[25,0] = "type";
        data[25,1] = "Stereotype.type";
        data[26,0] = "union";
        data[26,1] = "Stereotype.union";
        data[27,0] = "utility";
        data[27,1] = "Stereotype.utility";
        data[28,0] = "visitor";
        data[28,1] = "Stereotype.visitor";
        result = data;
            return result;
        }

        protected override IResProvider GetResourceProvider()
        {
            return (ResourcesAccess.ResManager.CoreResourceProvider());
        }
    }
}
