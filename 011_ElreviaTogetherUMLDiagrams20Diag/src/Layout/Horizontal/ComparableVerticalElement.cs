/*
 * Orders elements left to right by their horizontal middle, which is x plus half the width.
 * Subclasses supply x and width, and the nested comparer ranks elements by that middle.
 */
using System;
using System.Collections;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal {
    public abstract class ComparableVerticalElement {

        public abstract int getX();

        public abstract int getWidth();

        public class COMPARATOR : IComparer {

            public int Compare(Object x, Object y) {
                int xMiddle = getLifeLineMiddlePosition((ComparableVerticalElement)x);
                int yMiddle = getLifeLineMiddlePosition((ComparableVerticalElement)y);

                if (xMiddle == yMiddle) {
                    return 0;
                } else if (xMiddle > yMiddle) {
                    return 1;
                } else {
                    return -1;
                }
            }

            private int getLifeLineMiddlePosition(ComparableVerticalElement sortableElement) {
                int x = sortableElement.getX();
                // An x of exactly 0 ranks at int.MaxValue, after every other element, and two such
                // elements compare equal. Otherwise x=40 with width=25 gives 40 + 12 = 52, because
                // integer division drops the half.
                if (x == 0) {
                    return int.MaxValue;
                } else {
                    return x + sortableElement.getWidth() / 2;
                }
            }
        }
    }
}
