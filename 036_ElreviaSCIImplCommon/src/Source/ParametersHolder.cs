
/*
 * Declares a contract for objects that hand out a Parameters value through a single getter.
 */
namespace Elrevia.SCI.Impl.Common.Source {
    public interface ParametersHolder {
        Parameters GetParameters();
    }
}
