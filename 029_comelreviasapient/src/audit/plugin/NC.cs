/*
 * Checks declaration names against per-language casing and prefix settings and reports mismatches,
 * attaching autofixes to some of them. setParameters must run first: it fills one table per
 * declaration category, keyed by language constant, and reads two on/off options. visitDeclaration
 * picks the table that fits each declaration's kind and passes it to checkCasing, which tests the
 * prefix and then runs one of four casing checks. Exception-class naming and interface first
 * letters are checked separately, and the exception base classes are looked up once and cached in
 * fields.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using static com.elrevia.sapient.apt.AptRuleKinds;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using System;
using System.Collections;

namespace com.elrevia.sapient.audit.plugin
{

    public class NC : AuditRuleImpl
    {
        /// <summary>
        /// These values are compared with the ordinals stored by fillCasing; an ordinal of 0 or
        /// above 4 leads to no casing check in checkCasing.
        /// </summary>
        private const int NONE = 0;
        private const int PASCAL_CASING = 1;
        private const int LOWER_CASING = 2;
        private const int CAMEL_CASING = 3;
        private const int UPPER_CASING = 4;

        /// <summary>
        /// Each table maps a language constant to a casing ordinal stored as an int, except the two
        /// prefix tables, which map it to a string.
        /// </summary>
        Hashtable namespaceCasing = new Hashtable();
        Hashtable classCasing = new Hashtable();
        Hashtable prefixMyField = new Hashtable();
        Hashtable prefixOurField = new Hashtable();
        Hashtable operationCasing = new Hashtable();
        Hashtable variableCasing = new Hashtable();
        Hashtable constFieldCasing = new Hashtable();
        Hashtable staticFieldCasing = new Hashtable();
        Hashtable publicFieldCasing = new Hashtable();
        Hashtable otherFieldCasing = new Hashtable();

        /// <summary>
        /// Both options default to false, which turns off the exception-class check and the
        /// interface first-letter check.
        /// </summary>
        bool exceptionClasses;
        bool checkInterfaceFirstLetter;
        AptClass javaExceptionClass;
        AptClass netExceptionClass;
        /// <summary>
        /// Set after the first exception base-class lookup, so Model.findClass runs at most once
        /// per rule instance, for the language of the first class checked.
        /// </summary>
        bool initialized;

        public NC() : base(DECLARATION_GRP)
        {
        }


        /// <summary>
        /// Rereads every option and overwrites the prefix tables for all five languages, while a
        /// casing table keeps an earlier entry for any language whose parameter is now absent.
        /// </summary>
        public override void setParameters(IParameterRegistry registry)
        {
            exceptionClasses = registry.getBooleanValue("exceptionClasses", false);
            checkInterfaceFirstLetter = registry.getBooleanValue("checkInterfaceFirstLetter", false);

            fillPrefix(prefixMyField, registry, "prefixMyField-");
            fillPrefix(prefixOurField, registry, "prefixOurField-");

            fillCasing(namespaceCasing, registry, "namespaceConvention-");
            fillCasing(classCasing, registry, "classConvention-");
            fillCasing(operationCasing, registry, "operationConvention-");
            fillCasing(variableCasing, registry, "variableConvention-");
            fillCasing(constFieldCasing, registry, "constFieldConvention-");
            fillCasing(staticFieldCasing, registry, "staticFieldConvention-");
            fillCasing(publicFieldCasing, registry, "publicFieldConvention-");
            fillCasing(otherFieldCasing, registry, "otherFieldConvention-");
        }

        private void fillPrefix(Hashtable map, IParameterRegistry registry, String prefix)
        {
            // The empty default makes checkPrefix return at once for that language.
            map[LANG_JAVA] = registry.getStringValue(prefix + "java", "");
            map[LANG_CPP] = registry.getStringValue(prefix + "cpp", "");
            map[LANG_C_SHARP] = registry.getStringValue(prefix + "csharp", "");
            map[LANG_VB_NET] = registry.getStringValue(prefix + "vbnet", "");
            map[LANG_DELPHI] = registry.getStringValue(prefix + "delphi", "");
        }

        private void fillCasing(Hashtable map, IParameterRegistry registry, String prefix)
        {
            fillCasing(map, registry, prefix, "java", LANG_JAVA);
            fillCasing(map, registry, prefix, "cpp", LANG_CPP);
            fillCasing(map, registry, prefix, "csharp", LANG_C_SHARP);
            fillCasing(map, registry, prefix, "vbnet", LANG_VB_NET);
            fillCasing(map, registry, prefix, "delphi", LANG_DELPHI);
        }

        private void fillCasing(Hashtable map, IParameterRegistry registry, String prefix, String sLang, int iLang)
        {
            // When the parameter is absent no entry is written, and checkCasing then skips the
            // casing check for that language.
            IEnumParameter ep = (IEnumParameter)registry.getParameter(prefix + sLang, 4);
            if (ep != null)
            {
                int item = ep.OrdinalValue;
                map[iLang] = item;
            }
        }

        public override void visitDeclaration(AptDeclaration decl)
        {
            // Declarations with this modifier bit are skipped entirely.
            if ((decl.Modifiers & AptModifier_Fields.NEEDS_SEMANTIC_RESOLUTION) != 0)
            {
                return;
            }
            // Kinds not listed here, and those that return at once, get no name check.
            switch (decl.Kind)
            {
                case EB_PACKAGE:
                    return;
                case EB_PROCEDURE:
                    return;
                case EB_LIBRARY:
                    return;
                case EB_PROGRAM:
                    return;
                case EB_UNIT:
                    return;
                case EB_MODULE:
                    return;
                case EB_ENUMERATION:
                    // Outside Delphi, enumerations always get the Pascal check, whatever the
                    // configured class casing.
                    if (decl.Language != LANG_DELPHI)
                    {
                        checkPascalCasing(decl);
                    }
                    return;
                case EB_CLASS:
                    if (((AptClass)decl).Anonymous)
                    {
                        return;
                    }
                    // The exception-name check runs before the casing check, so one class can get
                    // messages from both.
                    checkExceptionClass((AptClass)decl);
                    checkCasing(decl, classCasing, null);
                    return;
                case EB_NAMESPACE:
                    checkCasing(decl, namespaceCasing, null);
                    return;
                case EB_ENUM_CONSTANT:
                    // An enum constant named "this" is skipped; all others must use Pascal case
                    // regardless of settings.
                    if ("this".Equals(decl.Name))
                    {
                        return;
                    }
                    checkPascalCasing(decl);
                    return;
                case EB_COMPONENT:
                case EB_PROPERTY:
                    checkCasing(decl, classCasing, null);
                    return;
                case EB_METHOD:
                    if (!((AptMethod)decl).Getter && !((AptMethod)decl).Setter && !((AptMethod)decl).Operator)
                    {
                        checkCasing(decl, operationCasing, null);
                    }
                    return;
                case EB_PARAMETER:
                case EB_LOCAL:
                    checkCasing(decl, variableCasing, null);
                    return;
                case EB_FIELD:
                    // Java's serialVersionUID field is exempt from every field check.
                    if (decl.Language == LANG_JAVA && decl.Name.Equals("serialVersionUID"))
                    {
                        return;
                    }
                    // The first match wins, so a const static field is checked only as const and a
                    // static public field only as static. Prefixes apply only to static fields
                    // (prefixOurField) and to the remaining non-public fields (prefixMyField).
                    if (decl.Const)
                    {
                        checkCasing(decl, constFieldCasing, null);
                    }
                    else if (decl.Static)
                    {
                        // For a language missing from the prefix table the lookup yields null,
                        // which checkCasing treats as no prefix.
                        checkCasing(decl, staticFieldCasing, (String)prefixOurField[decl.Language]);
                    }
                    else if (decl.Public)
                    {
                        checkCasing(decl, publicFieldCasing, null);
                    }
                    else
                    {
                        checkCasing(decl, otherFieldCasing, (String)prefixMyField[decl.Language]);
                    }
                    return;
                case EB_INTERFACE:
                    checkInterfaceDeclaration(decl);
                    checkCasing(decl, classCasing, null);
                    return;
            }
        }

        private void checkCasing(AptDeclaration decl, Hashtable map, string prefix)
        {
            // A language with no entry gets no casing check.
            object entry = map[decl.Language];
            int casing = entry == null ? NONE : (int)entry;
            // The prefix is checked before the casing. With other-field casing 3 and prefix "m_",
            // a private field named Count gets both the prefix message and the camel-case message.
            if (prefix != null)
            {
                checkPrefix(decl, prefix);
            }
            switch (casing)
            {
                case PASCAL_CASING:
                    checkPascalCasing(decl);
                    break;
                case LOWER_CASING:
                    checkLowerCasing(decl);
                    break;
                case CAMEL_CASING:
                    checkCamelCasing(decl);
                    break;
                case UPPER_CASING:
                    checkUpcaseCasing(decl);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty names and a null or empty prefix are skipped. The test is a plain starts-with
        /// check, so with prefix "m" a name like max passes.
        /// </summary>
        private void checkPrefix(AptDeclaration decl, String prefix)
        {
            if (prefix == null || prefix.Length == 0 || decl.Name.Length == 0)
            {
                return;
            }
            String name = decl.Name;
            if (name.StartsWith(prefix))
            {
                return;
            }
            IAuditMessage m = message(decl, "AuditNC.prefix", prefix, decl);
            if (m != null && decl is AptVariable)
            {
                RefactoringAutofixFactory.addFieldPrefixAutofix(m, getAutoFixName(m, 12), (AptVariable)decl, prefix);
            }
        }

        /// <summary>
        /// A first character that is neither upper- nor lowercase, such as '_' or a digit, passes
        /// the first-letter test. The underscore test is separate, so _count gets only the
        /// underscore message and my_Var gets both.
        /// </summary>
        private void checkPascalCasing(AptDeclaration decl)
        {
            if (decl.Name.Length <= 0)
            {
                return;
            }
            if (decl.Language == LANG_DELPHI && decl.Name.ToLower().Equals("result")) return; /* Result assignments aren't flagged */
            char first = decl.Name[0];
            if (!strangeChar(first) && !char.IsUpper(first))
            {
                IAuditMessage m = message(decl, "AuditNC.pascal", decl);
                if (m != null)
                {
                    RefactoringAutofixFactory.toPascalStyleAutofix(m, getAutoFixName(m, 7), decl);
                }
            }

            if (decl.Name.Contains("_"))
            { // \u005F is "_" 
                message(decl, "AuditNC.underscore", decl);
            }
        }

        /// <summary>
        /// Passes when lower-casing the whole name changes nothing, so digits and underscores are
        /// allowed and myVar is reported; no autofix is offered.
        /// </summary>
        private void checkLowerCasing(AptDeclaration decl)
        {
            if (decl.Name.Length > 0 && !decl.Name.ToLower().Equals(decl.Name))
            {
                message(decl, "AuditNC.lower", decl);
            }
        }

        /// <summary>
        /// Same as the Pascal check but with a lowercase first letter required: MyVar gets the
        /// camel message and an autofix, while _x gets only the underscore message.
        /// </summary>
        private void checkCamelCasing(AptDeclaration decl)
        {
            if (decl.Name.Length <= 0)
            {
                return;
            }

            char first = decl.Name[0];
            if (!strangeChar(first) && !char.IsLower(first))
            {
                IAuditMessage m = message(decl, "AuditNC.camel", decl);
                if (m != null)
                {
                    RefactoringAutofixFactory.toCamelStyleAutofix(m, getAutoFixName(m, 8), decl);
                }
            }
            if (decl.Name.Contains("_"))
            { // \u005F is "_"
                message(decl, "AuditNC.underscore", decl);
            }
        }

        /// <summary>
        /// Passes when upper-casing changes nothing, so MAX_SIZE passes and underscores are not
        /// reported; the autofix is offered only for variables.
        /// </summary>
        private void checkUpcaseCasing(AptDeclaration decl)
        {
            if (decl.Name.Length > 0 && !decl.Name.ToUpper().Equals(decl.Name))
            {
                IAuditMessage m = message(decl, "AuditNC.upper", decl);
                if (m != null && decl is AptVariable)
                {
                    RefactoringAutofixFactory.toUpperCaseFieldAutofix(m, getAutoFixName(m, 2), (AptVariable)decl);
                }
            }
        }

        /// <summary>
        /// The first-character test is case-sensitive, so with the option on, iFoo is reported.
        /// </summary>
        private void checkInterfaceDeclaration(AptDeclaration decl)
        {
            if (checkInterfaceFirstLetter && decl.Name[0] != 'I')
            {
                message(decl, "AuditNC.9");
            }
        }

        /// <summary>
        /// Java classes are tested against javaExceptionClass and every other language except C++
        /// against netExceptionClass; C++ classes are skipped. A subclass whose name lacks the
        /// Exception suffix and a non-subclass whose name has it each get their own message.
        /// </summary>
        private void checkExceptionClass(AptClass cls)
        {
            if (!exceptionClasses)
            {
                return;
            }
            int language = cls.Language;
            if (language == LANG_CPP)
            {
                return;
            }
            if (!initialized)
            {
                switch (language)
                {
                    case LANG_JAVA:
                        javaExceptionClass = Model.findClass("java.lang.Exception");
                        break;
                    case LANG_C_SHARP:
                    case LANG_VB_NET:
                        netExceptionClass = Model.findClass("System.Exception");
                        break;
                    case LANG_DELPHI:
                        if (cls.DotNetLanguage) netExceptionClass = Model.findClass("System.Exception");
                        else netExceptionClass = Model.findClass("SysUtils.Exception");
                        break;
                    default:
                        break;
                }
                initialized = true;
            }

            bool exceptionClass = language == LANG_JAVA ? cls.isDerivedFrom(javaExceptionClass) : cls.isDerivedFrom(netExceptionClass);
            bool clsNameException = cls.Name.EndsWith("Exception");
            if (exceptionClass)
            {
                if (!clsNameException)
                {
                    message(cls, "AuditNC.10", cls);
                }
            }
            else
            {
                if (clsNameException)
                {
                    message(cls, "AuditNC.11", cls);
                }
            }
        }

        /// <summary>
        /// True exactly when the character is neither uppercase nor lowercase, because no character
        /// is both; digits, '_' and letters without case all count.
        /// </summary>
        static bool strangeChar(char c)
        {
            return char.IsUpper(c) == char.IsLower(c);
        }
    }
}
