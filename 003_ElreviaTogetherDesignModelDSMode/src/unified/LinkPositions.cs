/*
 * Converts a link's geometry between one native comma-separated string of integer points and three
 * external properties: source anchor, target anchor and bend points. The static parse methods read
 * the values through parseCsv into private fields, and the getters write them back as strings. A
 * "seq_" or "col_" prefix can be kept so that getPrefixedPropertyName carries it onto external
 * names. PositionsTranslator supplies the prefix splitting used to recognize both property forms.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {
    using System;
    using System.Text;

    public class LinkPositions {
        private static int[] EMPTY_ARRAY;
        /// <summary>
        /// Bend points as a flat x,y,x,y sequence, written back in the same order by
        /// getBendingPoints.
        /// </summary>
        private int[] bendingPoints;
        /// <summary>
        /// Null when no prefix was found or given, so getPrefixedPropertyName returns names
        /// unchanged.
        /// </summary>
        private string myPrefix;
        private int sourceAnchorX;
        private int sourceAnchorY;
        private int targetAnchorX;
        private int targetAnchorY;

        static LinkPositions() {
            EMPTY_ARRAY = new int[0];
        }

        private LinkPositions(int saX, int saY, int taX, int taY, int[] bps) {
            this.sourceAnchorX = saX;
            this.sourceAnchorY = saY;
            this.targetAnchorX = taX;
            this.targetAnchorY = taY;
            this.bendingPoints = bps;
        }

        /// <summary>
        /// Joins the coordinates with commas and no trailing separator: [30,40] gives "30,40", and
        /// an empty array gives "".
        /// </summary>
        public string getBendingPoints() {
            System.Text.StringBuilder bendingPoints = new System.Text.StringBuilder();
            for (int iCounter = 0; (iCounter < this.bendingPoints.Length); (iCounter)++) {
                bendingPoints.Append(this.bendingPoints[iCounter]);
                if (((iCounter + 1) < this.bendingPoints.Length)) {
                    bendingPoints.Append(",");
                }
            }
            return bendingPoints.ToString();
        }

        /// <summary>
        /// Rebuilds source, bends, target: source (10,20), bends [30,40], target (50,60) gives
        /// "10,20,30,40,50,60". The comma after the bends is added only when there are bends, so
        /// with none the result is "10,20,50,60".
        /// </summary>
        public string getNativeString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(this.getSourceAnchor());
            sb.Append(',');
            string bendingPoints = this.getBendingPoints();
            if ((bendingPoints.Length > 0)) {
                sb.Append(bendingPoints);
                sb.Append(',');
            }
            sb.Append(this.getTargetAnchor());
            return sb.ToString();
        }

        public string getPrefixedPropertyName(string propertyName) {
            if ((this.myPrefix == null)) {
                return propertyName;
            }else {
                return this.myPrefix + propertyName;
            }
        }

        public string getSourceAnchor() {
            return this.sourceAnchorX + "," + this.sourceAnchorY;
        }

        public string getTargetAnchor() {
            return this.targetAnchorX + "," + this.targetAnchorY;
        }

        /// <summary>
        /// True for "bendpoints", "sourceAnchor" or "targetAnchor", with or without a seq_/col_
        /// prefix, e.g. "col_bendpoints". A null name splits to a null second part and gives false.
        /// </summary>
        public static bool isExternalLinkPositionsProperty(string propertyName) {
            string[] fullname = PositionsTranslator.splitPrefixedExternalPropertyName(propertyName);
            return (fullname[1] != null) && ("bendpoints".Equals(fullname[1]) || "sourceAnchor".Equals(fullname[1]) || "targetAnchor".Equals(fullname[1]));
        }

        public static bool isNativeLinkPositionsProperty(string propertyName) {
            string[] fullname = PositionsTranslator.splitPrefixedNativePropertyName(propertyName);
            return (fullname[1] != null) && "LinkPoints".Equals(fullname[1]);
        }

        /// <summary>
        /// Null or empty input yields minLength zeros, so a missing anchor still has indexes [0]
        /// and [1]. Otherwise the length follows the number of parts, not minLength, and any part
        /// Int32.Parse rejects becomes 0: "5,x" gives [5,0].
        /// </summary>
        private static int[] parseCsv(string csv, int minLength) {
            int[] numbers;
            if ((csv == null) || (csv.Length == 0)) {
                numbers = new int[minLength];
                System.Array.Clear(numbers, 0, minLength);
            }else {
                string[] text = csv.Split(',');
                numbers = new int[text.Length];
                for (int iCounter = 0; (iCounter < text.Length); (iCounter)++) {
                    try {
                        numbers[iCounter] = System.Int32.Parse(text[iCounter]);
                    }catch (System.Exception ) {
                        numbers[iCounter] = 0;
                    }
                }
            }
            return numbers;
        }

        /// <summary>
        /// The first two values are the source, the last two the target, and everything between is
        /// bends: "10,20,30,40,50,60" gives 6-4=2 bend values copied from index 2. The prefix is
        /// taken from propertyName, so the external names keep the same seq_/col_ prefix.
        /// </summary>
        public static LinkPositions parseNativePositions(string propertyName, string linkPoints) {
            LinkPositions result = null;
            int[] xyPoints = parseCsv(linkPoints, 4);
            int[] bps = new int[xyPoints.Length - 4];
            System.Array.Copy(xyPoints, 2, bps, 0, bps.Length);
            result = new LinkPositions(xyPoints[0], xyPoints[1], xyPoints[xyPoints.Length - 2], xyPoints[xyPoints.Length - 1], bps);
            if (propertyName.StartsWith("seq_")) {
                result.myPrefix = "seq_";
            }else if (propertyName.StartsWith("col_")) {
                result.myPrefix = "col_";
            }
            return result;
        }

        /// <summary>
        /// A missing anchor becomes (0,0) and missing bend points an empty array. No prefix is set
        /// here.
        /// </summary>
        public static LinkPositions parseSelenaPositions(string sourceAnchor, string targetAnchor, string bendingPoints) {
            LinkPositions link = null;
            int[] saXY = parseCsv(sourceAnchor, 2);
            int[] taXY = parseCsv(targetAnchor, 2);
            int[] bps = parseCsv(bendingPoints, 0);
            link = new LinkPositions(saXY[0], saXY[1], taXY[0], taXY[1], bps);
            return link;
        }

        public static LinkPositions parseSelenaPositions(string sourceAnchor, string targetAnchor, string bendingPoints, string prefix) {
            LinkPositions link = LinkPositions.parseSelenaPositions(sourceAnchor, targetAnchor, bendingPoints);
            link.myPrefix = prefix;
            return link;
        }
    }
}
