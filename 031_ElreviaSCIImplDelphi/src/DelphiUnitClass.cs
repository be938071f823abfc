/*
 * Models the implicit class that holds a Delphi unit's global variables and routines. AdjustNode
 * takes the unit name from the parsed node, and the qualified name is built from it. Position
 * lookups go to the first child field or method whose span holds the offset. Renaming, deleting
 * and property edits are refused. Pasting takes only variables and routines: it inserts their text
 * at a position worked out from the compilation unit inside one updater, then synchronizes
 * references from the source object to the new element.
 */
using System;
using System.Text;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
    [Serializable]
    class DelphiUnitClass : DelphiClassB, IUnitClass
    {
        internal DelphiUnitClass(SourceFile file, SourceObject owner)
            : base(SciElementKind.UnitClass, file, owner)
        {
        }

        public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
        {
            // The clone gets the name, modifiers and unit name, then the children, under the given
            // file and owner.
            DelphiUnitClass result = new DelphiUnitClass(file, owner);
            result.AdjustData(GetName(), this.modifiers);
            result.unitname = this.unitname;
            this.CloneChildsTo(result,file);
            return result;

        }

        
        public override void AdjustNode(INode n)
        {
            base.AdjustNode(n);
            // Only a UnitClassFakeNode carries the unit name, which is read from its compiled
            // child; any other node leaves unitname as it was.
            Elrevia.SCI.Impl.Delphi.UnitClassFakeNode ucn = NewParserHelper.Convert(n) as Elrevia.SCI.Impl.Delphi.UnitClassFakeNode;
            if (ucn != null)
            {
                unitname = file.project.Helper.Characteristics.GetName(NewParserHelper.Convert(ucn.compiled));
            }

        }

        /// <summary>
        /// Set by AdjustNode or CloneTo, and null until one of them runs.
        /// </summary>
        string unitname = null;

        public string GetUnitName()
        {
            return unitname;
        }

        public override string GetQualifiedName()
        {
            // For unit name Foo this gives Foo.@unitclass; while unitname is still null, C#
            // concatenation gives just .@unitclass.
            return this.GetUnitName()+".@unitclass"; //$NON-NLS-1$
        }

        /// <summary>
        /// Children are scanned in order, and both ends of each span count. A field spanning 10..20
        /// matches offsets 10 and 20 but not 21. Children other than fields and methods are
        /// skipped, and when nothing matches the result is null.
        /// </summary>
        internal SciObject DeclObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            foreach (SciObject child in this.childs)
            {
                if (child is DelphiField)
                {
                    SciTextPositions pos = child.Positions;
                    if (pos.StartOffset > offset || pos.EndOffset < offset)
                        continue;
                    // Fields answer through DelphiObjectAtPosition and methods through
                    // ObjectAtPosition, and both get the same level and offset.
                    return (child as DelphiField).DelphiObjectAtPosition(level, offset);
                }
                else if (child is DelphiMethod)
                {
                    SciTextPositions pos = child.Positions;
                    if (pos.StartOffset <= offset && pos.EndOffset >= offset)
                        return (child as DelphiMethod).ObjectAtPosition(level, offset);                    
                }
            }
            return null;
        }

        public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            return DeclObjectAtPosition(level, offset);
        }


        public override void resolveColision(SciScope container)
        {
            throw new Exception("The method or operation is not implemented."); //$NON-NLS-1$
        }

        public override string GuessNameAfterPaste(SciContainer container)
        {
            throw new Exception("The method or operation is not implemented."); //$NON-NLS-1$
        }

        /// <summary>
        /// The unit class has no name that can be edited: renaming is refused here and doSetName
        /// does nothing.
        /// </summary>
        protected override bool CanSetName(string newName)
        {
            return false;
        }

        protected override void doSetName(string name, string oldQN)
        {
        }

        protected override bool CanDelete()
        {
            return false;
        }

        protected override void doDelete()
        {
            base.doDelete();
        }

        protected override SciPropertiesAsFlags GetReadible()
        {
            // The readable flags mark it as interface, public and of the Delphi unitclass kind; no
            // property is writable, which matches the refused property edits below.
            return SciPropertiesAsFlags.SCI_PROPERTY_INTERFACE | SciPropertiesAsFlags.SCI_PROPERTY_PUBLIC | SciPropertiesAsFlags.SCI_PROPERTY_KIND_DELPHI_unitclass;
        }

        protected override SciPropertiesAsFlags GetWritable()
        {
            return SciPropertiesAsFlags.SCI_PROPERTY_NONE;
        }

        protected override bool doCanSetProperty(SciProperty p)
        {
            return false;
        }

        protected override bool doCanClearProperty(SciProperty p)
        {
            return false;
        }

        protected override void doSetProperty(SciProperty p)
        {
        }

        public override void doClearProperty(SciProperty p)
        {
        }

        public override string GetTextToPaste(SciElementKind destContainerkind)
        {
            throw new Exception("do not ask GetText to paste"); //$NON-NLS-1$
        }

        /// <summary>
        /// The copy comes from re-parsing the whole file's text into a new file. The first
        /// DelphiUnitClass found directly inside a namespace declaration is returned, and if there
        /// is none the method throws.
        /// </summary>
        protected override SourceElement CopyElement()
        {
            string text = file.GetText();
            SciFile nbFile = file.project.GetGenericFactory().NewFile(text);

            foreach (SciObject obj in nbFile.DeclaredElements)
            {
                if (obj is SciNamespaceDeclaration)
                {
                    foreach (object namecontained in (obj as SciNamespaceDeclaration).Objects)
                    {
                        if (namecontained is DelphiUnitClass)
                        {
                            return namecontained as SourceElement;
                        }
                    }
                }
            }
            throw new Exception("CopyElement failed");
        }


        protected override bool CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            // Only variables and routines can be pasted; every other kind is rejected.
            switch (((SciElement)obj).Kind)
            {
                case SciElementKind.VARIABLE:
                case SciElementKind.ROUTINE:
                    return true;
            }
            return false;
        }

        protected override SciObject Paste(SciObject obj, SciObject anchor, bool before)
        {
            // The object is copied and its name collisions are resolved against this scope before
            // its declaration text is produced for a class container.
            SourceElement srcObj = obj.Copy() as SourceElement;
            srcObj.resolveColision(this);
            string pasteText = srcObj.GetTextToPaste(SciElementKind.CLASS);
            SourceElement res;
            using (IFileUpdater updater = this.file.GetUpdater())
            {
                if (srcObj.Kind == SciElementKind.ROUTINE)
                {
                    SciCodeBlock block = ((SciMethod)srcObj).Body;
                    // A routine also needs its implementation: the source body's text follows the
                    // declaration, or an empty begin/end block when the body is null.
                    pasteText += "\n" + (block != null ? block.GetText() : "begin\nend;\n"); //$NON-NLS-1$ //$NON-NLS-2$
                }


                // The clone is made before the text edit so it can go into the child list at the
                // same offset the text uses.
                res = (SourceElement)srcObj.CloneTo(this.file, this);
                // Zero means no insertion point. Routines go where a new implementation belongs
                // and variables where a new global var belongs, and the variable lookup may also
                // rewrite pasteText.
                int pos = 0;
                if (srcObj.Kind == SciElementKind.ROUTINE)
                    pos = NewNodeHelper.GetPositionForNewImpl((Elrevia.Delphi.CompiledNode)NewParserHelper.Convert(updater.CompilationUnitNode));
                else if (srcObj.Kind == SciElementKind.VARIABLE)
                    pos = NewNodeHelper.GetPositionForNewGlobalVar((Elrevia.Delphi.CompiledNode)NewParserHelper.Convert(updater.CompilationUnitNode), ref pasteText);

                if (pos != 0)
                {
                    updater.Replace(pos, pos, pasteText + "\n");
                    // Text and child list are updated at the same offset, and source members are
                    // queued on the updater's adjust list.
                    this.childs.InsertAtPos(pos, res);
                    if (res is SourceMember)
                    {
                        updater.AddToAdjustList((SourceMember)res);
                    }
                }
                else
                {
                    // When there is no position nothing is inserted and the caller gets null.
                    res = null;
                }
            }
            // References are synchronized from the original object, not the copy, after the
            // updater has been disposed.
            if (res != null)
            {
                Common.ReferenceUpdater refUpdater = new Common.ReferenceUpdater();
                refUpdater.SynchronizeReferences((SciElement)obj, res);
            }
            return res;
        }
    }
}
