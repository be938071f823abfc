/*
 * Orders the vertices inside each level of a layered graph and records each vertex's slot in
 * absPos. Vertices are first grouped by level in input order. Each level is then swept, down and
 * up for every configured phase, and sorted by the vertex's Bary value. Within runs of equal Bary
 * values, single vertices can then move to the slot that most shortens same-level links, or to a
 * randomly chosen slot from a seeded generator. Throughout, a vertex's absPos equals its index in
 * its level array; every move updates both together, and the force computation reads absPos to
 * find where link partners sit.
 */
using System;

using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
    /// <summary>
    /// Keeps per-call state in fields: assignAbsPos overwrites the vertex and level arrays, so an
    /// instance holds the result of its latest call only.
    /// </summary>
    internal sealed class AbsPosAssigner
    {
        private Optioner myOptioner;
        private VertexL[] myVertices;
        private VertexL[][] myLevels;
        /// <summary>
        /// Filled in applyBCMethod; lets calculateForceToExchange return 0 at once for a level with
        /// no same-level links.
        /// </summary>
        private bool[] hasHorLinks; // Flags which levels has horisontal links

        /// <summary>
        /// Valid only after assignAbsPos; each inner array is one level, indexed by absPos.
        /// </summary>
        public VertexL[][] Levels
        {
            get { return myLevels; }
        }
            
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="optioner">global optioner</param>
        public AbsPosAssigner(Optioner optioner)
        {
            myOptioner = optioner;
        }

        /// <summary>
        /// Levels run from 0 to n_Levels - 1; a vertex whose level lies outside that range is put
        /// in no level array and keeps its previous absPos.
        /// </summary>
        public void assignAbsPos(VertexL[] vertices, EdgeL[] edges, int n_Levels)
        {
            myVertices = vertices;
            myLevels = new VertexL[n_Levels][];
            assignInitialPositions();
            applyBCMethod();
        }

        private void assignInitialPositions()
        {
            // Two passes per level: count first to size the array, then fill it, so vertices keep
            // their input order and absPos starts at 0 in each level. Example: vertex levels 1, 0,
            // 1 give level 0 = [v1] and level 1 = [v0, v2] with absPos 0 and 1.
            for (int level = 0; level < myLevels.Length; level++)
            {
                int vertexCount = 0;
                for (int index = 0; index < myVertices.Length; index++)
                {
                    if (myVertices[index].level == level)
                    {
                        vertexCount++;
                    }
                }
                VertexL[] verticesInLevel = new VertexL[vertexCount];
                int pos = 0;
                for (int index = 0; index < myVertices.Length; index++)
                {
                    if (myVertices[index].level == level)
                    {
                        myVertices[index].absPos = pos;
                        verticesInLevel[pos] = myVertices[index];
                        pos++;
                    }
                }

                myLevels[level] = verticesInLevel;
            }
        }

        private void applyBCMethod()
        {
            hasHorLinks = new bool[myLevels.Length];
            for (int index = 0; index < hasHorLinks.Length; index++)
            {
                hasHorLinks[index] = false;
            }

            // For each vertex, tempInt becomes the index of its first link to a different vertex
            // on the same level, or -1 if there is none; calculateForceToExchange starts scanning
            // its links there. Each vertex also gets a fresh Bary, which performPermutations
            // recomputes before every use.
            for (int index = 0; index < myVertices.Length; index++)
            {
                VertexL vertex = myVertices[index];
                vertex.myBary = new Bary();
                Link[] links = vertex.myLinks;
                int vertexLevel = vertex.level;
                int horLink;
                for (horLink = 0; horLink < links.Length; horLink++)
                {
                    VertexL another = links[horLink].myVertex;
                    if (another.level == vertexLevel && another != vertex)
                    {
                        break;
                    }
                }
                if (horLink == links.Length)
                {
                    vertex.tempInt = -1;
                }
                else
                {
                    vertex.tempInt = horLink;
                    hasHorLinks[vertex.level] = true;
                }
            }

            if (myLevels.Length != 1)
            {
                // Each phase is one sweep from level 0 to the last level and one sweep back; a
                // directed phase passes -1 going down and 1 coming back, an undirected one 0. The
                // three option arrays are indexed by the same phase, so the other two must be at
                // least as long as BCMethodPhasesDirected. The counter 2 * phase or 2 * phase + 1
                // seeds the random generator, so the same input gives the same order.
                for (int phase = 0; phase < myOptioner.BCMethodPhasesDirected.Length; phase++)
                {
                    bool directed = myOptioner.BCMethodPhasesDirected[phase];
                    bool horizontalOrdering = myOptioner.BCMethodPhasesHOrdering[phase];
                    bool mixing = myOptioner.BCMethodPhasesMixing[phase];

                    for (int level = 0; level < myLevels.Length; level++)
                    {
                        performPermutations(level, directed ? -1 : 0, horizontalOrdering, mixing, 2 * phase);
                    }
                    for (int level = myLevels.Length - 1; level >= 0; level--)
                    {
                        performPermutations(level, directed ? 1 : 0, horizontalOrdering, mixing, 2 * phase + 1);
                    }
                }
            }
            else // only one level
            {
                // With one level, a single pass runs with horizontal ordering on and mixing off.
                performPermutations(0, /* not important */ 0, true, false, 0);
            }
        }

        /// <summary>
        /// Returns true when any vertex changed slot; a level with fewer than two vertices is left
        /// as it is.
        /// </summary>
        private bool performPermutations(int i_Level, int direction, bool horizontalOrdering, bool mixing, int counter)
        {
            VertexL[] v = myLevels[i_Level];
            if (v.Length <= 1)
            {
                return false;
            }
            bool exchangeHappened = false;

            int i;
            for (i = 0; i < v.Length; i++)
            {
                v[i].myBary.calculateFor(v[i], direction);
            }
            int pos;
            VertexL border;
            int j;
            VertexL another;
            // Selection sort by Bary: each step finds the smallest remaining value, keeping the
            // earliest on ties because only a strictly smaller value replaces border, then rotates
            // it to pos by shifting the slots in between right by one. Equal values therefore keep
            // their earlier relative order. The rotation reads border.absPos as its current index.
            for (pos = 0; pos < v.Length - 1; pos++)
            {
                border = v[pos];
                for (j = pos + 1; j < v.Length; j++)
                {
                    another = v[j];
                    if (another.myBary.lessThan(border.myBary))
                    {
                        border = another;
                        exchangeHappened = true;
                    }
                }
                int p = border.absPos;
                for (int k = p; k > pos; k--)
                {
                    VertexL u = v[k - 1];
                    v[k] = u;
                    u.absPos = k;
                }
                v[pos] = border;
                border.absPos = pos;
            }

            // Without either option the sort alone decides the order.
            if (!horizontalOrdering && !mixing)
            {
                return exchangeHappened;
            }

            // Vertices are visited in the order they had after the sort, taken from this copy,
            // while their current slots are read from absPos because earlier moves in this loop
            // shift them.
            VertexL[] backV = new VertexL[v.Length];
            int n;
            for (n = 0; n < v.Length; n++)
            {
                backV[n] = v[n];
            }
            int[] forces = new int[v.Length];
            // Seeded by counter so each sweep is repeatable; the first value drawn is discarded.
            Random rnd = new Random(counter);
            rnd.Next();
            for (int p = 0; p < backV.Length; p++)
            {
                int curPos = backV[p].absPos;
                Bary bary = v[curPos].myBary;
                int left;
                // Widens [left, right] to the longest run of neighbours whose Bary equals this
                // vertex's, so a move inside the run never breaks the sort. Example: values 1, 2,
                // 2, 2, 5 with curPos 2 give left 1 and right 3.
                for (left = curPos - 1; left >= 0; left--)
                {
                    if (!bary.equalTo(v[left].myBary))
                    {
                        break;
                    }
                }
                left++;
                int right;
                for (right = curPos + 1; right < v.Length; right++)
                {
                    if (!bary.equalTo(v[right].myBary))
                    {
                        break;
                    }
                }
                right--;
                // A vertex with no equal neighbour stays where it is.
                if (left != right)
                {
                    int m;
                    int currMaxForce;
                    int certainForceCounter;
                    if (horizontalOrdering)
                    {
                        // forces[k] is the gain from moving the vertex at curPos to slot k. It is
                        // found by swapping the block [k, curPos - 1] with the single vertex curPos, or
                        // the single vertex curPos with the block [curPos + 1, k]. The current slot counts
                        // as a gain of 0.
                        for (int k = left; k < curPos; k++)
                        {
                            forces[k] = calculateForceToExchange(i_Level, k, curPos - 1, curPos, curPos);
                        }
                        forces[curPos] = 0;
                        for (int k = curPos + 1; k <= right; k++)
                        {
                            forces[k] = calculateForceToExchange(i_Level, curPos, curPos, curPos + 1, k);
                        }

                        // Finds the largest gain over the run and how many slots reach it; the
                        // current slot's 0 is included, so currMaxForce is never negative here.
                        currMaxForce = int.MinValue;
                        certainForceCounter = 0;
                        for (int k = left; k <= right; k++)
                        {
                            int currForce = forces[k];
                            if (currForce > currMaxForce)
                            {
                                currMaxForce = currForce;
                                certainForceCounter = 1;
                            }
                            else if (currForce == currMaxForce)
                            {
                                certainForceCounter++;
                            }
                        }
                    }
                    else
                    {
                        // Without horizontal ordering every slot of the run is a candidate with
                        // gain 0.
                        currMaxForce = 0;
                        certainForceCounter = right - left + 1;
                    }

                    int randomCounter = rnd.Next();

                    if (currMaxForce > 0 || (currMaxForce == 0 && mixing && randomCounter < 0))
                    {
                        // Picks which of the tied best slots to use. Example: three slots tie and
                        // randomCounter is 7, so choose is 1, the second tied slot from the left.
                        int choose = Math.Abs(randomCounter) % certainForceCounter;
                        int chosenPos;
                        if (horizontalOrdering)
                        {
                            int currFCount = 0;
                            for (chosenPos = left; chosenPos <= right; chosenPos++)
                            {
                                if (forces[chosenPos] == currMaxForce)
                                {
                                    if (currFCount++ == choose)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            chosenPos = left + choose;
                        }

                        // Rotates the vertex to chosenPos, shifting the vertices in between by one
                        // toward curPos and updating their absPos.
                        if (chosenPos < curPos)
                        {
                            VertexL chosen = v[curPos];
                            for (int k = curPos; k > chosenPos; k--)
                            {
                                VertexL u = v[k - 1];
                                v[k] = u;
                                u.absPos = k;
                            }
                            v[chosenPos] = chosen;
                            chosen.absPos = chosenPos;
                            exchangeHappened = true;
                        }
                        else if (chosenPos > curPos)
                        {
                            VertexL chosen = v[curPos];
                            for (int k = curPos; k < chosenPos; k++)
                            {
                                VertexL u = v[k + 1];
                                v[k] = u;
                                u.absPos = k;
                            }
                            v[chosenPos] = chosen;
                            chosen.absPos = chosenPos;
                            exchangeHappened = true;
                        }
                    }
                }
            }

            return exchangeHappened;
        }

        /// <summary>
        /// Returns how much the summed slot distance of same-level links shrinks if blocks [left1,
        /// right1] and [left2, right2] trade places; positive means shorter. As called here the
        /// blocks touch, so right2 - right1 is the second block's size and left2 - left1 the
        /// first's. A link from a block vertex to an outside vertex is counted once from the block
        /// side, and a link between the blocks from the first block only. Example: blocks [2,2] and
        /// [3,4], vertex at 2 linked to one at 5: it moves to 4, distance 3 becomes 1, force +2.
        /// </summary>
        private int calculateForceToExchange(int level, int left1, int right1, int left2, int right2)
        {
            // Throws if the blocks overlap or are out of order.
            if (right1 >= left2)
            {
                throw new SystemException("APA001"); // assert
            }

            if (!hasHorLinks[level])
            {
                return 0;
            }

            VertexL[] v = myLevels[level];
            int force = 0;
            // A first-block vertex moves right by the second block's size: partners to the left
            // get farther, partners right of both blocks get nearer, and a partner inside the
            // second block goes from distance absPos - i to i - absPos plus both sizes.
            for (int i = left1; i <= right1; i++)
            {
                VertexL begin = v[i];
                int horLink = begin.tempInt;
                if (horLink >= 0)
                {
                    Link[] links = begin.myLinks;
                    for (; horLink < links.Length; horLink++)
                    {
                        VertexL end = links[horLink].myVertex;
                        if (end.level == level)
                        {
                            int absPos = end.absPos;
                            if (absPos < left1)
                            {
                                force -= right2 - right1;
                            }
                            else if (absPos > right1)
                            {
                                if (absPos < left2)
                                {
                                    force -= left2 - left1 + 2 * (i - absPos);
                                }
                                else if (absPos <= right2)
                                {
                                    force -= left2 - left1 + right2 - right1 + 2 * (i - absPos);
                                }
                                else
                                {
                                    force += right2 - right1;
                                }
                            }
                        }
                    }
                }
            }
            // A second-block vertex moves left by the first block's size; partners in the first
            // block were counted above and are skipped here.
            for (int i = left2; i <= right2; i++)
            {
                VertexL begin = v[i];
                int horLink = begin.tempInt;
                if (horLink >= 0)
                {
                    Link[] links = begin.myLinks;
                    for (; horLink < links.Length; horLink++)
                    {
                        VertexL end = links[horLink].myVertex;
                        if (end.level == level)
                        {
                            int absPos = end.absPos;
                            if (absPos < left1)
                            {
                                force += left2 - left1;
                            }
                            else if (absPos > right1)
                            {
                                if (absPos < left2)
                                {
                                    force -= right2 - right1 + 2 * (absPos - i);
                                }
                                else if (absPos > right2)
                                {
                                    force -= left2 - left1;
                                }
                            }
                        }
                    }
                }
            }

            return force;
        }
    }
}
