/*
 * Presents a template's method as seen in one instantiation. Signature and containing class come
 * straight from the template method, and the return type is wrapped by InstantiationType with this
 * instantiation as owner and start point. Each template parameter is wrapped once in an
 * InstantiationChildParameter and cached. Every enumeration, whether through GetParameters or a
 * nested ParameterList view, therefore yields the same wrapper objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Instantiations {   

    /// <summary>
    /// Instantiation of a Method
    /// </summary>
    public class MethodInstantiation : Instantiation, SciMethod {

        /// <summary>
        /// Maps each template parameter to its wrapper; entries are added on first enumeration and
        /// kept for the life of this object.
        /// </summary>
        private System.Collections.Generic.Dictionary<SciParameter, SciParameter> parameters = new Dictionary<SciParameter, SciParameter>();
        /// <summary>
        /// template must be both a SciMethod and a SciTemplate, or the cast to SciTemplate throws.
        /// </summary>
        public MethodInstantiation(SciMethod template, System.Collections.IEnumerable params_)
            : base((SciTemplate)template, params_) { 
        }

        private SciMethod Template {
            get {
                return (SciMethod)template;
            }
        }

        protected override string GetSignature(){
                return Template.Signature;
        }

        protected override SciElement Owner {
            get { return Template.ContainingClass; }
        }

        #region ParameterContainer Members
        internal IEnumerable GetParameters() {
            // TryGetValue leaves newP null for an unseen parameter, which triggers creating and
            // storing its wrapper. A later enumeration finds the stored wrapper, so identity and
            // any state on it are kept.
            return AlgUtil.Map(Template.ParameterList.Parameters, delegate (object o){
                SciParameter p = (SciParameter)o;
                SciParameter newP;
                //look if the instance is made already, if, use the old one, else make new one
                parameters.TryGetValue(p, out newP);
                if (newP == null){
                    newP = new InstantiationChildParameter(this, p);
                    parameters[p] = newP;
                }
                return newP;
            });
        }

        #endregion



        #region SciMember Members

        SciClass SciMember.ContainingClass {
            // The template method's containing class, cast back from the SciElement that Owner
            // returns.
            get { return (SciClass)Owner; }
        }

        string SciMember.Signature {
            get {
                return GetSignature();
            }
        }

        SciMemberDefinition SciMember.Definition {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region SciFunction Members

        /// <summary>
        /// An instantiation reports no throw list and, below, no body of its own.
        /// </summary>
        SciThrowList SciFunction.ThrowList {
            get { return null; }
        }

        SciType SciFunction.ReturnType {
            get {                
                // Template parameter names in the return type resolve with this instantiation as
                // the start point.
                return InstantiationType.Create(this, Template.ReturnType);
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciParameterList SciFunction.ParameterList {
            // A new view is built per call, but its parameters come from the shared cache, so two
            // views enumerate the same objects.
            get { return new ParameterList(this); }
        }

        bool SciFunction.StateCorrect {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciFunction.CanSetReturnType(SciType value) {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region SciRoutine Members

        SciCodeBlock SciRoutine.Body {
            get {
                return null;
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciRoutine.CanSetBody(SciCodeBlock block) {
            return false;
        }

        #endregion

        private SciFunction AsSciFunction
        {
            get { return this; }
        }

        private SciMember AsSciMember
        {
            get { return this; }
        }

        /// <summary>
        /// Parameter list view over a MethodInstantiation. Parameters and Objects both delegate to
        /// its cached GetParameters, while CanSetText and CanPaste report false.
        /// </summary>
        private class ParameterList : SciParameterList, SciContainer {
            private readonly MethodInstantiation mi;
            internal ParameterList(MethodInstantiation mi_){
                mi = mi_;
            }

            private IEnumerable GetParameters() {
                return mi.GetParameters();
            }

            #region SciParameterList Members

            IEnumerable SciParameterList.Parameters {
                get { return GetParameters(); }
            }

            string SciParameterList.Text {
                get {
                    throw new Exception("The method or operation is not implemented.");
                }
                set {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            bool SciParameterList.CanSetText(string text) {
                return false;
            }

            #endregion

            #region SciContainer Members

            IEnumerable SciContainer.Objects {
                get { return GetParameters(); }
            }

            SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
                throw new Exception("The method or operation is not implemented.");
            }

            bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
                return false;
            }

            #endregion

            private SciContainer AsSciContainer
            {
                get { return this; }
            }

            private SciParameterList AsSciParameterList
            {
                get { return this; }
            }
        }
    }
}
