using System.Collections;

namespace com.tormera.modules.nlayout.graph.edge {
    public abstract class EdgeSegmentActor {
        private static Procesor ourProcesor;
        public abstract void doAction(IEnumerator trackedSegmentsIterator, EdgeSegment curSegment);
        public abstract bool checkCondition(EdgeSegment segment);
        public abstract object Result { get; }

        public static Procesor Processor {
            get {
                if (ourProcesor == null) {
                    ourProcesor = new Procesor();
                }
                return ourProcesor;
            }
        }

        public virtual void init(object[] initObjects) {
        }

        public abstract class Traverser : EdgeSegmentActor {
            public override bool checkCondition(EdgeSegment segment) {
                // Null entries in the collection are skipped.
                return (segment != null);
            }
        }

        public abstract class Reviewer : EdgeSegmentActor {
            public override object Result { get { return null; } }

            public override bool checkCondition(EdgeSegment segment) {
                // Every element is accepted, null included, so doAction must handle a null
                // segment.
                return true;
            }
        }

        public class Procesor {
            ///<summary>
            /// Проходит по сегментам <CODE>segments</CODE>, для каждого из которых верно
            ///<code>segmentActor.checkCondition</code> вызывает этот метод.
            /// 
            ///<param name="segmentActor">актер, выполняющий свои обязанности</param>
            ///<param name="segments">коллекция сегментов</param>
            ///</summary>
            public virtual void process(EdgeSegmentActor segmentActor, ICollection segments) {
                // A null actor or null collection makes the call a silent no-op.
                if (segmentActor == null || segments == null) return;
                // Every element is cast to EdgeSegment, so a collection holding any other type
                // throws InvalidCastException.
                IEnumerator segmentIterator = segments.GetEnumerator();
                while (segmentIterator.MoveNext()) {
                    EdgeSegment segment = (EdgeSegment) segmentIterator.Current;
                    // doAction receives the loop's own enumerator, positioned at the current
                    // segment, so an actor can read the neighbouring segments from it.
                    if (segmentActor.checkCondition(segment))
                        segmentActor.doAction(segmentIterator, segment);
                }
            }
        }
    }
}
