/*
 * Turns a work set into a result set for languages without by-reference parameters. At most one
 * variable that the selection changes and later code uses can flow back, and it does so as the
 * return value.
 */
namespace com.elrevia.refactoring.plugins.extractMethod
{
    using SetSupport = com.elrevia.refactoring.plugins.util.SupportClass.SetSupport;
    using TreeSetSupport = com.elrevia.refactoring.plugins.util.SupportClass.TreeSetSupport;
    using com.elrevia.refactoring.service;
    using Elrevia.SCI;
    
    internal class JavaInvestigator:Investigator
    {
        public JavaInvestigator(SciClass cls, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciObject> objects):base(cls, objects)
        {
        }
        
        protected internal override void  fillResultSet(InvestigationWorkSet workSet, InvestigationResultSet resultSet)
        {
            SetSupport changedVariableNames = new TreeSetSupport();
            // Each variable used after the selection that the selection declares or alters becomes
            // var2ret, and the last one found is kept. declareVar2ret records whether it was
            // declared inside.
            for (int var2Ret = 0; var2Ret < workSet.referencedAfterSelection.size(); var2Ret++)
            {
                SciVariable refedAfter = workSet.referencedAfterSelection[var2Ret];
                bool declaredWithin = workSet.declaredInSelection.contains(refedAfter);
                bool alteredWithin = workSet.alteredInSelection.contains(refedAfter);
                if (declaredWithin || alteredWithin)
                {
                    resultSet.declareVar2ret = declaredWithin;
                    resultSet.var2ret = refedAfter;
                    changedVariableNames.Add(refedAfter.Name);
                }
            }
            // Two or more distinct names would need several results, so the selection is refused.
            // The names are joined by comma and space, for example a, b.
            if (changedVariableNames.Count > 1)
            {
                var altervedVariables = new System.Text.StringBuilder();
                System.Collections.IEnumerator it = changedVariableNames.GetEnumerator();
                while (it.MoveNext())
                {
                    if (altervedVariables.Length > 0)
                        altervedVariables.Append(", ");
                    altervedVariables.Append(it.Current);
                }
                throw new com.elrevia.refactoring.plugins.searcher.selection.BadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("ExtractMethod.multipleVarAltered", altervedVariables.ToString()));
            }
            
            for (int referencedIn = 0; referencedIn < workSet.referencedInSelection.size(); referencedIn++)
            {
                // Variables whose mode equals 1 are declared inside the new method; any other mode
                // makes them a parameter.
                if (workSet.referenceModes[referencedIn] != 1)
                    resultSet.parmPrototypes.add(workSet.referencedInSelection[referencedIn]);
                else
                    resultSet.varsToDeclareInside.add(workSet.referencedInSelection[referencedIn]);
            }
            
            // Every flag is false, so no parameter is passed by reference and the signature
            // carries no ref@ prefix.
            resultSet.parmModifiers = new bool[resultSet.parmPrototypes.size()];
            for (int parmIndex = 0; parmIndex < resultSet.parmPrototypes.size(); parmIndex++)
                resultSet.parmModifiers[parmIndex] = false;
        }
    }
}
