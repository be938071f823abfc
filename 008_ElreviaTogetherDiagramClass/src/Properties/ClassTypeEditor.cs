/*
 * Type chooser for class-like types. It edits $typeName by default, or another property given to
 * the constructor, and its filter accepts only classes, interfaces, delegates, structs, enums and
 * unions.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.UI.Choosers;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassTypeEditor : BaseTypeEditor
    {
        const string DIALOG = "dialog.choose_type.title";

        public ClassTypeEditor(Element element, string propName) : base("$editor.class.type", element, propName,
            "dialog.choose_type.title", 15038)
        {
        }

        public ClassTypeEditor(Element element) : this(element, "$typeName")
        {
        }

        /// <summary>
        /// Replaces the base filter entirely, so the meta type alone decides and
        /// canSetPropertyValue is not consulted. Null and any other meta type give false.
        /// </summary>
        override protected bool CanSelectElement(Element element)
        {
            bool result = false;
            if (element != null)
            {
                string m;
                switch (m = element.getMetaInfo().TheMetaType)
                {
                case "mt:Class" :
                case "mt:Interface" :
                case "mt:Delegate" :
                case "mt:Struct" :
                case "mt:Enum" :
                case "mt:Union" :
                    result = true;
                    break;
                default:
                    break;
                }
            }
            return result;
        }
    }
}
