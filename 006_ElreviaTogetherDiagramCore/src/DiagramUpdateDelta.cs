/*
 * Records which diagram elements were added, changed or deleted in one update of a diagram. It
 * exposes them through IDiagramUpdateDelta with a flag marking a total update. Callers fill the
 * three sets with putAdded, putChanged and putDeleted. After reset, all sets are empty and the
 * diagram reference is null.
 */
using System;
using System.Collections;
using Elrevia.Together.DrawingSurface.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Diagram.Core {
    internal class DiagramUpdateDelta : IDiagramUpdateDelta {
        private Diagram myDiagram;
        private bool myTotal;
        private Hashset myChanged = new Hashset();
        private Hashset myAdded = new Hashset();
        private Hashset myDeleted = new Hashset();

        internal DiagramUpdateDelta(Diagram diagram, bool isTotal) {
            myDiagram = diagram;
            myTotal = isTotal;
        }

        #region IDiagramUpdateDelta Members
        public Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing DiagramDrawing {
            get { return myDiagram; }
        }

        internal Diagram Diagram {
            get { return myDiagram; }
        }
        

        public bool IsTotalUpdate {
            get { return myTotal; }
        }

        /// <summary>
        /// The sets are returned directly, not copied, so later put calls or a reset are seen by
        /// anyone holding them.
        /// </summary>
        public ICollection AddedDiagramElements {
            get { return myAdded; }
        }

        public ICollection ChangedDiagramElements {
            get { return myChanged; }
        }

        public ICollection DeletedDiagramElements {
            get { return myDeleted; }
        }
        #endregion

        internal void reset() {
            myChanged.Clear();
            myAdded.Clear();
            myDeleted.Clear();
            myDiagram = null;
        }

        /// <summary>
        /// An element already recorded as added or deleted is not also listed as changed. For
        /// example, putAdded(x) then putChanged(x) leaves x only among the added elements, while
        /// putChanged(x) then putAdded(x) puts it in both sets.
        /// </summary>
        internal void putChanged(IDiagramElement diagel) {
            if (!myAdded.Contains(diagel) && !myDeleted.Contains(diagel)) {
                myChanged.Add(diagel);
            }
        }

        internal void putAdded(IDiagramElement diagel) {
            myAdded.Add(diagel);
        }

        internal void putDeleted(IDiagramElement diagel) {
            myDeleted.Add(diagel);
        }
    }
}
