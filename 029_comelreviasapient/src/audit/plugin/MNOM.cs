using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Find methods are similar to other methods found in a parent or child class.
	/// </summary>
    public class MNOM : AuditRuleImpl
    {
        private const int DEFAULT_MIN_LENGTH = 4;
        private const int DEFAULT_MAX_DIFFERENCES = 1;

        private int minNameLength;
        private int maxDifferences;

        public MNOM() : base(DECLARATION_GRP)
        {
        }

        public override void setParameters(IParameterRegistry registry)
        {
            minNameLength = (int)registry.getIntegerValue("min_name_length", DEFAULT_MIN_LENGTH);
            maxDifferences = (int)registry.getIntegerValue("max_differences", DEFAULT_MAX_DIFFERENCES);
        }

        /// <summary>
        /// Approximate match with at most maxDifferences edits, where an edit is an insert, delete,
        /// swap of two adjacent characters, or replacement. For example, "getName" against "getNme"
        /// skips the extra 'a' (1 difference), so with the default limit of 1 the names are
        /// similar.
        /// </summary>
        private bool isSimilarName(string nameA, string nameB)
        {
            int lengthA = nameA.Length;
            int lengthB = nameB.Length;
            // The length check alone already rejects a pair whose lengths differ by more than the
            // allowed number of edits.
            if (lengthA < minNameLength || (lengthA + maxDifferences < lengthB) || (lengthB + maxDifferences < lengthA))
            { // too short or too different in length 
                return false;
            }
            else
            {
                int indexA = 0, indexB = 0;
                int differences = 0;
                while (indexA < lengthA && indexB < lengthB)
                {
                    if (nameA[indexA] == nameB[indexB])
                    { // proceed
                        indexA++;
                        indexB++;
                        continue;
                    } // else
                    // Checks run in a fixed order: a swap, then extra character in A, then in B. A
                    // mismatch fits the first case that matches.
                    if (indexA + 1 < lengthA && indexB + 1 < lengthB && nameA[indexA + 1] == nameB[indexB] &&
                        nameA[indexA] == nameB[indexB + 1])
                    { // a simple swap
                        // A swap consumes two characters on each side but counts as a single
                        // difference.
                        indexA += 2;
                        indexB += 2;
                    }
                    else if (indexA + 1 < lengthA && nameA[indexA + 1] == nameB[indexB])
                    { // A has an extra character, skip it
                        indexA += 2;
                        indexB++;
                    }
                    else if (indexB + 1 < lengthB && nameA[indexA] == nameB[indexB + 1])
                    { // B has an extra character, skip it
                        indexB += 2;
                        indexA++;
                    }
                    else
                    { // a character was replaced
                        indexA++;
                        indexB++;
                    }
                    // Stops as soon as the limit is exceeded instead of scanning the rest of the
                    // names.
                    if (++differences > maxDifferences)
                    { // a plethora of differences, stop
                        return false;
                    }
                }
                // check extra characters at the end of one of the names
                differences += lengthA - indexA + lengthB - indexB;
                // Leftover tail characters count as one difference each; "getNames" against
                // "getName" gives 1.
                return differences <= maxDifferences;
            }
        }

        /// <summary>
        /// Parameters match only when both have a resolvable class at each position and the classes
        /// are equal; unresolved parameter types never match.
        /// </summary>
        private static bool isEqualsParameters(AptMethod dm, AptMethod bm)
        {
            AptVariable[] dmParameters = dm.getParameters();
            AptVariable[] bmParameters = bm.getParameters();

            if (dmParameters.Length == 0 && bmParameters.Length == 0)
            {
                return true;
            }
            else if (dmParameters.Length != bmParameters.Length)
            {
                return false;
            }
            for (int i = 0; i < dmParameters.Length; i++)
            {
                AptClass dmParamClass = dmParameters[i].getType().ReferencedClass;
                AptClass bmParamClass = bmParameters[i].getType().ReferencedClass;
                if (dmParamClass == null || bmParamClass == null || !dmParamClass.Equals(bmParamClass))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Flags a non-static, non-private method that overrides nothing in its ancestors but whose
        /// name is one edit or so away from an inherited method with the same parameters.
        /// </summary>
        public override void visitMethod(AptMethod dm)
        {
            AptClass origClass = dm.DeclaringClass;
            if (origClass == null)
            {
                return;
            }
            if (dm.Static || dm.Private)
            { // ignore static and private methods
                return;
            } // else
            // A class without a superclass has no ancestors to compare against.
            if (origClass.getSuperClass() == null)
            { // no ancestors to check
                return;
            }

            bool awareOfProblem = false;
            AptClass[] parents = origClass.getAncestors();
            for (int i = 0; i < parents.Length; i++)
            {
                AptClass parent = parents[i];
                // Any template ancestor ends the whole check for this method.
                if (parent.Template)
                { // current template class must have more than one derived class, and hence more analyses is performed or the enclosing template class is never instaniated, and hence the diagnostics should not be generated
                    return;
                }
                // A method that matches a signature in this ancestor is a real override, and the
                // search stops.
                if (parent.findMethod(dm.Signature, true) == null)
                { // this method does not overload or hide a method in some ancestor
                    AptMethod[] candidates = parent.AllMethods;
                    for (int j = 0; j < candidates.Length; j++)
                    {
                        AptMethod bm = candidates[j];
                        if (bm.Static || bm.Private)
                        { // ignore static and private methods
                            continue;
                        }
                        // Skips candidates that the class itself also declares, since those are
                        // overridden correctly under their own name.
                        if (isEqualsParameters(bm, dm) && origClass.findMethod(bm.Signature, false) == null && isSimilarName(bm.Name, dm.Name))
                        {
                            awareOfProblem = true;
                            IAuditMessage msg = message(dm, "AuditMNOM.1", dm);
                            if (msg != null && bm.hasSources())
                            {
                                message(msg, bm, "AuditMNOM.2", bm);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // A real override was found; this also prevents the anonymous-class report
                    // below.
                    awareOfProblem = true; // nothing to report
                }
                if (awareOfProblem)
                {
                    break;
                }
            } // for
            // An anonymous class method that overrides nothing cannot be called from outside, so
            // it is reported separately.
            if (origClass.Anonymous && !awareOfProblem)
            {
                message(dm, "AuditMNOM.3", dm);
            }
        }
    }
}
