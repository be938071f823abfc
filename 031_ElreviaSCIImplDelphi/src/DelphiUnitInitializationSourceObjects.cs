/*
 * Presents a unit's initialization and finalization sections as parameterless methods named
 * "initialization" and "finalization". The body is built from the linked statement list of the
 * matching part of the InitSection node. A static flag carries state between calls to
 * DoCreateFinal.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi {

  internal class DelphiUnitInitializationMethod: DelphiMethod {
    /// <summary>
    /// Static, so its value is shared by every caller of DoCreateFinal.
    /// </summary>
    public static bool ourInitCreated = false;
    
    internal DelphiUnitInitializationMethod(SciElementKind kind, SourceFile file, SourceObject owner) : base(kind, file, owner) { }
    
    protected override SourceMethod.SourceParameterList ParameterList {
      get { return new SourceMethod.SourceParameterList(this); }
    }

    /// <summary>
    /// Kind selects the init or final statement chain, which is walked through next links;
    /// positions are not calculated here.
    /// </summary>
    public override SciCodeBlock GetBody() {
      using(IFileUpdater updater = file.GetUpdater()) {
        Elrevia.Delphi.InitSection node =  (Elrevia.Delphi.InitSection)NewParserHelper.Convert(updater.Get(this));
        ArrayList stmtNodes = new ArrayList();

        Elrevia.Delphi.Statement statementsNode = Kind == SciElementKind.otUnitInitialization ? node.init : node.final;
        for(Elrevia.Delphi.Statement st = statementsNode; st != null; st = st.next)
          stmtNodes.Add(st);

        return new InitializedSourceCodeBlock(file, ContainingScope, statementsNode, this, null, stmtNodes, false);
      }
    }
    
    protected override String TemplateParametersText {
      get {
        return null;
      }
    }
    
    /// <summary>
    /// The name depends only on Kind; the node is ignored.
    /// </summary>
    protected override String getNameOfNode(INode n) {
      switch(Kind) {
        case SciElementKind.otUnitInitialization: return "initialization";
        case SciElementKind.otUnitFinalization: return "finalization";
        default: return "UnsupportedElementKind";
      }
    }

    /// <summary>
    /// With an init part present, the first call sets the flag and returns false, and the next call
    /// clears it and returns true. Without an init part every call clears the flag and returns
    /// true.
    /// </summary>
    public static bool DoCreateFinal(INode node) {
      Elrevia.Delphi.InitSection n = (Elrevia.Delphi.InitSection)NewParserHelper.Convert(node);
      
      if(n.init != null && !ourInitCreated) {
        ourInitCreated = true;
        return false;
      } else {
        ourInitCreated = false;
      }

      return true;
    }
  }

  internal class InitializedSourceCodeBlock : DeepObjects.SourceCodeBlock {

    public InitializedSourceCodeBlock(SourceFile file, SciScope scope, IDelphiNode deepBlock, SourceObjectBase owner, DeepObjects.SourceCodeBlock bodyBlock, IEnumerable statementsNodes, bool calculatePositions) : base(file, scope, deepBlock, owner, bodyBlock, statementsNodes, calculatePositions) { }

    protected override void fillStatements(IDelphiNode compound, ArrayList statements) {
      base.fillStatements(compound, statements);
    }
  }
}
