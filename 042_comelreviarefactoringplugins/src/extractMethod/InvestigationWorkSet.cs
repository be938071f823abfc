/*
 * Collects the raw facts an Investigator gathers about variable use in and after the selection.
 * fillResultSet turns these into an InvestigationResultSet.
 */
namespace com.elrevia.refactoring.plugins.extractMethod
{
    using SetSupport = com.elrevia.refactoring.plugins.util.SupportClass.SetSupport;
    using TreeSetSupport = com.elrevia.refactoring.plugins.util.SupportClass.TreeSetSupport;
    using Elrevia.SCI;
    
    internal class InvestigationWorkSet
    {
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> referencedAfterSelection = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> referencedInSelection = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        /// <summary>
        /// One mode per entry of referencedInSelection, at the same index; JavaInvestigator reads
        /// the two in step.
        /// </summary>
        public int[] referenceModes;
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> alteredInSelection = new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable>();
        /// <summary>
        /// A set, so a variable counts once no matter how many declarations the selection makes.
        /// </summary>
        public com.elrevia.refactoring.plugins.util.sci.collections.BaseSet declaredInSelection = new com.elrevia.refactoring.plugins.util.sci.collections.BaseSet();
        public SetSupport throwSet = new TreeSetSupport();
        public SetSupport catchedSet = new TreeSetSupport();
    }
}
