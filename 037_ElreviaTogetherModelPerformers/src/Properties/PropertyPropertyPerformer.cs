/*
 * Maps the named model properties of a property element onto the source-code model of a compound
 * member and its getter and setter accessors. GetValue resolves the member with
 * SciUtils.FindCodeElement and answers each name from the member's type, its accessors or the base
 * performer. CanSetValue decides whether a write is allowed and throws a VetoException instead of
 * returning false. SetValue then changes the code model and returns the resulting property.
 * Unexpected exceptions are logged through GlobalLog and not propagated, while VetoException is
 * rethrown. For members that are functions, parameter entries are added to the enumerated
 * properties.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties
{
	/// <summary>
	/// Summary description for PropertyPropertyPerformer.
	/// </summary>
	public class PropertyPropertyPerformer : SciPropertyPerformer
	{
        /// <summary>
        /// Filled once by the static constructor. PropertyNames copies it together with the
        /// element's tag names on every call.
        /// </summary>
        static private ArrayList ourPropertyNames;

        static PropertyPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
            ourPropertyNames.Add("$abstract");
            ourPropertyNames.Add("Alias");
            ourPropertyNames.Add("@Associates");
            ourPropertyNames.Add("@docComment");
            ourPropertyNames.Add("$GetterBody");
            ourPropertyNames.Add("$SetterBody");
            ourPropertyNames.Add("$Extern");
            ourPropertyNames.Add("$Getter");
            ourPropertyNames.Add("getterReference");
            ourPropertyNames.Add("$language");
            ourPropertyNames.Add("$name");
            ourPropertyNames.Add("@New");
            ourPropertyNames.Add("$Override");
            ourPropertyNames.Add("@output");
            ourPropertyNames.Add("$Params");
            ourPropertyNames.Add("@preconditions");
            ourPropertyNames.Add("@postconditions");
            ourPropertyNames.Add("$ReadOnly");
            ourPropertyNames.Add("$Sealed");
            ourPropertyNames.Add("@semantics");
            ourPropertyNames.Add("$Setter");
            ourPropertyNames.Add("setterReference");
            ourPropertyNames.Add("$shortType");
            ourPropertyNames.Add("@Static");
            ourPropertyNames.Add("@stereotype");
            ourPropertyNames.Add("$typeName");
            ourPropertyNames.Add("$TypeRefElement");
            ourPropertyNames.Add("@visibility");
            ourPropertyNames.Add("$Virtual");
            ourPropertyNames.Add("$attributesectionText");
            ourPropertyNames.Add("@Since");
            ourPropertyNames.Add("$Parameters");
        }

        /// <summary>
        /// Returns null when a name has no value, for a non-delphi accessor reference, and when an
        /// exception is caught and logged.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            string result = null;

            SciCompoundMember member = SciUtils.FindCodeElement(element) as SciCompoundMember;

            try
            {
                switch (propName)
                {
                    case "$abstract":
                        // A member of an interface always reports abstract as "True", whatever its
                        // code says; other parents defer to the base performer.
                        MetaInfo theTypeParent = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        if ("mt:Interface" == theTypeParent.TheMetaType)
                        {
                            result = bool.TrueString;
                            break;
                        }
                        // Fall back
                        result = base.GetValue(element, propName);
                        break;
                    case "$Getter":
                        // Gives "True" or "False" from bool.ToString, depending on whether the
                        // member has an accessor of getter kind.
                        result = HasAccessor(member, SciElementKind.SciPropertyGetter).ToString();
                        break;
                    case "getterReference":
                        // Accessor references exist only for delphi members. For any other
                        // language, including a null language, the result stays null.
                        if (!"delphi".Equals(member.Language))
                            break;
                        SciReference getterRef = GetAccessor(member, SciElementKind.SciPropertyGetter) as SciReference;
                        if (getterRef != null)
                            result = getterRef.ReferenceText;
                        break;
                    case "$Setter":
                        result = HasAccessor(member, SciElementKind.SciPropertyASetter).ToString();
                        break;
                    case "setterReference":
                        if (!"delphi".Equals(member.Language))
                            break;
                        SciReference setterRef = GetAccessor(member, SciElementKind.SciPropertyASetter) as SciReference;
                        if (setterRef != null)
                            result = setterRef.ReferenceText;
                        break;
                    case "$typeName":
                        // $typeName gives the canonical type text, while $shortType below gives
                        // the text as written.
                        result = member.Type.GetCanonicalText();
                        break;
                    case "$shortType":
                        result = member.Type.GetText();
                        break;
                    case "$TypeRefElement":
                        // Gives the model node's unique ID as a string, or "-1" when the
                        // referenced code element has no model node.
                        Element type = SciHelper.FindModelNode(((SciReference) member.Type).ReferencedElement);
                        result = (type != null) ? type.getUniqueName().getID().ToString() : "-1";
                        break;
                    case "$GetterBody":
                        MetaInfo parentType = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        // A body is given only outside interfaces and when the element's own
                        // $abstract value is not "True". In that case GetAccessorBody returns null
                        // without an accessor, "" for an accessor with no body, and otherwise its
                        // text.
                        if ((parentType.TheMetaType != "mt:Interface") && ((PropertyMap)element).getPropertyValue("$abstract") != bool.TrueString)
                            result = GetAccessorBody(member, SciElementKind.SciPropertyGetter);
                        else
                            result = null;
                        break;
                    case "$SetterBody":
                        MetaInfo parent = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        if ((parent.TheMetaType != "mt:Interface") && ((PropertyMap)element).getPropertyValue("$abstract") != bool.TrueString)
                            result = GetAccessorBody(member, SciElementKind.SciPropertyASetter);
                        else
                            result = null;
                        break;
                    default:
                        result = base.GetValue(element, propName);
                        break;
                }
            }
            catch (System.Exception e)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", /* by PropertyPerformer */ this, e);
            }
            return result;
        }

        /// <summary>
        /// Never returns false: every refusal, whether decided here, by the base or through a
        /// logged exception, becomes a VetoException thrown at the end, so a normal return always
        /// means true.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            bool result = false;
            SciCompoundMember member = SciUtils.FindCodeElement(element, template) as SciCompoundMember;
            try
            {
                switch (propName)
                {
                    case "$abstract":
                        MetaInfo theTypeParent = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        // Abstractness of an interface member is fixed, so changing it is refused.
                        if ("mt:Interface" == theTypeParent.TheMetaType)
                        {
                            result = false;
                            break;
                        }
                        // Fall back
                        result = base.CanSetValue(element, propName, propValue, template);
                        break;
                    case "$shortType":
                    case "$typeName":
                        // Both type names ask the member's type reference whether it accepts the
                        // new text; the cast requires the type to be a SciReference.
                        result = ((SciReference) member.Type).CanSetReferenceText(propValue);
                        break;
                    case "$GetterBody":
                        MetaInfo getterBodyParent = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        // A body can be set only outside interfaces and only when an accessor of
                        // that kind already exists; this check never creates one.
                        result = getterBodyParent.TheMetaType != "mt:Interface" ? getAccessor(member, SciElementKind.SciPropertyGetter) != null : false;
                        break;
                    case "$SetterBody":
                        MetaInfo setterBodyParent = ModelAccess.getInstance().getMetaInfo(element.getParent());
                        result = setterBodyParent.TheMetaType != "mt:Interface" ? getAccessor(member, SciElementKind.SciPropertyASetter) != null : false;
                        break;
                    case "$TypeRefElement":
                        // The value is a model element ID, for example "42" gives index 42. A
                        // non-numeric value keeps -1 and is refused, while a null value converts
                        // to 0 and goes on to the lookup. An out-of-range number throws
                        // OverflowException, which is not caught here, so it reaches the general
                        // handler and becomes a veto.
                        int index = -1;
                        try
                        {
                            index = System.Convert.ToInt32(propValue);
                        }
                        catch (System.FormatException)
                        {
                        }
                        if (index < 0)
                            break;
                        Element referenced = ModelAccess.getInstance().findElement(index);
                        if (referenced == null)
                            break;
                        SciElement refCodeElement = SciUtils.FindCodeElement(referenced);
                        if (refCodeElement == null)
                            break;
                        result = ((SciReference) member.Type).CanSetReferencedElement(refCodeElement);
                        break;
                    // These names are derived from the code structure and are always refused.
                    case "$Getter":
                    case "getterReference":
                    case "$Setter":
                    case "setterReference":
                    case "$Body":
                        result = false;
                        break;
                    case "$Params":
                        // Parameters may be edited only when neither accessor refers to a field,
                        // since a field has no parameter list to keep in step.
                        SciCompoundMember propertyMember = SciUtils.FindCodeElement(element) as SciCompoundMember;
                        SciElement setter = GetAccessorReferencedElement(propertyMember, SciElementKind.SciPropertyASetter);
                        SciElement getter = GetAccessorReferencedElement(propertyMember, SciElementKind.SciPropertyGetter);
                        result = (setter is SciField) || (getter is SciField) ? false : true; // #i50312
                        break;
                    default:
                        result = base.CanSetValue(element, propName, propValue, template);
                        break;
                }
            }
            catch (VetoException e)
            {
                // rethrow, but don't log it as unexpected
                throw e;
            }
            catch (System.Exception e)
            {
                // Any unexpected failure counts as a refusal, so it is turned into the
                // VetoException below.
                result = false;
                GlobalLog.Instance.TraceException("ModelPerformers", /* by PropertyPerformer */ this, e,
                    "In CanSetValue(), false result assumed");
            }

            if (!result)
            {
                throw new VetoException(GetErrorMessage(element, propName, propValue));
            }

            return result;
        }

        /// <summary>
        /// Returns null when nothing was changed or a non-veto exception was logged. For code-level
        /// edits it returns a PropertyAdapter holding the trimmed value; for base-handled names it
        /// returns the base's property.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            bool result = false;
            bool propagate = false;
            Property addedProperty = null;

            // Surrounding whitespace is removed before the value is stored, so "  x  " becomes
            // "x"; null stays null.
            string value = (propValue == null) ? null : propValue.Trim();

            SciCompoundMember member = SciUtils.FindCodeElement(element, template) as SciCompoundMember;

            try
            {
                switch (propName)
                {
                    case "$GetterBody":
                        {
                            SciGenericFactory factory = member.Project.GetGenericFactory();

                            SciAccessor getter = getAccessor(member, SciElementKind.SciPropertyGetter);
                            // No accessor of this kind exists, so nothing is changed and the
                            // method returns null.
                            if (getter == null)
                                break;

                            // The trimmed text is parsed into a code block by the project's
                            // factory. If no block is produced, the accessor keeps its old body.
                            SciCodeBlock block = factory.NewCodeBlock(value);
                            if (block == null)
                                break;

                            getter.Body = block;
                            result = true;
                            break;
                        }
                    case "$SetterBody":
                        {
                            SciGenericFactory factory = member.Project.GetGenericFactory();

                            SciAccessor setter = getAccessor(member, SciElementKind.SciPropertyASetter);
                            if (setter == null)
                                break;

                            SciCodeBlock block = factory.NewCodeBlock(value);
                            if (block == null)
                                break;

                            setter.Body = block;
                            result = true;
                            break;
                        }
                    case "$shortType":
                    case "$typeName":
                        // Both names go through SciUtils.SetType, which receives the current type
                        // as well as the new text.
                        SciUtils.SetType(member, propValue, member.Type);
                        result = true;
                        break;
                    case "$TypeRefElement":
                        // Uses the same index parsing and lookup chain as CanSetValue; the first
                        // step that fails leaves the type reference unchanged and makes the method
                        // return null.
                        int index = -1;
                        try
                        {
                            index = System.Convert.ToInt32(propValue);
                        }
                        catch (System.FormatException)
                        {
                        }
                        if (index < 0)
                            break;
                        Element referenced = ModelAccess.getInstance().findElement(index);
                        if (referenced == null)
                            break;
                        SciElement refCodeElement = SciUtils.FindCodeElement(referenced);
                        if (refCodeElement == null)
                            break;
                        ((SciReference) member.Type).ReferencedElement = refCodeElement;
                        result = true;
                        break;
                    case "$Params":
                    {
                        SciCompoundMember propertyMember = SciUtils.FindCodeElement(element) as SciCompoundMember;
                        SciElement setterElement = GetAccessorReferencedElement(propertyMember, SciElementKind.SciPropertyASetter);
                        SciElement getterElement = GetAccessorReferencedElement(propertyMember, SciElementKind.SciPropertyGetter);
                        // The base store runs first. Parameter lists of the property and its
                        // getter and setter functions are synchronised only when the base returns
                        // a property; the casts require those accessor targets to be SciFunction
                        // or null.
                        if ((addedProperty = base.SetValue(element, propName, value, template)) != null)
                        {
                            ParamsUtil.syncParameterList((SciFunction) propertyMember, (SciFunction) getterElement, (SciFunction) setterElement);
                            result = true;
                            propagate = true;
                        }
                        break;
                    }
                    default:
                        // Any other name is stored by the base performer, and its returned
                        // property is passed back as it is.
                        addedProperty = base.SetValue(element, propName, value, template);
                        result = true;
                        propagate = true;
                        break;
                }
            }
            catch (VetoException e)
            {
                // rethrow, but don't log it as unexpected
                throw e;
            }
            catch (System.Exception e)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", /* by PropertyPerformer */ this, e);
            }

            if (!result)
                return null;

            // propagate tells apart base-stored properties from code-model edits, which have no
            // property object of their own.
            return propagate ? addedProperty : new PropertyAdapter(propName, value, element);
        }

        protected override Property AddProperty(Element element, string propName, string propValue)
        {
            Property property = null;
            // For $Parameters, the getter and setter targets are looked up before the base adds
            // the property. The new property, which must be a ParamsPropertyAdapter, then brings
            // their parameter lists in line with it.
            if (propName == "$Parameters")
            {
                SciCompoundMember property_ = SciUtils.FindCodeElement(element) as SciCompoundMember;
                SciElement setter = GetAccessorReferencedElement(property_, SciElementKind.SciPropertyASetter);
                SciElement getter = GetAccessorReferencedElement(property_, SciElementKind.SciPropertyGetter);

                property = base.AddProperty(element, propName, propValue);

                ((ParamsPropertyAdapter) property).syncParameterLists(getter, setter);
            }
            else
            {
                property = base.AddProperty(element, propName, propValue);
            }

            return property;
        }



        /// <summary>
        /// Merges the base enumeration with one ParamsPropertyAdapter per parameter when the member
        /// is a function. For example, a two-parameter function queried with a null name adds two
        /// adapters after the base entries.
        /// </summary>
        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            PropertyEnumeration result = base.Properties(element, propName);

            SciElement member = SciUtils.FindCodeElement(element);

            // if invoked recursively, otherwise this is where the default collection is constructed
            ArrayList defaultCollection = new ArrayList();

            try
            {
                // Non-function members add no parameters, so only the base enumeration, or an
                // empty one, is returned.
                if (member is SciFunction)
                {
                    if (propName == null || propName == "$Parameters")
                    {
                        IEnumerator e = ((SciFunction) member).ParameterList.Parameters.GetEnumerator();
                        while (e.MoveNext())
                            defaultCollection.Add(new ParamsPropertyAdapter(e.Current as SciParameter, element));
                    }
                }
            }
            catch (System.Exception e)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", /* by PropertyPerformer */ this, e);
            }

            PropertyEnumeration static_result = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter.CreatePropertyEnumeration(defaultCollection);

            return result == null ? static_result : Elrevia.Together.OpenAPI3.Model.Utils.Enums.PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] {result, static_result});
        }

        /// <summary>
        /// Returns the first accessor of the given kind in enumeration order, or null when there is
        /// none. Non-accessor entries are skipped.
        /// </summary>
        private static SciAccessor GetAccessor(SciCompoundMember property, SciElementKind kind)
        {
            IEnumerator e = property.Accessors.GetEnumerator();
            while (e.MoveNext())
            {
                SciAccessor s = e.Current as SciAccessor;
                if ((s != null) && (s.Kind == kind))
                    return s;
            }

            return null;
        }

        private static bool HasAccessor(SciCompoundMember property, SciElementKind kind)
        {
            return GetAccessor(property, kind) != null;
        }

        /// <summary>
        /// Follows an accessor that is a reference, such as a delphi getter naming a field or
        /// method, to its target. Null is returned for a null property, a missing accessor or an
        /// accessor that is not a reference.
        /// </summary>
        internal static SciElement GetAccessorReferencedElement(SciCompoundMember property, SciElementKind kind)
        {
            if (property != null)
            {
                SciAccessor accessor = GetAccessor(property, kind);
                if (accessor != null && accessor is SciReference)
                    return ((SciReference) accessor).ReferencedElement;
            }
            return null;
        }

        /// <summary>
        /// A new list is built per call, so the static table is never altered by callers.
        /// </summary>
        protected override ICollection PropertyNames(Element element)
        {
            ArrayList collection = new ArrayList();
            collection.AddRange(ourPropertyNames);
            collection.AddRange(getTagPropertyNames(element));
            return collection;
        }
        /// <summary>
        /// Performs the same first-match lookup as GetAccessor; the instance methods in this class
        /// use this one.
        /// </summary>
        private SciAccessor getAccessor(SciCompoundMember property, SciElementKind kind)
        {
            SciAccessor accessor = null;

            IEnumerator e = property.Accessors.GetEnumerator();
            while (e.MoveNext())
            {
                SciAccessor s = e.Current as SciAccessor;
                if ((s != null) && (s.Kind == kind))
                {
                    accessor = s;
                    break;
                }
            }

            return accessor;
        }
        /// <summary>
        /// Keeps null, meaning no accessor, apart from "", meaning an accessor with no body, for
        /// callers of GetValue.
        /// </summary>
        private string GetAccessorBody(SciCompoundMember property, SciElementKind kind)
        {
            string body = null;

            SciAccessor accessor = getAccessor(property, kind);
            if (accessor != null)
            {
                SciCodeBlock blockSci = accessor.Body;
                body = (blockSci != null) ? blockSci.GetText() : System.String.Empty;
            }

            return body;
        }
    }
}
