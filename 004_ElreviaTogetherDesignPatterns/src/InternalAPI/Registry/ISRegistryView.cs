/*
 * Declares a filtered tree view over shortcut items. Each view node wraps a shortcut item and
 * links to its parent and to children read by index. Handlers on the OnAddNode and OnRemoveNode
 * events receive the view and the affected node.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public delegate void SRegistryViewEventHandler(ISRegistryView objSender, ISRegistryViewNode objNode);
    
    public interface ISRegistryView
    {
        event SRegistryViewEventHandler OnAddNode;
        event SRegistryViewEventHandler OnRemoveNode;
        ISRegistryViewNode Root { get; }
        IPatternShortcutRegistryFilter Filter { get; set; }

        void Refresh();
    }

    public interface ISRegistryViewNode
	{
        IPatternShortcutItem Shortcut { get; }
		ISRegistryViewNode Parent { get; }
        int Count { get; }
        ISRegistryViewNode this[int nIndex] { get; }
	}
}
