/*
 * Parses the project's C++ files on a background thread and hands each result to subscribers.
 * startParsing gathers the project files plus every .h file under the project folder. A worker
 * thread then parses only files whose last write time differs from the one recorded for them,
 * raising OnFileParsed for each file and OnProjectParsed once at the end. The parsing flag blocks
 * a second start until the worker finishes, and totalUpdate clears the recorded times so the next
 * start parses everything.
 */
using Elrevia.Together.OpenAPI3.IDECore.Project;
using com.elrevia.cbuilder.parser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VFS;
using System.Threading;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    internal class ParserInterface
    {
        /// <summary>
        /// Set on the calling thread just before the worker starts, and cleared by the worker as
        /// its last step.
        /// </summary>
        private bool parsing;

        /// <summary>
        /// Maps each lower-cased file path to its last write time in FileTime units, as recorded
        /// when the file was last sent to the parser.
        /// </summary>
        private Dictionary<String, Int64> timestamps = new Dictionary<String, Int64>();

        internal event ParserResultHandler OnFileParsed;

        internal event Action<Int64> OnProjectParsed;

        internal void totalUpdate()
        {
            // While a worker is running, the cache is left alone because the worker reads and
            // writes it.
            if (this.parsing)
                return;
            this.timestamps.Clear();
        }

        internal void startParsing(IIdeProject ideProject)
        {
            // 0. re-entrance is forbidden
            if (this.parsing)
                return;
            List<String> files = this.collectFilesToParse2(ideProject);
            DefaultFactory t = new DefaultFactory();
            t.getDefaultParserSettings().setDebugRun(true);
            // The pre-include text is read once and cached. A read failure caches an empty string,
            // so the file is not read again.
            if (null == this.preincludeContent)
            {
                try
                {
                    this.preincludeContent = File.ReadAllText("C:\\usr\\src\\tp\\template\\CPPStructurePane.inc");
                }
                catch
                {
                    this.preincludeContent = String.Empty;
                }
            }
            DefaultSettings.getDefaultSettingsSingleton().setPreIncludeContent(this.preincludeContent);

            Thread t_par = new Thread(() =>
            {
                DateTime before = DateTime.Now;
                Int64 beforef = before.ToFileTime();
                foreach (String file in files)
                {
                    Int64 timestamp = 0;
                    DateTime fi_last_write = new FileInfo(file).LastWriteTime;
                    Int64 fi_last_write_f = fi_last_write.ToFileTime();

                    // A file never seen before starts with timestamp 0 and is parsed. A known file
                    // is parsed only if its write time moved, for example recorded 100 against
                    // current 105.
                    bool actuallyParse = (!this.timestamps.TryGetValue(file, out timestamp));
                    actuallyParse |= (timestamp != fi_last_write_f);

                    if (actuallyParse)
                    {
                        // The time is recorded before parsing, so a file whose parse throws is
                        // skipped and not retried until it is written again.
                        this.timestamps[file] = fi_last_write_f;
                        SymbolManager sm;
                        try
                        {
                            sm = ParserInterface.parseFile(file);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (null != this.OnFileParsed)
                            this.OnFileParsed(sm);
                    }
                }

                if (null != this.OnProjectParsed)
                    this.OnProjectParsed(DateTime.Now.ToFileTime() - beforef);

                this.parsing = false;
            });
            this.parsing = true;
            t_par.Start();
        }

        private static SymbolManager parseFolder(String folder)
        {
            CPPStructureParserFactory f = new CPPStructureParserFactory();
            ICPPStructureParser p = f.getCPPStructureParser(folder);
            p.parsePreInclude();
            p.parse();
            return p.getSymbolManager();
        }

        private static SymbolManager parseFile(PlatformFile file)
        {
            CPPStructureParserFactory f = new CPPStructureParserFactory();
            ICPPStructureParser p = f.getCPPStructureParser(file.FullName);
            p.parsePreInclude();
            p.parse();
            return p.getSymbolManager();
        }

        private static SymbolManager parseFile(String file)
        {
            CPPStructureParserFactory f = new CPPStructureParserFactory();
            ICPPStructureParser p = f.getCPPStructureParser(file);
            p.setParserFlags(528);
            p.parsePreInclude();
            p.parse();
            return p.getSymbolManager();
        }

        private List<PlatformFile> collectFilesToParse(IIdeProject ideProject)
        {
            List<PlatformFile> files = new List<PlatformFile>();

            if (null != ideProject)
            {
                foreach (PlatformFile file in ((PlatformProject)ideProject).Files)
                {
                    files.Add(file);
                }
            }
            return files;
        }

        /// <summary>
        /// Paths are lower-cased so that a header listed in the project and found again by the
        /// folder scan is kept only once, even when the two spellings differ only in case.
        /// </summary>
        private List<String> collectFilesToParse2(IIdeProject ideProject)
        {
            List<String> files = new List<String>();

            if (null != ideProject)
            {
                foreach (PlatformFile file in ((PlatformProject)ideProject).Files)
                {
                    files.Add(file.FullName.ToLower());
                }

                foreach (String code_file in Directory.GetFiles(((PlatformProject)ideProject).Folder, "*.h", SearchOption.AllDirectories))
                {
                    if (!files.Contains(code_file.ToLower()))
                        files.Add(code_file.ToLower());
                }
            }

            return files;
        }

        private ICPPStructureParser cp;

        private String preincludeContent;
    }
}
