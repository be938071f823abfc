
namespace com.elrevia.sapient.dataflow.values {
    /// <summary>
    /// Value of a method: only its type is tracked.
    /// </summary>
    public interface AptMethodDomain : AptValueDomain {
    }
}
