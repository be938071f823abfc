/*
 * Fills wizard lists from a code model container and maps the chosen display strings back to real
 * names. The collect methods shorten each element through beautifyQualifiedName, which records
 * every short form against its full name in a memento object. The caller passes a null reference
 * once, which creates the memento, and must then keep passing that same object so
 * uglifyQualifiedName can reverse a selection. StandardTypes supplies built-in type names per
 * language, and the other methods find host classes, resolve types and set member visibility.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using System.Reflection;
using ClassBrowser.impl.view;

namespace ClassBrowser.impl.actionsimpl
{
    class StandardTypes
    {
        private class Delphi { public static string[] Types
            {
                get { return Delphi.types; }
            }
        private static readonly string[] types = {"Integer", "String", "Boolean", "Char"}; }

        private class CPP
        {
            public static string[] Types
            {
                get { return CPP.types; }
            }
            private static readonly string[] types = {"int", "long", "char", "char *" };
        }

        public static string[] get(string language)
        {
            switch (language)
            {
                case "delphi":
                    return Delphi.Types;
                case "cpp":
                    return CPP.Types;
                default:
                    // Languages other than delphi and cpp get an empty array, so callers can
                    // append the result without a null check.
                    return new string[]{};
            }
        }

    }

    class WizardUtil
    {
        /// <summary>
        /// Maps each display string to the full name it came from, so a display string chosen in a
        /// list can be turned back into that name.
        /// </summary>
        private class BeautyMemento
        {
            private Dictionary<string, string> pretty2ugly = new Dictionary<string, string>();

            public void add(string pretty, string ugly)
            {
                // Remove-then-add lets a later name with the same display string replace the
                // earlier mapping instead of throwing a duplicate-key exception.
                if (pretty2ugly.ContainsKey(pretty))
                    pretty2ugly.Remove(pretty);
                pretty2ugly.Add(pretty, ugly);
            }

            public string get(string pretty)
            {
                // Returns null for a display string that was never recorded.
                if (!pretty2ugly.ContainsKey(pretty))
                    return null;
                return pretty2ugly[pretty];
            }
        }

        private static string _NONE;
        public static string NONE
        {
            get
            {
                // The resource is loaded on first use and cached, so later calls skip the resource
                // lookup.
                if (_NONE == null)
                    _NONE = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly()).GetString("none_in_brackets");
                return _NONE;
            }
        }

        /// <summary>
        /// Only class elements are kept, and each is reduced to its last dotted segment and
        /// recorded in the memento.
        /// </summary>
        public static string[] collectClasses(SciContainer scope, ref object memento)
        {
            List<string> buf = new List<string>();
            foreach (SciElement element in scope.Objects)
                if (TVUtil.isClass(element))
                    buf.Add(beautifyQualifiedName(element.QualifiedName, ref memento));
            return buf.ToArray();
        }

        public static string[] collectTypes(SciContainer container, bool functions, bool appendDefaultTypes)
        {
            List<string> buf = new List<string>();
            // A wrapper is unwrapped to its underlying element first, so the loop below enumerates
            // the real container's members.
            if (container is SciElementWrapper)
                container = ((SciElementWrapper)container).AsSciElement as SciContainer;

            foreach (SciElement element in container.Objects)
            {
                // When functions is true, function return types are collected, but empty or
                // whitespace-only ones are skipped; field types are added without that check.
                if (functions && element is SciFunction)
                {
                    String type = ((SciFunction)element).ReturnType.GetText();
                    if (type != null && type.Trim().Length > 0)
                        buf.Add(type);
                }
                else if (element is SciField)
                    buf.Add(((SciField)element).Type.GetText());                 
            }
            // Appends the built-in type names of the container's language, so the result ends with
            // StandardTypes entries after the model's own types.
            buf.AddRange(StandardTypes.get(((SciObject)(SciElement)container).Language));
            return buf.ToArray();
        }

        internal static object[] collectPotentialGetters(SciContainer container, ref object beautifyData)
        {
            List<string> list = new List<string>();
            List<string> fields = new List<string>();
            // The "none" entry always comes first, so index 0 means no accessor is chosen.
            list.Add(beautifyQualifiedName(NONE, ref beautifyData));
            foreach (SciElement element in container.Objects)
            {
                switch (element.Kind)
                {
                    case SciElementKind.SciElementKind_Function:
                        // Non-read-only functions count as getter candidates. They are gathered
                        // separately and placed after all fields.
                        if (!element.SciProperties[(SciProperty.SciProperty_ReadOnly)])
                            fields.Add(beautifyQualifiedName(element.Name, SciElementKind.SciElementKind_Function, ref beautifyData));
                        break;
                    case SciElementKind.SciElementKind_Field:
                        list.Add(beautifyQualifiedName(element.Name, SciElementKind.SciElementKind_Field, ref beautifyData));
                        break;
                }
            }
            // Final order: none, then every field, then the collected functions.
            list.AddRange(fields);
            return list.ToArray();
        }

        internal static object[] collectPotentialSetters(SciContainer container, ref object beautifyData)
        {
            List<string> list = new List<string>();
            List<string> fields = new List<string>();
            list.Add(beautifyQualifiedName(NONE, ref beautifyData));
            foreach (SciElement element in container.Objects)
            {
                switch (element.Kind)
                {
                    case SciElementKind.SciElementKind_Function:
                        // Read-only functions are listed as setter candidates with a "procedure "
                        // prefix, after all fields.
                        if(element.SciProperties[SciProperty.SciProperty_ReadOnly])
                            fields.Add(beautifyQualifiedName(element.Name, SciElementKind.SciElementKind_Procedure, ref beautifyData));
                        break;
                    case SciElementKind.SciElementKind_Field:
                        list.Add(beautifyQualifiedName(element.Name, SciElementKind.SciElementKind_Field, ref beautifyData));
                        break;
                }
            }
            list.AddRange(fields);
            return list.ToArray();
        }

        public static string beautifyQualifiedName(string qualifiedName, ref object memento)
        {
            return beautifyQualifiedName(qualifiedName, SciElementKind.SciElementKind_Unknown, ref memento);
        }

        public static string beautifyQualifiedName(string qualifiedName, SciElementKind kind, ref object memento)
        {
            // The memento is created on first use and handed back through the ref parameter; every
            // later call must pass the same object to keep all mappings in one place.
            if (memento == null)
                memento = new WizardUtil.BeautyMemento();

             string res = string.Empty;
             switch (kind)
             {
                 case SciElementKind.SciElementKind_Procedure:
                     res = "procedure ";
                     break;
                 case SciElementKind.SciElementKind_Function:
                     res = "function ";
                     break;
                 case SciElementKind.SciElementKind_Field:
                     res = "var ";
                     break;
             }

            // The prefix comes from the kind and is followed by the text after the last dot. For
            // example, "Unit.TFoo.Count" with the Field kind becomes "var Count", and a name
            // without dots is kept whole.
            string pretty = res + (qualifiedName.LastIndexOf('.') != -1 ? qualifiedName.Substring(qualifiedName.LastIndexOf('.') + 1) : qualifiedName);
            ((BeautyMemento)memento).add(pretty, qualifiedName);
            return pretty;
        }

        public static string uglifyQualifiedName(string cuteQualifiedName, object memento)
        {
            // The memento must be the one filled by beautifyQualifiedName; an unrecorded display
            // string yields null.
            return ((BeautyMemento)memento).get(cuteQualifiedName);
        }

        public static SciClass getHostClass(SciElement context)
        {
            SciClass hostClass = null;
            // A member resolves to its containing class and a class to itself; anything else, or a
            // null context, yields null.
            if (context != null)
                if (TVUtil.isMember(context))
                    hostClass = ((SciMember)context).ContainingClass;
                else if (TVUtil.isClass(context))
                    hostClass = (SciClass)context;
            return hostClass;
        }

        public static SciClass findSciClass (SciProject project, string qn)
        {
            if (project != null && qn != null)
                return (project as SciProject).FindClass(qn);
            return null;
        }

        public static void setVisibility(SciMember member, Visibility v)
        {
            try
            {
                // Any exception from setting the flag is caught and discarded, so the call always
                // returns normally.
                member.SciProperties[v.AsSciProperty] = true;
            } catch (Exception)  {}
        }

        public static SciElement findTypeRE(string type, SciScope parent)
        {
            // Type resolution goes first through the project's language helper, cast as a Delphi
            // helper; if that finds nothing, the project's FindClass with true is tried.
            SciElement typeUML = ((SciDelphiHelper)(parent.Project as SciProject).GetLanguageHelper()).ResolveType(type, parent);
            if (typeUML == null)
                typeUML = (parent.Project as SciProject).FindClass(type, true);
            return typeUML;
        }
    }
}
