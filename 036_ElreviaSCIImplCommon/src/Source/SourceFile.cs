/*
 * Represents one source file of a project. It holds the parsed top-level children and extra
 * objects, and it edits the file text through a shared, reference-counted FileUpdater. Callers
 * take an updater with GetUpdater or GetUpdaterWithBody inside a using block and queue text
 * replacements and objects to re-adjust. When the last reference is disposed, DropUpdater splices
 * all replacements into the text in one pass and may decorate the result; it then reparses and
 * rebinds each queued object to its new node. The header-only parse is cached through a weak
 * reference and dropped whenever the text is rewritten, while a full parse is made fresh on each
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Elrevia.SCI.Impl.Common.Tuples;
using VFS;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public class SourceFile:SciFile,SciScope,SciContainer,ChildsHolder,IUpdaterProvider,IDisposable
	{
		[NonSerialized]
		public PlatformFile platformFile;
		[NonSerialized]
		public SourceProject project;
		[NonSerialized]
		private Impl.UserData userData;
		/// <summary>
		/// Top-level namespace declarations and types, in the same order as the file's element
		/// nodes; FileUpdater.Get maps a child to its node by this index.
		/// </summary>
		public Childs childs=new Childs();
		/// <summary>
		/// Extra objects such as directives, rebuilt from the parse tree by AdjustNode.
		/// </summary>
		public ArrayList objects=new ArrayList();
		[NonSerialized]
		private System.WeakReference ps=new WeakReference(null);
		private bool isChanged;
		private bool isDeleted;
		/// <summary>
		/// Incremented by Stamp on each MarkChanged and each text rewrite in DropUpdater.
		/// </summary>
		private long timestamp;
		/// <summary>
		/// True only while SetName is renaming the platform file.
		/// </summary>
		private bool isChanging;
		[NonSerialized]
		private FileUpdater upd;

		public SourceFile (PlatformFile platformFile,SourceProject project)
		{
			this.platformFile=platformFile;
			this.project=project;
			// Disposing the updater right after filling releases its only reference, which runs
			// DropUpdater.
			using (IFileUpdater updater=GetUpdater ()){
				new Filler ().Fill (this,updater.CompilationUnitNode);
			}
		}

		public virtual void Dispose()
		{
			ps = null;
			platformFile = null;
			project = null;
			userData = null;
			childs.Clear();
			childs = null;
			foreach(SourceObjectBase o in objects)
				o.Dispose();
			objects.Clear();
			objects = null;
			upd = null;
		}

		public Helper Helper
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return project.Helper;
			}
		}

		Childs ChildsHolder.GetChilds()
		{
			return childs;
		}

		internal void Clear()
		{
			// Drops all children and marks the file changed, which also bumps the timestamp.
			childs.DropChilds();
			MarkChanged();
		}


		public void MarkChanged()
		{
			isChanged = true;
			Stamp();	
		}
		internal void MarkDeleted()
		{
			isDeleted = true;
		}

		internal bool IsDeleted
		{
			get
			{
				return isDeleted;
			}
		}

		/// <summary>
		/// Returns whether the file changed since the last call and resets the flag.
		/// </summary>
		internal bool ClearChanged()
		{
			bool res = isChanged;
			isChanged = false;
			return res;
		}

		public IFileUpdater GetUpdater()
		{
			// Reuses the live updater when there is one, so nested callers share one queue of
			// edits; each call must be matched by one Dispose.
			if(null == upd)
				upd = new FileUpdater(this, false);
			upd.AddRef();
			return upd;
		}

		public IFileUpdater GetUpdaterWithBody()
		{
			// If a header-only updater is already live, it is upgraded to a full parse instead of
			// a second updater being made.
			if(null == upd)
				upd = new FileUpdater(this,true);
			else
				upd.ParseFull();
			upd.AddRef();
			return upd;	
		}

		#region internal class Modification:IComparable
		/// <summary>
		/// A pending replacement of the range [start, end) by text, in offsets of the text before
		/// any queued edit is applied.
		/// </summary>
		internal class Modification:IComparable
		{
			internal readonly int start;
			internal readonly int end;
			internal readonly string text;
			
			internal Modification (int start,int end,string text)
			{
				this.start=start;
				this.end=end;
				this.text=text;
			}

			int IComparable.CompareTo (object obj)
			{
				Modification other=(Modification)obj;
				// Orders by start, then by end; for example (5,9) sorts before (5,12), which sorts
				// before (7,7).
				return start == other.start? end - other.end : start - other.start;
			}

		}
		#endregion

		#region internal abstract class AbstractGenericFactoryHelper
		internal abstract class AbstractGenericFactoryHelper : AbstractGenericFactory
		{
			protected AbstractGenericFactoryHelper()
			{
			}

			/// <summary>
			/// Tells whether the name equals the default file name of AbstractGenericFactory.
			/// </summary>
			public static bool isWorkingFile(String qualifiedFileName)
			{
				return DEFAULT_FILE_NAME.Equals(qualifiedFileName);
			}
		}
		#endregion

		private bool isWorkingFile(String qualifiedFileName)
		{
			return AbstractGenericFactoryHelper.isWorkingFile(qualifiedFileName);
		}

		/// <summary>
		/// Runs when the last updater reference is released. It applies all queued text
		/// replacements, then rebinds the queued objects to nodes of a fresh parse.
		/// </summary>
		private void DropUpdater ()
		{
			FileUpdater upd=this.upd;
			// The default file gets no code decoration.
			CodeDecorator cd=AsSciFile.QualifiedName == AbstractGenericFactory.DEFAULT_FILE_NAME ? 
                    null : this.Helper.CodeDecorator;

			// The field is cleared first so that GetUpdater below builds a new updater over the
			// rewritten text rather than reusing this one.
			this.upd=null;

			bool changed=false;

			if (upd.modifications.Count > 0){
				if (cd != null)
					cd.Init (this.project);
				// Sorting lets one left-to-right pass copy the unchanged stretches between edits.
				upd.modifications.Sort ();
				StringBuilder s=new StringBuilder ();
				int op=0;
				string text=Text;
				bool decorate=false;
				foreach (Modification m in upd.modifications){
					// An edit that starts before the end of the previous applied edit is dropped;
					// for text abcdef with edits (1,3,X) and (2,4,Y), the second fails 3 <= 2, so
					// the result is aXdef.
					if (op <= m.start){
						string s1=text.Substring (op,m.start - op);
						s.Append (s1);
						// An edit that only puts other words where words stood (a rename), whatever its
						// line ends, is left as written; only the others are decorated.
						if (cd != null && Regex.Replace (text.Substring (m.start,m.end - m.start).Replace ("\r",""),@"\w+","w") != Regex.Replace (m.text.Replace ("\r",""),@"\w+","w")){
							// The marked span is in offsets of the new text, since s already holds
							// everything before the insertion.
							cd.SetModified (s.Length,s.Length + m.text.Length);
							decorate=true;
						}
						s.Append (m.text);
						op=m.end;
					}
				}
				s.Append (text.Substring (op));
				string editedText=s.ToString ();
				string newText;
				// Decorates only when an edit to decorate changed the text.
				if (decorate && !text.Equals (editedText))
					newText=cd.Decorate (editedText, true);
				else
					newText=editedText;
				// SetText also drops the cached parse, so the adjust step below reparses the
				// edited text.
				SetText (newText);
				Stamp ();
			
				changed=true;
			}

			if (upd.modified.Count > 0 || upd.modifiedSpecial.Count > 0 || upd.adjust_file){
				// Releasing the old parse makes the nodes below come from the current text.
				ReleaseNode ();

			// This is a new updater, since this.upd was cleared; disposing it runs DropUpdater
			// again on whatever it queued.
			using (IFileUpdater n=GetUpdater ()){
				foreach (SourceObject obj in upd.modified){
					// A failure to rebind one object is swallowed so that the rest are still
					// adjusted, and its signature is still updated.
					try{
						obj.AdjustNode (n.Get (obj));
					}catch{}
					SourceMember o=obj as SourceMember;
					if (o != null)
						o.UpdateSig ();
				}

				// Each special entry calls its delegate with the object's new node.
				foreach (T<SciObject,SpecialAjust> m in upd.modifiedSpecial)
					m.t2 (n.Get (m.t1));

				if (upd.adjust_file)
					AdjustNode (n.CompilationUnitNode);
			}
				changed=true;
			}
		}

		/// <summary>
		/// Collects edits and objects to re-adjust for one SourceFile and looks up nodes in the
		/// single parse taken when it is created or upgraded. Its Dispose ends the batch when the
		/// reference count reaches zero.
		/// </summary>
		private class FileUpdater:IFileUpdater
		{
			private readonly SourceFile file;
			private IParseResult ps;
			private int refCount;
			internal bool adjust_file;
			private bool body;
			internal readonly ArrayList modifications=new ArrayList ();
			internal readonly ArrayList modified=new ArrayList ();
			internal readonly List<T<SciObject,SpecialAjust>> 
				modifiedSpecial=new List<T<SciObject,SpecialAjust>> ();

			internal FileUpdater (SourceFile f,bool body)
			{
				file=f;
				this.body=body;
				// A full-body parse is made fresh, while the header-only one comes from the file's
				// weak cache.
				if (body)
					ps=file.PsWithBody;
				else
					ps=file.Ps;
			}

			internal void ParseFull()
			{
				// Only a header-only updater is upgraded; one that already has bodies keeps its
				// parse.
				if (!body){
					ps=file.PsWithBody;
				}
			}

			public int References
			{
				get
				{
					return refCount;
				}
			}

			public void AddRef()
			{
				++refCount;
			}

			#region IFileUpdater Members

			INode IFileUpdater.CompilationUnitNode
			{
				get
				{
					return ps.RootNode;
				}
			}

			IList IFileUpdater.Defines
			{
				get
				{
					return ps.Directives;
				}
			}

			IList IFileUpdater.Coments
			{
				get
				{
					return ps.Coments;
				}
			}

			void IFileUpdater.AddToAdjustList(SciObject o)
			{
				// The file itself is flagged so that its extra objects get rebuilt instead of
				// being queued; null is ignored.
				if (o == file)
					adjust_file=true;
				else
				if (o != null)
					modified.Add (o);
			}

			void IFileUpdater.AddToAdjustList(SciObject o, SpecialAjust d)
			{
				modifiedSpecial.Add (new T<SciObject,SpecialAjust> (o,d));
			}

			/// <summary>
			/// Finds the parse node of a model object. It resolves the owner's node recursively,
			/// then picks the child node by the object's index among the owner's children. Objects
			/// that resolve their own node answer directly, and non-source objects give null.
			/// </summary>
			public INode Get(SciObject obj_)
			{
				ICanResolveNode resolver = obj_ as ICanResolveNode;
				if(null != resolver)
					return resolver.Node;

				SourceObject obj;

				if(obj_ is SourceObject)
					obj = (SourceObject)obj_;
				else
					return null;

				SourceObjectBase owner = obj.Owner;
				// Recursion ends at an object with no owner, whose node comes from the root's
				// top-level elements.
				INode node = null != owner ? Get(owner) : null;

				if(null != obj)
				{
					if(obj is SourceParameter)
					{
						ParametersHolder owner_m = owner as ParametersHolder;
						if(null != owner_m)
							return (INode)AlgUtil.Nth(file.Helper.ChildPerformer.Parameters(node), owner_m.GetParameters().Find(obj));
						SourceAccessor owner_a = owner as SourceAccessor;
						// An indexer accessor's parameter is the first parameter node under the
						// accessor's node.
						if(null != owner_a && SciElementKind.PropertyObjectIndexer == owner_a.Kind)
						{
							IEnumerable parameters = file.Helper.ChildPerformer.Parameters(node);
							if(null != parameters)
								return (INode)AlgUtil.Nth(parameters, 0);
						}
					}
					else
						if(obj is SourceInheritance)
					{
						SourceClassPart owner_m = (SourceClassPart)owner;
						return (INode)AlgUtil.Nth(file.Helper.ChildPerformer.Inheritances(node), owner_m.inheritances.Find(obj));
					}
					else
						if(obj is SourceAccessor)
					{
						SourceAccessor acs = (SourceAccessor)obj;
						// Unified indexers and getters map to the get accessor node; every other
						// accessor maps to the set node.
						if((SciElementKind.PropertyUnifiedIndexer == acs.Kind) ||
							(SciElementKind.PropertyGetter == acs.Kind))
							return file.Helper.ChildPerformer.AcessorGet(node);
						else
							return file.Helper.ChildPerformer.AcessorSet(node);
					}
					else
						if(null == owner)
					{
						// A top-level object is found by its index in the file's children, which
						// must line up with the root's element nodes.
						int childIndex = file.childs.Find(obj);
						IList elements = file.Helper.ChildPerformer.FileOrNamespaceElements(ps.RootNode);
						return (INode)elements[childIndex];
					}
				}

				// Members of a class part, DelphiClassB or namespace are found by their index
				// among the owner's children, within the owner node's element list.
				if(owner is SourceClassPart)
				{
					int childIndex = ((SourceClassPart)owner).childs.Find(obj);
					IList elements = file.Helper.ChildPerformer.Class(node);
					return (INode)elements[childIndex];
				}
				if(owner is DelphiClassB)
				{
					int childIndex = ((DelphiClassB)owner).childs.Find(obj);
					IList elements = file.Helper.ChildPerformer.Class(node);
					return (INode)elements[childIndex];
				}
				if(owner is SourceNamespaceDeclaration)
				{
					int childIndex = ((SourceNamespaceDeclaration)owner).childs.Find(obj);
					IList elements = file.Helper.ChildPerformer.FileOrNamespaceElements(node);
					return (INode)elements[childIndex];
				}

				// Any other owner kind gives null.
				return null;
			}

			void IFileUpdater.Replace(int start, int end, string text)
			{
				// An edit with an empty range and a null or empty text is not queued; a null text
				// is stored as an empty string, which makes the edit a deletion.
				if (start != end || text != null && text.Length > 0)
					modifications.Add (new Modification (start,end,text ?? ""));
			}

			string IFileUpdater.FileText
			{
				get
				{
					return file.Text;
				}
			}

			SourceFile IFileUpdater.File
			{
				get
				{
					return file;
				}
			}

			/// <summary>
			/// Every GetUpdater call adds one reference, so the batch is applied only when the
			/// outermost using block ends.
			/// </summary>
			void IDisposable.Dispose()
			{
				--refCount;
				if (refCount == 0)
					file.DropUpdater();
			}


			#endregion
		}

		/// <summary>
		/// Calls to this method are compiled only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional ("DEBUG")]
		internal void CheckConsistency ()
		{
			CheckConsistency (this,Ps.RootNode);
		}

		internal void ReleaseNode ()
		{
			ps = null;
		}

		#region private void CheckConsistency(ChildsHolder ch,INode node)
		/// <summary>
		/// Walks the model children and node children in parallel, reading names from both and
		/// recursing into nested holders. The walk stops at the shorter list and skips lazy
		/// children that are not yet filled.
		/// </summary>
		private void CheckConsistency(ChildsHolder ch,INode node)
		{
			Childs childs = ch.GetChilds();
			LazyChilds lc =  childs as LazyChilds;
			if(null!= lc && !lc.IsFiled())
				return;
			IEnumerator childsenum = childs.GetEnumerator();

			IList nodeenum;
			if(!(ch is SourceFile) && !(ch is SourceNamespaceDeclaration))
				nodeenum = this.Helper.ChildPerformer.Class(node);
			else
				nodeenum = this.Helper.ChildPerformer.FileOrNamespaceElements(node);

			IEnumerator nodechildsenum = nodeenum.GetEnumerator();
			childsenum.Reset();
			nodechildsenum.Reset();

			bool nextchild = childsenum.MoveNext();
			bool nextnodechild = nodechildsenum.MoveNext();

			while(nextchild && nextnodechild)
			{
				SourceObject childobj = (SourceObject)childsenum.Current;
				INode childnode = (INode)nodechildsenum.Current;

				this.Helper.Characteristics.GetName(childnode);
				if(childobj is SourceNamespaceDeclaration)
				{
					string name = ((SourceNamespaceDeclaration)childobj).name;
				}
				else if(childobj is SourceClassPart)
				{
					((SourceClassPart) childobj).GetName();
				}
				else
				{
					((SourceElement) childobj).GetName();
				}

				ChildsHolder cs = childobj as ChildsHolder;
				if(cs != null)
				{
					CheckConsistency(cs,childnode);
				}
				nextchild = childsenum.MoveNext();
				nextnodechild = nodechildsenum.MoveNext();
			}
		}
		#endregion

		/// <summary>
		/// Replaces the extra-object list with one built from the objects under the given node.
		/// </summary>
		protected internal virtual void AdjustNode(INode node)
		{
			objects = new ArrayList();
			foreach(INode childnode in Helper.ChildPerformer.Objects(node))
			{
				SciObject o = Helper.Deep.CreateExtraObject(childnode,this,null);
				objects.Add(o);
			}
		}

		protected internal virtual bool ReadOnly
		{
			get { return false; }
		}
		/// <summary>
		/// Returns the cached header-only parse and reparses the current text with the project
		/// defines when the reference is empty or was collected; ReleaseNode nulls the reference,
		/// so a new one is made here.
		/// </summary>
		internal IParseResult Ps
		{
			get
			{
				if(null == ps)
					ps = new WeakReference(null);
				IParseResult v = (IParseResult)ps.Target;
				if(null == v)
				{
					string text = Text;
					// The second argument is true when the file is not single-byte encoded.
					v = Helper.ParseWithoutBody(platformFile.Name,!platformFile.SingleByteEncoding,text,Defines);
					ps.Target = v;
				}

				return v;
			}
		}
		/// <summary>
		/// Parses the full text, bodies included, on every access; the result is not cached.
		/// </summary>
		internal IParseResult PsWithBody
		{
			get
			{
				string text = Text;

				IParseResult v = Helper.ParseWithBody(platformFile.Name,!platformFile.SingleByteEncoding,text,Defines);

				return v;
			}
		}

		#region IList Coments
		public IList Coments
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IList AttributeSections
		private IList AttributeSections
		{
			get
			{
				return null;
			}
		}
		#endregion

		internal long TimeStamp
		{
			get
			{
				return timestamp;
			}
		}
		internal void Stamp()
		{
			++timestamp;
		}

		/// <summary>
		/// Reports only the first parse error; when there is none, offset is -1 and the message is
		/// null.
		/// </summary>
		internal bool GetError(out int offset, out string errorMesage)
		{
			if(0 == Ps.Errors.Count)
			{
				offset = -1;
				errorMesage = null;
				return false;
			}
			offset = Helper.Characteristics.GetErrorStart(Ps.Errors[0]);
			errorMesage = Helper.Characteristics.GetErrorText(Ps.Errors[0]);
			return true;
		}

		internal void CollectNamespacesAndClasses()
		{
			CollectNamespacesAndClassesRec(childs);
	}
		/// <summary>
		/// Registers each namespace declaration, recursively, and each class part found at file or
		/// namespace level with the project; class parts are not descended into.
		/// </summary>
		private void CollectNamespacesAndClassesRec(IEnumerable childs)
		{
			foreach(SourceObject obj in childs)
			{

				if(obj is SourceNamespaceDeclaration)
				{
					SourceNamespaceDeclaration nsd = (SourceNamespaceDeclaration)obj;
					project.AddNamespaceDeclaration(nsd,false);
					CollectNamespacesAndClassesRec(nsd.childs);
				}
				else if(obj is SourceClassPart)
				{
					SourceClassPart sourceclass = (SourceClassPart)obj;
					project.AddClassDeclaration(sourceclass,false);
				}
			}
		}

		private string[] Defines
		{
			get
			{
				// Without a project, parsing uses no defines.
				if(null == project)
					return new string[0];
				return project.Defines;
			}
		}

		internal string Text
		{
			get
			{
				return platformFile.Text;
			}
		}

		/// <summary>
		/// Project events are skipped while the text is written, and the flag is reset even if the
		/// write throws; the cached parse is dropped because it no longer matches the text.
		/// </summary>
		private void SetText(string s)
		{
			SourceProject.skipEvents = true;
			try
			{
				platformFile.Text = s;
				ReleaseNode();
			}
			finally
			{
				SourceProject.skipEvents = false;
			}
		}


		internal ArrayList Classes()
		{
			ArrayList l = new ArrayList();
			Classes(l);
			return l;
		}
		/// <summary>
		/// Appends only the top-level type children; types inside namespaces are not included.
		/// </summary>
		internal ArrayList Classes(ArrayList list)
		{
			foreach(SciObject obj in childs)
			{				
				SciElement el = obj as SciElement;
				if(null != el)
				{
					switch(el.Kind)
					{
						case SciElementKind.Class:
						case SciElementKind.ClassPart:
						case SciElementKind.Interface:
						case SciElementKind.ValueType:
						case SciElementKind.Enum:
						case SciElementKind.Delegate:
						case SciElementKind.DelphiSimpleType:
						case SciElementKind.DelphiClass:
							list.Add(obj);
							break;
					}
				}
			}
			return list;
		}
		#region private SourceObjectBase Paste(SciObject obj, SciObject anchor, bool before)
		private SourceObjectBase Paste(SciObject obj,SciObject anchor, bool before)
		{
			if(obj is SciDirective)
				return PasteDirective((SciDirective)obj,anchor, before);
			else if(obj is SourceObject)
				return PasteObject((SourceObject)obj,anchor, before);
			else
				return null;
		}
		#endregion

		/// <summary>
		/// Inserts the namespace text at offset 0 and registers the new declaration. Both it and
		/// the file are queued, so that on release the declaration binds to its node and the file
		/// rebuilds its extra objects.
		/// </summary>
		internal SourceNamespaceDeclaration CreateNSDeclaration (string name)
		{
			using (IFileUpdater updater=GetUpdater ()){
				string text=Helper.Write.GenerateNamespaseDeclaration (name);
				updater.Replace (0,0,text);
				SourceNamespaceDeclaration nsd=Helper.IElementFactory.CreateNamespaceDeclaration (name,this,null);
				childs.Add (nsd);
				project.AddNamespaceDeclaration (nsd,false);
				updater.AddToAdjustList (nsd);
				updater.AddToAdjustList (this);
				return nsd;
			}
		}

        #region internal SourceObject PasteObject(SciObject o, SciObject anchor, bool before)
        /// <summary>
        /// Copies the object, clones it into this file as a new top-level child, and appends its
        /// text at the end of the file. It then carries over the tag list text from the copy and
        /// queues the result so that it binds to its node.
        /// </summary>
        internal SourceObject PasteObject(SciObject o,SciObject anchor, bool before)
		{
			SourceObject newObj = (SourceObject) o.Copy();

			string textToInsert = newObj.GetTextToPaste(SciElementKind.SourceFile);

			SourceObject result=newObj.CloneTo(this, null);
			//repair structural scopes
			if(result is SourceMember)
				((SourceMember)result).UpdateSig();
			if(result is SourceElement)
				project.CurrentProjectChange.FixAdded((SourceElement)result);

			using (IFileUpdater updater=GetUpdater ())  
			{
				// The text goes at the end of the file, matching the new child's place at the end
				// of childs.
				updater.Replace (Text.Length,Text.Length,textToInsert);
				childs.Add (result);
			}
			if(result is SourceElement)
			{
				// Unless an outer updater is held, the append has already been applied when this
				// second scope opens.
				using (IFileUpdater updater=GetUpdater ())
				{
					((SourceElement)result)
						.tagList.SetTextExternal(((SourceElement)newObj).tagList.GetText ());
					updater.AddToAdjustList (result);
				}
			}
			else if(result is SourceClassPart)
			{
				using (IFileUpdater updater=GetUpdater ())
				{
					((SourceClassPart)result)
						.tagList.SetTextExternal(
							((SourceClassPart)newObj).tagList.GetText ());
					updater.AddToAdjustList (result);
				}
			}

			return result;
		}
		#endregion

		#region private SourceObjectBase PasteDirective(SciDirective obj, SciObject anchor, bool before)
		/// <summary>
		/// Lets the language writer insert the directive, rebuilds the extra objects from a fresh
		/// parse, and returns the directive that starts at the reported offset, or null if none
		/// does.
		/// </summary>
		private SourceObjectBase PasteDirective(SciDirective obj,SciObject anchor, bool before)
		{
			string textToInsert = ((SourceObject)obj).GetTextToPaste(SciElementKind.SourceFile);
			int dirStart;
			using (IFileUpdater updater=GetUpdater ())
				dirStart=Helper.Write.PasteDirective(updater.CompilationUnitNode, textToInsert,anchor,before, updater);

			// With no outer updater held, the first scope's release has applied the insert, so
			// this parse includes the new directive.
			using (IFileUpdater updater=GetUpdater ())
				AdjustNode(updater.CompilationUnitNode);

			foreach(SourceObjectBase o in objects)
				if(o is SciDirective && (o.GetPositions().StartOffset == dirStart))
					return o;

			return null;
		}
		#endregion

		private bool ContainsPosition(SciObject objToTest, int offset)
		{
			SciTextPositions pos = objToTest.Positions;
			return pos.StartOffset <= offset && pos.EndOffset >= offset;
		}
		#region private SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		/// <summary>
		/// Delegates to the first top-level child whose inclusive span holds the offset, and
		/// returns null when none does.
		/// </summary>
		private SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			foreach(SourceObject obj in childs)
			{
				SciTextPositions pos = obj.GetPositions();
				if(pos.StartOffset <= offset && pos.EndOffset >= offset)
				{
					return obj.ObjectAtPosition(level, offset);
				}
			}
			return null;
		}
		#endregion

		#region private void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
		private void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			foreach(SourceObject obj in childs)
				obj.Visit(visitor,inDelarationsOnly);
		}
		#endregion

		public void Delete()
		{
			// Cleans the model, removes the file from the project's table and removes the platform
			// file, then flags it as deleted.
			FileCleaner.Instance.Clean(this);
			project.files.Remove(platformFile);
			platformFile.Remove();
			MarkDeleted();
		}

		public string GetName() { return platformFile.Name; }

		public void SetName(string newName)
		{
			SourceProject.skipEvents = true;
			isChanging = true;
			try
			{
				// A VFSCanNotException leaves the old name in place; both flags are reset in every
				// case.
				platformFile.Name = newName;
			}
			catch(VFSCanNotException){}
			finally
			{
				isChanging = false;
				SourceProject.skipEvents = false;
			}
		}

		#region SciFile Members
		bool SciFile.ContainsString(string sample)
		{
			return false;
		}

		SciObject SciFile.ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			return ObjectAtPosition(level, offset);
		}

		SciObject SciFile.ObjectAtPosition(int offset)
		{
			return ObjectAtPosition(SciObjectAtPositionLevel.Type,offset);
		}
		#endregion
		#region SciFile Members
		long SciFile.TimeStamp
		{
			get
			{
				return timestamp;
			}
		}

		string SciFile.Name
		{
			get
			{
				return GetName();
			}
			set
			{
				SetName(value);
			}
		}

		IEnumerable SciFile.Classes
		{
			get
			{
				return Classes();
			}
		}

		string SciFile.QualifiedName
		{
			get
			{
                return platformFile.FullName;
			}
		}

		bool SciFile.CanSetName(string value)
		{
			return false;
		}
		#endregion

		#region SciScope Members
		IEnumerable SciScope.DeclaredElements
		{
			get
			{
				return childs;
			}
		}

		bool SciScope.IsDeleted
		{
			get
			{
				return IsDeleted;
			}
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
		{
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor)
		{
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
		{
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor)
		{
		}

		void SciScope.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			Visit(new FilteredVisitor(visitor, referencedElement),false);
		}

		void SciScope.VisitReferences(SciReferenceVisitor visitor)
		{
			Visit(visitor,false);
		}
		#endregion
		#region SciContainer Members

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return true;
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return Paste(obj, anchor, before);
		}

		IEnumerable SciContainer.Objects
		{
			get
			{
				// Returns a new list with the extra objects first, then the children.
				ArrayList arr = new ArrayList();
				arr.AddRange(objects);

				foreach(object obj in childs)
				{
					arr.Add(obj);
				}

				return arr;
			}
		}

		#endregion
		#region internal string Language
		internal string Language
		{
			get
			{
				return project.Language;
			}
		}
		#endregion

		internal bool IsChanging
		{
			get { return isChanging; }
		}
		#region SciObject Members
		bool SciObject.ReadOnly
		{
			get
			{
				return ReadOnly;
			}
		}

		SciTextPositions SciObject.Positions
		{
			get
			{
				// The end offset is inclusive, so an empty file gives (0, -1).
				return new SciTextPositions(0, Text.Length-1);
			}
		}

		SciObject SciObject.Copy()
		{
			return null;
		}

		SciScope SciObject.ContainingScope
		{
			get
			{
				return null;
			}
		}
		SciFile     SciObject.ContainingFile
		{
			get
			{
				return null;
			}
		}


		bool SciObject.CanReplace(SciObject newObj)
		{
			return false;
		}

		bool SciObject.CanDelete()
		{
			return false;
		}

		SciObject SciObject.Replace(SciObject newObj)
		{
			return null;
		}

		SciObject SciObject.Cut()
		{
			return null;
		}

		void SciObject.Delete()
		{
			Delete();
		}

		bool SciObject.CanCut()
		{
			return false;
		}

		SciUserData SciObject.UserData
		{
			get
			{
				if(null == userData)
					userData = new Impl.UserData();
				return userData;
			}
		}

		SciProject SciObject.Project
		{
			get
			{
				return project;
			}
		}



		string SciObject.GetText()
		{
			return Text;
		}

		string SciObject.Language
		{
			get
			{
				return Language;
			}
		}


		#endregion
		private SciFile AsSciFile
		{
			get
			{
				return this;
			}
		}

		private SciScope AsSciScope
		{
			get
			{
				return this;
			}
		}

		private SciObject AsSciObject
		{
			get
			{
				return this;
			}
		}

		private SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
	
		public string GetText()
		{
			return Text;
		}
	}
}
