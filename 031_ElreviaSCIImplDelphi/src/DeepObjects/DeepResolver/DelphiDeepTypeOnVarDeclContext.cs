/*
 * Provides the type-creation context for a type declared on a variable-declaration syntax node.
 * Scope, project, file and language come from the owning source object. Text and start and end
 * positions are read from the node through the node helper, so owner text is the node's own text
 * and GetPositions always reports success.
 */
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver
{
  internal class DelphiDeepTypeOnVarDeclContext : ITypeCreationContext {
    SourceObjectBase owner;
    INodeHelper nodeHelper;
    IDelphiNode node;

    public DelphiDeepTypeOnVarDeclContext(SourceObjectBase owner, IDelphiNode node, INodeHelper nodeHelper) {
      this.owner = owner;
      this.node = node;
      this.nodeHelper = nodeHelper;
    }
    #region ITypeCreationContext interface
    public SciObject Owner {
      get { return owner; }
    }

    /// <summary>
    /// There is no null fallback here, unlike the expression-based context, so a null owner throws
    /// on any of these properties.
    /// </summary>
    public SciScope ContainingScope {
      get { return Owner.ContainingScope; }
    }

    public SciProject Project {
      get { return Owner.Project; }
    }

    public SciFile ContainingFile {
      get { return Owner.ContainingFile; }
    }

    public string Language {
      get { return Owner.Language; }
    }

    public string GetText() {
      return nodeHelper.GetNodeText(node);
    }

    public string GetOwnerText() {
      return GetText();
    }

    public SciTextPositions GetPositions(out bool getted) {
      getted = true;
      return new SciTextPositions(nodeHelper.GetStartLoc(node), nodeHelper.GetEndLoc(node));
    }
    #endregion
  }
}
