/*
 * Rebuilds audit results read from an XML file as objects the result list can show like live
 * results. LoadedAuditMessage takes the severity, message text and analyzer descriptor from an
 * audit node, and builds one child message per nested audit node, recursively. LoadedPosition
 * turns the node's url, line and offset attributes into a file position. It then finds the
 * innermost source element at that offset and wraps it as an APT declaration, which gives the
 * result its scope. Interface members with no stored counterpart return null or a fixed value, or
 * do nothing.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using com.elrevia.sapient.internals.apt;

namespace Elrevia.Together.QAui.AuditView
{
	class LoadedAuditMessage : IAuditMessage, IMessage
	{
		IAnalyzerDescriptor analizer;
		int severity;
		string message;
		LoadedPosition position;
		LoadedAuditMessage [] children;
		bool myLinkedSubMessages;

		internal LoadedAuditMessage(Elrevia.SCI.SciProject project, IStaticAnalyzer sa, XDocNode node, string maxPath) 
		{
			// The audit-id attribute wins, and the id attribute is read only when audit-id comes
			// back as an empty string.
			string id = node.GetAttribute("audit-id");  
			if ( id == string.Empty)  
				id = node.GetAttribute("id");								

			// The descriptor is looked up in the Audit inspector's registry first, then in
			// DetectAudit's. It stays null if neither registry knows the id.
			analizer = sa.getCodeInspector("Audit").Registry.getDescriptor(id);
			if (analizer == null)
				analizer = sa.getCodeInspector("DetectAudit").Registry.getDescriptor(id);
			message = node.GetAttribute("message");
			severity = getInt(node.GetAttribute("severity"));
			position = new LoadedPosition(project, maxPath, node);
			XDocNodes nodes = node.GetChilds("audit");
			children = new LoadedAuditMessage[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) {
				node = nodes[i];
				children[i] = new LoadedAuditMessage(project, sa, node, maxPath);
			}
		}

		/// <summary>
		/// Missing, empty or unparsable text yields 0, so absent line or offset attributes read as
		/// zero.
		/// </summary>
		internal static int getInt(string s) {
			int ret = 0;
			if (s != null && s.Length > 0) {
				try {
					ret = Int32.Parse(s);
				} catch (Exception) {
				}
			}
			return ret;
		}

		public IAnalyzerDescriptor Analyzer {
			get { return analizer; }
		}

		public AptPosition Position {
			get { return position; }
		}

		public string getExplainMessage() {
			return null;
		}

		public int Severity {
			get { return severity; }
		}

		public void addAutoFix(AutoFix fix) {
		}

		public AutoFix[] AutoFixes {
			get	{ return null; }
		}

		public AutoFix SuppressionFix {
			get { return null; }
		}

		/// <summary>
		/// Sub-messages come only from the XML nodes, so an added message is ignored even though
		/// true is returned.
		/// </summary>
		public bool addSubMessage(IAuditMessage msg) {
			return true;
		}
		
		public IAuditMessage[] SubMessages {
			get { return children; }
		}

		/// <summary>
		/// Status reports the same value as Severity.
		/// </summary>
		public int Status {
			get { return severity; }
		}

		public string getMessage() {
			return message;
		}

		public string getMessage(bool isXML) {
			return message;
		}

		public Exception Exception {
			get { return null; }
		}

		public Object getProperty(string id) {
			return null;
		}

		public void setProperty(string id, Object value) {
		}

		public string getMessage(ITemplateFormatter m, bool isXML)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string getMessage(ITemplateFormatter m)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool LinkedSubMessages
		{
			get
			{
				return myLinkedSubMessages;
			}
			set
			{
				myLinkedSubMessages = value;
			}
		}

	}

	public class LoadedPosition : AptPosition, IComparable
	{
		string path;
		int line;
		int start;
		int end;

		Elrevia.SCI.SciFile file;

		AptDeclaration declaration;
        
		/// <summary>
		/// The path is the project prefix plus the node url, the same key that Load matched against
		/// its file set.
		/// </summary>
		internal LoadedPosition(Elrevia.SCI.SciProject project, string maxPath, XDocNode node) {
			path = maxPath+node.GetAttribute("url");
			line = LoadedAuditMessage.getInt(node.GetAttribute("line"));
			start = LoadedAuditMessage.getInt(node.GetAttribute("start"));
			end = LoadedAuditMessage.getInt(node.GetAttribute("end"));
			file = project.FindFile(path);
			// Without a found file or a positive line, the position keeps only the path and
			// numbers, and Scope stays null.
			if (file != null && line > 0) {
				if (start <= 0 && end <= 0) {
					//if start or end is not 0, we have to believe them.
					//otherwise we have to compute the start position from the line number
					char [] text = file.GetText().ToCharArray();
					int line_no = line;
					int line_start = 0;
					bool is_white_space = true;
					for (int i = 0; i < text.Length; i++) {
						if (text[i] == '\n') {
							line_no --;
							if (line_no == 0) {
								start = line_start;
								end = line_start;
								break;
							}
							is_white_space = true;
							line_start = i+1;
						} else if (Char.IsWhiteSpace(text[i])) {
							if (is_white_space)
								line_start = i+1;
						} else {
							is_white_space = false;
						}
					}
				}
				// The element at start is tried first, and findObject searches the file's object
				// tree when that returns nothing.
				Elrevia.SCI.SciElement elem = file.ObjectAtPosition((Elrevia.SCI.SciObjectAtPositionLevel.ELEMENT),start) as Elrevia.SCI.SciElement;
				if (elem == null) 
				{
					elem = findObject();
				}
                // The element kind picks the declaration type. Any other kind, or no element at
                // all, falls back to the whole file as a compilation unit.
                if (elem is Elrevia.SCI.SciClass) 
				{
					declaration = new AptClassImpl(0,elem,new AptAttribute[0],0,(AptClassReference)null,null);
				} 
				else if (elem is Elrevia.SCI.SciMethod || elem is Elrevia.SCI.SciFunction || elem is Elrevia.SCI.SciDelegate) 
				{
					declaration = new AptMethodImpl(0,elem,new AptAttribute[0],0,new AptAttribute[0], null, new AptVariable[0], null, null);
				} 
				else if (elem is Elrevia.SCI.SciField || elem is Elrevia.SCI.SciAccessor || elem is Elrevia.SCI.SciVariable || elem is Elrevia.SCI.SciCompoundMember) 
				{
					declaration = new AptVariableImpl(0, elem, new AptAttribute[0], 0, null, null, null);
				} 
				else 
				{
					declaration = new AptCompilationUnitImpl(file, new AptAttribute[0], new AptImport[0], false);
				}
            }
        }

		/// <summary>
		/// Descends only into top-level objects whose offsets enclose the whole start..end range,
		/// and returns the first element found.
		/// </summary>
		Elrevia.SCI.SciElement findObject() {
			if (file == null)
				return null;
			foreach (Elrevia.SCI.SciObject o in file.Objects) {
				if (o.Positions.StartOffset <= start && o.Positions.EndOffset >= end) {
					Elrevia.SCI.SciElement elem = findObject(o);
					if (elem != null)
						return elem;
				}
			}
			return null;
		}

		/// <summary>
		/// Recurses through namespace declarations and classes that enclose the range and returns
		/// the innermost match. An enclosing class is returned itself when no inner object matches,
		/// unless it is anonymous. A member definition resolves to its member.
		/// </summary>
		Elrevia.SCI.SciElement findObject(Elrevia.SCI.SciObject obj) {
			if (obj is Elrevia.SCI.SciNamespaceDeclaration) {
				Elrevia.SCI.SciNamespaceDeclaration decl = obj as Elrevia.SCI.SciNamespaceDeclaration;
				if (decl.Positions.StartOffset <= start && decl.Positions.EndOffset >= end) {
					foreach (Elrevia.SCI.SciObject o in decl.Objects) {
						if (o.Positions.StartOffset <= start && o.Positions.EndOffset >= end) {
							Elrevia.SCI.SciElement elem = findObject(o);
							if (elem != null)
								return elem;
						}
					}
				}
			} else if (obj is Elrevia.SCI.SciClass) {
				Elrevia.SCI.SciClass cls = obj as Elrevia.SCI.SciClass;
				if (cls.Positions.StartOffset <= start && cls.Positions.EndOffset >= end) {
					foreach (Elrevia.SCI.SciObject o in cls.Objects) {
						if (o.Positions.StartOffset <= start && o.Positions.EndOffset >= end) {
							Elrevia.SCI.SciElement elem = findObject(o);
							if (elem != null)
								return elem;
						}
					}
					if (cls.Kind != Elrevia.SCI.SciElementKind.ANONYMOUS_CLASS)
						return cls;
				}
			} else if (obj is Elrevia.SCI.SciElement) {
				return obj as Elrevia.SCI.SciElement;
			} else if (obj is Elrevia.SCI.SciMemberDefinition) {
				return (obj as Elrevia.SCI.SciMemberDefinition).Member;
			}
			return null;
		}

		public int StartOffset {
			get { return start; }
		}

		public int EndOffset {
			get { return end; }
		}

		public string FilePath {
			get { return path; }
		}

		public int StartLine {
			get { return line; }
		}

		/// <summary>
		/// A loaded result covers one line, so the start line and end line are the same.
		/// </summary>
		public int EndLine {
			get { return line; }
		}

		public int StartColumn {
			get { return 0; }
		}

		public int EndColumn {
			get { return 0; }
		}

		public AptDeclaration Scope {
			get { return declaration; }
		}

		public AptMethod DeclaringMethod {
			get { return null; }
		}

		public AptClass DeclaringClass {
            get { return null; }
		}

		public string Comment {
			get { return null; }

		}

		public AptPosition getSubposition(int offs, int length) {
			return null;
		}

		public bool SourcePosition {
			get { return true; }
		}
		
		public string ScopeName {
			get { return null; }
		}

		/// <summary>
		/// Orders by file path, then by line, and two positions compare as equal if either path is
		/// null. The argument must be an AptPosition, or the cast throws.
		/// </summary>
		public int CompareTo(object o) {
			AptPosition second = (AptPosition)o;
			string thisPath = FilePath;
			string otherPath = second.FilePath;
			if (thisPath != null && otherPath != null) {
				int pathOrder = thisPath.CompareTo(otherPath);
				if (pathOrder != 0)
					return pathOrder;
				else
					return line - second.StartLine;
			}
			return 0;

		}

	}
}
