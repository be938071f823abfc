/*
 * Exports part of the pattern shortcut tree to a folder the user picks. DoExport first asks for a
 * destination through a save dialog, then writes a ShortcutRegistry.xml for the chosen item and
 * its ancestors, and finally copies the template files behind each shortcut under it. selectRoot
 * sets Path, which the later steps read; if the dialog is cancelled or throws, Path stays null and
 * nothing is written. Exceptions in the first two steps are only traced, never rethrown.
 */
using System;
using System.IO;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using System.Collections;
using EUTil = Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using System.Windows.Forms;

namespace Elrevia.Together.DesignPatterns.UI {
    /// <summary>
    /// Export pattern resources to a custom directory.
    /// </summary>
    internal class ExportPatterns {
        /// <summary>
        /// Destination path for export.
        /// </summary>
        private String Path;

        /// <summary>
        /// Shortcut item to start export.
        /// </summary>
        private IPatternShortcutItem From;

        /// <summary>
        /// All pattern resources for export.
        /// </summary>
        private Hashtable Patterns;

        /// <summary>
        /// Create an export instance.
        /// </summary>
        /// <param name="from">The shortcut to start export</param>
        internal ExportPatterns(IPatternShortcutItem from) {
            From = from;
        }

        /// <summary>
        /// Do export.
        /// </summary>
        internal void DoExport() {
            // The order matters: both export steps build their targets from Path, so they run only
            // after a folder was chosen.
            selectRoot();
            if (Path != null) {
                exportShortCuts();
                exportPatterns();
            }
        }

        /// <summary>
        /// Get export root path.
        /// </summary>
        private void selectRoot() {
            try {
                using (SaveFileDialog diag = new SaveFileDialog()) {
                    diag.CheckPathExists = true;
                    diag.RestoreDirectory = true;
                    diag.FileName = "ShortcutRegistry.xml";
                    diag.Filter = DPResources.GetString("$export.pattern.folder.filter",
                                                         "ShortcutRegistry.xml");
                    diag.Title = DPResources.GetString("$export.pattern.folder.title");
                    if (diag.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        String filename = diag.FileName;
                        // Path keeps only the folder of the chosen file, e.g.
                        // "C:\out\ShortcutRegistry.xml" gives "C:\out"; the typed file name itself
                        // is not used. With no separator at all, Substring gets -1 and throws,
                        // which the catch below absorbs, leaving Path null.
                        int backslashIndex = filename.LastIndexOf("\\");
                        int slashIndex = filename.LastIndexOf("/");
                        Path = filename.Substring(0, Math.Max(backslashIndex, slashIndex));
                    }
                }
            } catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Export shortcuts.
        /// </summary>
        private void exportShortCuts() {
            try {
                String registryUrl = Path + "\\ShortcutRegistry.xml";
                EUTil.XDocument doc = new EUTil.XDocument(registryUrl, "shortcuts", "UTF-8");
                // The root is emptied before writing so whatever the document started with is
                // replaced by this export's nodes alone.
                doc.Root.Clear();
                doc.Root.SetAttribute("version", Gate.FolderGate.GetInstance().GetVersion());
                ArrayList nodes = new ArrayList();
                // Ancestors are gathered from the direct parent upward, so nodes[0] is the parent
                // and the last entry is the topmost item, which has no parent.
                IPatternShortcutItem ancestor = From.Parent;
                while (ancestor != null) {
                    nodes.Add(ancestor);
                    ancestor = ancestor.Parent;
                }

                EUTil.XDocNode root = doc.Root;
                // Walking from Count-2 down to 0 skips the topmost ancestor and recreates the
                // others outermost first, each nested under the previous one. With ancestors
                // [parent, grandparent, top], grandparent is saved under the document root, then
                // parent under grandparent.
                if (nodes.Count > 1) {
                    for (int i = nodes.Count - 2; i >= 0; i--) {
                        root = ShortcutRegistrySaver.SaveShortcutItem(root, nodes[i] as IPatternShortcutItem);
                    }
                }

                // The exported item and its subtree go under the innermost recreated ancestor, or
                // directly under the root if there was none.
                ShortcutRegistrySaver.SaveShortcutItems(root, From);
                doc.Save();
            } catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Export pattern resources.
        /// </summary>
        private void exportPatterns() {
            // Rebuilt on each call; keying by UPID means a pattern reached through several
            // shortcuts is copied once.
            Patterns = new Hashtable();
            recursivePatterns(From);
            IEnumerator values = Patterns.Values.GetEnumerator();
            while (values.MoveNext()) {
                IPatternShortcutItem file = values.Current as IPatternShortcutItem;
                IPatternRegistryItem item = file.RegistryItem;
                if (PatternType.CodeTemplate.Equals(item.Type)) {
                    String source = item.Path.Replace("/", "\\");
                    // The target keeps the path from the "\templates\" segment on, so the exported
                    // layout mirrors the installed one, e.g. tag "\templates\CSharp\Foo\Foo.cs".
                    int index = source.LastIndexOf("\\templates\\");
                    String tag = source.Substring(index);
                    String target = Path + "\\" + tag;
                    if (PatternCategory.Class.Equals(item.Category)) {
                        // Class templates also carry a properties file named after their
                        // containing folder: for "...\Foo\Bar.cs" the second copy is
                        // "...\Foo\Foo.properties".
                        copy(source, target, new String[] { });
                        index = source.LastIndexOf("\\");
                        source = source.Substring(0, index);
                        index = target.LastIndexOf("\\");
                        target = target.Substring(0, index);
                        index = source.LastIndexOf("\\");
                        String sub = source.Substring(index + 1);
                        sub = "\\" + sub + ".properties";
                        copy(source + sub, target + sub, new String[] { });
                    } else {
                        // Other code templates bring along the sibling file with the same base
                        // name and a .properties extension.
                        copy(source, target, new String[] { "properties" });
                    }
                } else if (PatternType.DesignTemplate.Equals(item.Type)) {
                    String source = item.Path.Replace("/", "\\");
                    int index = source.LastIndexOf("\\");
                    String fname = source.Substring(index + 1);
                    // Design templates are flattened into one "templets" folder by file name only,
                    // so two with the same name overwrite each other.
                    String target = Path + "\\templets\\" + fname;
                    copy(source, target, new String[] { "properties" });
                }
            }
        }

        /// <summary>
        /// Copy source file to target file.
        /// </summary>
        /// <param name="from">source file</param>
        /// <param name="to">target file</param>
        /// <param name="additional">additional file extention name</param>
        private void copy(String from, String to, String[] additional) {
            // A missing source is skipped silently, along with its extra files.
            if (File.Exists(from)) {
                int index = to.LastIndexOf("\\");

                String dest = to.Substring(0, index);
                if (!Directory.Exists(dest)) {
                    Directory.CreateDirectory(dest);
                }

                // Existing files at the target are overwritten.
                File.Copy(from, to, true);

                // Each extra extension replaces the extension of the current from and to names; to
                // changes only when that extra source exists.
                for (int i = 0; i < additional.Length; i++) {
                    index = from.LastIndexOf(".");
                    from = from.Substring(0, index + 1) + additional[i];
                    if (File.Exists(from)) {
                        index = to.LastIndexOf(".");
                        to = to.Substring(0, index + 1) + additional[i];
                        File.Copy(from, to, true);
                    }
                }
            }
        }

        /// <summary>
        /// Traverse all children under the given root and put pattern
        /// resources to the resource table.
        /// </summary>
        /// <param name="item">The given root</param>
        private void recursivePatterns(IPatternShortcutItem item) {
            // Folders are descended into; leaves without a registry item are dropped, so only
            // leaves with one are copied.
            if (PatternShortcutType.Folder.Equals(item.Type)) {
                for (int i = 0; i < item.Count; i++) {
                    recursivePatterns(item[i]);
                }
            } else {
                if (item.RegistryItem != null) {
                    Patterns[item.UPID] = item;
                }
            }
        }
    }
}
