// Stand-in for the host IDE's refactoring engine (Elrevia.Studio.Refactoring): told of a rename a plug-in has made
// (032 PlatformProjectImpl.NotifyRename, once the declaration carries its new name), it renames the symbol's uses in
// the project's units, as the IDE's engine does. A use is a name that its own Delphi parser (the parser
// stand-in's ProjectParseManager) binds to the symbol: same name, same kind, same owners (enclosing classes, unit),
// or, for a method, to a member of its family, as the IDE's engine renames a virtual method's family as one: the
// method that introduces it (up the overrides from the renamed one) and every method overriding it down to a class
// that redeclares the name without `override`, whichever member was renamed.
// Since the declaration already has its new name, the declaring unit is read as it was (the names bound to the new
// symbol set back to the old name) so that its uses bind; it is parsed first, then the other units. The units are
// read from and written to their editor buffers (the ToolsAPI stand-in's), which tell their listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.ToolsAPI.StandIn;

namespace Elrevia.Studio.Refactoring
{
    public class RefactoringEngine : IRefactoringEngine
    {
        /// <summary>The units' new texts, found at setup and written after the refactoring.</summary>
        private readonly Dictionary<string, string> pending = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private IProjectParseManager parser;
        private string declaringFile;

        public void OnAfterRefactoringSetup(IRefactoring refactoring, XmlNode refactoringNode, IRefactoringUserInterface ui, object module, object[] bufferInfos)
        {
            pending.Clear();
            XmlElement symbol = refactoringNode["Symbol"];
            if (((XmlElement)refactoringNode).GetAttribute("Kind") != "RenameRefactoringKind" || symbol == null || bufferInfos == null || bufferInfos.Length == 0)
                return;
            declaringFile = ((BufferPositions)bufferInfos[0]).FileName;
            Rename rename = new Rename(symbol);
            IOTAProject project = ElreviaIDE.ModuleServices.FindProjectFromFileNameEntry(declaringFile);
            // A parser of its own: the project's would bind the uses to the declaring unit's current text, not to the text read below; it reads the other units from their buffers.
            ProjectParseManager projectParser = project == null ? null : project.GetService(typeof(IProjectParseManager)) as ProjectParseManager;
            SourceEditor declaring = Buffer(declaringFile);
            parser = new ProjectParseManager { SearchPath = projectParser != null ? projectParser.SearchPath : new string[0], CurrentText = file => { SourceEditor buffer = Buffer(file); return buffer == declaring ? null : buffer.Text; } };

            // The declaring unit as it was, then with every use of the old name renamed.
            byte[] after = Encoding.UTF8.GetBytes(declaring.Text);
            Node tree = Parse(declaringFile, after);
            rename.Classes(tree);
            List<int> renamed = rename.Uses(tree, after, rename.NewName);
            List<int> restored;
            byte[] before = Replace(after, renamed, rename.NewName, rename.OldName, out restored);
            List<int> back = restored;
            // All are read before their uses are looked up: a family member's class may descend through a class of any unit.
            Dictionary<string, byte[]> texts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, Node> trees = new Dictionary<string, Node>(StringComparer.OrdinalIgnoreCase);
            texts[declaringFile] = before;
            rename.Classes(trees[declaringFile] = Parse(declaringFile, before));

            List<string> units = new List<string>();
            if (project != null)
            {
                for (int i = 0; i < project.ModuleCount; i++)
                    units.Add(project.GetModuleFileName(i));
                // the main source (.dpr), the project's other editor
                for (int i = 1; project.ModuleFileEditors(i) != null; i++)
                    units.Add(project.ModuleFileEditors(i).FileName);
            }
            foreach (string unit in units)
            {
                string ext = Path.GetExtension(unit).ToLowerInvariant();
                if (trees.ContainsKey(unit) || (ext != ".pas" && ext != ".dpr" && ext != ".dpk") || !File.Exists(unit))
                    continue;
                texts[unit] = Encoding.UTF8.GetBytes(Buffer(unit).Text);
                rename.Classes(trees[unit] = Parse(unit, texts[unit]));
            }
            rename.Family();
            foreach (string unit in trees.Keys)
            {
                List<int> uses = rename.Uses(trees[unit], texts[unit], rename.OldName);
                if (unit == declaringFile)
                    foreach (int at in back)
                        if (!uses.Contains(at))
                            uses.Add(at);
                if (uses.Count > 0 || unit == declaringFile)
                    pending[unit] = Encoding.UTF8.GetString(Replace(texts[unit], uses, rename.OldName, rename.NewName, out restored));
            }
        }

        public void OnAfterRefactoring(IRefactoring refactoring, XmlNode refactoringNode, IRefactoringUserInterface ui, object module, object[] bufferInfos)
        {
            foreach (KeyValuePair<string, string> unit in pending)
            {
                SourceEditor buffer = Buffer(unit.Key);
                if (buffer.Text != unit.Value)
                    buffer.SetText(unit.Value);
            }
            pending.Clear();
        }

        private static SourceEditor Buffer(string fileName)
        {
            return ((ModuleServices)ElreviaIDE.ModuleServices).Buffer(fileName);
        }

        private Node Parse(string fileName, byte[] text)
        {
            IList directives;
            return (Node)parser.GetCompileUnitNode(fileName, Encoding.UTF8.GetString(text), out directives);
        }

        /// <summary>The text with the name at each offset (UTF-8 bytes) replaced; replaced: where the new names stand.</summary>
        private static byte[] Replace(byte[] text, List<int> offsets, string oldName, string newName, out List<int> replaced)
        {
            byte[] from = Encoding.UTF8.GetBytes(oldName);
            byte[] to = Encoding.UTF8.GetBytes(newName);
            offsets.Sort();
            replaced = new List<int>();
            MemoryStream result = new MemoryStream();
            int done = 0;
            foreach (int at in offsets)
            {
                result.Write(text, done, at - done);
                replaced.Add((int)result.Length);
                result.Write(to, 0, to.Length);
                done = at + from.Length;
            }
            result.Write(text, done, text.Length - done);
            return result.ToArray();
        }

        /// <summary>The renamed symbol as 032 describes it (each value XML-encoded).</summary>
        private class Rename
        {
            public readonly string OldName;
            public readonly string NewName;
            private readonly string kind;
            private readonly string unit;
            private readonly string parentClass;

            public Rename(XmlElement symbol)
            {
                OldName = XmlConvert.DecodeName(symbol.GetAttribute("OldName"));
                NewName = XmlConvert.DecodeName(symbol.GetAttribute("NewName"));
                kind = symbol.GetAttribute("Kind");
                unit = XmlConvert.DecodeName(symbol.GetAttribute("Namespace"));
                parentClass = XmlConvert.DecodeName(symbol.GetAttribute("ParentClass"));
            }

            /// <summary>The ancestor of each class read so far, by the class's full name (Unit.TFoo).</summary>
            private readonly Dictionary<string, Symbol> ancestors = new Dictionary<string, Symbol>(StringComparer.OrdinalIgnoreCase);

            /// <summary>The method of each class read so far that bears the old name, by the class's full name.</summary>
            private readonly Dictionary<string, Symbol> methods = new Dictionary<string, Symbol>(StringComparer.OrdinalIgnoreCase);

            /// <summary>The full names of the classes whose method of the old name is of the renamed method's family.</summary>
            private readonly HashSet<string> family = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>Notes the ancestor of each class of the tree, and the method of the old name a class declares.</summary>
            public void Classes(Node tree)
            {
                tree.ForEach(delegate(Node n)
                {
                    Symbol s = n is Unresolved ? n.symbol : null;
                    if (s != null && s.Data is MethodNode && IsKind(s.Kind) && s.Container != null && s.Container.Kind != SymKind.Namespace
                        && String.Compare(s.Name, OldName, StringComparison.OrdinalIgnoreCase) == 0)
                        methods[s.Container.FullName] = s;
                    AggregateNode c = n as AggregateNode;
                    Node first = c == null || c.type == null || c.typeList == null || c.typeList.kind != Node.Kind.typeList ? null : ((BinaryOp)c.typeList).left;
                    while (first != null && (first.kind == Node.Kind.Comma || first.kind == Node.Kind.Dot))
                        first = first.kind == Node.Kind.Comma ? ((BinaryOp)first).left : ((BinaryOp)first).right;
                    if (first != null && first.symbol != null && c.type.Symbol != null)
                        ancestors[c.type.Symbol.FullName] = first.symbol;
                });
            }

            /// <summary>Finds the family from the classes noted: up the overrides from the renamed method to the one that
            /// introduces it, then every class whose method overrides, through overrides only, that one.</summary>
            public void Family()
            {
                string root = null;
                foreach (KeyValuePair<string, Symbol> m in methods)
                    if (In(m.Value.Container))
                        root = m.Key;
                for (string up = root; up != null && family.Add(up); up = Overridden(up))
                    root = up;
                family.Clear();
                foreach (string c in methods.Keys)
                {
                    string up = c;
                    for (int i = 0; up != null && !String.Equals(up, root, StringComparison.OrdinalIgnoreCase) && i < 1000; i++)
                        up = Overridden(up);
                    if (root != null && String.Equals(up, root, StringComparison.OrdinalIgnoreCase))
                        family.Add(c);
                }
            }

            /// <summary>The nearest ancestor declaring the method that the class's method overrides; null when it does not override.</summary>
            private string Overridden(string c)
            {
                Symbol a;
                if (!((MethodNode)methods[c].Data).ContainsDirective(Modifiers.Override) || !ancestors.TryGetValue(c, out a))
                    return null;
                for (int i = 0; a != null && i < 1000; i++)
                {
                    if (methods.ContainsKey(a.FullName))
                        return a.FullName;
                    ancestors.TryGetValue(a.FullName, out a);
                }
                return null;
            }

            /// <summary>The offsets of the names in the tree that the parser binds to the symbol named name (or to a member of
            /// its family, once Family has found it).</summary>
            public List<int> Uses(Node tree, byte[] text, string name)
            {
                List<int> offsets = new List<int>();
                int length = Encoding.UTF8.GetByteCount(name);
                tree.ForEach(delegate(Node n)
                {
                    Unresolved u = n as Unresolved;
                    if (u != null && Is(u.symbol, name) && !offsets.Contains(u.startLoc) && u.startLoc >= 0 && u.startLoc + length <= text.Length
                        && String.Compare(Encoding.UTF8.GetString(text, u.startLoc, length), name, StringComparison.OrdinalIgnoreCase) == 0)
                        offsets.Add(u.startLoc);
                });
                return offsets;
            }

            private bool Is(Symbol symbol, string name)
            {
                if (symbol == null || String.Compare(symbol.Name, name, StringComparison.OrdinalIgnoreCase) != 0 || !IsKind(symbol.Kind))
                    return false;
                return In(symbol.Container) || (symbol.Container != null && family.Contains(symbol.Container.FullName));
            }

            /// <summary>Whether the class (or unit) is the renamed symbol's.</summary>
            private bool In(Symbol container)
            {
                string owners = string.Empty;
                Symbol c = container;
                for (; c != null && c.Kind != SymKind.Namespace; c = c.Container)
                    owners = owners.Length == 0 ? c.Name : c.Name + "." + owners;
                // Namespace is the unit's name, followed by '.' and the module's intermediate name when it has one
                return c != null && String.Compare(owners, parentClass, StringComparison.OrdinalIgnoreCase) == 0
                    && (unit.Length == 0 || String.Compare(unit, c.Name, StringComparison.OrdinalIgnoreCase) == 0
                        || unit.StartsWith(c.Name + ".", StringComparison.OrdinalIgnoreCase));
            }

            private bool IsKind(SymKind k)
            {
                switch (kind)
                {
                    case "SY_TYPE":
                        return k == SymKind.Type || k == SymKind.NestedType || k == SymKind.GenericType;
                    case "SY_METHOD":
                        return k == SymKind.Procedure || k == SymKind.Function || k == SymKind.Method || k == SymKind.OverloadedProc
                            || k == SymKind.Operator || k == SymKind.Constructor || k == SymKind.Destructor;
                    default:    // SY_FIELD, SY_VAR
                        return k == SymKind.Variable || k == SymKind.ThreadVariable || k == SymKind.Field || k == SymKind.Property
                            || k == SymKind.Constant || k == SymKind.TypedConstant;
                }
            }
        }
    }
}
