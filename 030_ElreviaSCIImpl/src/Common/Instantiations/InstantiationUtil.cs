using System;
using System.Collections.Generic;

using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Instantiations {
    /// <summary>
    /// Helpers to find out whether a given SciElement is a template and to create instantiations of it.
    /// </summary>
    public static class InstantiationUtil {
 
        /// <summary>
        /// determines whether the given Element is an template with parameter ist, means not an instantiation
        /// </summary>
        public static bool IsRealyTemplate(SciElement el) {
            // True only for a SciTemplate whose parameter list holds at least one entry; an
            // instantiation has no parameter list of its own.
            SciTemplate template = el as SciTemplate;
            if (template == null)
                return false;

            if (template.TemplateParameterList != null && template.TemplateParameterList.Parameters.GetEnumerator().MoveNext())
                return true;

            return false;
        }

        /// <summary>
        /// Follows instantiation links until it reaches a plain element. Input that is not an
        /// instantiation is returned unchanged.
        /// </summary>
        public static SciElement GetRealTemplate(SciElement el) {
            SciElement template = el;
            while (true) {
                if (template is SciTemplateInstantiation)
                    template = ((SciTemplateInstantiation)template).InstantiatedTemplate;
                else if (template is SciTemplateChildInstantiation)
                    template = (SciElement)((SciTemplateChildInstantiation)template).InstantiatedObject;
                else
                    break;
            }
            return template;
        }


        /// <summary>
        /// create an instance of the incomming element, that instance has another owner then the original element 
        /// (in the way, is this owner an instance too)
        /// </summary>
        public static SciElement CreateInstantiationChild(SciElement source, SciElement owner) {
            return ClassInstantiation.CreateInstantiationChild(source, owner);
        }

        private static SciClass GetParantClass(SciElement obj){
            if (obj is SciMember){
                return ((SciMember)obj).ContainingClass;
            }
            else if (obj is SciClass){
                return ((SciClass)obj).ContainingClass as SciClass;
            }
            //some other element, will not occure, so no default behaviour start here
            return null;
        }

        /// <summary>
        /// Creates an instantiation of the given element; the element may need a parantinstantiation
        /// </summary>
        public static SciElement CreateDefaultInstantiation(SciElement p, SciProject sciProject){
            // Anything that is not a template, or is already an instantiation, is returned as it
            // is.
            if (!(p is Ext.SciTemplateEx) || p is SciTemplateInstantiation)
                return p;

            //else create par inst
            SciClass parant = GetParantClass(p);
            SciElement parantInst;
            if (parant != null){
                // Parents are instantiated first, down from the outermost class, so that nested
                // templates get an instantiated owner.
                parantInst = CreateDefaultInstantiation(parant, sciProject);
            }
            else{
                parantInst = null;
            }

            SciTemplateEx t = (Ext.SciTemplateEx)p;
            int c = t.TemplateParameterList == null ? 0 : AlgUtil.Count(t.TemplateParameterList.Parameters);
            if (parantInst is SciTemplateInstantiation || parantInst is SciTemplateChildInstantiation){
                if (c == 0){
                    // A class without parameters inside an instantiated parent still needs a child
                    // copy that is bound to that parent.
                    return InstantiationUtil.CreateInstantiationChild(p, parantInst);
                }
                else{
                    return DoCreateInst(sciProject, parantInst, t, c);
                }
            }
            else{
                if (c == 0){
                    return p;
                }
                else{
                    return DoCreateInst(sciProject, parantInst, t, c);
                }
            }
        }

        /// <summary>
        /// Every one of the c parameters gets the language's default type; with c = 2 the list is
        /// [D, D].
        /// </summary>
        private static SciElement DoCreateInst(SciProject sciProject, SciElement parantInst, Ext.SciTemplateEx t, int c) {
            SciType type = sciProject.GetLanguageHelper().GetDefaultType(sciProject);
            List<SciType> types = new List<SciType>();
            for (int i = 0; i < c; i++){
                types.Add(type);
            }
            return t.getInstantiation(parantInst, types);
        }
    }
}
