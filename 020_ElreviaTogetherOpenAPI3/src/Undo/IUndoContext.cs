
/*
 * Declares an undo context whose only member is its string ContextId.
 */
namespace Elrevia.Together.OpenAPI3.Undo
{
	public interface IUndoContext {
		string ContextId {
			get;
		}
	}
}
