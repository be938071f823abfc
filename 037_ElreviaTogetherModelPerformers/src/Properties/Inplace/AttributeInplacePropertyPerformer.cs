/*
 * Turns an attribute (field) entity into one line of text for in-place editing, and parses edited
 * text back into the entity. GetValue builds the display text from stereotype, visibility sign,
 * name or alias, type and initial value, according to the diagram's detail level and member
 * format. CanSetValue and SetValue both go through TrySetValue. CanSetValue passes a new template
 * that carries a copy of the code member, while SetValue passes no template. After stereotype and
 * visibility are stripped, UML-notation text is taken apart piece by piece, and any other text is
 * parsed by SCI as a declaration inside the containing class.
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
using SciField = Elrevia.SCI.SciField;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    /// <summary>
    /// Inplace editor for attribute text in attrbuite compart. 
    /// </summary>
    public class AttributeInplacePropertyPerformer : BasicSCInplacePropertyPerformer
    {
        /// <summary>
        /// Shared instance, built lazily by Instance and reused on every later read.
        /// </summary>
        private static AttributeInplacePropertyPerformer myInstance = null;
        public static AttributeInplacePropertyPerformer Instance
        {
            get
            {
                // The instance is created on the first read; because the constructor is private,
                // this property is the only way to obtain one.
                if (myInstance == null)
                {
                    myInstance = new AttributeInplacePropertyPerformer();
                }
                return myInstance;
            }
        }

        /// <summary> key: a SCI modifier id, value: property name
        /// </summary>
        protected Hashtable MODIFIERS = new Hashtable();

        /// <summary>
        /// Fills the modifier map that TrySetValue passes to SciInplaceUtils.SetModifiers; four SCI
        /// modifier ids are mapped, each to the entity property that stores it.
        /// </summary>
        private AttributeInplacePropertyPerformer()
        {
            MODIFIERS[SciProperty.STATIC] = "@Static";
            MODIFIERS[SciProperty.READ_ONLY] = "$ReadOnlyModifier";
            MODIFIERS[SciProperty.NEW] = "@New";
            MODIFIERS[SciProperty.CONST] = "$Const";
        }

        /// <summary>
        /// Builds the text in three passes: name, type and initial value are appended, then the
        /// visibility sign and the stereotype are each inserted at position 0, so the stereotype
        /// ends up in front of the sign. Example in UML style at complete detail with name count,
        /// type int and initial value 0: count, then count:int, then count:int=0, and finally the
        /// sign and stereotype in front.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            ClassDgrMemberFormat format = GetMemberFormat(element);
            DiagramDetail detail = GetDetailLevel(element);
            StringBuilder buffer = new StringBuilder();
            // A non-empty alias takes priority; a null or empty alias falls back to $name.
            string name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0)
            {
                name = entity.getPropertyValue("$name");
            }
            buffer.Append(name);
            // Type and initial value are shown only at complete or partial detail; at other levels
            // the text is the name plus its prefixes.
            if (detail == DiagramDetail.COMPLETE_DETAIL || detail == DiagramDetail.PARTIAL_DETAIL)
            {
                string type = SciInplaceUtils.ResolveRetType(entity);
                if (type != null && type.Trim().Length > 0)
                {
                    // Default style leaves type placement to AppendType; every other format uses
                    // the colon form name:type.
                    if (format == ClassDgrMemberFormat.DEFAULT_STYLE)
                    {
                        AppendType(buffer, type);
                    }
                    else
                    {
                        buffer.Append(":");
                        buffer.Append(type);
                    }
                }
                string initialValue = entity.getPropertyValue("$InitialValue");
                AppendInititialValue(initialValue, detail, buffer);
            }
            if (detail != DiagramDetail.NAME_ONLY)
            {
                buffer.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
            }
            string stereotype = entity.getPropertyValue("@stereotype");
            if (stereotype != null && stereotype.Trim().Length > 0)
            {
                buffer.Insert(0, InplaceUtils.CreateStereotype(stereotype));
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Appends =value only at complete detail and only for a non-empty value, so partial detail
        /// shows the type without the initial value.
        /// </summary>
        private void AppendInititialValue(string initValue, DiagramDetail detail, StringBuilder sb)
        {
            if (detail == DiagramDetail.COMPLETE_DETAIL && initValue != null && initValue.Length > 0)
            {
                sb.Append("=");
                sb.Append(initValue);
            }
        }

        /// <summary>
        /// Gets a member copy through SciInplaceUtils.CreateMemberCopy; if it is not a SciField,
        /// the check fails. The copy is stored under SciElement in a fresh template, and the full
        /// TrySetValue sequence runs with that template.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            DiagramDetail detail = GetDetailLevel(element);
            SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciField;
            if (fieldCopy == null) { return false; }
            Element template = ModelAccess.getInstance().createEntityTemplate();
            template.setObjectPropertyValue("SciElement", fieldCopy);
            return TrySetValue(entity, propValue, fieldCopy, template, detail);
        }

        /// <summary>
        /// Returns a PropertyAdapter carrying the new text when TrySetValue succeeds, and null
        /// otherwise, including when the member copy is not a field. Unlike CanSetValue, it passes
        /// a null template.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Property returnProperty = null;
            DiagramDetail detail = GetDetailLevel(element);
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciField;
            if (fieldCopy != null)
            {
                if (TrySetValue(entity, propValue, fieldCopy, null, detail))
                {
                    returnProperty = new PropertyAdapter(propName, propValue, element);
                }
            }
            return returnProperty;
        }

        /// <summary>
        /// Consumes the edited text from the front. Each recognised part is written to the entity
        /// and then cut off, so later steps see only what is left. The first write that returns
        /// null ends the method with false, and earlier writes are not undone here; otherwise it
        /// returns true.
        /// </summary>
        protected bool TrySetValue(Entity entity, string propValue, SciField fieldCopy, Element template, DiagramDetail detail)
        {
            propValue = propValue.Trim();

            // stereotype
            string stereotype = InplaceUtils.GetStereotype(propValue);
            string oldStereotype = entity.getPropertyValue("@stereotype");
            // A stereotype is written only when it differs from the current one. When the text has
            // no stereotype but the entity does, the old one is cleared by writing null, and the
            // result of that write is not checked.
            if (stereotype != null)
            {
                if (!stereotype.Equals(oldStereotype))
                    if (entity.setPropertyValue("@stereotype", stereotype, template) == null) { return false; }
                propValue = InplaceUtils.CutStereotype(propValue);
            }
            else
                if (oldStereotype != null)
                    entity.setPropertyValue("@stereotype", null, template);

            // visibility
            string visibility = GetVisibility(propValue);
            // Visibility is compared with the current @visibility, written only if it changed, and
            // then stripped from the text.
            if (visibility != null)
            {
                oldStereotype = entity.getPropertyValue("@visibility");
                if (!visibility.Equals(oldStereotype))
                    if (entity.setPropertyValue("@visibility", visibility, template) == null) { return false; }
                propValue = CutVisibility(propValue);
            }
            
            if (IsUmlNotation(propValue))
            {
                // The initial value is read and cut before the type, so GetType and SetNameOrAlias
                // get text without it.
                string initialValue = GetInitialValue(propValue) ;               
                if (initialValue != null)
                {     
                    if (entity.setPropertyValue("$InitialValue", initialValue, template) == null) { return false; }
                    propValue = CutInitialValue(propValue);
                }

                string type = GetType(propValue);
                if (type != null)
                {
                    oldStereotype = entity.getPropertyValue("$typeName");
                    if (!type.Equals(oldStereotype))
                        if (entity.setPropertyValue("$typeName", type, template) == null) { return false; }
                    propValue = CutType(propValue);
                }

                // Whatever remains after the cuts becomes the name or the alias.
                if (!InplaceUtils.SetNameOrAlias(entity, propValue, template)) { return false; }
            }
            else
            {
                bool operationChangeType;
                // Only a field whose scope is a SciClassPart has a class to parse against. For any
                // other scope, nothing beyond stereotype and visibility is written, and the method
                // still returns true.
                SciObject scope = fieldCopy.ContainingScope;
                SciClass containingClass = null;
                
                if (scope is SciClassPart) containingClass = ((SciClassPart)scope).CorrespondingClass;

                if (containingClass != null)
                {
                    // When the parse needed the int fallback in CreateTestMember, changeType is
                    // false and the entity's $typeName is left alone.
                    SciField testMember = CreateTestMember(containingClass, propValue, entity, out operationChangeType) as SciField;
                    if (testMember == null) { return false; }
                    oldStereotype = entity.getPropertyValue("$name");
                    if (!testMember.Name.Equals(oldStereotype))
                        if (entity.setPropertyValue("$name", testMember.Name, template) == null) { return false; }
                    if (operationChangeType)
                    {
                        oldStereotype = entity.getPropertyValue("$typeName");
                        string datatype = testMember.Type.GetText();
                        if (!datatype.Equals(oldStereotype))
                            if (entity.setPropertyValue("$typeName", datatype, template) == null) { return false; }
                    }
                    // Exceptions raised while reading or writing the initial value are caught and
                    // ignored, so the modifier step still runs; a null write result still returns
                    // false.
                    try
                    {
                        SciExpression initialValue = testMember.InitialValue;
                        if (initialValue != null)
                        {
                            if (entity.setPropertyValue("$InitialValue", initialValue.GetText(), template) == null) { return false; }
                        }
                    }
                    catch 
                    { }
                    if (!SciInplaceUtils.SetModifiers(MODIFIERS, testMember, entity, template)) { return false; }
                }                
            }
            return true;
        }

        /// <summary>
        /// Adds the closing semicolon and parses the text as a member of scope. If the factory
        /// rejects it, the text is retried with int in front and changeType stays false. Example:
        /// count = 5 is tried as count = 5; and, if rejected, as int count = 5;. Returns null when
        /// both attempts fail.
        /// </summary>
        protected virtual SciElement CreateTestMember(SciClass scope, string text, Entity field, out bool changeType)
        {
            changeType = false;
            text += ";";
            SciElement element = null;
            SciGenericFactory factory = scope.Project.GetGenericFactory();
            try
            {
                element = factory.NewMember(text, scope);
                changeType = true;
            }
            catch (SciGenericFactoryException)
            {
                text = "int " + text;
                changeType = false;
                try
                {
                    element = factory.NewMember(text, scope);
                }
                catch (SciGenericFactoryException)
                {
                }
            }
            return element;
        }
    }
}
