/*
 * Represents the namespace declaration of a Delphi unit, program or library file. It keeps a
 * postfix taken from the module node and finds objects at a text position among the unit class,
 * class parts and routine bodies. It also edits source through a file updater. Renaming one part
 * of the unit name renames the file and rewrites the matching uses clauses in other project files.
 * Pasting a type inserts text into the file's declarations. Moving a class declaration cuts its
 * text, together with a comment directly before it, and reinserts it elsewhere. Deletion is
 * allowed only for a .pas file outside the project.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;
using System.IO;
using Elrevia.Studio.Delphi.STAPI;
using Tuples = Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Delphi {
  using System.Text;

  internal class DelphiNamespaceDeclaration : SourceNamespaceDeclaration {
    /// <summary>
    /// Stays null until AdjustNode runs; NamespaceDeclPostfix reads null as empty.
    /// </summary>
    private string postfix = null;
    
    internal DelphiNamespaceDeclaration(SourceFile file, SourceObject owner) : base(file, owner) { }
    internal DelphiNamespaceDeclaration(string name, SourceFile file, SourceObject owner) : base(name, file, owner) { }

    /// <summary>
    /// Resets the postfix on every adjust, then sets it to '.' plus the intermediate name when one
    /// exists, e.g. "Impl" gives ".Impl".
    /// </summary>
    public override void AdjustNode(INode n) {
      base.AdjustNode(n);

      postfix = String.Empty;
      ModuleNamespaceFakeNode mnfn = NewParserHelper.Convert(n) as ModuleNamespaceFakeNode;
      if(mnfn != null) {
        string pf = mnfn.IntermediateName;
        if(pf != null) postfix = '.' + pf;
      }
    }

    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) {
			SciObject retval = base.ObjectAtPosition(level, offset);
			if(retval != null) return retval;

			// The implicit unit class spans the whole unit and gives null between its own
			// declarations, so positions not found there are searched among the other children
			// (class parts, then routine bodies), with both ends of a range included.
            foreach(SourceObject obj in childs) {
                if(obj is DelphiUnitClass) continue;
                SciTextPositions pos = obj.GetPositions();
                if(pos.StartOffset <= offset && pos.EndOffset >= offset)
                    return obj.ObjectAtPosition(level, offset);
            }
            foreach(SourceObjectBase obj in objects) {
                SciTextPositions pos = obj.GetPositions();
                if(pos.StartOffset <= offset && pos.EndOffset >= offset)
                    return obj.ObjectAtPosition(level, offset);
            }
			return null;
			}

    internal string NamespaceDeclPostfix { get {
      if(postfix is null) return String.Empty;
      return postfix;
    } }

    internal void AddToChilds(SourceObject obj) {
      childs.Add(obj);
    }

    protected override void Delete() {
      // file.Delete() takes the declaration out of its namespace (FileCleaner), after its children.
      file.Delete();
    }

    private DelphiFileKind GetFileKind() {
      DelphiLanguageHelper helper = ((SciProject)file.project).GetLanguageHelper() as DelphiLanguageHelper;
      if(helper == null) return SCI.DelphiFileKind.Other;
      return helper.GetFileKind(file);
    }

    protected override bool CanDelete() {
      DelphiFileKind kind = GetFileKind();
      return kind == DelphiFileKind.PasFileNotInThePrj;
    }

    /// <summary>
    /// pos is the 1-based index of the name part being replaced: parts ["Sys", "Utils"] with pos 2
    /// and newName "Tools" give "Sys.Tools".
    /// </summary>
    protected override void AfterSetName(string newName, int pos) {
      using (IFileUpdater updater = file.GetUpdater()) {
        NamespaceFakeNode decl = (NamespaceFakeNode)NewParserHelper.Convert(updater.Get(this));
        StringBuilder sb = new StringBuilder();
        System.Collections.Generic.List<Elrevia.Delphi.Unresolved> lst = decl.GetNameParts();
        int i;
        for (i = 0; i < lst.Count; i++) {
          if (i != 0) sb.Append('.');
          if (i == (pos - 1))
            sb.Append(newName);
          else
            sb.Append(lst[i].name);
        }
        file.SetName(sb.ToString());
        updater.AddToAdjustList(file);

        // The unit name is the file name up to its last dot; it replaces the text of every uses
        // directive that points at this file in other project files, skipping .dpr files.
        string unitName = ((SciFile)file).Name.Substring(0, ((SciFile)file).Name.LastIndexOf('.'));
        foreach(SourceFile prjFile in ((DelphiProject)file.project).ProjectFiles)
          if (prjFile != file && !Path.GetExtension(((SciFile)prjFile).QualifiedName).ToLower().Equals(".dpr"))
            foreach (SciObject fileobj in prjFile.objects)
              if (fileobj is SciUsesDirective dir && dir.ReferencedFile == file) {
                // If setting the text of one directive throws, the error is dropped and the
                // remaining directives are still updated.
                try {
                  dir.Text = unitName;
                } catch {}
              }

        // Only a change to the last name part also queues the unit class for adjustment.
        if (pos == lst.Count) {
          SciObject unitClass = (SciObject)AlgUtil.Find(childs, o => o is SciElement && (((SciElement)o).Kind == SciElementKind.otUnitClass));
          if(unitClass != null)
            updater.AddToAdjustList(unitClass);
        }
      }
    }

    /// <summary>
    /// Class parts, type definitions and delegates need the "type" keyword in front of their text.
    /// </summary>
    protected override string AddTypePreffix(SourceObject obj, string text) {
      if(obj is SourceClassPart || obj is SciTypeDef || obj is SourceDelegate)
        return "type\n" + base.AddTypePreffix(obj, text);
      return base.AddTypePreffix(obj, text);
    }

    /// <summary>
    /// A unit class is not pasted as a whole. Each of its members that this file's own unit class
    /// accepts is pasted into that class. Null is returned when the file has no unit class.
    /// </summary>
    protected override SourceObject PasteObject(SciObject o, SciObject anchor, bool before) {
      if(!(o is DelphiUnitClass))
        return base.PasteObject(o, anchor, before);
      SciClass sciClass = (SciClass)o;
      SciClass outClass = null;
      foreach(object child in childs) {
        if(child is DelphiUnitClass) {
          outClass = (SciClass)child;
          break;
        }
      }
      if (outClass == null)
        return null;
      foreach(SciMember member in sciClass.Members) {
        if (outClass.CanPaste(member, null, false))
          outClass.Paste(member, null, false);
      }
      return (SourceObject)outClass;
    }

    /// <summary>
    /// Returns null when the module node is missing or failed to parse. A unit inserts at the
    /// interface uses insert position, and a program or library at its block paste position; any
    /// other kind keeps position 0 and searches no declarations.
    /// </summary>
    protected override SourceObject doPasteObject(SourceObject obj) {
      SourceObject res = null;
      using (IFileUpdater updater = file.GetUpdater()) {
        ModuleNamespaceFakeNode mnfn = (ModuleNamespaceFakeNode)NewParserHelper.Convert(updater.Get(this));
        if(mnfn == null || mnfn.compiledNode == null || mnfn.compiledNode.kind == Elrevia.Delphi.Node.Kind.error) return null;
        string text = obj.GetTextToPaste(SciElementKind.Unknown);
        text = "type\n" + text;
        res = obj.CloneTo(file, this);
        if(res == null) return null;

        Elrevia.Delphi.CompiledNode cun = mnfn.compiledNode;
        int insPos = 0;
        Elrevia.Delphi.NodeList declsToSearch = null;
        switch(cun.kind) {
          case Elrevia.Delphi.Node.Kind.unit: insPos = UsesSectionNode_Helper.InsertPosition(((Elrevia.Delphi.UnitNode)cun).interfaceSection);                                declsToSearch = ((Elrevia.Delphi.UnitNode)cun).interfaceSection.section; break;
          case Elrevia.Delphi.Node.Kind.program: insPos = ((Elrevia.Delphi.ProgramNode)cun).block.pastePosition;                                                                declsToSearch = ((Elrevia.Delphi.ProgramNode)cun).block.block.declSections; break;
          case Elrevia.Delphi.Node.Kind.librarySource: insPos = ((Elrevia.Delphi.LibraryNode)cun).block.pastePosition;                                                         declsToSearch = ((Elrevia.Delphi.LibraryNode)cun).block.block.declSections; break;
        }
        // When a declaration section already exists, the text goes to its new-type paste position
        // without its own "type" line, since that section supplies the keyword. Only the first
        // such section is used.
        if(declsToSearch != null && text.StartsWith("type\n")) {
          foreach(Elrevia.Delphi.Node node in declsToSearch)
            if(node.kind == Elrevia.Delphi.Node.Kind.sectionDeclaration) {
              insPos = SectionNode_Helper.NewTypePastePosition((Elrevia.Delphi.SectionNode)node);
              text = text.Substring("type\n".Length);
              break;
            }
        }
        updater.Replace(insPos, insPos, "\n" + text + "\n");
        // Registers the clone at the same offset as the inserted text, so the order of children
        // follows the text.
        childs.InsertAtPos(insPos, res);
      }
      return res;
    }

    /// <summary>
    /// Returns false when the object lies in another scope, or when its class section exists and
    /// the target falls outside that section's range (both ends included).
    /// </summary>
    internal bool MoveClassOrFwdDeclToPosition(SourceObject classOrFwdDecl, int position) {
        if(classOrFwdDecl.ContainingScope != this) return false;

        using (IFileUpdater updater = file.GetUpdater()) {
            Elrevia.Delphi.Node classDecl = NewParserHelper.Convert(updater.Get(classOrFwdDecl));
            if(classDecl is Elrevia.Delphi.ScopedNode && ((Elrevia.Delphi.ScopedNode)classDecl).sectionNode != null) {
                Elrevia.Delphi.ClassSectionNode sectionNode = ((Elrevia.Delphi.ScopedNode)classDecl).sectionNode;
                if(position < sectionNode.startLoc || position > sectionNode.endLoc) return false;
            }

            // A comment counts as part of the declaration only when it ends exactly where the
            // declaration starts.
            Tuples.T<int, int> comentPos = file.project.Helper.Characteristics.GetComentPos(NewParserHelper.Convert(classDecl), updater);
            if(comentPos.t2 == classDecl.startLoc && comentPos.t1 >= 0 && comentPos.t1 < classDecl.startLoc)
                classDecl.startLoc = comentPos.t1;
            string classText = updater.FileText.Substring(classDecl.startLoc, classDecl.endLoc - classDecl.startLoc);
            updater.Replace(classDecl.startLoc, classDecl.endLoc, String.Empty);
            updater.Replace(position, position, ("\n" + classText));
            childs.MoveToPos(position, classOrFwdDecl);
        }
        return true;
    }
  }
}
