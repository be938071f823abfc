/*
 * Decides whether another block has the same statement groups as this one, allowing statements
 * within a group to be in any order.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.dc
{
    public class AptTreeBlock : AptTree
    {
        /// <summary>
        /// Child trees in groups; match pairs the groups by index.
        /// </summary>
        internal AptTree[][] stmts;

        public AptTreeBlock(AptMatcher matcher, AptTree parent, AptStatement tree) : base(matcher, parent, tree) {
        }

        internal override bool match(AptTree t)
        {
            if (!(t is AptTreeBlock)) return false;
            AptTreeBlock block = (AptTreeBlock)t;
            // Hash, group count and group sizes are compared first, so the costly pairwise search
            // runs only on likely candidates.
            if (hash != block.hash) return false;
            if (stmts.Length != block.stmts.Length) return false;
            for (int i = 0; i < stmts.Length; i++) {
                if (stmts[i].Length != block.stmts[i].Length) return false; }
            for (int i = 0; i < stmts.Length; i++) {
                for (int j = 0; j < stmts[i].Length; j++) {
                    bool found = false;
                    // The search starts at j because slots before j already hold partners swapped
                    // in.
                    for (int k = j; k < stmts[i].Length; k++) {
                        if (stmts[i][j].hash == block.stmts[i][k].hash &&
                            matcher.matchTree(stmts[i][j].statement, block.stmts[i][k].statement, 1))

                        {
                            // The swap reorders the other block's own array, and the new order
                            // stays even if a later statement fails to match.
                            AptTree temp = block.stmts[i][k];
                            block.stmts[i][k] = block.stmts[i][j];
                            block.stmts[i][j] = temp;
                            found = true;
                            break;
                        }
                    }
                    if (!found) return false;
                }
            }
            return true;
        }
    }
}
