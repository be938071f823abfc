/*
 * Ties one tree node to its model element, by id, as Element, as Entity, and as a Windows Forms
 * TreeNode.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.ModelView{
public interface IModelTreeNode{
 int ElementId{ get; }
 Element ModelElement{ get; }
 Entity ModelElementAsEntity{ get; }
 TreeNode Node{ get; }
}
}
