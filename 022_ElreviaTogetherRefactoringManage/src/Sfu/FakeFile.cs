using System;
using System.Collections;
using Elrevia.SCI;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    /// <summary>
    /// The context file of a search target that lies in no file (a project, for example): an
    /// empty file of no project that can't be changed.
    /// </summary>
    internal class FakeFile : SciFile
    {
        private static readonly FakeFile instance = new FakeFile();

        public static FakeFile Instance { get { return instance; } }

        private FakeFile() { }

        public string Name { get { return string.Empty; } set { throw new NotSupportedException(); } }
        public string QualifiedName { get { return string.Empty; } }
        public IEnumerable Classes { get { return new object[0]; } }
        public long TimeStamp { get { return -1; } }
        public bool CanSetName(string value) { return false; }
        public SciObject ObjectAtPosition(int offset) { return null; }
        public SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) { return null; }
        public bool ContainsString(string sample) { return false; }

        public IEnumerable DeclaredElements { get { return new object[0]; } }
        public bool IsDeleted { get { return false; } }
        public void VisitReferences(SciReferenceVisitor visitor) { }
        public void VisitReferences(SciReferenceVisitor visitor, SciElement element) { }
        public void VisitExpressions(SciExpressionVisitor visitor) { }
        public void VisitExpressions(SciExpressionVisitor visitor, int kind) { }
        public void VisitStatements(SciStatementVisitor visitor) { }
        public void VisitStatements(SciStatementVisitor visitor, int kind) { }

        public IEnumerable Objects { get { return new object[0]; } }
        public SciObject Paste(SciObject obj, SciObject anchor, bool before) { throw new NotSupportedException(); }
        public bool CanPaste(SciObject obj, SciObject anchor, bool before) { return false; }

        public string Language { get { return null; } }
        public SciProject Project { get { return null; } }
        public SciFile ContainingFile { get { return this; } }
        public SciScope ContainingScope { get { return null; } }
        public SciTextPositions Positions { get { return new SciTextPositions(); } }
        public string GetText() { return string.Empty; }
        public bool ReadOnly { get { return true; } }
        public SciUserData UserData { get { return null; } }
        public SciObject Copy() { throw new NotSupportedException(); }
        public SciObject Cut() { throw new NotSupportedException(); }
        public bool CanCut() { return false; }
        public void Delete() { throw new NotSupportedException(); }
        public bool CanDelete() { return false; }
        public SciObject Replace(SciObject newObj) { throw new NotSupportedException(); }
        public bool CanReplace(SciObject newObj) { return false; }
    }
}
