/*
 * Renders an operation's in-place label from its entity properties and parses edited label text
 * back into those properties. GetValue gathers the name, generic parameters, return type,
 * visibility and stereotype, and format fills one of six composite format strings chosen by
 * notation and detail level. Editing goes through TrySetValue. It either takes UML-style pieces
 * off the text one at a time or hands the whole text to the code factory through CreateTestMember,
 * then copies the parsed member's parts back. CanSetValue and SetValue both run TrySetValue on a
 * fresh member copy, but only CanSetValue passes a template element that holds that copy.
 */
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using System;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    public class OperationInplacePropertyPerformer : BasicSCInplacePropertyPerformer
    {
        private static OperationInplacePropertyPerformer myInstance;

        /// <summary>
        /// Maps each SciProperty modifier flag to the entity property that
        /// SciInplaceUtils.SetModifiers sets to "True" when the parsed member carries that flag.
        /// Properties for flags the member lacks are left unchanged.
        /// </summary>
        protected Hashtable MODIFIERS = new Hashtable();

        /// <summary>
        /// The instance is created on the first read and returned on every later read. The
        /// protected constructor lets subclasses reuse the modifier table and override the virtual
        /// hooks.
        /// </summary>
        public static OperationInplacePropertyPerformer Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = new OperationInplacePropertyPerformer();
                }
                return myInstance;
            }
        }

        protected OperationInplacePropertyPerformer()
            : base()
        {
            // Six flags are mapped here. Because the table is protected, a subclass can add or
            // replace entries after this constructor has run.
            MODIFIERS[SciProperty.STATIC] = "@Static";
            MODIFIERS[SciProperty.FINAL] = "$Sealed";
            MODIFIERS[SciProperty.ABSTRACT] = "$abstract";
            MODIFIERS[SciProperty.VIRTUAL] = "$Virtual";
            MODIFIERS[SciProperty.OVERRIDE] = "$Override";
            MODIFIERS[SciProperty.NEW] = "@New";
        }

        /// <summary>
        /// The name comes from "Alias" and falls back to "$name" when the alias is null or empty.
        /// The return type stays null for constructor and destructor meta types, so format drops
        /// both the "type " prefix and the ":type" suffix.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            ClassDgrMemberFormat memberFormat = GetMemberFormat(element);
            DiagramDetail detail = GetDetailLevel(element);
            String name = entity.getPropertyValue("Alias");
            if (name == null || name.Length == 0)
            {
                name = entity.getPropertyValue("$name");
            }
            // Language layout is used only when the member format is exactly
            // MEMBER_FORMAT_LANGUAGE; every other value gets UML layout. The same flag decides
            // whether $Params or $UmlTextParams supplies the parameter text.
            bool formatLanguage = ClassDgrMemberFormat.MEMBER_FORMAT_LANGUAGE == memberFormat;
            String genericParams = GetGenericParametersString(entity, formatLanguage);
            String returnType = HasReturnType(entity) ? SciInplaceUtils.ResolveRetType(entity) : null;
            String visibility = GetVisibilitySign(entity.getPropertyValue("@visibility"));
            String stereotypeString = entity.getPropertyValue("@stereotype");
            return format(entity, formatLanguage, detail, name, genericParams,
                    returnType, visibility, stereotypeString);
        }

        protected virtual string GetGenericParametersString(Entity e, bool language)
        {
            return e.getPropertyValue("$generic_parameters_text");
        }

        private string format(Entity entity, bool formatLanguage, DiagramDetail detail,
                string name, string genericParams, string returnType, string visibility,
                String stereotype)
        {
            String umlTextParams = entity.getPropertyValue(formatLanguage ? "$Params"
                    : "$UmlTextParams");
            // Empty pieces become empty strings, so unused placeholders vanish instead of leaving
            // brackets or a stray colon. For example, generics "T" become "<T>", and return type
            // "int" yields both "int " for language layout and ":int" for UML layout.
            genericParams = !String.IsNullOrEmpty(genericParams) ? "<"
                    + genericParams + ">" : String.Empty;
            stereotype = !String.IsNullOrEmpty(stereotype) ? InplaceUtils
                    .CreateStereotype(stereotype) : String.Empty;
            string returnTypeDelimiter = !String.IsNullOrEmpty(returnType) ? ":"
                    + returnType
                    : String.Empty;
            returnType = !String.IsNullOrEmpty(returnType) ? returnType + " " : String.Empty;
            // The argument order fixes the placeholder numbers: {0} visibility, {1} name, {2}
            // parameters, {3} return type with a trailing space, {4} stereotype, {5} generics and
            // {6} colon plus return type. Example: UML medium detail with visibility sign V, name
            // run, generics T, params x:int and return int gives "V run<T>(x:int):int".
            Object[] parameters = new Object[]{visibility,
                                               name,
                                               umlTextParams,
                                               returnType,
                                               stereotype,
                                               genericParams,
                                               returnTypeDelimiter};
            String formatString = formatLanguage ? getLanguageFormatString(detail)
                                    : getUmlFormatString(detail);
            return System.String.Format(formatString, parameters);
        }

        /// <summary>
        /// Maximum detail shows only the stereotype and name, minimum leaves out the parameter
        /// list, and medium adds it in parentheses. A detail value outside these three leaves the
        /// string null, which String.Format rejects with ArgumentNullException.
        /// </summary>
        private static string getUmlFormatString(DiagramDetail detail)
        {
            String formatString = null;
            switch (detail)
            {
                case DiagramDetail.DIAGRAM_DETAIL_MINIMUM:
                    formatString = "{4}{0} {1}{5}{6}";
                    break;
                case DiagramDetail.DIAGRAM_DETAIL_MEDIUM:
                    formatString = "{4}{0} {1}{5}({2}){6}";
                    break;
                case DiagramDetail.DIAGRAM_DETAIL_MAXIMUM:
                    formatString = "{4}{1}";
                    break;
            }
            return formatString;
        }

        /// <summary>
        /// Language layout puts the return type before the name and never uses {6}. The method is
        /// virtual so a subclass can change the layout for each detail level.
        /// </summary>
        protected virtual String getLanguageFormatString(DiagramDetail detail)
        {
            String formatString = null;
            switch (detail)
            {
                case DiagramDetail.DIAGRAM_DETAIL_MINIMUM:
                    formatString = "{4}{0} {3}{1}{5}";
                    break;
                case DiagramDetail.DIAGRAM_DETAIL_MEDIUM:
                    formatString = "{4}{0} {3}{1}{5}({2})";
                    break;
                case DiagramDetail.DIAGRAM_DETAIL_MAXIMUM:
                    formatString = "{4}{1}";
                    break;
            }
            return formatString;
        }

        /// <summary>
        /// Runs the full parse against a member copy from SciInplaceUtils.CreateMemberCopy, passing
        /// a new template element whose "SciElement" property holds that copy. Returns false when
        /// no function copy can be made or when any step of TrySetValue fails.
        /// </summary>
        protected override bool CanSetValue(Element element, String propName, String propValue,
             Element aTemplate)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciFunction copy = SciInplaceUtils.CreateMemberCopy(entity) as SciFunction;
            if (copy == null)
            {
                return false;
            }
            Element template = ModelAccess.getInstance().createEntityTemplate();
            template.setObjectPropertyValue("SciElement", copy);

            return TrySetValue(entity, propValue, copy, template);

        }

        /// <summary>
        /// Same parse as CanSetValue but with a null template. The returned PropertyAdapter echoes
        /// the edited text, and null signals failure.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue,
             Element template)
        {
            Property p = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciFunction copy = SciInplaceUtils.CreateMemberCopy(entity) as SciFunction;
            if (copy != null && TrySetValue(entity, propValue, copy, null))
            {
                p = new PropertyAdapter(propName, propValue, element);
            }
            return p;

        }

        /// <summary>
        /// The steps run in a fixed order because each one passes the remaining text to the next:
        /// stereotype, then visibility, then either the UML branch or the code branch. A failed
        /// write (setPropertyValue returning null) returns false at once, and writes already made
        /// in this call are not reverted here.
        /// </summary>
        protected bool TrySetValue(Entity entity, String propValue, SciFunction opCopy, Element template)
        {
            propValue = propValue.Trim();

            String stereotype = InplaceUtils.GetStereotype(propValue);
            // A missing stereotype clears the property, and the result of that clearing is not
            // checked. Visibility, by contrast, is written only when present, so leaving it out
            // keeps the old value.
            if (stereotype != null)
            {
                if (entity.setPropertyValue("@stereotype", stereotype, template) == null)
                {
                    return false;
                }
                propValue = InplaceUtils.CutStereotype(propValue);
            }
            else
            {
                entity.setPropertyValue("@stereotype", null, template);
            }

            String visib = GetVisibility(propValue);
            if (visib != null)
            {
                if (entity.setPropertyValue("@visibility", visib, template) == null)
                {
                    return false;
                }
                propValue = CutVisibility(propValue);
            }

            String rettype = GetReturnType(propValue);
            // The UML branch is taken when IsUmlNotation accepts the text or no return type is
            // found. In turn it stores the return type, generic parameters and parameter list,
            // replacing the text with each matching Cut result, and passes what remains to
            // SetNameOrAlias.
            if (IsUmlNotation(propValue) || rettype == null)
            {
                if (rettype != null)
                {
                    if (entity.setPropertyValue("$ReturnTypeName", rettype,
                            template) == null)
                    {
                        return false;
                    }
                    propValue = CutReturnType(propValue);
                }
                String genericParams = GetGenericParameters(propValue);
                if (genericParams != null)
                {
                    if (entity.setPropertyValue("$generic_parameters_text",
                            genericParams, template) == null)
                    {
                        return false;
                    }
                    propValue = CutGenericParameters(propValue);
                }
                String param = GetParameters(propValue);
                if (param != null)
                {
                    if (entity.setPropertyValue("$UmlTextParams", param,
                            template) == null)
                    {
                        return false;
                    }
                    propValue = CutParameters(propValue);
                }
                if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
                {
                    return false;
                }
            }
            else
            {
                bool changeParams = false;
                bool changeReturn = false;
                bool changeGenericParams = false;

                // Code branch: the text is parsed as a member inside the class scope of the copy,
                // and the out flags report which parts the text actually supplied.
                SciFunction mem = CreateTestMember(getClassScope(opCopy.ContainingScope),
                                                   propValue,
                                                   entity,
                                                   out changeParams,
                                                   out changeReturn,
                                                   out changeGenericParams) as SciFunction;

                if (mem == null)
                {
                    return false;
                }
                // When the parsed member is a different kind from the existing operation, its
                // return type is not written, even if the text named one.
                if (mem.Kind != opCopy.Kind)
                {
                    changeReturn = false;
                }
                if (changeGenericParams && entity.setPropertyValue(
                        "$generic_parameters_text", ((SciTemplate)mem).TemplateParameterList.Text, template) == null)
                {
                    return false;
                }
                if (changeParams && entity.setPropertyValue("$Params",
                        mem.ParameterList.Text, template) == null)
                {
                    return false;
                }
                // This branch always writes the name; parameters and generics are written only
                // when the parse flags ask for them.
                if (entity.setPropertyValue("$name", mem.Name, template) == null)
                {
                    return false;
                }
                // The return type is written only when the parsed text supplied one.
                if (changeReturn && entity.setPropertyValue(
                        "$ReturnTypeName", mem.ReturnType.GetText(), template) == null)
                {
                    return false;
                }
                // Modifiers and visibility come from the parsed member's flags; for example, a
                // STATIC flag on it sets "@Static" to "True".
                if (!SciInplaceUtils.SetModifiers(MODIFIERS, mem, entity, template))
                {
                    return false;
                }
                if (!SciInplaceUtils.SetVisibility(mem, entity, template))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds compilable member text and asks the project's generic factory to parse it. Text
        /// without ")" gets "()" appended and changeParams cleared, and the text then ends with ";"
        /// for abstract or interface members and "{}" otherwise. Example: "run" on a class method
        /// becomes "run(){}". If that throws SciGenericFactoryException, "void run(){}" is tried
        /// with changeReturn cleared, and a second failure returns null.
        /// </summary>
        protected virtual SciElement CreateTestMember(SciClass scope, string text,
            Entity func, out bool changeParams, out bool changeReturn,
            out bool changeGenericParams)
        {
            changeParams = true;
            changeReturn = true;
            changeGenericParams = false;
            if (text.IndexOf(")") == -1)
            {
                text += "()";
                changeParams = false;
            }
            text += SciInplaceUtils.IsAbstract(func) ? ";" : "{}";

            SciElement mem = null;
            SciGenericFactory factory = scope.Project.GetGenericFactory();
            try
            {
                mem = factory.NewMember(text, scope);
            }
            catch (SciGenericFactoryException)
            {
                text = "void " + text;
                changeReturn = false;
                try
                {
                    mem = factory.NewMember(text, scope);
                }
                catch (SciGenericFactoryException)
                {
                }
            }
            if (mem != null)
            {
                // Constructors and destructors carry no return type, so for them a return type is
                // never written back.
                if (mem.Kind == SciElementKind.SCI_CSHARP_DESTRUCTOR
                    || mem.Kind == SciElementKind.SCI_CSHARP_CONSTRUCTOR)
                {
                    changeReturn = false;
                }
            }
            // changeGenericParams becomes true only when the parsed template parameter text is
            // non-blank, such as "T" for run<T>().
            if (mem != null)
            {
                string templateParams = ((SciTemplate)mem).TemplateParameterList.Text;
                changeGenericParams = templateParams != null && templateParams.Trim() != string.Empty;
            }
            return mem;
        }

        /// <summary>
        /// Drives both display and parsing: returns false for "mt:Constructor" and "mt:Destructor"
        /// and true for every other meta type.
        /// </summary>
        protected virtual bool HasReturnType(Entity entity)
        {
            MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
            string metaType = metaInfo.TheMetaType;
            return metaType != "mt:Constructor" && metaType != "mt:Destructor";
        }
    }
}
