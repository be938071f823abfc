using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util;
using Elrevia.SCI;
using com.elrevia.refactoring.gate;

namespace com.elrevia.refactoring.plugins.changer
{
	/// <summary>
    /// This is the factory of changer implementation. 
	/// </summary>
    public class ChangerFactory
    {
        /// <summary>
        /// create nondeep changer.
        /// </summary>
        /// <returns>an instance of non-deep changer.</returns>
        public static Changer createChanger()
        {
            // Always the non-deep implementation; callers get no choice of changer.
            return new NonDeepChangerImpl();
        }
    }
}
