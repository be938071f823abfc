/*
 * Static helpers for diagram position properties. They build comma-separated bounds strings and
 * read an element's bounds property for a chosen diagram kind. They also split a leading "seq_" or
 * "col_" prefix off a property name, which LinkPositions uses to recognize link-position
 * properties.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {
    using Elrevia.Together.DesignModel.DSModel.Impl;
    using System.Text;

    public abstract class PositionsTranslator {
        static PositionsTranslator() {
        }

        /// <summary>
        /// Diagram kinds passed as positionsType to createReferenceBounds. Only SEQUENCE and
        /// COLLABORATION map to prefixed property names.
        /// </summary>
        public struct PositionsType {
            public const int COLLABORATION = 2;

            public const int NONE = 0;

            public const int REGULAR = 4;

            public const int SEQUENCE = 1;
        }

        /// <summary>
        /// Produces "x,y,w,h": (1,2,3,4) gives "1,2,3,4". The string overload concatenates without
        /// conversion, so null parts appear empty.
        /// </summary>
        public static string createBoundsFromPositions(int x, int y, int w, int h) {
            System.Text.StringBuilder bounds = new System.Text.StringBuilder();
            bounds.Append((x).ToString() + ",");
            bounds.Append((y).ToString() + ",");
            bounds.Append((w).ToString() + ",");
            bounds.Append((h).ToString());
            return bounds.ToString();
        }

        public static string createBoundsFromPositions(string x, string y, string w, string h) {
            System.Text.StringBuilder bounds = new System.Text.StringBuilder();
            bounds.Append(x + ",");
            bounds.Append(y + ",");
            bounds.Append(w + ",");
            bounds.Append(h);
            return bounds.ToString();
        }

        public static string createReferenceBounds(Elrevia.Together.DesignModel.DSModel.IDSElement dsElement) {
            return createReferenceBounds(dsElement, PositionsType.NONE);
        }

        /// <summary>
        /// SEQUENCE reads "seq_bounds" and COLLABORATION reads "col_bounds". NONE, REGULAR and any
        /// other value read plain "bounds".
        /// </summary>
        public static string createReferenceBounds(Elrevia.Together.DesignModel.DSModel.IDSElement dsElement, int positionsType) {
            string boundsProperty = null;
            switch (positionsType) {
                case PositionsType.SEQUENCE:
                    boundsProperty = "seq_bounds";
                    break;
                case PositionsType.COLLABORATION:
                    boundsProperty = "col_bounds";
                    break;
                default:
                    boundsProperty = "bounds";
                    break;
            }
            return dsElement.getProperty(boundsProperty);
        }

        /// <summary>
        /// Returns [prefix, rest]. "seq_bounds" gives ["seq_", "bounds"], an unprefixed name gives
        /// [null, name], and null gives [null, null]. At most one prefix is removed, with seq_
        /// checked first.
        /// </summary>
        public static string[] splitPrefixedNativePropertyName(string fullname) {
            string[] bounds = new string[2];
            bounds[0] = null;
            bounds[1] = fullname;
            if (fullname != null) {
                if (fullname.StartsWith("seq_")) {
                    bounds[0] = "seq_";
                    bounds[1] = fullname.Substring("seq_".Length);
                }else if (fullname.StartsWith("col_")) {
                    bounds[0] = "col_";
                    bounds[1] = fullname.Substring("col_".Length);
                }
            }
            return bounds;
        }

        /// <summary>
        /// Applies the same two prefixes, with the same results, as
        /// splitPrefixedNativePropertyName.
        /// </summary>
        public static string[] splitPrefixedExternalPropertyName(string fullname) {
            string[] bounds = new string[2];
            bounds[0] = null;
            bounds[1] = fullname;
            if (fullname != null) {
                if (fullname.StartsWith("seq_")) {
                    bounds[0] = "seq_";
                    bounds[1] = fullname.Substring("seq_".Length);
                }else if (fullname.StartsWith("col_")) {
                    bounds[0] = "col_";
                    bounds[1] = fullname.Substring("col_".Length);
                }
            }
            return bounds;
        }
    }
}
