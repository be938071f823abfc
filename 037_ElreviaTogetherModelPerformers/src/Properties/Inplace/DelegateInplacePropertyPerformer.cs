/*
 * Renders a delegate entity as in-place edit text and applies edited text back to it. GetValue
 * composes the name, parameter list and return type by detail level and member format, and adds
 * visibility and stereotype for members. Whether the code delegate has a containing class picks
 * the editing route. Nested delegates go through TrySetValue, with a template holding a member
 * copy when checking and a null template when writing. Other delegates use the CanSetValue and
 * SetValue overloads, which call canSetPropertyValue or setPropertyValue without a template. Every
 * route strips stereotype and visibility first, then either splits UML notation or parses the text
 * as a delegate declaration through CreateTestMember.
 */
using Elrevia.SCI;
using System.Collections;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using SciElement = Elrevia.SCI.SciElement;
using SciReference = Elrevia.SCI.SciReference;


using SciDelegate = Elrevia.SCI.SciDelegate;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    /// <summary>
    /// Inplace editor for delegate text in class compart. 
    /// </summary>
    public class DelegateInplacePropertyPerformer : BasicInplacePropertyPerformer
    {
        /// <summary>
        /// Shared instance, built lazily by Instance.
        /// </summary>
        private static DelegateInplacePropertyPerformer myInstance = null;

        /// <summary>
        /// Maps SCI modifier ids to entity property names for SciInplaceUtils.SetModifiers; only
        /// the new modifier is mapped, and only TrySetValue uses this map.
        /// </summary>
        protected Hashtable MODIFIERS = new Hashtable();

        private DelegateInplacePropertyPerformer()
        {
            // key: a SCI modifier id, value: property name
            MODIFIERS[SciProperty.NEW] = "@New";
        }

        /// <summary>
        ///  An static access to <see cref="DelegateInplacePropertyPerformer"/> global instance.
        /// </summary>
        public static DelegateInplacePropertyPerformer Instance
        {
            get
            {
                // The instance is created on the first read and returned on every later one.
                if (myInstance == null)
                {
                    myInstance = new DelegateInplacePropertyPerformer();
                }
                return myInstance;
            }
        }

        /// <summary>
        /// Appends the name, parameter list and return type in that order, then inserts the
        /// visibility sign and the stereotype at position 0. Example in UML style at complete
        /// detail with name Handler, UML parameters int code and return type void: Handler(int
        /// code):void, with the sign and stereotype placed in front for a member.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            ClassDgrMemberFormat format = GetMemberFormat(element);
            DiagramDetail detail = GetDetailLevel(element);

            StringBuilder buffer = new StringBuilder();

            string name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0)
            {
                // Without an alias, an imported element shows its qualified name unless the
                // UML.ShowImportedClassesWithFQN option is false; a missing option counts as true.
                bool imported = element.hasProperty("$imported");
                object sop = getConfigOptionValue(element, "UML.ShowImportedClassesWithFQN");
                bool showFQN =  sop == null ? true : (bool)sop;


                if (imported && showFQN != false)
                {
                    name = entity.getPropertyValue("$qualified_name");
                } 
                else
                {
                    name = entity.getPropertyValue("$name");
                }
            }
            buffer.Append(name);

            // name only for name only
            if (detail == DiagramDetail.COMPLETE_DETAIL) // parameters only for the detailed view
            {
                string parameters;
                // UML style reads the UML-formatted $UmlTextParams; every other format reads the
                // code-style $Params.
                if (ClassDgrMemberFormat.UML_STYLE == format)
                {
                    parameters = entity.getPropertyValue("$UmlTextParams"); // $NON-NLS-1$                    
                }
                else
                {
                    parameters = entity.getPropertyValue("$Params");        // $NON-NLS-1$
                }
                buffer.Append("("); // $NON-NLS-1$
                buffer.Append(parameters);
                buffer.Append(")"); // $NON-NLS-1$
            }

            // The return type appears at complete and partial detail; default style uses
            // AppendType, and other formats use name:type.
            if (detail == DiagramDetail.COMPLETE_DETAIL || detail == DiagramDetail.PARTIAL_DETAIL) // return type hid in name or simple modes
            {
                string returnType = SciInplaceUtils.ResolveRetType(entity);
                if (returnType != null && returnType.Trim().Length > 0)
                {
                    if (format == ClassDgrMemberFormat.DEFAULT_STYLE)
                    {
                        AppendType(buffer, returnType);
                    }
                    else
                    {
                        buffer.Append(":"); // $NON-NLS-1$
                        buffer.Append(returnType);
                    }
                }

            }
            // Visibility and stereotype prefixes are added only when the element is a member.
            if (IsMember(element))
            {
                if (detail != DiagramDetail.NAME_ONLY)
                {
                    // visibility
                    buffer.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
                }

                // stereotype
                string stereotype = entity.getPropertyValue("@stereotype");
                if (stereotype != null && stereotype.Trim().Length > 0) // $NON-NLS-1$
                {
                    buffer.Insert(0, InplaceUtils.CreateStereotype(stereotype));
                }
            }
            return buffer.ToString();
        }


        /// <summary>
        /// The delegate found in code decides the route. For a delegate nested in a class, a member
        /// copy is stored under SciElement in a new template and TrySetValue runs the whole edit
        /// with it; if no delegate copy can be made, the check fails. For any other delegate, the
        /// template-free check overload runs.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciDelegate d = SciUtils.FindCodeElement(entity) as SciDelegate;
            if (d.ContainingClass != null)
            {
                SciDelegate delegateCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciDelegate;
                if (delegateCopy == null) { return false; }
                Element template = ModelAccess.getInstance().createEntityTemplate();
                template.setObjectPropertyValue("SciElement", delegateCopy);
                return TrySetValue(entity, propValue, d.Project, template);
            }
            else
            {
                return CanSetValue(d.Project, entity, propValue);                
            }
        }

        /// <summary>
        /// Writes through TrySetValue with a null template for nested delegates, and through the
        /// private SetValue overload otherwise. Returns a PropertyAdapter with the original text on
        /// success and null when any step fails.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Property returnProperty = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciDelegate d = SciUtils.FindCodeElement(entity) as SciDelegate;
            if (d.ContainingClass != null)
            {                
                if (TrySetValue(entity, propValue, d.Project, null))
                {
                    returnProperty = new PropertyAdapter(propName, propValue, element);
                }
            }
            else if (SetValue(d.Project, entity, propValue))
            {
                returnProperty = new PropertyAdapter(propName, propValue, element);                
            }
            return returnProperty;
        }

        /// <summary>
        /// Strips stereotype and visibility from the front, writing each one, then handles the rest
        /// as UML notation or as code. Stereotype and visibility are written whenever they are
        /// present, without comparing them with the current values. The first null write returns
        /// false, and earlier writes are not undone here.
        /// </summary>
        protected bool TrySetValue(Entity entity, string propValue, SciProject project, Element template)
        {
            propValue = propValue.Trim();

            // stereotype
            string stereotype = InplaceUtils.GetStereotype(propValue);
            if (stereotype != null)
            {
                if (entity.setPropertyValue("@stereotype", stereotype, template) == null) {return false; } // $NON-NLS-1$
                propValue = InplaceUtils.CutStereotype(propValue);
            }

            // visibility
            string visibility = GetVisibility(propValue);
            if (visibility != null)
            {
                if (entity.setPropertyValue("@visibility", visibility, template) == null) { return false; }  // $NON-NLS-1$
                propValue = CutVisibility(propValue);
            }

            // UML text is consumed from the outside in: the return type is cut first, then the
            // parameter list, and what remains becomes the name or alias.
            if (IsUmlNotation(propValue))
            {
                // return type
                string returnType = GetReturnType(propValue);
                if (returnType != null)
                {
                    if (entity.setPropertyValue("$ReturnTypeName", returnType, template) == null) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutReturnType(propValue);
                }

                // parameters
                string parameters = GetParameters(propValue);
                if (parameters != null)
                {
                    if (entity.setPropertyValue("$UmlTextParams", parameters, template) == null) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutParameters(propValue);
                }

                // name or alias
                if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
                    return false;

            }
            else
            {
                // Both flags come from CreateTestMember. operationChangeParams is false when the
                // text had no closing parenthesis, and operationChangeReturn is false when the
                // void fallback was needed. Each flag gates its matching write, so the parameters
                // or return type filled in by CreateTestMember are not written to the entity.
                bool operationChangeParams, operationChangeReturn;

                // parse unstructured text using SCI facilities
                // changes in model done with SCIClass
                SciDelegate testDelegate = CreateTestMember(project, propValue, entity,
                                                   out operationChangeParams, out operationChangeReturn) as SciDelegate;
                if (testDelegate == null)
                {
                    return false;
                }

                // arguments
                if (operationChangeParams)
                {
                    // The parsed delegate's ParameterList.Text becomes $Params, the code-style
                    // list that GetValue shows outside UML style.
                    if (entity.setPropertyValue("$Params",
                        ((SciDelegate)testDelegate).ParameterList.Text, template) == null)
                    {
                        return false;
                    }
                }

                // name
                if (entity.setPropertyValue("$name", testDelegate.Name, template) == null) { return false; }

                // return type
                if (operationChangeReturn)
                {
                    // The template is passed here, so during a CanSetValue check the return type
                    // is written to the member copy.
                    if (entity.setPropertyValue("$ReturnTypeName",
                        ((SciDelegate)testDelegate).ReturnType.GetText(), template) == null)
                    {
                        return false;
                    }
                }

                // Copies the mapped modifiers and then the visibility of the parsed declaration;
                // this visibility is written after any visibility prefix handled earlier.
                if (!SciInplaceUtils.SetModifiers(MODIFIERS, (SciDelegate)testDelegate, entity, template)) { return false; }

                // visibility
                if (!SciInplaceUtils.SetVisibility((SciElement)testDelegate, entity, template)) { return false; }
            }

            return true;
        }

        
        /// <summary>
        /// Check-only counterpart for delegates without a containing class. It runs the same
        /// sequence as TrySetValue but calls only canSetPropertyValue and the Can helpers, with no
        /// template. Modifiers are not checked on this route.
        /// </summary>
        protected bool CanSetValue(SciProject project, Entity entity, string propValue) 
        {
            propValue = propValue.Trim();

            // stereotype

            string stereotype = InplaceUtils.GetStereotype(propValue);
            if (stereotype != null)
            {
                if (!entity.canSetPropertyValue("@stereotype", stereotype)) // $NON-NLS-1$
                    return false;
                propValue = InplaceUtils.CutStereotype(propValue);
            }

            // visibility
            string visibility = GetVisibility(propValue);
            if (visibility != null)
            {
                if (!entity.canSetPropertyValue("@visibility", visibility)) // $NON-NLS-1$
                    return false;
                propValue = CutVisibility(propValue);
            }

            if (IsUmlNotation(propValue))
            {
                // return type
                string returnType = GetReturnType(propValue);
                if (returnType != null)
                {
                    if (!entity.canSetPropertyValue("$ReturnTypeName", returnType)) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutReturnType(propValue);
                }

                // parameters
                string parameters = GetParameters(propValue);
                if (parameters != null)
                {
                    if (!entity.canSetPropertyValue("$UmlTextParams", parameters)) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutParameters(propValue);
                }

                // The name check passes a null template, matching the template-free checks above
                // it.
                if (!InplaceUtils.CanSetNameOrAlias(entity, propValue, (Element)null))
                    return false;

            }
            else
            {

                bool operationChangeParams, operationChangeReturn;

                // parse unstructured text using SCI facilities
                // changes in model done with SCIClass
                SciDelegate testDelegate = CreateTestMember(project, propValue, entity, out operationChangeParams, out operationChangeReturn) as SciDelegate;
                // A declaration the factory cannot parse, even with the void fallback, fails the
                // check.
                if (testDelegate == null) { return false; }

                // arguments
                if (operationChangeParams)
                {
                    if (!entity.canSetPropertyValue("$Params", testDelegate.ParameterList.Text)) { return false; }
                }

                // name
                if (!entity.canSetPropertyValue("$name", testDelegate.Name)) { return false; }

                // return type
                if (operationChangeReturn)
                {
                    // The return type text here is the parsed type cast to SciReference and read
                    // as ReferenceText, whereas TrySetValue uses GetText.
                    if (!entity.canSetPropertyValue("$ReturnTypeName",
                        ((SciReference)testDelegate.ReturnType).ReferenceText)) { return false; }
                }

                // visibility
                if (!SciInplaceUtils.CanSetVisibility((SciElement)testDelegate, entity, (Element)null)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Writing counterpart for delegates without a containing class. It mirrors the check
        /// overload step for step, calling setPropertyValue without a template, and like that
        /// overload it does not apply MODIFIERS. Returns false at the first null result.
        /// </summary>
        private bool SetValue(SciProject project, Entity entity, string propValue)
        {
            propValue = propValue.Trim();

            // stereotype
            string stereotype = InplaceUtils.GetStereotype(propValue);
            if (stereotype != null)
            {
                if (entity.setPropertyValue("@stereotype", stereotype) == null)
                    return false;
                propValue = InplaceUtils.CutStereotype(propValue);
            }

            // visibility
            string visibility = GetVisibility(propValue);
            if (visibility != null)
            {
                if (entity.setPropertyValue("@visibility", visibility) == null) { return false; }  // $NON-NLS-1$
                propValue = CutVisibility(propValue);
            }

            if(IsUmlNotation(propValue))
            {
                // return type
                string returnType = GetReturnType(propValue);
                if (returnType != null)
                {
                    if (entity.setPropertyValue("$ReturnTypeName", returnType)==null) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutReturnType(propValue);
                }

                // parameters
                string parameters = GetParameters(propValue);
                if (parameters != null)
                {
                    if (entity.setPropertyValue("$UmlTextParams", parameters) == null) // $NON-NLS-1$
                    {
                        return false;
                    }
                    propValue = CutParameters(propValue);
                }

                // name or alias
                if (!InplaceUtils.SetNameOrAlias(entity, propValue, (Element)null))
                    return false;

            } 
            else
            {

                bool operationChangeParams, operationChangeReturn;

                // parse unstructured text using SCI facilities
                // changes in model done with SCIClass
                SciDelegate testDelegate = CreateTestMember(project, propValue, entity, out operationChangeParams, out operationChangeReturn) as SciDelegate;
                // If the declaration cannot be parsed, stereotype and visibility already written
                // above stay in place and the method returns false.
                if (testDelegate == null) { return false; }

                // arguments
                if (operationChangeParams)
                {
                    if (!(entity.setPropertyValue("$Params", testDelegate.ParameterList.Text) != null)) { return false; }
                }

                // name
                if (entity.setPropertyValue("$name", testDelegate.Name) == null) { return false; }

                // return type
                if (operationChangeReturn)
                {
                    if (!(entity.setPropertyValue("$ReturnTypeName",
                        ((SciReference)testDelegate.ReturnType).ReferenceText)!= null)) { return false; }
                }

                // visibility
                if (!SciInplaceUtils.SetVisibility((SciElement)testDelegate, entity, null)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Wraps the edited text in a delegate declaration and parses it with the project's generic
        /// factory. Text without a closing parenthesis gets () appended and changeParams cleared.
        /// If the factory rejects the declaration, it is retried with void as the return type and
        /// changeReturn cleared; null is returned when both attempts fail. Example: Handler becomes
        /// delegate Handler(); and, if rejected, delegate void Handler();, leaving both flags
        /// false. By contrast, int Calc(int a) keeps both flags true if the first attempt is
        /// accepted.
        /// </summary>
        protected virtual SciElement CreateTestMember(SciProject project, string text, Entity delegat,
                                                         out bool changeParams, out bool changeReturn)
        {
            changeParams = true;
            changeReturn = true;
            // always return type can be missing - need for inhibit it
            if (text.IndexOf(")") == -1) { // $NON-NLS-1$
                text += "()"; // $NON-NLS-1$
                changeParams = false;
            }
            
            string unitText = "delegate " + text + ";"; // $NON-NLS-1$
            SciElement element = null;
            SciGenericFactory factory = project.GetGenericFactory();
            try
            {
                element = factory.NewClass(unitText);
            }
            catch (SciGenericFactoryException)
            {
                unitText = "delegate void " + text + ";"; // $NON-NLS-1$
                changeReturn = false;
                try
                {
                    element = factory.NewClass(unitText);
                }
                catch (SciGenericFactoryException) { }
            }
            return element;
        }
    }
}
