namespace com.elrevia.refactoring.plugins.changer {
/// This interface represents an actual change to be made
/// and can keep additional parameters.
/// 
public interface Change {
          
	/// Perform the change
	/// 
	void change();
}
}
