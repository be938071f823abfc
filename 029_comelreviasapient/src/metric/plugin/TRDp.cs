using com.elrevia.sapient.apt;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
    /// <summary> The TRDp Total Reference Dependency (preferred version) metric implementation.
    /// Unlike the undifferentiated version, which counts a member as used by a subtype as soon
    /// as one of its methods references it, this version takes the ratio of the subtype's
    /// methods that reference the member.
    /// </summary>
    /// <seealso cref="TRDu">the sister class which implements the undifferentiated version.
    /// </seealso>
    public class TRDp : TRDu
    {
        /// <summary>
        /// Returns the relative direct dependency (RDD) of a given member
        /// of a given enclosing class.  This will be a ratio of how many methods references
        /// the given member to the overall number of methods in the existing class.
        /// The value of RDD will be 0.0 if the member is not referenced by any method
        /// and 1.0 if the member is referenced by all body
        /// </summary>
        protected internal override double RDD(AptDeclaration member,AptClass d)
        {
            // Initializers are skipped both here and in the denominator, so the ratio stays within
            // 0.0 to 1.0.
            int nm = 0;
            double dep = 0.0;
            AptMethod[] methods = d.ExecutableFragments;
            var methods_length = methods.Length;
            for (int i = 0; i < methods_length; i++)
            {
                if (methods[i].isInitializer())
                {
                    continue;
                }
                nm++;
                Hashset refs = base.getReferenceCache().getUsedMembers(methods[i]);
                if (refs.Contains(member))
                {
                    dep++;
                }
            }
            // A subtype whose only fragments are initializers yields 0.0 instead of dividing by
            // zero.
            return (nm > 0) ? dep / nm : 0.0;
        }
    }
}
