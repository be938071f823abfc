/*
 * Provides shared predicates over arbitrary objects. Each is a static read-only
 * AlgUtil.To<object,bool> built from an anonymous delegate that reports whether its argument is an
 * instance of one Sci interface. Callers pass them wherever an object-to-bool filter is wanted, to
 * narrow a mixed collection by kind without writing their own type tests.
 */
namespace Elrevia.SCI.Impl.Common {
    /**
     * Defines some often used filters
     */
    public class Filters {

        /**
         * Accepts all Methods
         */
        public static readonly AlgUtil.To<object,bool> METHOD = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciMethod;
        });

        /**
         * Accepts all Members
         */

        public static readonly AlgUtil.To<object, bool> MEMBER = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciMember;
        });

        /// <summary>
        /// Complement of MEMBER. An 'is' test is false for null, so every other filter here rejects
        /// a null argument while this one accepts it.
        /// </summary>
        public static readonly AlgUtil.To<object, bool> NOTMEMBER = new AlgUtil.To<object, bool>(delegate (object o) {
            return !(o is SciMember);
        });
        /**
         * Accepts all Fields
         */

        public static readonly AlgUtil.To<object, bool> FIELD = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciField;
        });

        /**
        * Accepts all Classes
        */

        public static readonly AlgUtil.To<object, bool> CLASS = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciClass;
        });

        /**
         * Accepts all elements
         */

        public static readonly AlgUtil.To<object, bool> ELEMENT = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciElement;
        });

        /**
         * Accepts SciTypeDef
         */

        public static readonly AlgUtil.To<object, bool> TYPEDEF = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciTypeDef;
        });

        public static readonly AlgUtil.To<object, bool> NAMESPACE = new AlgUtil.To<object, bool>(delegate (object o) {
            return o is SciNamespace;
        });
    }
}
