
namespace com.elrevia.sapient.dataflow.values {
    /// <summary>
    /// Value of a struct: only its type is tracked.
    /// </summary>
    public interface AptStructDomain : AptValueDomain {
    }
}
