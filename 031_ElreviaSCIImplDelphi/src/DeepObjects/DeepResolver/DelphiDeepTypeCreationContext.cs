/*
 * Provides the type-creation context for a type built from an expression, taking the owner, scope,
 * project, file and language from that expression. Each of these falls back to null, or to
 * "delphi" for the language, when no expression was given. The context has no text or positions of
 * its own, so GetText returns null and GetPositions reports that no positions were obtained.
 */
using System;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver
{
  internal class DelphiDeepTypeCreationContext : ITypeCreationContext {
    SciExpression ownerExpression;

    public DelphiDeepTypeCreationContext(SciExpression ownerExpression) {
      this.ownerExpression = ownerExpression;
    }
    #region ITypeCreationContext interface
    public SciObject Owner {
      get { return ownerExpression; }
    }

    public SciScope ContainingScope {
      get { return ownerExpression == null ? null : ownerExpression.ContainingScope; }
    }

    public SciProject Project {
      get { return ownerExpression == null ? null : ownerExpression.Project; }
    }

    public SciFile ContainingFile {
      get { return ownerExpression == null ? null : ownerExpression.ContainingFile; }
    }

    public string Language {
      get { return ownerExpression == null ? "delphi" : ownerExpression.Language; }
    }

    public string GetText() {
      return null;
    }

    /// <summary>
    /// Two missing cases give different results: no expression yields an empty string, while an
    /// expression without an owner yields null.
    /// </summary>
    public string GetOwnerText() {
      if(ownerExpression == null)
        return String.Empty;
      if (ownerExpression.Owner == null)
        return null;
      return ownerExpression.Owner.GetText();
    }

    public SciTextPositions GetPositions(out bool getted) {
      getted = false;
      return default(SciTextPositions);
    }
    #endregion
  }
}
