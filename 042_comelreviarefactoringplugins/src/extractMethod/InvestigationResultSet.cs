/*
 * Holds the outcome of an investigation, which ExtractMethodWorker reads to write the call, the
 * new method and the static choice.
 */
namespace com.elrevia.refactoring.plugins.extractMethod
{
    using Elrevia.SCI;
    
    internal class InvestigationResultSet
    {
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> varsToDeclareOutside = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> varsToDeclareInside = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> parmPrototypes = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        /// <summary>
        /// One by-reference flag per entry of parmPrototypes, at the same index.
        /// </summary>
        public bool[] parmModifiers;
        public bool mayBeStatic = true;
        public bool declareVar2ret;
        public SciVariable var2ret;
    }
}
