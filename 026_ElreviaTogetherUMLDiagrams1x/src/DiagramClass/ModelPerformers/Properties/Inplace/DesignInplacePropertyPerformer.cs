/*
 * Renders design class-diagram elements as the single line of text that is edited in place on the
 * diagram, and parses edited text back into model properties. An abstract base adds nothing to
 * BasicInplacePropertyPerformer, and three subclasses handle attributes, classifiers and
 * operations. Each GetValue builds the text from entity properties, showing fewer parts at the
 * Names detail level and the most at Details. CanSetValue and SetValue peel parts off the edited
 * text in a fixed order: stereotype and visibility from the front, then either the parsed
 * attribute string or an operation's return type and parameters. Each part is checked against the
 * entity and then written, and the remaining name goes to InplaceUtils.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties.Inplace {
    /// <summary>
    /// Abstract class for design members and members inplace properties performers.
    /// </summary>
    public abstract class DesignInplacePropertyPerformer : BasicInplacePropertyPerformer {

        public DesignInplacePropertyPerformer() : base() {
        }
    }
    /// <summary>
    /// Design inplace property performer
    /// Use for design attributes.
    /// </summary>
    public class DesignAttributeInplacePropertyPerformer : DesignInplacePropertyPerformer {
        public DesignAttributeInplacePropertyPerformer()
            : base() {
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.GetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.GetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <returns></returns>
        protected override string GetValue(Element element, string propName) {
            // Attribute rendering, where the detail level decides which parts appear. Traced at
            // Details for an attribute count of type int that is derived, has multiplicity 0..1,
            // and is ordered but not unique: the text is the visibility sign, then " / ", then
            // "count:int [0..1] {", then the ordered keyword, then "}".
            Entity entity = ModelSearchHelper.GetEntity(element);
            DiagramDetail detail = GetDetailLevel(element);
            StringBuilder sb = new StringBuilder();
            // An alias, when present and non-empty, is shown instead of the model name; the other
            // two performers below do the same.
            string name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0) {
                name = entity.getPropertyValue("$name");
            }
            sb.Append(name);
            if (detail != DiagramDetail.Names) {
                string type = ResolveType(entity);
                if (type != null && type.Trim().Length > 0) {
                    sb.Append(":");
                    sb.Append(type);
                }
            }
            // The derived mark is inserted at the front before the visibility sign is, so the sign
            // ends up first and the mark second.
            if(bool.TrueString == entity.getPropertyValue("@isDerived")){
                sb.Insert(0," / ");
            }
            if (detail != DiagramDetail.Names) {
                sb.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
            }
            // Multiplicity is shown at every detail level, including Names, whenever the property
            // is not null.
            string mult = entity.getPropertyValue("@multiplicity");
            if (mult != null) {
                sb.Append(" ");
                sb.Append("[");
                sb.Append(mult);
                sb.Append("]");
            }
            string defValue;
            // The initial value appears only at Details, and it carries a trailing space of its
            // own.
            if (detail == DiagramDetail.Details) {
                defValue = entity.getPropertyValue("$InitialValue");
                if (defValue != null && defValue.Trim().Length > 0) {
                    sb.Append(" = ");
                    sb.Append(defValue);
                    sb.Append(" ");
                }
            }
            sb.Append(" ");
            sb.Append("{");
            // atBegin records the length just after " {" so the check below can tell whether any
            // modifier was added inside the braces.
            int atBegin = sb.Length;
            if (detail != DiagramDetail.Names) {
                if (detail == DiagramDetail.Details) {
                    string redef = entity.getPropertyValue("@redefines");
                    if (redef != null && redef.Trim().Length > 0) {
                        // Each comma-separated entry of the redefines list gets its own keyword
                        // prefix, and blank entries are skipped. SetValue stores the list joined
                        // with commas, and this split reverses that.
                        string[] arrRedef = redef.Split(",".ToCharArray());
                        foreach (string rd in arrRedef) {
                            if (rd != null && rd.Trim().Length > 0) {
                                sb.Append(InplaceParser.REDEFINES);
                                sb.Append(rd);
                                sb.Append(",");
                                sb.Append(" ");
                            }
                        }
                    }
                    // Subsets, read-only and union are shown only at Details, while ordered and
                    // unique also appear at AttributesAndOperations.
                    string subsets = entity.getPropertyValue("@subsets");
                    if (subsets != null && subsets.Trim().Length > 0) {
                        sb.Append(InplaceParser.SUBSETS);
                        sb.Append(subsets);
                        sb.Append(",");
                        sb.Append(" ");
                    }
                    string ro = entity.getPropertyValue("$ReadOnlyModifier");
                    if (bool.TrueString == ro) {
                        sb.Append(InplaceParser.READONLY);
                        sb.Append(",");
                        sb.Append(" ");
                    }
                    string union = entity.getPropertyValue("@isDerivedUnion");
                    if (bool.TrueString == union) {
                        sb.Append(InplaceParser.UNION);
                        sb.Append(",");
                        sb.Append(" ");
                    }
                }
                string ordered = entity.getPropertyValue("@isOrdered");
                if (bool.TrueString == ordered) {
                    sb.Append(InplaceParser.ORDERED);
                    sb.Append(",");
                    sb.Append(" ");
                }
                // Unique is added last and without a trailing separator.
                string unique = entity.getPropertyValue("@isUnique");
                if (bool.TrueString == unique) {
                    sb.Append(InplaceParser.UNIQUE);
                }
            }
            //check for empty
            if (sb.Length == atBegin) {
                // Nothing was added inside the braces, so the two characters " {" appended above
                // are removed again; for example, "count:int {" becomes "count:int".
                sb.Remove(sb.Length - 2, 2);
            } else {
                // Otherwise, the trailing ", " left by the last modifier is dropped before the
                // brace is closed. When unique was added last, no separator follows it, so nothing
                // is removed.
                if (sb[sb.Length - 2] == ',') {
                    sb.Remove(sb.Length - 2, 2);
                }
                sb.Append("}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.CanSetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.CanSetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // The edited text is trimmed, then checked in the same order in which SetValue writes
            // the parts.
            propValue = propValue.Trim();
            // A leading visibility is checked against the entity on its own and cut off before the
            // rest is parsed.
            string vis = GetVisibility(propValue);
            if (vis != null) {
                if (!entity.canSetPropertyValue("@visibility", vis)) {
                    return false;
                }
                propValue = CutVisibility(propValue);
            }
            // for native diagrams need to accept only valid UML notation
            if (!IsUmlNotation(propValue)) {
                return false;
            }
            // end accept UML notation

            // parse string
            InplaceParser.IAttribute attr = null;
            // Blank text leaves attr null and is refused below. A parse error is turned into a
            // veto that wraps the parser's exception.
            if (propValue != null && propValue.Trim().Length > 0) {
                try {
                    attr = InplaceParser.ParseAttributeInplaceString(propValue.Trim());
                } catch (ParseException ex) {
                    throw new VetoException(ex);
                }
            }
            // rest
            if (attr == null) {
                return false;
            }
            // The type is checked first, then the name or alias. Multiplicity and the flags are
            // checked only when the text has a type, so a bare name is judged on the name alone.
            if (attr.Type != null && !entity.canSetPropertyValue("$typeName", attr.Type)) {
                return false;
            }
            if (!InplaceUtils.CanSetNameOrAlias(entity, attr.Name, null)) {
                return false;
            }
            if (attr.Type != null) {
                if (!entity.canSetPropertyValue("@multiplicity", attr.Multiplicity)) {
                    return false;
                }
                if (!entity.canSetPropertyValue("@isDerived", attr.Derived.ToString())) {
                    return false;
                }
                // The flags checked follow the detail level, matching what GetValue shows and
                // SetValue writes: the initial value, read-only, union and subsets only at
                // Details, and unique and ordered at both Details and AttributesAndOperations.
                DiagramDetail detail = GetDetailLevel(element);
                if (detail == DiagramDetail.Details || detail == DiagramDetail.AttributesAndOperations) {
                    if (detail == DiagramDetail.Details) {
                        if (!entity.canSetPropertyValue("$InitialValue", attr.DefaultValue)) {
                            return false;
                        }
                        if (!entity.canSetPropertyValue("$ReadOnlyModifier", attr.ReadOnly.ToString())) {
                            return false;
                        }

                        if (!entity.canSetPropertyValue("@isDerivedUnion", attr.Union.ToString())) {
                            return false;
                        }
                        if (!entity.canSetPropertyValue("@subsets", attr.Subsets)) {
                            return false;
                        }
                    }
                    if (!entity.canSetPropertyValue("@isUnique", attr.Unique.ToString())) {
                        return false;
                    }
                    if (!entity.canSetPropertyValue("@isOrdered", attr.Ordered.ToString())) {
                        return false;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.SetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.SetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // Uses the same peel-off order as CanSetValue, but each part is written as soon as it
            // is found; the visibility is set before the remainder is parsed.
            propValue = propValue.Trim();
            string vis = GetVisibility(propValue);
            if (vis != null) {
                entity.setPropertyValue("@visibility", vis);
                propValue = CutVisibility(propValue);
            }
            // parse string
            InplaceParser.IAttribute attr = null;
            if (propValue != null && propValue.Trim().Length > 0) {
                try {
                    attr = InplaceParser.ParseAttributeInplaceString(propValue.Trim());
                } catch (ParseException ex) {
                    throw new VetoException(ex);
                }
            }
            // Blank remaining text writes nothing further and returns null instead of a property.
            if (attr == null) {
                return null;
            }
            // rest
            if (attr.Type != null) {
                entity.setPropertyValue("$typeName", attr.Type);
            }
            // The name or alias is written whether or not a type was given; the other parts are
            // written only when there is a type.
            InplaceUtils.SetNameOrAlias(entity, attr.Name, null);
            if (attr.Type != null) {
                entity.setPropertyValue("@multiplicity", attr.Multiplicity);
                entity.setPropertyValue("@isDerived", attr.Derived.ToString());
                DiagramDetail detail = GetDetailLevel(element);
                if (detail == DiagramDetail.Details || detail == DiagramDetail.AttributesAndOperations) {
                    if (detail == DiagramDetail.Details) {
                        entity.setPropertyValue("$InitialValue", attr.DefaultValue);
                        entity.setPropertyValue("$ReadOnlyModifier", attr.ReadOnly.ToString());
                        entity.setPropertyValue("@isDerivedUnion", attr.Union.ToString());
                        entity.setPropertyValue("@subsets", attr.Subsets);
                        // Redefines are joined with commas and the final comma is removed. For
                        // example, a list of a and b becomes "a,b", and an empty list becomes an
                        // empty string, which GetValue splits again.
                        StringBuilder sb = new StringBuilder();
                        foreach (string red in attr.Redefines) {
                            sb.Append(red);
                            sb.Append(",");
                        }
                        if (sb.Length > 0) {
                            sb.Remove(sb.Length - 1, 1);
                        }
                        entity.setPropertyValue("@redefines", sb.ToString());
                    }
                    entity.setPropertyValue("@isUnique", attr.Unique.ToString());
                    entity.setPropertyValue("@isOrdered", attr.Ordered.ToString());

                }

            }

            // The adapter holds the text left after the visibility was cut, not the full edited
            // text.
            return new PropertyAdapter(propName, propValue, element);
        }

        /// <summary>
        /// Every text counts as UML notation for attributes, so acceptance rests on the attribute
        /// parser.
        /// </summary>
        protected override bool IsUmlNotation(string propValue) {
            return true;
        }

        /// <summary>
        /// The type shown after the colon is read from the same property that SetValue writes.
        /// </summary>
        private string ResolveType(Entity entity) {
            return entity.getPropertyValue("$typeName");
        }
    }
    /// <summary>
    /// Design inplace property performer
    /// Use for design classes both - physical and logical.
    /// </summary>
    public class DesignClassInplacePropertyPerformer : DesignInplacePropertyPerformer {

        public DesignClassInplacePropertyPerformer() {
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.GetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.GetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <returns></returns>
        protected override string GetValue(Element element, string propName) {
            // Renders a classifier's name. The visibility sign and stereotype are added only when
            // IsMember reports the element as a member.
            Entity entity = ModelSearchHelper.GetEntity(element);
            GetMemberFormat(element);
            DiagramDetail detail = GetDetailLevel(element);
            StringBuilder sb = new StringBuilder();
            string name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0) {
                name = entity.getPropertyValue("$name");
            }
            sb.Append(name);
            // For a member, the visibility sign is prefixed unless the level is Names, and then
            // the stereotype text is inserted in front of it, so the text reads stereotype, sign,
            // name.
            if (IsMember(element)) {
                if (detail != DiagramDetail.Names) {
                    sb.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
                }
                string str = entity.getPropertyValue("@stereotype");
                if (str != null && str.Trim().Length > 0) {
                    sb.Insert(0, InplaceUtils.CreateStereotype(str));
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// <see cref="IPropertyPerformer.CanSetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.CanSetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="aTemplate"></param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // Parts are peeled from the front in the order GetValue puts them: stereotype first,
            // then visibility, and what remains is the name or alias. Each part is checked against
            // the entity before it is cut.
            propValue = propValue.Trim();
            string str = InplaceUtils.GetStereotype(propValue);
            if (str != null) {
                if (!entity.canSetPropertyValue("@stereotype", str)) {
                    return false;
                }
                propValue = InplaceUtils.CutStereotype(propValue);
            }
            string vis = GetVisibility(propValue);
            if (vis != null) {
                if (!entity.canSetPropertyValue("@visibility", vis)) {
                    return false;
                }
                propValue = CutVisibility(propValue);
            }
            if (!InplaceUtils.CanSetNameOrAlias(entity, propValue, null)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.SetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.SetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // Uses the same order as CanSetValue, writing each part as it is cut, and the
            // remaining text becomes the name or alias. No IsMember test is made here, so a
            // stereotype or visibility in the text is written for any classifier.
            propValue = propValue.Trim();
            string str = InplaceUtils.GetStereotype(propValue);
            if (str != null) {
                entity.setPropertyValue("@stereotype", str);
                propValue = InplaceUtils.CutStereotype(propValue);
            }
            string vis = GetVisibility(propValue);
            if (vis != null) {
                entity.setPropertyValue("@visibility", vis);
                propValue = CutVisibility(propValue);
            }
            InplaceUtils.SetNameOrAlias(entity, propValue, null);
            return new PropertyAdapter(propName, propValue, element);
        }
    }

    /// <summary>
    /// Design operation inplace property performer
    /// Use for design operations.
    /// </summary>
    public class DesignOperationInplacePropertyPerformer : DesignInplacePropertyPerformer {
        public DesignOperationInplacePropertyPerformer()
            : base() {
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.GetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.GetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <returns></returns>
        protected override string GetValue(Element element, string propName) {
            // Operation text is the name, then "(params)" at Details, then ":return type" unless
            // the level is Names or the stereotype is constructor or destructor, with the
            // visibility sign prefixed unless the level is Names. Traced at Details for run with
            // parameters x:int and return type void, the text is the sign followed by
            // "run(x:int):void".
            Entity entity = ModelSearchHelper.GetEntity(element);
            DiagramDetail detail = GetDetailLevel(element);
            StringBuilder sb = new StringBuilder();

            string name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0) {
                name = entity.getPropertyValue("$name");
            }
            sb.Append(name);
            if (detail == DiagramDetail.Details) {
                // $UmlTextParams holds the parameter list as text. A null value still renders as
                // empty parentheses, because appending a null string adds nothing.
                string param = entity.getPropertyValue("$UmlTextParams");
                sb.Append("(");
                sb.Append(param);
                sb.Append(")");
            }
            if (detail != DiagramDetail.Names) {
                if (HasReturnType(entity)) {
                    string type = ResolveRetType(entity);
                    if (type != null && type.Trim().Length > 0) {
                        sb.Append(":");
                        sb.Append(type);
                    }
                }
            }
            if (detail != DiagramDetail.Names) {
                sb.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
            }

            return sb.ToString();
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.CanSetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.CanSetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // Parts are peeled off and checked in this order: visibility from the front, the
            // return type after the last colon, then the parameter list, leaving the bare name.
            propValue = propValue.Trim();
            string vis = GetVisibility(propValue);
            if (vis != null) {
                if (!entity.canSetPropertyValue("@visibility", vis)) {
                    return false;
                }
                propValue = CutVisibility(propValue);
            }
            if (!IsUmlNotation(propValue)) {
                throw new VetoException(MSG_NOT_UML_NOTATION);
            }
            string ret = GetReturnType(propValue);
            if (ret != null) {
                if (!entity.canSetPropertyValue("$ReturnTypeName", ret)) {
                    return false;
                }
                propValue = CutReturnType(propValue);
            }
            string param = GetParameters(propValue);
            if (param != null) {
                if (!entity.canSetPropertyValue("$UmlTextParams", param)) {
                    return false;
                }
                propValue = CutParameters(propValue);

            }    // check ret type and parameters
            // A new entity template carries the parsed parameters under $Params in its
            // ElementProperties map, so the name is checked together with these parameters. The
            // param value may be null here.
            Entity oper = ModelAccess.getInstance().createEntityTemplate();
            Hashtable map = new Hashtable();
            map["$Params"] = param;
            oper.setObjectPropertyValue("ElementProperties", map);
            if (!InplaceUtils.CanSetNameOrAlias(entity, propValue, oper)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.SetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.SetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template) {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // Uses the same order as CanSetValue and writes each part as it is cut. The name is
            // set with a null template rather than the parameter template used in the check.
            propValue = propValue.Trim();
            string vis = GetVisibility(propValue);
            if (vis != null) {
                entity.setPropertyValue("@visibility", vis);
                propValue = CutVisibility(propValue);
            }
            string ret = GetReturnType(propValue);
            if (ret != null) {
                entity.setPropertyValue("$ReturnTypeName", ret);
                propValue = CutReturnType(propValue);
            }
            string param = GetParameters(propValue);
            if (param != null) {
                entity.setPropertyValue("$UmlTextParams", param);
                propValue = CutParameters(propValue);
            }
            InplaceUtils.SetNameOrAlias(entity, propValue, null);
            return new PropertyAdapter(propName, propValue, element);
        }

        /// <summary>
        /// Reads the same property that SetValue writes the parsed return type to.
        /// </summary>
        private string ResolveRetType(Entity entity) {
            return entity.getPropertyValue("$ReturnTypeName");
        }

        /// <summary>
        /// Override to be able to do it for ParameterInplace. 
        /// </summary>
        protected override string GetReturnType(String str) {
            // The last colon is used because colons inside the parameter list come earlier, and a
            // colon at index 0 is ignored. A colon that ends the text gives an empty return type;
            // otherwise the text after it counts only if no parenthesis follows. For example,
            // "op(a:int):void" gives void, "op(a:int)" gives null because a ")" follows its only
            // colon, and "op(a:int):" gives an empty string.
            string res = null;
            int idx = str.LastIndexOf(":"); // colon in operations marks return type
            if (idx > 0) { // if exists
                // case: property value = "myOp(a:Integer): "
                if (idx == str.Length - 1) {
                    res = "";
                } else
                    if (str.IndexOfAny("()".ToCharArray(), idx) < 0) {
                        res = str.Substring(idx + 1);
                    }
            }
            return res;
        }

        /// <summary>
        /// Override to be able to do it for ParameterInplace. 
        /// </summary>
        protected override string CutReturnType(String str) {
            // Cuts only when GetReturnType finds a return type, so the colon inside "op(a:int)" is
            // never used as a cut point; "op(a:int):void" becomes "op(a:int)".
            string result = str;
            if (GetReturnType(str) != null) {
                int idx = str.LastIndexOf(":"); // colon in operations marks return type
                if (idx > 0) { // if exists
                    result = str.Substring(0, idx);
                }
            }
            return result;
        }

        /// <summary>
        /// Every text counts as UML notation for operations; the return type, parameters and name
        /// are checked one by one instead.
        /// </summary>
        protected override bool IsUmlNotation(string propValue) {
            return true;
        }

        /// <summary>
        /// Checks if return type is accepted for given entity.
        /// Constructors and destructors may not have one.
        /// <br/>
        /// Returns true unless the stereotype is "constructor" or "destructor".
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>True if return type is accepted.</returns>
        protected virtual bool HasReturnType(Entity entity) {
            // A missing stereotype counts as having a return type.
            string stereotype = entity.getPropertyValue("@stereotype");
            return !(stereotype == "constructor" || stereotype == "destructor");
        }

        /// <summary>
        /// Loaded once, when the type is initialised, and used as the veto message for text that is
        /// not UML notation.
        /// </summary>
        private static readonly string MSG_NOT_UML_NOTATION = OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.error.not_uml_notation");
    }
}
