using Elrevia.Modeling;
using Elrevia.Modeling.UndoRedo;
using Elrevia.Modeling.AdaptiveRefresh;
using Elrevia.Modeling.SelectionHistory;

namespace Elrevia.Together.OpenAPI3.Undo
{
	/// <summary>
	/// Undo steps are grouped under a ContextId.
	/// </summary>
	public interface IUndoContext {
		string ContextId {
			get;
		}
	}
}
