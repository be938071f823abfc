// Stand-in for the host IDE's source editors and virtual file service (namespace
// Elrevia.Studio.ToolsAPI; classes in .StandIn). An editor holds the text of one real file in memory (read from disk
// when first used, written back when its module is saved, read again when the file changed on disk and the host's
// window is activated again); the virtual file service reads and
// writes that buffer for an open file and the file on disk otherwise. Readers and writers work on
// UTF-8 bytes. As in the IDE, an edit view's linear positions and a character position's index in its line count
// UTF-8 bytes (zero-based), an edit position's column counts characters (one-based); lines are 1-based.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Elrevia.Studio.ToolsAPI.StandIn
{
    public class SourceEditor : IOTASourceEditor
    {
        private readonly Module module;
        private string fileName;
        private string text;
        private bool modified;
        private DateTime diskTime;
        private readonly EditView view;

        internal SourceEditor(Module module, string fileName)
        {
            this.module = module;
            this.fileName = fileName;
            view = new EditView(this);
        }

        public string FileName { get { return fileName; } }

        internal void Rename(string newFileName)
        {
            fileName = newFileName;
        }

        /// <summary>The buffer text.</summary>
        public string Text
        {
            get
            {
                if (text == null)
                {
                    text = File.Exists(fileName) ? File.ReadAllText(fileName) : string.Empty;
                    diskTime = File.GetLastWriteTimeUtc(fileName);
                }
                return text;
            }
        }

        internal bool IsModified { get { return modified; } }

        /// <summary>The host's editor tab puts the user's text into the buffer.</summary>
        public void SetText(string value)
        {
            text = value;
            modified = true;
            module.MarkModified();
        }

        /// <summary>Drops the buffer: the next read takes the file from disk.</summary>
        internal void Reload()
        {
            text = null;
            modified = false;
        }

        internal void Save()
        {
            if (modified || !File.Exists(fileName))
                File.WriteAllText(fileName, Text, new UTF8Encoding(false));
            diskTime = File.GetLastWriteTimeUtc(fileName);
            modified = false;
        }

        /// <summary>
        /// Reads the file again when it changed on disk since the buffer read or wrote it (another editor, a
        /// version control update); a buffer with unsaved changes only when reloadModified says so (else it
        /// stays, and this change is not asked about again).
        /// </summary>
        internal bool ReloadIfChanged(Func<string, bool> reloadModified)
        {
            if (text == null || !File.Exists(fileName) || File.GetLastWriteTimeUtc(fileName) == diskTime)
                return false;
            diskTime = File.GetLastWriteTimeUtc(fileName);
            if (modified && !reloadModified(fileName))
                return false;
            Reload();
            return true;
        }

        public void Show()
        {
            module.ShowFileName(fileName);
        }

        public int EditViewCount { get { return 1; } }

        public IOTAEditView GetEditView(int index)
        {
            return index == 0 ? view : null;
        }

        public IOTAFileReader CreateReader()
        {
            return new FileReader(Encoding.UTF8.GetBytes(Text), 0);
        }

        public IOTAFileWriter CreateWriter()
        {
            // As in the IDE, the buffer's last line break stays: a delete up to the end leaves it.
            int kept = Text.EndsWith("\r\n") ? 2 : Text.EndsWith("\n") ? 1 : 0;
            return new FileWriter(Encoding.UTF8.GetBytes(Text), kept, delegate(byte[] bytes) { SetText(Encoding.UTF8.GetString(bytes)); });
        }

        public int SubViewCount { get { return 1; } }
        public int SubViewIndex { get { return 0; } }

        public string GetSubViewIdentifier(int index)
        {
            return index == 0 ? "Elrevia.SourceView" : null;
        }

        /// <summary>UTF-8 byte offset of the first character of a 1-based line (clamped to the text).</summary>
        internal int LineStart(int line)
        {
            byte[] t = Encoding.UTF8.GetBytes(Text);
            int pos = 0;
            for (int l = 1; l < line; l++)
            {
                int nl = Array.IndexOf(t, (byte)'\n', pos);
                if (nl < 0)
                    return t.Length;
                pos = nl + 1;
            }
            return pos;
        }

        /// <summary>The line and the byte index in it of a UTF-8 byte offset (clamped to the text).</summary>
        internal OTACharPos CharPos(int pos)
        {
            byte[] t = Encoding.UTF8.GetBytes(Text);
            pos = Math.Max(0, Math.Min(pos, t.Length));
            int line = 1, start = 0;
            for (int nl = Array.IndexOf(t, (byte)'\n'); nl >= 0 && nl < pos; nl = Array.IndexOf(t, (byte)'\n', nl + 1))
            {
                line++;
                start = nl + 1;
            }
            return new OTACharPos((short)(pos - start), line);
        }

        /// <summary>The text of a 1-based line, without its line break.</summary>
        internal string LineText(int line)
        {
            byte[] t = Encoding.UTF8.GetBytes(Text);
            int start = LineStart(line), end = Array.IndexOf(t, (byte)'\n', start);
            return Encoding.UTF8.GetString(t, start, (end < 0 ? t.Length : end) - start);
        }
    }

    public class EditView : IOTAEditView, IOTAEditPosition
    {
        private readonly SourceEditor editor;
        private readonly EditBlock block;
        private OTAEditPos cursorPos = new OTAEditPos(1, 1);
        private readonly OTACharPos[] bookmarks = new OTACharPos[10];

        internal EditView(SourceEditor editor)
        {
            this.editor = editor;
            block = new EditBlock(this);
        }

        public IOTAEditBlock Block { get { return block; } }

        public OTAEditPos CursorPos
        {
            get { return cursorPos; }
            set { cursorPos = new OTAEditPos((short)Math.Max(1, (int)value.Col), Math.Max(1, value.Line)); }
        }

        public IOTAEditPosition Position { get { return this; } }
        int IOTAEditPosition.Row { get { return cursorPos.Line; } }
        int IOTAEditPosition.Column { get { return cursorPos.Col; } }

        public int CharPosToPos(OTACharPos charPos)
        {
            return Math.Min(editor.LineStart(charPos.Line) + Math.Max(0, (int)charPos.CharIndex), Encoding.UTF8.GetByteCount(editor.Text));
        }

        public OTACharPos PosToCharPos(int pos)
        {
            return editor.CharPos(pos);
        }

        /// <summary>A column counts the line's characters, a character index its UTF-8 bytes; past the line's end, one a column.</summary>
        public void ConvertPos(bool editPosToCharPos, ref OTAEditPos editPos, ref OTACharPos charPos)
        {
            if (editPosToCharPos)
            {
                string line = editor.LineText(editPos.Line);
                int col = Math.Max(0, editPos.Col - 1), inLine = Math.Min(col, line.Length);
                charPos = new OTACharPos((short)(Encoding.UTF8.GetByteCount(line.Substring(0, inLine)) + col - inLine), editPos.Line);
            }
            else
            {
                byte[] line = Encoding.UTF8.GetBytes(editor.LineText(charPos.Line));
                int index = Math.Max(0, (int)charPos.CharIndex), inLine = Math.Min(index, line.Length);
                editPos = new OTAEditPos((short)(Encoding.UTF8.GetCharCount(line, 0, inLine) + index - inLine + 1), charPos.Line);
            }
        }

        /// <summary>The host's editor tab shows the file with its caret at the cursor.</summary>
        public void MoveViewToCursor()
        {
            ModuleServices.Instance.Shown(editor.FileName);
        }

        public void Paint()
        {
        }

        public OTACharPos GetBookmarkPos(int index)
        {
            return bookmarks[index];
        }

        public void BookmarkToggle(int index)
        {
            OTAEditPos cursor = cursorPos;
            OTACharPos at = new OTACharPos();
            ConvertPos(true, ref cursor, ref at);
            bookmarks[index] = bookmarks[index].Line == at.Line ? new OTACharPos() : at;
        }

        public void ClearAllBookmarks()
        {
            Array.Clear(bookmarks, 0, bookmarks.Length);
        }
    }

    /// <summary>The selection: BeginBlock marks its start at the cursor, EndBlock its end.</summary>
    public class EditBlock : IOTAEditBlock
    {
        private readonly EditView view;
        private OTAEditPos start = new OTAEditPos(1, 1);
        private OTAEditPos end = new OTAEditPos(1, 1);

        internal EditBlock(EditView view)
        {
            this.view = view;
        }

        public bool IsValid { get { return start.Line != end.Line || start.Col != end.Col; } }
        public int StartingColumn { get { return start.Col; } }
        public int StartingRow { get { return start.Line; } }
        public int EndingColumn { get { return end.Col; } }
        public int EndingRow { get { return end.Line; } }

        public void BeginBlock()
        {
            start = end = view.CursorPos;
        }

        public void EndBlock()
        {
            end = view.CursorPos;
        }
    }

    /// <summary>Reads bytes in order; position skips that many bytes first.</summary>
    public class FileReader : IOTAFileReader
    {
        private readonly byte[] bytes;
        private int current;

        internal FileReader(byte[] bytes, int position)
        {
            this.bytes = bytes;
            current = Math.Max(0, Math.Min(position, bytes.Length));
        }

        public byte[] Read(int count, int position)
        {
            current = Math.Min(bytes.Length, current + Math.Max(0, position));
            int n = Math.Max(0, Math.Min(count, bytes.Length - current));
            byte[] result = new byte[n];
            Array.Copy(bytes, current, result, 0, n);
            current += n;
            return result;
        }

        internal byte[] ReadAll()
        {
            return (byte[])bytes.Clone();
        }

        public void Close()
        {
        }
    }

    /// <summary>
    /// Rewrites a text: DeleteTo skips the original up to a byte position (never into its last kept
    /// bytes), Insert adds bytes, and Close keeps the rest of the original and stores the result.
    /// </summary>
    public class FileWriter : IOTAFileWriter
    {
        private readonly byte[] original;
        private readonly int kept;
        private readonly Action<byte[]> store;
        private readonly MemoryStream result = new MemoryStream();
        private int current;
        private bool closed;

        internal FileWriter(byte[] original, int kept, Action<byte[]> store)
        {
            this.original = original;
            this.kept = kept;
            this.store = store;
        }

        public void DeleteTo(int position)
        {
            current = Math.Max(current, Math.Min(position, original.Length - kept));
        }

        public void Insert(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Insert(bytes, 0, bytes.Length);
        }

        public void Insert(byte[] bytes, int index, int count)
        {
            result.Write(bytes, index, count);
        }

        public void Close()
        {
            if (closed)
                return;
            closed = true;
            result.Write(original, current, original.Length - current);
            store(result.ToArray());
        }
    }

    /// <summary>Reads and writes the editor buffer of an open file, or the file on disk.</summary>
    internal class VirtualFileService : IOTAVirtualFileService
    {
        public IOTAFileReader GetReader(string fileName, int position)
        {
            SourceEditor editor = ModuleServices.Instance.FindEditor(fileName);
            if (editor != null)
                return new FileReader(Encoding.UTF8.GetBytes(editor.Text), position);
            fileName = DiskName(fileName);
            if (!File.Exists(fileName))
                return null;
            return new FileReader(Encoding.UTF8.GetBytes(File.ReadAllText(fileName)), position);
        }

        /// <summary>
        /// The name on disk of a file named in another case: the IDE's file system ignores case,
        /// and the plug-in keeps project files by their names in lower case.
        /// </summary>
        internal static string DiskName(string fileName)
        {
            string folder = Path.GetDirectoryName(fileName);
            if (File.Exists(fileName) || Directory.Exists(fileName) || string.IsNullOrEmpty(folder))
                return fileName;
            folder = DiskName(folder);
            if (Directory.Exists(folder))
                foreach (string entry in Directory.GetFileSystemEntries(folder))
                    if (string.Equals(Path.GetFileName(entry), Path.GetFileName(fileName), StringComparison.OrdinalIgnoreCase))
                        return entry;
            return Path.Combine(folder, Path.GetFileName(fileName));
        }

        public IOTAFileWriter GetWriter(string fileName)
        {
            SourceEditor editor = ModuleServices.Instance.FindEditor(fileName);
            if (editor != null)
                return editor.CreateWriter();
            fileName = DiskName(fileName);
            string text = File.Exists(fileName) ? File.ReadAllText(fileName) : string.Empty;
            // a file not open in an editor is written through a buffer too: its last line break stays
            return new FileWriter(Encoding.UTF8.GetBytes(text), text.EndsWith("\r\n") ? 2 : text.EndsWith("\n") ? 1 : 0, delegate(byte[] bytes) { File.WriteAllBytes(fileName, bytes); });
        }
    }
}
