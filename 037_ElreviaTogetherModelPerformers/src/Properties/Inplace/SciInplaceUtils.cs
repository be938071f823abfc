/*
 * Static helpers that the in-place performers use on code-model elements. CreateMemberCopy gives a
 * caller a separate copy of a member to test edits on, while GetUmlText and TrySetParameters
 * convert parameter lists to and from "name:type" text. The SetModifiers, SetVisibility and CanSet
 * methods carry modifier and visibility flags from a parsed member over to an entity or to another
 * element. ResolveRetType and IsAbstract read entity properties, for display and for building
 * parse text.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    public sealed class SciInplaceUtils
    {
        private static Hashtable VISIBILITY = new Hashtable();

        static SciInplaceUtils()
        {
            VISIBILITY[SciProperty.SCI_PUBLIC] = "public";
            VISIBILITY[SciProperty.SCI_PRIVATE] = "private";
            VISIBILITY[SciProperty.SCI_PROTECTED] = "protected";
            VISIBILITY[SciProperty.SCI_INTERNAL] = "protected internal";
        }

        private SciInplaceUtils()
        {
        }

        internal static readonly String CANNOT_SET_VISIBILITY = "";

        /// <summary>
        /// Copies the whole enclosing class or namespace, then walks the original's children and
        /// the copy's children in lockstep, returning the copy's child at the same position as the
        /// entity's element. This relies on the copy keeping child order. A class nested in a class
        /// uses the class scope because that case is checked first. Returns null when there is no
        /// scope, the copy has the wrong type, or no child matches.
        /// </summary>
        public static SciElement CreateMemberCopy(Entity entity)
        {
            SciElement memberCopy = null;
            SciElement member = SciUtils.FindCodeElement(entity);
            SciClass classScope = null;
            SciNamespace nsScope = null;
            if (member is SciMember)
            {
                classScope = ((SciMember)member).ContainingClass;
            }
            else if (member is SciNamespace)
            {
                // For a namespace, the copy is made from its parent namespace and matched among
                // that parent's nested namespaces.
                nsScope = ((SciNamespace)member).ParentNamespace();
            }
            else if (member is SciClass)
            {
                classScope = ((SciClass)member).ContainingClass;
                nsScope = ((SciClass)member).ContainingNamespace;
            }

            if (classScope != null)
            {
                SciClass classCopy = classScope.Copy() as SciClass;
                if (classCopy != null)
                {
                    if (member is SciMember)
                    {
                        IEnumerator members = classScope.Members.GetEnumerator(),
                                membersCopy = classCopy.Members.GetEnumerator();
                        while (members.MoveNext() && membersCopy.MoveNext())
                        {
                            if (member.Equals(members.Current))
                            {
                                memberCopy = membersCopy.Current as SciElement;
                                break;
                            }
                        }
                    }
                    else
                    {
                        IEnumerator classes = classScope.Classes.GetEnumerator(),
                            classesCopy = classCopy.Classes.GetEnumerator();
                        while (classes.MoveNext() && classesCopy.MoveNext())
                        {
                            if (member.Equals(classes.Current))
                            {
                                memberCopy = classesCopy.Current as SciElement;
                                break;
                            }
                        }
                    }
                }
            }
            else if (nsScope != null)
            {
                SciNamespace nsCopy = nsScope.Copy() as SciNamespace;
                if (nsCopy != null)
                {
                    // Picks Namespaces or Classes so the search list matches the kind of element
                    // being copied.
                    IEnumerator classes = (member is SciNamespace ? nsScope.Namespaces : nsScope.Classes).GetEnumerator(),
                            classesCopy = (member is SciNamespace ? nsCopy.Namespaces : nsCopy.Classes).GetEnumerator();
                    while (classes.MoveNext() && classesCopy.MoveNext())
                    {
                        if (member.Equals(classes.Current))
                        {
                            memberCopy = classesCopy.Current as SciElement;
                            break;
                        }
                    }
                }
            }
            return memberCopy;
        }

        public static String GetTypeName(SciType type, SciElement referee)
        {
            return type.GetText();
        }

        /// <summary>
        /// Renders each parameter as name:type and joins them with commas, so (int a, string b)
        /// gives "a:int,b:string". When the list text ends with "...", the trailing comma is kept
        /// and "..." appended, giving "a:int,...". An empty list yields an empty string.
        /// </summary>
        public static string GetUmlText(SciParameterList parameterList, SciElement sciElement)
        {
            StringBuilder buffer = new StringBuilder();
            foreach (SciParameter parameter in parameterList.Parameters)
            {
                String paramName = parameter.Name;
                buffer.Append(paramName).Append(":");
                String paramType = SciInplaceUtils.GetTypeName(parameter.Type, sciElement);
                buffer.Append(paramType);
                buffer.Append(",");
            }
            String paramsText = parameterList.Text;
            if (paramsText != null && paramsText.EndsWith("..."))
            {
                buffer.Append("...");
            }
            else if (buffer.Length > 0)
            {
                buffer.Remove(buffer.Length - 1, 1);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Parses comma-separated "name:type" or "name type" pieces, reuses matching existing
        /// parameters and builds new ones through the project factory. The list text is set only
        /// after CanSetText accepts it, and null or blank input sets an empty list. Returns false
        /// at the first piece whose type or name is rejected, leaving the list text untouched.
        /// </summary>
        public static bool TrySetParameters(SciParameterList sciParamList, SciElement sciElement, string param)
        {
            StringBuilder buffer = new StringBuilder();
            if (param != null && param.Trim().Length > 0)
            {
                string[] split = param.Split(",".ToCharArray());

                foreach (string pair in split)
                {
                    int index = pair.IndexOf(":");
                    string argName = "";
                    string argType = null;
                    // Example: "count:int" splits at the colon into name count and type int, while
                    // "count int" splits at the first space. A piece with no separator, or with
                    // one at position 0, is taken whole as a type with an empty name.
                    if (index < 0)
                    {
                        index = pair.IndexOf(" ");
                    }
                    if (index > 0)
                    {
                        argName = pair.Substring(0, index).Trim();
                        if (index < pair.Length)
                        {
                            argType = pair.Substring(index + 1).Trim();
                        }
                    }
                    else
                    {
                        argType = pair.Trim();
                    }

                    // A reused parameter contributes its own GetText output, so an unchanged
                    // parameter is written back in its existing form.
                    SciParameter inParam = SciInplaceUtils.FindParameterInList(sciParamList, argType, argName);
                    if (inParam == null)
                    {
                        inParam = sciElement.Project.GetFactory().NewParameter();
                        SciType testType = inParam.Type;
                        if (!testType.CanSetText(argType))
                        {
                            return false;
                        }
                        testType.SetText(argType);
                        if (!inParam.CanSetName(argName))
                        {
                            return false;
                        }
                        inParam.Name = argName;
                    }
                    buffer.Append(inParam.GetText());
                    buffer.Append(",");
                }
            }
            if (buffer.Length > 0)
            {
                buffer.Remove(buffer.Length - 1, 1);
            }
            string textToTest = buffer.ToString();
            if (!sciParamList.CanSetText(textToTest))
            {
                return false;
            }
            sciParamList.Text = textToTest;
            return true;
        }

        /// <summary>
        /// Returns the first parameter whose canonical or plain type text equals type and whose
        /// name equals name. Returns null when type is null or nothing matches.
        /// </summary>
        private static SciParameter FindParameterInList(SciParameterList sciParameterList, string type, string name)
        {
            SciParameter inParam = null;
            foreach (SciParameter paramNext in sciParameterList.Parameters)
            {
                if (type != null)
                {
                    if (type.Equals(paramNext.Type.GetCanonicalText())
                        || type.Equals(paramNext.Type.GetText()))
                    {
                        if (name != null && name.Equals(paramNext.Name))
                        {
                            inParam = paramNext;
                            break;
                        }
                    }
                }
            }
            return inParam;
        }

        /// <summary>
        /// Only flags set on test are written, each as "True"; properties for absent flags are left
        /// as they are. Stops at the first write that returns null and reports false.
        /// </summary>
        public static bool SetModifiers(IDictionary modifiers, SciElement test, Entity subject, Element template)
        {
            bool set = true;
            foreach (DictionaryEntry entry in modifiers)
            {

                SciProperty property = (SciProperty)entry.Key;
                string key = (string)entry.Value;
                if (test.SciProperties[property])
                {
                    if (subject.setPropertyValue(key, bool.TrueString, template) == null)
                    {
                        set = false;
                        break;
                    }
                }
            }
            return set;
        }

        public static bool SetVisibility(SciElement test, Entity subject, Element template)
        {
            bool set = true;
            if (!test.SciProperties[SciProperty.MIXIN])
            {
                foreach (DictionaryEntry entry in SciInplaceUtils.VISIBILITY)
                {

                    SciProperty property = (SciProperty)entry.Key;
                    string key = (string)entry.Value;
                    if (test.SciProperties[property])
                    {
                        if (subject.setPropertyValue("@visibility", key, template)
                                == null)
                        {
                            set = false;
                            break;
                        }
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Dry-run counterpart of SetVisibility that calls canSetPropertyValue instead of writing.
        /// Unlike SetVisibility, it does not check MIXIN.
        /// </summary>
        public static bool CanSetVisibility(SciElement test, Entity subject, Element template)
        {
            bool set = true;
            foreach (DictionaryEntry entry in SciInplaceUtils.VISIBILITY)
            {

                SciProperty property = (SciProperty)entry.Key;
                string key = (string)entry.Value;
                if (test.SciProperties[property])
                {
                    if (!subject.canSetPropertyValue("@visibility", key, template))
                    {
                        set = false;
                        break;
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Sets each flag found on test onto copy once CanSet accepts it. The copy therefore
        /// changes as the check proceeds and stays partly changed when a later flag is refused.
        /// </summary>
        public static bool CanSetModifiers(IDictionary modifiers, SciElement test, SciElement copy)
        {
            bool set = true;
            foreach (DictionaryEntry entry in modifiers)
            {

                SciProperty property = (SciProperty)entry.Key;
                string key = (string)entry.Value;

                if (test.SciProperties[property])
                {
                    if (!copy.SciProperties.CanSet(property, true))
                    {
                        set = false;
                        break;
                    }
                    copy.SciProperties[property] = true;
                }
            }
            return set;
        }

        /// <summary>
        /// Same flag mirroring as CanSetModifiers, but over the VISIBILITY table.
        /// </summary>
        public static bool CanSetVisibility(SciElement test, SciElement copy)
        {
            bool set = true;
            foreach (DictionaryEntry entry in VISIBILITY)
            {

                SciProperty property = (SciProperty)entry.Key;
                string key = (string)entry.Value;

                if (test.SciProperties[property])
                {
                    if (!copy.SciProperties.CanSet(property, true))
                    {
                        set = false;
                        break;
                    }
                    copy.SciProperties[property] = true;
                }
            }
            return set;
        }

        /// <summary>
        /// Returns "$shortType" unless "$typeName" is qualified with the parent's "$Namespace", in
        /// which case it returns the part after the last dot. Example: parent namespace A.B with
        /// type A.B.Item gives "Item", while type C.Item keeps the stored short type. A dot at
        /// position 0 does not count as a qualifier.
        /// </summary>
        public static string ResolveRetType(Entity entity)
        {
            Entity parent = entity.getParent();
            String parentNamespace = ((PropertyMap)parent).getPropertyValue("$Namespace");
            String retType = ((PropertyMap)entity).getPropertyValue("$typeName");
            String retShort = ((PropertyMap)entity).getPropertyValue("$shortType");
            String retNamespace = null;
            if (retType != null)
            {
                int lastIndexOf = retType.LastIndexOf('.');
                if (lastIndexOf > 0)
                {
                    retNamespace = retType.Substring(0, lastIndexOf);
                    if (parentNamespace != null && parentNamespace.Equals(retNamespace))
                    {
                        retShort = retType.Substring(lastIndexOf + 1,retType.Length - (lastIndexOf + 1));
                    }
                }
            }
            return retShort;
        }

        /// <summary>
        /// Returns true when "$abstract" equals bool.TrueString ("True") or the parent's meta type
        /// is "mt:Interface"; CreateTestMember then ends the parse text with ";" instead of a body.
        /// </summary>
        public static bool IsAbstract(Entity entity)
        {
            bool result = false;
            Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity.getParent());
            if (entity.getPropertyValue("$abstract") == bool.TrueString || metaInfo.TheMetaType == "mt:Interface")
            {
                result = true;
            }
            return result;
        }       
    }
}
