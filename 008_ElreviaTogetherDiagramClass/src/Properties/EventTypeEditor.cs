/*
 * Type chooser for event types that lets only delegates be selected; it passes no property name to
 * the base editor.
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
    class EventTypeEditor : BaseTypeEditor
    {
        const string DIALOG = /* NOI18N */"dialog.choose_eventtype.title";

        public EventTypeEditor( Element element) :
            base( /* NOI18N */"$editor.event_type", element, null, /* NOI18N */"dialog.choose_eventtype.title", 
                15038)
        {
        }

        /// <summary>
        /// Overrides the base filter, so the null property name is never handed to
        /// canSetPropertyValue. Only elements whose meta type is mt:Delegate pass.
        /// </summary>
        override protected bool CanSelectElement(Element element)
        {
            bool result = false;
            if (element != null)
            {
                string sType = element.getMetaInfo().TheMetaType;
                if (/* NOI18N */"mt:Delegate" ==(sType))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
