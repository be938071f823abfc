/*
 * The base tree contract: a selection, a Rebuild call, and events whose SelectionChanged handlers
 * receive an IIdCollection of changed ids.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
namespace Elrevia.Together.OpenAPI3.ModelView{
 public delegate void SelectionEventHandler(IIdCollection deltaElemIds);
public interface IModelTree{
 IModelTreeSelection Selection{ get; }
 void Rebuild();
 event SelectionEventHandler SelectionChanged;
 event ElementDoubleClickHandler ElementDoubleClicked;
}
}
