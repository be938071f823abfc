// Stands in for the MDL import converter that 017's MDLImporter runs as <install>/plugins/mdlimport/mdlimport.exe.
// It reads an MDL model (.mdl petal file, and the controlled units (.cat) it names through $ALIAS paths): the
// classes with their attributes, operations and superclasses, and the associations between them; and writes them
// as one Delphi unit into <-d>/<-model>/, the folder the importer then adds to the project. An MDX model (.mdx, the
// MDX wizard's run) is read by MdxModel into the same classes and associations and written the same way.
// Options: -d folder, -model folder name, -project name, -modelfile file, -logfile file, -A"ALIAS=path".
// -p, -scale, -bounds and -log:* are accepted and have no effect: no diagrams are written.
// An alias the model needs and no -A gives is written to aliases.tmp in the working folder and the run ends,
// so the importer asks for it and runs again. Exit code 0: written (or aliases asked for); 1: not (the log says why:
// a file that does not parse, or an .mdl with no (object Petal ...) form, as an empty one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MDLImport
{
    /// <summary>A parenthesized form of the petal file: (object Type "name"... key value...), (list ...), (value ...) or a tuple.</summary>
    public class Node
    {
        public string Kind;
        public string Type;
        public readonly List<string> Names = new List<string>();
        public readonly List<KeyValuePair<string, object>> Attributes = new List<KeyValuePair<string, object>>();
        public readonly List<object> Items = new List<object>();

        public string Name { get { return Names.Count > 0 ? Names[0] : ""; } }

        public object this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, object> a in Attributes)
                    if (a.Key == key)
                        return a.Value;
                return null;
            }
        }

        public string Text(string key)
        {
            object value = this[key];
            Node node = value as Node;
            if (node != null)
                return node.Items.Count > 0 ? node.Items[node.Items.Count - 1] as string : null;
            return value as string;
        }

        public IEnumerable<Node> List(string key)
        {
            Node list = this[key] as Node;
            return list == null ? Enumerable.Empty<Node>() : list.Items.OfType<Node>();
        }
    }

    public static class Petal
    {
        class Token
        {
            public bool Quoted;
            public string Text;
        }

        static List<Token> Tokens(string text)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '(' || c == ')')
                {
                    tokens.Add(new Token { Text = c.ToString() });
                    i++;
                }
                else if (c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (i++; i < text.Length && text[i] != '"'; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length && (text[i + 1] == '"' || text[i + 1] == '\\'))
                            i++;
                        sb.Append(text[i]);
                    }
                    i++;
                    tokens.Add(new Token { Quoted = true, Text = sb.ToString() });
                }
                else if (c == '|')
                {
                    // text over several lines, each starting with '|'
                    StringBuilder sb = new StringBuilder();
                    while (i < text.Length && text[i] == '|')
                    {
                        int end = text.IndexOf('\n', i);
                        if (end < 0)
                            end = text.Length;
                        if (sb.Length > 0)
                            sb.Append('\n');
                        sb.Append(text.Substring(i + 1, end - i - 1).TrimEnd('\r'));
                        i = end + 1;
                        while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
                            i++;
                    }
                    tokens.Add(new Token { Quoted = true, Text = sb.ToString() });
                }
                else if (char.IsWhiteSpace(c) || c == ',')
                    i++;
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "()\",".IndexOf(text[i]) < 0)
                        i++;
                    tokens.Add(new Token { Text = text.Substring(start, i - start) });
                }
            }
            return tokens;
        }

        /// <summary>The top-level forms of a petal file.</summary>
        public static List<Node> Parse(string text)
        {
            List<Token> tokens = Tokens(text);
            List<Node> nodes = new List<Node>();
            int pos = 0;
            while (pos < tokens.Count)
            {
                if (tokens[pos].Quoted || tokens[pos].Text != "(")
                    throw new FormatException("'(' expected at token " + pos + ": " + tokens[pos].Text);
                nodes.Add(ParseForm(tokens, ref pos));
            }
            return nodes;
        }

        static Token Next(List<Token> tokens, ref int pos)
        {
            if (pos >= tokens.Count)
                throw new FormatException("the model file ends inside a form");
            return tokens[pos++];
        }

        static Token Peek(List<Token> tokens, int pos)
        {
            if (pos >= tokens.Count)
                throw new FormatException("the model file ends inside a form");
            return tokens[pos];
        }

        static bool IsClose(Token t)
        {
            return !t.Quoted && t.Text == ")";
        }

        static object ParseValue(List<Token> tokens, ref int pos)
        {
            Token t = Peek(tokens, pos);
            if (!t.Quoted && t.Text == "(")
                return ParseForm(tokens, ref pos);
            pos++;
            return t.Text;
        }

        static Node ParseForm(List<Token> tokens, ref int pos)
        {
            Next(tokens, ref pos); // (
            Node node = new Node();
            Token head = Peek(tokens, pos);
            if (!head.Quoted && (head.Text == "object" || head.Text == "list" || head.Text == "value"))
            {
                node.Kind = head.Text;
                pos++;
                if (!IsClose(Peek(tokens, pos)))
                    node.Type = Next(tokens, ref pos).Text;
            }
            else
                node.Kind = "tuple";
            if (node.Kind == "object")
            {
                while (Peek(tokens, pos).Quoted || tokens[pos].Text.StartsWith("@"))
                {
                    Token name = Next(tokens, ref pos);
                    if (name.Quoted)
                        node.Names.Add(name.Text);
                }
                while (!IsClose(Peek(tokens, pos)))
                {
                    string key = Next(tokens, ref pos).Text;
                    node.Attributes.Add(new KeyValuePair<string, object>(key, ParseValue(tokens, ref pos)));
                }
            }
            else
            {
                while (!IsClose(Peek(tokens, pos)))
                    node.Items.Add(ParseValue(tokens, ref pos));
            }
            Next(tokens, ref pos); // )
            return node;
        }
    }

    /// <summary>The classes and associations of an MDL model, with its controlled units read in.</summary>
    public class MdlModel
    {
        public readonly List<Node> Classes = new List<Node>();
        public readonly List<Node> Associations = new List<Node>();
        public readonly List<string> MissingAliases = new List<string>();
        readonly Dictionary<string, string> aliases;
        readonly string folder;

        // for a reader of another model format that fills Classes and Associations itself (MdxModel)
        protected MdlModel()
        {
        }

        public MdlModel(string file, Dictionary<string, string> aliases)
        {
            this.aliases = aliases;
            folder = Path.GetDirectoryName(Path.GetFullPath(file));
            List<Node> forms = Petal.Parse(File.ReadAllText(file, Encoding.Default));
            if (!forms.Any(n => n.Kind == "object" && n.Type == "Petal"))
                throw new FormatException("no Petal model in the file");
            foreach (Node node in forms)
                Visit(node);
        }

        void Visit(Node node)
        {
            if (node.Kind == "object" && node.Type == "Class")
                Classes.Add(node);
            else if (node.Kind == "object" && node.Type == "Association")
                Associations.Add(node);
            else if (node.Kind == "object" && node.Type == "Class_Category" && node.Text("file_name") != null && node["logical_models"] == null)
                Load(node.Text("file_name"));
            foreach (KeyValuePair<string, object> a in node.Attributes)
                if (a.Value is Node)
                    Visit((Node)a.Value);
            foreach (object item in node.Items)
                if (item is Node)
                    Visit((Node)item);
        }

        // A controlled unit: "$ALIAS\sub.cat" (an alias the importer asks the user for) or a path by the model.
        void Load(string fileName)
        {
            string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
            if (path.StartsWith("$"))
            {
                int end = path.IndexOf(Path.DirectorySeparatorChar);
                string alias = end < 0 ? path.Substring(1) : path.Substring(1, end - 1);
                if (!aliases.ContainsKey(alias))
                {
                    if (!MissingAliases.Contains(alias))
                        MissingAliases.Add(alias);
                    return;
                }
                path = aliases[alias] + (end < 0 ? "" : path.Substring(end));
            }
            if (!Path.IsPathRooted(path))
                path = Path.Combine(folder, path);
            foreach (Node node in Petal.Parse(File.ReadAllText(path, Encoding.Default)))
                Visit(node);
        }
    }

    /// <summary>Writes an MDL model's classes as a Delphi unit.</summary>
    public static class DelphiUnit
    {
        public static string Identifier(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in name.Trim())
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (sb.Length == 0 || char.IsDigit(sb[0]))
                sb.Insert(0, '_');
            return sb.ToString();
        }

        static string TypeOf(string type)
        {
            return string.IsNullOrEmpty(type) ? "Variant" : Identifier(type.Substring(type.LastIndexOf(':') + 1));
        }

        static string Section(string exportControl, string byDefault)
        {
            switch ((exportControl ?? byDefault).ToLowerInvariant())
            {
                case "private": return "private";
                case "protected": return "protected";
                default: return "public";
            }
        }

        static string Signature(Node operation, string owner)
        {
            string name = (owner == null ? "" : owner + ".") + Identifier(operation.Name);
            string parameters = string.Join("; ", operation.List("parameters").Select(p => Identifier(p.Name) + ": " + TypeOf(p.Text("type"))).ToArray());
            if (parameters.Length > 0)
                name += "(" + parameters + ")";
            string result = operation.Text("result");
            return string.IsNullOrEmpty(result) ? "procedure " + name + ";" : "function " + name + ": " + TypeOf(result) + ";";
        }

        public static string Write(string unitName, MdlModel model, out int associations)
        {
            Dictionary<string, Node> byQuid = new Dictionary<string, Node>();
            Dictionary<string, Node> byName = new Dictionary<string, Node>();
            foreach (Node c in model.Classes)
            {
                if (c.Text("quid") != null)
                    byQuid[c.Text("quid")] = c;
                byName[c.Name] = c;
            }
            Func<Node, Node> target = r =>
            {
                Node found;
                if (r.Text("quidu") != null && byQuid.TryGetValue(r.Text("quidu"), out found))
                    return found;
                string supplier = r.Text("supplier") ?? "";
                byName.TryGetValue(supplier.Substring(supplier.LastIndexOf(':') + 1), out found);
                return found;
            };

            // fields each class gets from the associations it can navigate
            Dictionary<Node, List<string>> links = model.Classes.ToDictionary(c => c, c => new List<string>());
            associations = 0;
            foreach (Node association in model.Associations)
            {
                List<Node> roles = association.List("roles").ToList();
                if (roles.Count != 2 || target(roles[0]) == null || target(roles[1]) == null)
                    continue;
                associations++;
                bool anyNavigable = roles.Any(r => r.Text("is_navigable") == "TRUE");
                for (int i = 0; i < 2; i++)
                {
                    Node role = roles[i], other = roles[1 - i];
                    if (anyNavigable && role.Text("is_navigable") != "TRUE")
                        continue;
                    Node supplier = target(role);
                    string field = role.Name.StartsWith("$UNNAMED$") || role.Name.Length == 0 ? supplier.Name : role.Name;
                    string cardinality = role.Text("client_cardinality") ?? "";
                    bool many = cardinality.Contains("n") || cardinality.Contains("*") || cardinality.Split('.').Any(p => { int v; return int.TryParse(p, out v) && v > 1; });
                    links[target(other)].Add(Identifier(field) + ": " + (many ? "array of " : "") + Identifier(supplier.Name) + ";");
                }
            }

            // superclasses are declared before the classes that inherit from them
            List<Node> ordered = new List<Node>();
            Action<Node, int> place = null;
            place = (c, depth) =>
            {
                if (ordered.Contains(c) || depth > model.Classes.Count)
                    return;
                foreach (Node inheritance in c.List("superclasses"))
                {
                    Node super = target(inheritance);
                    if (super != null)
                        place(super, depth + 1);
                }
                if (!ordered.Contains(c))
                    ordered.Add(c);
            };
            foreach (Node c in model.Classes)
                place(c, 0);

            StringBuilder unit = new StringBuilder();
            unit.AppendLine("unit " + Identifier(unitName) + ";");
            unit.AppendLine();
            unit.AppendLine("interface");
            unit.AppendLine();
            unit.AppendLine("type");
            foreach (Node c in ordered)
                unit.AppendLine("  " + Identifier(c.Name) + " = class;");
            foreach (Node c in ordered)
            {
                Node super = c.List("superclasses").Select(target).FirstOrDefault(s => s != null);
                unit.AppendLine();
                unit.AppendLine("  " + Identifier(c.Name) + " = class" + (super == null ? "" : "(" + Identifier(super.Name) + ")"));
                foreach (string section in new string[] { "private", "protected", "public" })
                {
                    List<string> members = new List<string>();
                    foreach (Node attribute in c.List("class_attributes"))
                        if (Section(attribute.Text("exportControl"), "private") == section)
                            members.Add(Identifier(attribute.Name) + ": " + TypeOf(attribute.Text("type")) + ";");
                    if (section == "public")
                        members.AddRange(links[c]);
                    foreach (Node operation in c.List("operations"))
                        if (Section(operation.Text("opExportControl"), "public") == section)
                            members.Add(Signature(operation, null));
                    if (members.Count == 0)
                        continue;
                    unit.AppendLine("  " + section);
                    foreach (string member in members)
                        unit.AppendLine("    " + member);
                }
                unit.AppendLine("  end;");
            }
            unit.AppendLine();
            unit.AppendLine("implementation");
            foreach (Node c in ordered)
                foreach (Node operation in c.List("operations"))
                {
                    unit.AppendLine();
                    unit.AppendLine(Signature(operation, Identifier(c.Name)));
                    unit.AppendLine("begin");
                    unit.AppendLine("end;");
                }
            unit.AppendLine();
            unit.AppendLine("end.");
            return unit.ToString();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            Dictionary<string, string> aliases = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-A") && args[i].Contains("="))
                {
                    string alias = args[i].Substring(2).Replace("\"", "");
                    aliases[alias.Substring(0, alias.IndexOf('='))] = alias.Substring(alias.IndexOf('=') + 1);
                }
                else if ((args[i] == "-d" || args[i] == "-model" || args[i] == "-project" || args[i] == "-modelfile" || args[i] == "-logfile" || args[i] == "-scale") && i + 1 < args.Length)
                    options[args[i]] = args[++i];
            }
            string logFile;
            options.TryGetValue("-logfile", out logFile);
            StringBuilder log = new StringBuilder();
            int exitCode = Run(options, aliases, log);
            if (!string.IsNullOrEmpty(logFile))
                File.WriteAllText(logFile, log.ToString());
            else
                Console.Write(log);
            return exitCode;
        }

        static int Run(Dictionary<string, string> options, Dictionary<string, string> aliases, StringBuilder log)
        {
            string modelFile, folder, modelFolder;
            if (!options.TryGetValue("-modelfile", out modelFile) || !options.TryGetValue("-d", out folder))
            {
                log.AppendLine("Error: -modelfile and -d are needed");
                return 1;
            }
            if (!options.TryGetValue("-model", out modelFolder))
                modelFolder = "ModelSupport";
            bool mdx = string.Equals(Path.GetExtension(modelFile), ".mdx", StringComparison.OrdinalIgnoreCase);
            if (!mdx && !string.Equals(Path.GetExtension(modelFile), ".mdl", StringComparison.OrdinalIgnoreCase))
            {
                log.AppendLine("Error: " + modelFile + ": only .mdl and .mdx models are read");
                return 1;
            }
            MdlModel model;
            try
            {
                model = mdx ? new MdxModel(modelFile) : new MdlModel(modelFile, aliases);
            }
            catch (Exception e)
            {
                log.AppendLine("Error: " + modelFile + ": " + e.Message);
                return 1;
            }
            if (model.MissingAliases.Count > 0)
            {
                File.WriteAllLines("aliases.tmp", model.MissingAliases.ToArray());
                log.AppendLine("Aliases needed: " + string.Join(", ", model.MissingAliases.ToArray()));
                return 0;
            }
            int associations;
            string unitName = DelphiUnit.Identifier(Path.GetFileNameWithoutExtension(modelFile));
            string text = DelphiUnit.Write(unitName, model, out associations);
            string target = Path.Combine(Path.Combine(folder, modelFolder), unitName + ".pas");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, text);
            log.AppendLine("Model " + modelFile + ": " + model.Classes.Count + " classes, " + associations + " associations");
            foreach (Node c in model.Classes)
                log.AppendLine("  class " + c.Name);
            log.AppendLine("Written " + target);
            return 0;
        }
    }
}
