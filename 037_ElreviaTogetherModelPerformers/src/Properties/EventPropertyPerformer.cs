/*
 * Answers property reads, checks and writes for an event element in the model, working on the
 * source-code element found through SciUtils.FindCodeElement. The type properties and the
 * parameter list are handled against that code element, and every other name goes to the
 * SciPropertyPerformer base. For the type properties, the code element is cast to SciField or to
 * SciCompoundMember, whichever it is. CanSetValue turns any negative answer into a VetoException
 * rather than returning false. SetValue wraps its own writes in a PropertyAdapter but passes the
 * base result back unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties
{
    public class EventPropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// Fixed property names shared by all instances, filled once by the static constructor.
        /// PropertyNames copies them into a new list on each call, so this list is only read after
        /// construction.
        /// </summary>
        private static System.Collections.ArrayList ourPropertyNames;

        static EventPropertyPerformer ()
        {
            ourPropertyNames = new System.Collections.ArrayList ();

            ourPropertyNames.Add ("Alias");
            ourPropertyNames.Add ("@Associates");
            ourPropertyNames.Add ("$Body");
            ourPropertyNames.Add ("@docComment");
            ourPropertyNames.Add ("$language");
            ourPropertyNames.Add ("$name");
            ourPropertyNames.Add ("@New");
            ourPropertyNames.Add ("$Params");
            ourPropertyNames.Add ("$ReadOnly");
            ourPropertyNames.Add ("$shortType");
            ourPropertyNames.Add ("@Static");
            ourPropertyNames.Add ("@stereotype");
            ourPropertyNames.Add ("$typeName");
            ourPropertyNames.Add ("$TypeRefElement");
            ourPropertyNames.Add ("@visibility");
            ourPropertyNames.Add ("$abstract");
            ourPropertyNames.Add ("$Extern");
            ourPropertyNames.Add ("$Override");
            ourPropertyNames.Add ("$Sealed");
            ourPropertyNames.Add ("$Virtual");
            ourPropertyNames.Add ("$attributesectionText");
            ourPropertyNames.Add ("@Since");
        }

        /// <summary>
        /// Looks up the code element once and picks a branch by property name. Any exception inside
        /// the try is logged and the method returns null, as it also does when the code element
        /// matches none of the casts.
        /// </summary>
        protected override string GetValue (Element element, string propName)
        {
            string res = null;
            // This lookup sits outside the try, so an exception thrown here reaches the caller
            // instead of being logged.
            SciElement sciEvent = SciUtils.FindCodeElement (element);
            try
            {
                if (propName != null)
                {
                    switch (propName)
                    {
                        // $typeName reads the canonical text of the type, while $shortType below
                        // reads the type text as written. The same type can therefore give two
                        // different strings.
                        case "$typeName":
                            if (sciEvent is SciField)
                                res = ((SciField) sciEvent).Type.GetCanonicalText ();
                            else if (sciEvent is SciCompoundMember)
                                res = ((SciCompoundMember) sciEvent).Type.GetCanonicalText ();
                            break;
                        case "$shortType":
                            if (sciEvent is SciField)
                                res = ((SciField) sciEvent).Type.GetText ();
                            else if (sciEvent is SciCompoundMember)
                                res = ((SciCompoundMember) sciEvent).Type.GetText ();
                            break;
                        // Resolves the declared type to the model element it refers to, through
                        // SciUtils, rather than returning the type text.
                        case "$TypeRefElement":
                            if (sciEvent is SciField)
                                res = SciUtils.GetTypeReferencedElement (((SciField) sciEvent).Type);
                            else if (sciEvent is SciCompoundMember)
                                res = SciUtils.GetTypeReferencedElement (((SciCompoundMember) sciEvent).Type);
                            break;
                        case "$Params":
                            // The code element is looked up again and must be a SciFunction;
                            // otherwise res stays null. The parameter text is returned after
                            // passing through EraseCommentOut.
                            SciFunction sciFunction = SciUtils.FindCodeElement(element) as SciFunction;
                            if(sciFunction != null)
                                res = EraseCommentOut(sciFunction.ParameterList.Text);
                            break;
                        default:
                            res = base.GetValue (element, propName);
                            break;
                    }
                }
                else
                {
                    res = base.GetValue (element, propName);
                }
            }
            catch (Exception ex)
            {
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException ("ModelPerformers", this, ex);
            }
            return res;
        }

        /// <summary>
        /// Uses the template overload of FindCodeElement, as SetValue does. The method never
        /// returns false: any negative result, whether from a check, from a code element that
        /// matches no cast, or from a non-veto exception, ends in the VetoException at the bottom.
        /// </summary>
        protected override bool CanSetValue (Element element, string propName, string propValue, Element template)
        {
            bool res = false;

            SciElement sciEvent = SciUtils.FindCodeElement (element, template);
            try
            {
                if (propName != null)
                {
                    switch (propName)
                    {
                        case "$typeName":
                        // Both type names share one check, because both are written through the
                        // same Type object in SetValue.
                        case "$shortType":
                            if (sciEvent is SciField)
                                res = ((SciField) sciEvent).Type.CanSetText (propValue);
                            else if (sciEvent is SciCompoundMember)
                                res = ((SciCompoundMember) sciEvent).Type.CanSetText (propValue);
                            break;
                        case "$TypeRefElement":
                            if (sciEvent is SciField)
                                res = SciUtils.CanSetTypeReferencedElement (((SciField) sciEvent).Type, propValue);
                            else if (sciEvent is SciCompoundMember)
                                res = SciUtils.CanSetTypeReferencedElement (((SciCompoundMember) sciEvent).Type,
                                                                            propValue);
                            break;
                        case "$Params":
                            SciFunction sciFunction = SciUtils.FindCodeElement(element) as SciFunction;
                            if(sciFunction != null)
                                res = sciFunction.ParameterList.CanSetText(propValue);
                            break;
                        default:
                            res = base.CanSetValue (element, propName, propValue, template);
                            break;
                    }
                }
                else
                {
                    res = base.CanSetValue (element, propName, propValue, template);
                }
            }
            catch (VetoException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                res = false;
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException ("ModelPerformers", this, ex,
                                                                                            "(false result assumed)");
            }
            // Example: $typeName on an element whose code is neither a SciField nor a
            // SciCompoundMember leaves res false, and this throws a VetoException with
            // GetErrorMessage text.
            if (!res)
                throw new VetoException (GetErrorMessage (element, propName, propValue));
            return res;
        }


        /// <summary>
        /// Writes the value and returns a Property describing it, or null when nothing was written.
        /// done records whether a branch actually wrote. setStereotype marks a result that came
        /// from the base and is returned unchanged.
        /// </summary>
        protected override Property SetValue (Element element, string propName, string propValue, Element template)
        {
            bool done = false;
            bool setStereotype = false;
            Property res = null;
            // Trimming happens once, up front. The type branches still pass the untrimmed
            // propValue to SetType, while the reference and base branches use trimmedValue.
            string trimmedValue = propValue == null ? null : propValue.Trim ();

            SciElement sciEvent = SciUtils.FindCodeElement (element, template);
            try
            {
                if (propName != null)
                {
                    switch (propName)
                    {
                        case "$typeName":
                        case "$shortType":
                            if (sciEvent is SciField)
                            {
                                SciUtils.SetType (sciEvent, propValue, ((SciField) sciEvent).Type);
                                done = true;
                            }
                            else if (sciEvent is SciCompoundMember)
                            {
                                SciUtils.SetType (sciEvent, propValue, ((SciCompoundMember) sciEvent).Type);
                                done = true;
                            }
                            break;
                        // Both branches end with done set to true, whatever
                        // SetTypeReferencedElement returns.
                        case "$TypeRefElement":
                            if (sciEvent is SciField)
                            {
                                done = SciUtils.SetTypeReferencedElement (((SciField) sciEvent).Type, trimmedValue);
                                done = true;
                            }
                            else if (sciEvent is SciCompoundMember)
                            {
                                SciUtils.SetTypeReferencedElement (((SciCompoundMember) sciEvent).Type, trimmedValue);
                                done = true;
                            }
                            break;
                        // Any name without a case here, $Params included, is written by the base
                        // with the trimmed value.
                        default:
                            res = base.SetValue (element, propName, trimmedValue, template);
                            done = true;
                            setStereotype = true;
                            break;
                    }
                }
                else
                {
                    res = base.SetValue (element, propName, trimmedValue, template);
                    done = true;
                    setStereotype = true;
                }
            }
            catch (VetoException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException ("ModelPerformers", this, ex);
                done = false;
            }
            // done is false when an exception was logged or when the code element matched neither
            // cast. In both cases the caller gets null.
            if (!done)
            {
                res = null;
            }
            else if (setStereotype)
            {
                return res;
            }
            else
            {
                // Only the branches handled in this class reach here. Example: $shortType with "
                // int " passes " int " to SetType, but the adapter carries "int".
                Property prop = new PropertyAdapter (propName, trimmedValue, element);
                res = prop;
            }
            return res;
        }


        /// <summary>
        /// Builds a new list on each call from the fixed names followed by the element's tag
        /// property names, so callers may change the result without touching the shared list.
        /// </summary>
        protected override ICollection PropertyNames (Element element)
        {
            ArrayList res = new ArrayList ();
            res.AddRange (ourPropertyNames);
            res.AddRange (getTagPropertyNames (element));
            return res;
        }
    }
}
