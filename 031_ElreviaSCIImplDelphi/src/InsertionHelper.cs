/*
 * Picks text offsets inside a parsed Delphi class where a new field or method should be inserted,
 * and reports whether a new section must be written there. getFirstInsertionPoint finds the
 * section holding the last nested type declaration, falling back to the first member, then applies
 * the field or method rule.
 */
using System;

using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Delphi.Parser.Internals;
using Parser = Elrevia.Delphi.Parser;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Tuples;


namespace Elrevia.SCI.Impl.Delphi
{
    internal static class InsertionHelper
    {
        #region Insertion point getters
        /// <summary>
        /// The last TYPE_DECLARATION across all class sections wins; with none, null is returned
        /// and endPos stays Int32.MinValue.
        /// </summary>
        internal static ClassSectionNode getLastTypeSection(AggregateNode classNode, out int endPos)
        {
            ClassSectionNode ret = null;
            endPos = Int32.MinValue;

            foreach (Node node in classNode.members)
            {
                ClassSectionNode classSectionNode = node as ClassSectionNode;
                if (classSectionNode != null)
                {
                    foreach (Node currentnode in classSectionNode)
                    {
                        if (currentnode.kind == Node.Kind.TYPE_DECLARATION)
                        {
                            ret = classSectionNode;
                            endPos = currentnode.endLoc;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Fields go after the visibility keyword or any later keyword, or after nested types when
        /// those end inside this section, which also needs a new section. Example: a section from
        /// 100 to 300 with types ending at 250 gives 250 and true. Without a visibility keyword a
        /// new section is always required.
        /// </summary>
        internal static int getFieldInsertionPoint(ClassSectionNode csn, int typesEndLoc, out bool newSectionRequired)
        {
            int ret = (csn.visibilityEnd > 0 ? csn.visibilityEnd : csn.startLoc);
            newSectionRequired = false; // important!

            if ((typesEndLoc > csn.startLoc) && (typesEndLoc <= csn.endLoc))
            {
                ret = typesEndLoc;
                newSectionRequired = true;
            }
            else if (csn.keywords != null) // start at the end of the last keyword
            {
                foreach (Node node in csn.keywords)
                {
                    if (node.endLoc > ret)
                    {
                        ret = node.endLoc;
                    }
                }
            }
            if (csn.visibilityEnd <= 0)
            {
                newSectionRequired = true;
            }
            return ret;
        }

        internal static int getMethodInsertionPoint(ClassSectionNode csn, int typesEndLoc, out bool newSectionRequired)
        {
            newSectionRequired = false; // important!
            return csn.endLoc;
        }

        internal static int getFirstInsertionPoint(AggregateNode into, bool isVar, out bool newSectionRequired)
        {
            int typesEndLoc;
            ClassSectionNode firstSection = getLastTypeSection(into, out typesEndLoc);
            if (firstSection == null)
            {
                // Without type declarations, the first member is used and must be a
                // ClassSectionNode. typesEndLoc stays Int32.MinValue, so the field rule ignores
                // types.
                firstSection = (ClassSectionNode)into.members[0];
            }
            if (!isVar)
            {
                return getMethodInsertionPoint(firstSection, typesEndLoc, out newSectionRequired);
            }
            return getFieldInsertionPoint(firstSection, typesEndLoc, out newSectionRequired);
        }
        #endregion
    }
}
