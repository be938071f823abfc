/*
 * Represents one unit name in a Delphi uses clause and finds the file it points to. ReferencedFile
 * maps the name through the UnitAliases IDE option, then searches the current project's units,
 * then dependent Delphi projects, and finally the project's DCU lookup. A found file is cached
 * until it is deleted or the text changes. UnitName, ReferencedFileName and ReferencedElement are
 * all derived from that file. The directive's parsed node is looked up again on every use, from
 * the directive's index among the file's objects.
 */
using System;
using System.Text;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using System.Collections;

namespace Elrevia.SCI.Impl.Delphi
{
    [Serializable()]
    class DelphiUsesDirective : SourceObject, SciUsesDirective
    {
        internal DelphiUsesDirective(Elrevia.Delphi.Node node, SourceFile file, SourceObject owner) : base(file, owner)
        {
            // Label and qualified expressions give only the unit name. A NAMEDINDEX node gives the
            // unit name from its left side and fileName from its right side. Any other kind leaves
            // both null.
            switch (node.kind)
            {
                case Elrevia.Delphi.Node.Kind.LABELEXPR:
                case Elrevia.Delphi.Node.Kind.QUALIFIED_EXPR:
                    referenceText = Elrevia.Delphi.Node.NameOf(node);
                    break;
                case Elrevia.Delphi.Node.Kind.NAMEDINDEX:
                    referenceText = Elrevia.Delphi.Node.NameOf(((Elrevia.Delphi.BinaryOp)node).left);
                    fileName = Elrevia.Delphi.Node.NameOf(((Elrevia.Delphi.BinaryOp)node).right);
                    break;
            }

            Elrevia.Delphi.UsesNode uses = GetContext(node) as Elrevia.Delphi.UsesNode;
            IsFromImplementation = (uses != null) ? uses.IsFromImplementation : false;
        }

        public override void Dispose()
        {
            referenceText = null;
            fileName = null;
            this.cashed_referenced_file = null;
            base.Dispose();
        }

        Elrevia.Delphi.Node GetContext(Elrevia.Delphi.Node n)
        {
            return null;
        }

        public override string GetTextToPaste(SciElementKind destContainerkind)
        {
            // Directives from the implementation section get a leading ! on their paste text;
            // interface directives pass through unchanged.
            if (IsFromImplementation)
                return "!" + base.GetTextToPaste(destContainerkind); //$NON-NLS-1$
            else
                return base.GetTextToPaste(destContainerkind);
        }


        protected override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
        {
        }

        protected override SourceObjectBase Copy()
        {
            return null;
        }

        /// <summary>
        /// When no directive node is found, the span is 0..0.
        /// </summary>
        public override SciTextPositions GetPositions()
        {
            Elrevia.Delphi.Node directive_node = DirectiveNode;
            if (directive_node != null)
                return new SciTextPositions(directive_node.startLoc, directive_node.endLoc);
            else
                return new SciTextPositions(0, 0);
        }

        /// <summary>
        /// The directive's index in file.objects is taken as its position among the compilation
        /// unit's children as the child performer lists them, and AlgUtil.Nth picks that child.
        /// Every get opens an updater.
        /// </summary>
        Elrevia.Delphi.Node DirectiveNode
        {
            get
            {
                using (IFileUpdater updater = file.GetUpdater())
                {
                    int index = file.objects.IndexOf(this);
                    System.Collections.IEnumerable objects = file.project.Helper.ChildPerformer.Objects(updater.CompilationUnitNode);
                    return NewParserHelper.Convert((INode)AlgUtil.Nth(objects, index));
                }
            }
        }

        #region SourceObject Members

        public override void AdjustNode(INode n)
        {
        }

        public override SourceObject CloneTo(SourceFile file, SourceObject owner)
        {
            return null;
        }

        public override void CloneTo(SourceObject obj)
        {
        }

        public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            return this;
        }

        #endregion

       
        #region SciUsesDirective Members
        /// <summary>
        /// UnitAliases is read as semicolon-separated Name=Value pairs. The first pair whose
        /// trimmed name equals the given name, ignoring case, supplies the trimmed value:
        /// "WinTypes=Windows;WinProcs=Windows" maps wintypes to Windows. Pairs without = are
        /// skipped. With no option or no match, the name comes back unchanged.
        /// </summary>
        private string GetUnitAlias(string name)
        {
            string aliases = file.project.platformProject.GetIDEOption("UnitAliases"); //$NON-NLS-1$
            if (aliases == null)
                return name;
            
            string[] pairs = aliases.Split(';');
            foreach (string pair in pairs)
            {
                int equalPos = pair.IndexOf('=');
                if (equalPos != -1)
                {
                    string aliasName = pair.Substring(0, equalPos).Trim();
                    string aliasValue = pair.Substring(equalPos + 1).Trim();
                    if (string.Compare(aliasName, name, true) == 0)
                    {
                        return aliasValue;
                    }
                }
            }
            return name;
        }



        /// <summary>
        /// Units come from a DelphiProject's Units or a DcuProject's UnitFiles. Only files the
        /// helper classes as units are compared, by unit name and ignoring case. The first match
        /// wins, and no match gives null.
        /// </summary>
        private SciFile SearchUnitInProject(SciProject p, string name)
        {
            SciDelphiHelper helper = p.GetLanguageHelper() as SciDelphiHelper;
            IEnumerable unitsFiles = null;
            if (p is DelphiProject )
            {
                unitsFiles = (p as DelphiProject).Units;
            }
            else if (p is DCU.DcuProject)
            {
                unitsFiles = (p as DCU.DcuProject).UnitFiles;
            }
            foreach (SciFile f in unitsFiles)
            {
                if (helper.GetFileKind(f) != Elrevia.SCI.DelphiFileKind.Unit)
                {
                    continue;
                }
                if (string.Compare(helper.GetUnitName(f), name, true) == 0)
                {
                    return f;
                }
            }
            return null;
        }


        public SciFile ReferencedFile
        {
            get
            {
                //first search in current project
                //but can link to file located in other project!
                DelphiProject project = (DelphiProject)this.Project;

                // A cached file is reused only while it is not deleted; otherwise the full search
                // runs again and overwrites the cache.
                if (cashed_referenced_file != null && cashed_referenced_file.IsDeleted == false)
                {
                    return cashed_referenced_file;
                }

                // The alias is resolved once, and that name is used by every search step below.
                string aliasname = GetUnitAlias(referenceText);
                cashed_referenced_file = SearchUnitInProject(this.Project, aliasname);
                if (cashed_referenced_file != null)
                {
                    return cashed_referenced_file;
                }

                //next search dependent file ( other projects, etc )
                foreach (SciProject proj in SciModelAccess.Model.GetDependencies(this.Project))
                {
                    // Only dependent projects whose Language equals "delphi" are searched, in the
                    // order GetDependencies returns them.
                    if (proj.Language.Equals("delphi")) //$NON-NLS-1$
                    {
                        this.cashed_referenced_file = SearchUnitInProject(proj, aliasname);
                        if (cashed_referenced_file != null)
                            return cashed_referenced_file;
                    }
                }
                //it can be if we were can`t find source for unit, 
                //search virtual file - dcu file
                this.cashed_referenced_file = project.DCU_PROJECT.GetDCU(this.file, aliasname);
                // Whatever the DCU lookup returns, null included, is cached and returned, so a
                // null result makes the next get search again.
                return cashed_referenced_file;

            }
        }

        public string ReferencedFileName
        {
            get {
                SciFile file = ReferencedFile;
                return (file != null) ? file.QualifiedName : null;
            }
        }

        public string UnitName
        {
            get
            {
                string unitname = null;
                SciFile file = this.ReferencedFile;
                if (file != null)
                {
                    SciDelphiHelper helper = this.Project.GetLanguageHelper() as SciDelphiHelper;
                    unitname = helper.GetUnitName(file);
                }
                // When no file is found or the helper gives an empty name, the written reference
                // text is used: an unresolved unit Foo still reports Foo.
                if (unitname == null || unitname.Length == 0)
                {
                    unitname = referenceText;
                }
                return unitname;
            }
        }

        /// <summary>
        /// The value is stored inverted, so IsFromImplementation is the one flag behind both views.
        /// </summary>
        public bool IsFromInterface
        {
            get
            {
                return !IsFromImplementation;
            }
            set
            {
                IsFromImplementation = !value;
            }
        }

        string SciUsesDirective.Text
        {
            get
            {
                return this.referenceText;
            }
            // Only the unit-name span is replaced, which keeps any NAMEDINDEX file part. The cache
            // is cleared so the next ReferencedFile get searches for the new name.
            set
            {
                using (IFileUpdater updater = this.file.GetUpdater())
                {
                    referenceText = value;
                    Elrevia.Delphi.Node directive_node = DirectiveNode;
                    if (directive_node.kind == Elrevia.Delphi.Node.Kind.NAMEDINDEX)
                        directive_node = ((Elrevia.Delphi.BinaryOp)directive_node).left;
                    updater.Replace(directive_node.startLoc, directive_node.endLoc, value);
                    this.cashed_referenced_file = null;
                }
            }
        }
        public SciDirectiveKind Kind
        {
            get { return SciDirectiveKind.Uses; }
        }
        public SciElement ReferencedElement
        {
            get
            {
                SciFile file = ReferencedFile;
                if (file == null)
                    return null;
                // The first namespace declaration among the referenced file's objects supplies the
                // element; a file without one gives null.
                foreach (SciObject obj in file.Objects)
                {
                    SciNamespaceDeclaration ns = obj as SciNamespaceDeclaration;
                    if (ns != null)
                    {
                        return ns.Namespace;
                    }
                }
                return null;
            }
            set
            {
                //nothing to do here
                //usesClause always has links like MyUnit.pas -> System.pas
            }
        }

        public bool CanSetReferencedElement(SciElement element)
        {
            return false;
        }


        public string ReferenceText
        {
            get
            {
                return this.referenceText;
            }
            // Writes through this property are ignored and CanSetReferenceText reports false; the
            // name changes only through the SciUsesDirective.Text setter.
            set
            {
            }
        }

        public bool CanSetReferenceText(string text)
        {
            return false;
        }

        SciObject SciReference.Owner
        {
            get { return base.Owner; }
        }

        /// <summary>
        /// The unit name as written in the source; fileName holds the optional NAMEDINDEX file
        /// part.
        /// </summary>
        string referenceText = null;
        string fileName = null;
        bool IsFromImplementation = false;
        /// <summary>
        /// The last result of ReferencedFile, cleared by the Text setter and by Dispose.
        /// </summary>
        SciFile cashed_referenced_file = null;

        #endregion
    }
}
