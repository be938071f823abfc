// Stands in for TAO's IDL compiler tao_idl, which 043's Tao_Idl task runs as `tao_idl [switches] file.idl...`.
// It takes every switch the task's map (043/tao_idltask.xml) can give, preprocesses each IDL file (#include found
// beside the file or on the -I paths, #define, -D, -U, #ifdef/#ifndef/#else/#endif) and writes, into the working
// folder, the files tao_idl writes for it: <name>C.h, C.cpp, C.inl, S.h, S.cpp, S.inl (and S_T.h/.cpp/.inl with
// -GT); -Scc, -Sci, -SS, -Ssc, -Ssi leave out the files they name. Each file lists the modules and interfaces
// declared in the preprocessed IDL; no C++ mapping is generated. Exit code 0: written; 1: not (stderr says why).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TaoIdl
{
    public static class Program
    {
        // Switches that take no value and change nothing here, as the task passes them.
        static readonly HashSet<string> Plain = new HashSet<string> {
            "-Ce", "-Cw", "-Gp", "-Gd", "-GC", "-GH", "-Gce", "-Gmc", "-Gsp", "-Gt", "-Guc", "-GI", "-GIc", "-GIa",
            "-GId", "-GA", "-Gos", "-Sa", "-Sal", "-Sp", "-Sd", "-St", "-d", "-Sorb", "-Wb,obv_opt_accessor" };
        static readonly string[] Prefixed = { "-Yp,", "-Wp,", "-Wb," };

        public static int Main(string[] args)
        {
            List<string> includes = new List<string>(), files = new List<string>();
            Dictionary<string, string> defines = new Dictionary<string, string>();
            HashSet<string> suppress = new HashSet<string>();
            bool tie = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a.StartsWith("-I") && a.Length > 2) includes.Add(a.Substring(2));
                else if (a.StartsWith("-D") && a.Length > 2) { string[] d = a.Substring(2).Split(new[] { '=' }, 2); defines[d[0]] = d.Length > 1 ? d[1] : "1"; }
                else if (a.StartsWith("-U") && a.Length > 2) defines.Remove(a.Substring(2));
                else if (a == "-H" && i + 1 < args.Length) i++;
                else if (a == "-GT") tie = true;
                else if (a == "-SS" || a == "-Scc" || a == "-Sci" || a == "-Ssc" || a == "-Ssi") suppress.Add(a);
                else if (Plain.Contains(a) || Array.Exists(Prefixed, p => a.StartsWith(p))) { }
                else if (a.StartsWith("-")) return Fail("tao_idl: unknown switch " + a);
                else files.Add(a);
            }
            if (files.Count == 0)
                return Fail("tao_idl: no input files");
            foreach (string file in files)
            {
                if (!File.Exists(file))
                    return Fail("tao_idl: cannot open " + file);
                List<string> included = new List<string>();
                StringBuilder text = new StringBuilder();
                string error = Preprocess(file, includes, new Dictionary<string, string>(defines), included, text);
                if (error != null)
                    return Fail(error);
                Write(Path.GetFileNameWithoutExtension(file), file, included, Declarations(text.ToString()), suppress, tie);
            }
            return 0;
        }

        static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }

        /// <summary>Appends the file's active lines to text; includes are read in place. Returns an error or null.</summary>
        static string Preprocess(string file, List<string> includes, Dictionary<string, string> defines, List<string> included, StringBuilder text)
        {
            Stack<bool> active = new Stack<bool>();
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                Match m = Regex.Match(lines[n], @"^\s*#\s*(\w+)\s*(.*?)\s*$");
                bool on = !active.Contains(false);
                if (!m.Success)
                {
                    if (on) text.AppendLine(lines[n]);
                    continue;
                }
                string arg = m.Groups[2].Value;
                switch (m.Groups[1].Value)
                {
                    case "ifdef": active.Push(defines.ContainsKey(arg)); break;
                    case "ifndef": active.Push(!defines.ContainsKey(arg)); break;
                    case "else": if (active.Count == 0) return file + ":" + (n + 1) + ": #else without #if"; active.Push(!active.Pop()); break;
                    case "endif": if (active.Count == 0) return file + ":" + (n + 1) + ": #endif without #if"; active.Pop(); break;
                    case "define": if (on) { string[] d = arg.Split(new[] { ' ', '\t' }, 2); defines[d[0]] = d.Length > 1 ? d[1] : "1"; } break;
                    case "undef": if (on) defines.Remove(arg); break;
                    case "include":
                        if (!on) break;
                        string name = arg.Trim('"', '<', '>');
                        List<string> dirs = new List<string> { Path.GetDirectoryName(Path.GetFullPath(file)) };
                        dirs.AddRange(includes);
                        string found = dirs.ConvertAll(d => Path.Combine(d, name)).Find(File.Exists);
                        if (found == null)
                            return file + ":" + (n + 1) + ": cannot open include file " + name;
                        if (!included.Contains(name))
                        {
                            included.Add(name);
                            // its declarations are the included file's own (its C.h, included above), its defines hold on
                            string error = Preprocess(found, includes, defines, new List<string>(), new StringBuilder());
                            if (error != null) return error;
                        }
                        break;
                }
            }
            return active.Count == 0 ? null : file + ": #if without #endif";
        }

        /// <summary>The modules and interfaces declared, with their modules: "module Demo", "interface Demo::Hello".</summary>
        static List<string> Declarations(string idl)
        {
            List<string> result = new List<string>();
            Stack<string> scopes = new Stack<string>();
            string pending = null;
            foreach (Match m in Regex.Matches(Regex.Replace(idl, @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline), @"\b(module|interface)\s+(\w+)\s*(?=[{:])|[{};]"))
            {
                if (m.Groups[1].Success)
                {
                    List<string> path = new List<string>(scopes);
                    path.Reverse();
                    path.RemoveAll(s => s == null);
                    path.Add(m.Groups[2].Value);
                    result.Add(m.Groups[1].Value + " " + string.Join("::", path));
                    pending = m.Groups[2].Value;
                }
                else if (m.Value == "{") { scopes.Push(pending); pending = null; }
                else if (m.Value == "}") { if (scopes.Count > 0) scopes.Pop(); }
            }
            return result;
        }

        static void Write(string name, string file, List<string> included, List<string> declarations, HashSet<string> suppress, bool tie)
        {
            bool skel = !suppress.Contains("-SS");
            WriteFile(name + "C.h", file, declarations, "#include \"tao/ORB.h\"", included.ConvertAll(i => "#include \"" + Path.GetFileNameWithoutExtension(i) + "C.h\""));
            if (!suppress.Contains("-Scc")) WriteFile(name + "C.cpp", file, declarations, "#include \"" + name + "C.h\"");
            if (!suppress.Contains("-Sci")) WriteFile(name + "C.inl", file, declarations);
            WriteFile(name + "S.h", file, declarations, "#include \"" + name + "C.h\"", included.ConvertAll(i => "#include \"" + Path.GetFileNameWithoutExtension(i) + "S.h\""));
            if (skel && !suppress.Contains("-Ssc")) WriteFile(name + "S.cpp", file, declarations, "#include \"" + name + "S.h\"");
            if (skel && !suppress.Contains("-Ssi")) WriteFile(name + "S.inl", file, declarations);
            if (!tie) return;
            WriteFile(name + "S_T.h", file, declarations, "#include \"" + name + "S.h\"");
            if (skel) WriteFile(name + "S_T.cpp", file, declarations, "#include \"" + name + "S_T.h\"");
            if (skel) WriteFile(name + "S_T.inl", file, declarations);
        }

        static void WriteFile(string path, string source, List<string> declarations, string include = null, List<string> more = null)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("// Generated by tao_idl (stand-in) from " + Path.GetFileName(source));
            foreach (string declaration in declarations)
                text.AppendLine("// " + declaration);
            if (include != null) text.AppendLine(include);
            if (more != null) foreach (string line in more) text.AppendLine(line);
            File.WriteAllText(path, text.ToString());
        }
    }
}
