/*
 * Combo box editor offering class stereotypes. GetData builds a fixed table of 29 rows, each
 * pairing a stored stereotype name with a resource key, and GetResourceProvider supplies the core
 * resource provider that resolves those keys. ClassStereotypeSimpleEditor carries an identical
 * table of its own, so a change to one list is not seen by the other.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassStereotypeEditor : ComboBoxEditor
    {
        public ClassStereotypeEditor()
            : base("$property.common.class_stereotype_editor", false)
        {
        }

        protected override string[,] GetData()
        {
            string[,] result;
            // The first dimension must equal the number of rows filled. Adding a stereotype means
            // raising 29 and appending a row; writing a row past the size throws an
            // index-out-of-range exception.
            string[,] data = new string[29,2];
            // Stored names use underscores, but the keys do not always follow them.
            // abstract_factory maps to Stereotype.abstractfactory and implementation_class to
            // Stereotype.implementationClass, while mi_detail, moment_interval and plug_in_point
            // map to hyphenated keys.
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
            // IDL is the only stored value written in upper case.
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
