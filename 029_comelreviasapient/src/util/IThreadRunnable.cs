/*
 * Declares a single parameterless Run method for a unit of work.
 */
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.util {
    public interface IThreadRunnable {
        void Run();
    }
}
