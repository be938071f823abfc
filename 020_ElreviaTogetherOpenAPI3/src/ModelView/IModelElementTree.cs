/*
 * Extends IModelTree with its ITreeModel and settable display options for diagram content, links,
 * sort type and view type.
 */
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.OpenAPI3.ModelView{
public interface IModelElementTree: IModelTree{
 ITreeModel TreeModel{get;}
 bool ShowDiagramContent{get;set;}
 bool ShowLinks{get;set;}
 ModelViewSortType SortType{get;set;}
 ModelViewType ViewType{get;set;}
}
}
