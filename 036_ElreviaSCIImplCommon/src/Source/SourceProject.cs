/*
 * Builds and maintains a source-level model of a platform project. It keeps a map from platform
 * files to parsed source files, a namespace tree whose root is built from the project's default
 * namespace, and a pending change delta. Loading happens once, under the model's monitor: every
 * source file is parsed, and member signatures are updated only after all files are in. A nested
 * listener reacts to platform add, remove, change and property events by updating the file map,
 * marking files changed or recording new elements in the delta. Qualified-name lookups walk the
 * tree and are memoized with weak references, plus a not-found set that is emptied on every model
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Util;
using Elrevia.SCI.Impl;
using VFS;

namespace Elrevia.SCI.Impl.Common.Source
{
	public abstract class SourceProject : SciProjectExt, SciProject
	{
		/// <summary>
		/// Registers itself with the platform project when constructed, so it receives events until
		/// OnDelete removes it. EntityRemoved, EntityChanged, PropertyChanged and EntityAdded first
		/// fire SomethingChanged, which also empties the project's not-found cache. They then
		/// return early while skipEvents is set or before the project has loaded, so events from
		/// CreateFile or from before the first load never touch the file map.
		/// </summary>
		class MyListener : EntityListener
		{
			readonly SourceProject project;

			internal MyListener(SourceProject project)
			{
				this.project = project;

				project.platformProject.AddEntityListener (this);
			}

			/// <summary>
			/// Renames are not tracked; the external rename variant forwards here too.
			/// </summary>
			public void EntityRenamed (PlatformEntity entity, string oldName)
			{
			}

			/// <summary>
			/// Only a source file already in the map is handled: it is cleaned, dropped from the
			/// map and marked deleted. Find(qualifiedName) then discards cached elements whose
			/// containing file reports deleted.
			/// </summary>
			public void EntityRemoved (PlatformEntity entity)
			{
				SciModelImpl.Instance.FireSomethingChanged ();
				if (skipEvents)
					return;
				if (!project.isProjectLoaded)
					return;

				PlatformFile file = entity as PlatformFile;
				if (file != null && file.IsSource) {

					SourceFile sourceFile = project.Find (file);

					if (sourceFile != null) {
						FileCleaner.Instance.Clean (sourceFile);
						project.RemoveFile (sourceFile);
						sourceFile.MarkDeleted ();
					}
				}
			}

			/// <summary>
			/// Marks the matching loaded source file changed; a change to the project entity itself
			/// also runs the onProjectChanged hook.
			/// </summary>
			public void EntityChanged (PlatformEntity entity)
			{
				SciModelImpl.Instance.FireSomethingChanged ();
				if (skipEvents)
					return;
				if (!project.isProjectLoaded)
					return;

				PlatformFile file = entity as PlatformFile;
				if (file != null && file.IsSource) {
					SourceFile sourceFile = project.Find (file);
					if (sourceFile != null)
						sourceFile.MarkChanged ();
				}

				if (entity is PlatformProject)
					onProjectChanged ();
			}

			/// <summary>
			/// A change of defines marks every loaded file changed. A change of default namespace
			/// rebuilds the root through TotalUpdate and then clears every file. Every property
			/// change, handled or not, reaches the onProjectChanged hook.
			/// </summary>
			public void PropertyChanged (PlatformProjectProperty p)
			{
				SciModelImpl.Instance.FireSomethingChanged ();
				if (skipEvents)
					return;
				if (!project.isProjectLoaded)
					return;

				switch (p) {
		
				case PlatformProjectProperty.PROJECT_DEFINES:
					{
						ICollection files = project.files.Values;
						foreach (SourceFile f in files)
							f.MarkChanged ();

						break;
					}
				case PlatformProjectProperty.PROJECT_DEFAULT_NAMESPACE:
					project.TotalUpdate ();
					foreach (SourceFile f in project.files.Values)
						f.Clear ();

					break;
				}

				onProjectChanged ();
			}

			/// <summary>
			/// Forwards to the outer project's virtual hook, which does nothing unless a subclass
			/// overrides it.
			/// </summary>
			void onProjectChanged ()
			{
				project.onProjectChanged ();
			}

			/// <summary>
			/// The empty table passed to ProcessFile means a fresh SourceFile is always parsed.
			/// Signatures are updated only after the whole file is processed. Then each element the
			/// file already holds is recorded as added in the current delta, with class parts
			/// recorded as their classes and unfilled lazy containers not expanded.
			/// </summary>
			public void EntityAdded (PlatformEntity entity)
			{
				SciModelImpl.Instance.FireSomethingChanged ();
				if (skipEvents)
					return;
				if (!project.isProjectLoaded)
					return;

				PlatformFile file = entity as PlatformFile;
				if (file != null && file.IsSource) {
					ArrayList mList = new ArrayList ();
					SourceFile sf = project.ProcessFile (file, mList, new Hashtable ());
					foreach (SourceMember m in mList)
						m.UpdateSig ();

					ArrayList sciObjects = new ArrayList ();
					// Fold with COLLECT_CHILDS gathers the file and its descendants into
					// sciObjects; only SciElement items are then passed to FixAdded.
					AlgUtil.Fold (new ArrayList{ sf }, sciObjects, COLLECT_CHILDS);
					foreach(object o in sciObjects)
						if (o is SciElement)
							project.CurrentProjectChange.FixAdded ((SciElement)o);

				}

			}

			public void EntityRenamedExternaly (PlatformEntity entity, String oldName)
			{
				EntityRenamed (entity, oldName);
			}

			public void EntityRemovedExternaly (PlatformEntity entity)
			{
				EntityRemoved (entity);
			}

			/// <summary>
			/// Unlike EntityChanged, this ignores skipEvents, and it leaves a file alone while that
			/// file reports IsChanging.
			/// </summary>
			public void EntityChangedExternaly (PlatformEntity entity)
			{
				SciModelImpl.Instance.FireSomethingChanged ();
				if (!project.isProjectLoaded)
					return;

				PlatformFile file = entity as PlatformFile;
				if (file != null && file.IsSource) {
					SourceFile sourceFile = project.Find (file);
					if (sourceFile != null && !sourceFile.IsChanging) {
						sourceFile.MarkChanged ();
						// its parse is of the old text: an edit before the next parse (a .dpr the IDE rewrote) would land at old offsets
						sourceFile.ReleaseNode ();
					}
				}

				if (entity is PlatformProject)
					onProjectChanged ();
			}

			public void EntityAddedExternaly (PlatformEntity entity)
			{
				EntityAdded (entity);
			}

			/// <summary>
			/// References are not tracked by this listener.
			/// </summary>
			public void ReferenceAdded (PlatformReference reference)
			{
			}

			public void ReferenceRemoved (PlatformReference reference)
			{
			}
		}

		/// <summary>
		/// Set to null by OnDeleteSpecific, after which Name answers from the saved name field.
		/// </summary>
		public PlatformProject platformProject;
		SourceNamespace root;

		MyListener listener;

		public abstract Helper Helper {get;}

		/// <summary>
		/// Static, so it is shared by every SourceProject. CreateFile sets it while creating a
		/// platform file so the listener skips the events that creation raises; CreateFile
		/// registers the new file in the map itself.
		/// </summary>
		internal static bool skipEvents = false;

		ProjectChange projectChange;
		bool isProjectLoaded;
		string name;

		/// <summary>
		/// Holds the thread started by StartLoading; a later call with a null callback aborts and
		/// joins it.
		/// </summary>
		volatile Thread loaderThread;

		/// <summary>
		/// Keyed by PlatformFile with SourceFile values; filled by ProcessFile and CreateFile, and
		/// emptied of a file when the listener sees its removal.
		/// </summary>
		protected internal Hashtable files = new Hashtable ();

		/// <summary>
		/// The listener is registered and the root is built from the current default namespace
		/// right away, but no file is parsed until EnsureProjectLoaded runs.
		/// </summary>
		protected internal SourceProject (PlatformProject platformProject)
		{
			this.platformProject = platformProject;
			listener = new MyListener (this);
			root = CreateRootNamespace ();
			// OnDelete unsubscribes with a new delegate for the same target and method, which
			// delegate equality treats as the same handler.
			SciModelImpl.Instance.SomethingChanged += new SciModelImpl.SomethingChange (clear_notFound_cashe);

		}

		void clear_notFound_cashe ()
		{
			notFound.Clear ();
		}

		/// <summary>
		/// The model monitor is reentrant, so the loader thread, which already holds it, can call
		/// this. isProjectLoaded is set only after every file is parsed and every signature
		/// updated, so the listener ignores events until loading has finished.
		/// </summary>
		public virtual void EnsureProjectLoaded ()
		{
			bool lockTaken = false;
			try {
				Monitor.Enter (SciModelAccess.Model, ref lockTaken);
				if (!isProjectLoaded) {
				
					Hashtable ht = new Hashtable ();
					CreateFilesRec (platformProject, ht);

					// ft stays empty here, so each ProcessFile call parses a new SourceFile.
					Hashtable ft = new Hashtable ();
					IList list = new ArrayList ();
		
					foreach (PlatformFile f in ht.Values)
						ProcessFile (f, list, ft);

					foreach (SourceMember m in list)
						m.UpdateSig ();

					isProjectLoaded = true;
				}
			} finally {
				if (lockTaken)
					Monitor.Exit (SciModelAccess.Model);
			}

		}

		/// <summary>
		/// A null callback only stops a running loader. Otherwise the callback receives this
		/// project once it is loaded, and it is called at once if the project is already loaded.
		/// </summary>
		public void StartLoading (Action<SciProject> loaded)
		{
			if (loaded == null) {
				if (loaderThread != null) {
					loaderThread.Abort ();
					loaderThread.Join ();
				}
				return;
			} 

			if (!isProjectLoaded) {

				// Lock followed at once by Release only tests whether the model can be locked now.
				// If so, and the caller does not hold the model's monitor (the new thread would wait
				// for it), loading runs on a new thread; otherwise it runs on the calling thread.
				if (!Monitor.IsEntered (SciModelAccess.Model) && SciModelAccess.Model.Lock ()) {
					SciModelAccess.Model.Release ();

					// The thread takes the model monitor itself, and loaded runs only after the
					// monitor has been released.
					loaderThread = new Thread (() => {
						bool lockTaken = false;
						try {
							Monitor.Enter (SciModelAccess.Model, ref lockTaken);
							EnsureProjectLoaded ();
						} finally {
							if (lockTaken)
								Monitor.Exit (SciModelAccess.Model);
						}
						loaded (this);
					});

					loaderThread.Name = "EnsureProjectLoaded";
					loaderThread.Priority = ThreadPriority.Highest;
					loaderThread.Start ();
					Thread.CurrentThread.Priority = ThreadPriority.Lowest;
				} else {
					EnsureProjectLoaded ();
					loaded (this);
				}

				return;
			} 
			loaded (this);

		}






		internal string[] Defines {
			get {
				return platformProject.Defines;
			}
		}

		public string DefaultNamespace {
			get {
				if (platformProject.DefaultNamespace.Equals (String.Empty))
					return String.Empty;
				else
					return platformProject.DefaultNamespace;
			}
		}

		/// <summary>
		/// For a default namespace "A.B" this yields "A.B.", and for an empty one it yields the
		/// empty string, so it can be prefixed to a relative name either way.
		/// </summary>
		internal string DefaultNamespacePreffix {
			get {
				if (platformProject.DefaultNamespace.Equals (String.Empty))
					return String.Empty;
				else
					return platformProject.DefaultNamespace + '.';
			}
		}

		/// <summary>
		/// The root is replaced at once. Unless a total update is already pending, the delta is
		/// emptied, the old root is recorded deleted and the new one added, and only then is
		/// total-update mode switched on. This order matters because in that mode every later Fix
		/// call is ignored.
		/// </summary>
		internal void TotalUpdate ()
		{
			SciElement oldRoot = root;
			root = CreateRootNamespace ();

			if (CurrentProjectChange.IsTotalUpdate)
				return;

			CurrentProjectChange.Clear ();
			CurrentProjectChange.FixDeleted (oldRoot);
			CurrentProjectChange.FixAdded (root);
			CurrentProjectChange.TotalUpdate ();
		}

		/// <summary>
		/// With no default namespace the root is a plain root namespace. Otherwise a chain of
		/// default-namespace nodes is built, and the last node is swapped for a root namespace of
		/// the same name under the same parent. Example: "A.B" gives an unnamed default node, then
		/// A (default), then B (root), and the unnamed top node is returned.
		/// </summary>
		protected virtual SourceNamespace CreateRootNamespace ()
		{
			if (platformProject.DefaultNamespace.Equals (String.Empty))
				return new SourceRootNamespace (String.Empty, null, this);

			SourceNamespace value;

			SourceNamespace parent = value = new SourceDefaultNamespace (String.Empty, null, this);
			foreach (string n in platformProject.DefaultNamespace.Split ('.')) {
				SourceDefaultNamespace child = new SourceDefaultNamespace (n, parent, this);

				parent.AddChild (child);
				parent = child;
			}

			// A non-empty default namespace splits into at least one segment, so the deepest node
			// always has a parent here.
			SourceNamespace p = (SourceNamespace)parent.parent;
			p.RemoveChild (parent);
			p.AddChild (new SourceRootNamespace(parent.name, p, this));

			return value;
		}

		/// <summary>
		/// The add and remove methods below resolve the virtual element through GetVE and attach or
		/// detach the declaration; removals pass false so nothing is added to the delta.
		/// </summary>
		internal void AddNamespaceDeclaration (SourceNamespaceDeclaration nd, bool addToDelta)
		{
			SourceNamespace ns = (SourceNamespace)GetVE (nd, addToDelta);
			ns.AddNamespaceDeclaration (nd);
		}

		internal void AddClassDeclaration (SourceClassPart cd, bool addToDelta)
		{
			SourceClass cls = (SourceClass)GetVE (cd, addToDelta);
			cls.AddClassDeclaration (cd);
		}

		internal void RemoveNamespaceDeclaration (SourceNamespaceDeclaration nd)
		{
			SourceNamespace ns = (SourceNamespace)GetVE (nd, false);
			ns.RemoveNamespaceDeclaration (nd);
		}

		internal void RemoveClassDeclaration (SourceClassPart cls)
		{
			SourceClass sc = (SourceClass)GetVE (cls, false);
			sc.RemoveClassDeclaration (cls);
		}

		/// <summary>
		/// Maps a namespace declaration or class part to its virtual element, creating any element
		/// that is missing. A top-level object's name is split on dots and walked from the default
		/// namespace's element, which is the root when the default namespace is empty because
		/// Find("") returns the root. A nested object first resolves its owner recursively, then
		/// finds or creates one child named by its whole name or signature. Example: a top-level
		/// declaration "X.Y" under default namespace "A" walks A, then X, then Y.
		/// </summary>
		public VirtualElement GetVE (SourceObject obj, bool addToDelta)
		{

			SourceObject cOwner = (SourceObject)obj.Owner;

			String cName;
			if (obj is SourceNamespaceDeclaration)
				cName = ((SourceNamespaceDeclaration)obj).name;
			else
				cName = SourceClassPart.GetSignature ((SourceClassPart)obj);

			if (cOwner == null) {
				VirtualElement p = (VirtualElement)Find (DefaultNamespace);

				foreach (string n in cName.Split ('.')) {
					VirtualElement old = find (p.ChildVirtualElements, n);
					if (old == null)
						p = p.CreateChild (obj, n, addToDelta);
					else
						p = old;

				}

				return p;
			} else {
				VirtualElement parent = GetVE (cOwner, addToDelta);
				VirtualElement old = find (parent.ChildVirtualElements, cName);
				if (old == null)
					return parent.CreateChild (obj, cName, addToDelta);
				else
					return old;

			}
		
		}

		/// <summary>
		/// Returns null for a platform file that is not in the map.
		/// </summary>
		private SourceFile Find (PlatformFile file)
		{
			if (!files.Contains (file))
				return null;

			return (SourceFile)files [file];
		}

		internal void RemoveFile (SourceFile f)
		{
			files.Remove (f.platformFile);
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive name comparison; the first match wins.
		/// </summary>
		internal static VirtualElement find (IEnumerable e, string name)
		{
			foreach (VirtualElement ve in e) {
				if (ve.name.Equals (name))
					return ve;
			}
			return null;
		}

		/// <summary>
		/// Only this project's Files are scanned. Keys are full names, so Hashtable.Add throws if
		/// two files share a full name.
		/// </summary>
		private void CreateFilesRec (PlatformProject pproject, Hashtable ht)
		{

			foreach (PlatformFile file in pproject.Files) {
				if (file.IsSource)
					ht.Add (file.FullName, file);
			}

		}

		/// <summary>
		/// If ht already holds a SourceFile under this full name, that file is reused and rebound
		/// to this platform file and project. Otherwise the factory creates a new one and its
		/// members are appended to list for the caller's later UpdateSig pass. Either way the file
		/// enters the map and registers its namespaces and classes. Any exception is caught and the
		/// result so far is returned, which is null if creation itself threw.
		/// </summary>
		private SourceFile ProcessFile (PlatformFile file, IList list, Hashtable ht)
		{
			SourceFile result = null;
			try {
				if (ht.ContainsKey (file.FullName)) {
					result = (SourceFile)ht [file.FullName];
					result.platformFile = file;
					result.project = this;
				} else {
					result = Helper.IElementFactory.CreateSourceFile (file, this);
					AlgUtil.Fold (result.childs, list, COLLECT_MEMBERS);
				}
				files.Add (file, result);

				result.CollectNamespacesAndClasses ();
			} catch (Exception) {
			}
			return result;
		}

		/// <summary>
		/// Fold step that adds elements, and the class of each class part, then descends into
		/// containers unless they are lazy and not yet filled.
		/// </summary>
		internal static readonly AlgUtil.TwoParam COLLECT_CHILDS = new AlgUtil.TwoParam (collect_childs);

		/// <summary>
		/// Fold step that collects members. It descends only into ChildsHolder items, whose Objects
		/// it reads through SciContainer, and skips unfilled lazy children.
		/// </summary>
		internal static readonly AlgUtil.TwoParam COLLECT_MEMBERS = new AlgUtil.TwoParam (collect_members);

		private static object collect_childs (object collected, object item)
		{
			IList l = (IList)collected;

			if (item is SciElement)
				l.Add (item);
			else if (item is SciClassPart)
				l.Add (((SciClassPart)item).CorrespondingClass);


			if (item is SciContainer) {
				if (item is LazyChilds && !((LazyChilds)item).IsFiled ())
					return l;

				l = (IList)AlgUtil.Fold (((SciContainer)item).Objects, l, COLLECT_CHILDS);
			}

			return l;
		}

		private static object collect_members (object collected, object item)
		{
			IList l = (IList)collected;

			if (item is SciMember) {
				l.Add (item);

			} else if (item is ChildsHolder) {
				Childs childs = ((ChildsHolder)item).GetChilds ();
				if (childs is LazyChilds && !((LazyChilds)(Object)childs).IsFiled ())
					return l;

				l = (IList)AlgUtil.Fold (((SciContainer)item).Objects, l, COLLECT_MEMBERS);
			}

			return l;
		}

		/// <summary>
		/// Maps a qualified name to a WeakReference, so cached elements can still be collected.
		/// notFound remembers misses until the next SomethingChanged clears it.
		/// </summary>
		Hashtable elementCash = new Hashtable();
		Dictionary<string, object> notFound = new Dictionary<string, object>();

		/// <summary>
		/// A null name gives null and "" gives the root. A live cache entry is returned unless it
		/// is deleted, renamed, or its file is deleted; for a class the file check applies only
		/// when the class has a single part. Such entries are dropped and the tree is searched
		/// again. A name with no cache entry but a notFound entry returns null without a walk.
		/// </summary>
		internal SciElement Find (string qualifiedName)
		{
			if (qualifiedName == null)
				return null;

			if (qualifiedName.Length == 0)
				return root;


			SciElement sciElement;

			if (elementCash.Contains(qualifiedName))
			{
				sciElement = (SciElement) ((WeakReference) elementCash[qualifiedName]).Target;
				if (sciElement != null && !sciElement.Deleted && sciElement.QualifiedName.Equals(qualifiedName))
				{
					if ((!(sciElement is SciClass) && sciElement.ContainingFile != null  && ((SciFile) sciElement.ContainingFile).IsDeleted) ||
						(sciElement is SciClass && ((SciClass) sciElement).IsSingleParted && ((SciFile) sciElement.ContainingFile).IsDeleted)) 
						elementCash.Remove(qualifiedName);
					else
						return sciElement;
				}
				else
				{
					elementCash.Remove(qualifiedName);
				}
			}
			else if(notFound.ContainsKey(qualifiedName))
			{
				return null;
			}
			sciElement = Find(qualifiedName, root);
			if (sciElement != null) 
			{
				elementCash[qualifiedName] = new WeakReference(sciElement);
			}
			else
			{
				notFound.Add(qualifiedName, string.Empty);
			}
			return sciElement;
		}

		

		/// <summary>
		/// Walks children and caches every element it sees. An exact match returns that element. A
		/// prefix match on "name." descends into the element if it is a container or a method's
		/// body, and otherwise ends the search with null, with no backtracking. Example: "A.B.m"
		/// matches prefix "A.", then "A.B.", then "A.B.m".
		/// </summary>
		private SciElement Find(string qualifiedName, SciContainer container)
		{
			{
				foreach (SciObject child in container.Objects)
				{

					SciElement sciElement = child as SciElement;
					if (sciElement != null)
					{
						string name = sciElement.QualifiedName;

						elementCash[name] = new WeakReference(sciElement);

						if (name.Equals(qualifiedName))
							return sciElement;

						if (qualifiedName.StartsWith(name + '.'))
						{

							SciContainer subContainer = sciElement as SciContainer;
							if (subContainer == null)
								if (sciElement is SciMethod)
									subContainer = ((SciMethod) sciElement).Body;

							if (subContainer != null)
								return Find(qualifiedName, subContainer);

							return null;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This project is searched first, then each dependency in the order the model returns
		/// them; the first hit wins. The local Find does not call EnsureProjectLoaded.
		/// </summary>
		protected virtual SciClass FindKnownClass (string qualifiedName)
		{
			SciClass cls = Find (qualifiedName) as SciClass;
			if (cls != null)
				return cls;


			foreach (SciProject p in SciModelAccess.Model.GetDependencies (this)) {
				cls = p.FindClass (qualifiedName);
				if (cls != null)
					return cls;
			}

			return null;
		}

		protected virtual SciElement FindKnownElement (string qualifiedName)
		{
			SciElement elem = Find (qualifiedName);
			if (elem != null)
				return elem;


			foreach (SciProject p in SciModelAccess.Model.GetDependencies (this)) {
				elem = p.FindElement (qualifiedName);
				if (elem != null)
					return elem;
			}

			return null;
		}

		/// <summary>
		/// Hands the pending delta to the caller and detaches it, so the next CurrentProjectChange
		/// access starts an empty one; returns null if none was created.
		/// </summary>
		SciProjectChange SciProjectExt.RealeseProjectChange ()
		{
			ProjectChange pch = projectChange;
			projectChange = null;
			return pch;
		}

		/// <summary>
		/// Stops listening and drops the cache-clearing subscription before the subclass cleanup
		/// runs.
		/// </summary>
		void SciProjectExt.OnDelete ()
		{
			platformProject.RemoveEntityListener (listener);
			SciModelImpl.Instance.SomethingChanged -= new SciModelImpl.SomethingChange (clear_notFound_cashe);
			OnDeleteSpecific ();
		}

		void SciProjectExt.PrepareForReload ()
		{
		}

		bool SciProjectExt.ParsingEnabled {
			get { return true; }
			set { }
		}

		PlatformProject SciProjectExt.PlatformProject {
			get { return platformProject; }
		}

		/// <summary>
		/// Runs the helper's updater for each file that is not deleted and whose ClearChanged
		/// returns true.
		/// </summary>
		void SciProjectExt.SynchronizeSource ()
		{
			foreach (SourceFile f in files.Values)
				if (!f.IsDeleted && f.ClearChanged ())
					this.Helper.SourceUpdater.Update (f);
		}

		public virtual IEnumerable<SciProject> GetLanguageSpecificReferences ()
		{
			return new List<SciProject>();
		}

		/// <summary>
		/// Disposes the root and every file and drops the caches. The platform project's name is
		/// saved before the reference is nulled, so Name still answers afterward.
		/// </summary>
		protected virtual void OnDeleteSpecific ()
		{
			if (root != null) {
				root.Dispose ();
				root = null;
			}

			foreach (SourceFile f in files.Values)
				f.Dispose ();
			files.Clear ();

			if (projectChange != null) {
				projectChange.Clear ();
				projectChange = null;
			}

			if (elementCash != null) {
				elementCash.Clear ();
				elementCash = null;
			}
			if (notFound != null)
			{
				notFound.Clear();
				notFound = null;
			}
			listener = null;
			loaderThread = null;
			name = platformProject.Name;
			platformProject = null;
		}

		/// <summary>
		/// Created lazily; kept until RealeseProjectChange takes it or the project is deleted.
		/// </summary>
		internal ProjectChange CurrentProjectChange {
			get { 
				if (projectChange == null)
					projectChange = new ProjectChange (this);
				return projectChange;
			}
		}

		/// <summary>
		/// Collects added, deleted and changed elements, plus each element's first recorded old
		/// name. Once TotalUpdate has been called, every Fix and AddToOldNameCache call is ignored,
		/// and Clear does not reset that mode. Kind is always DELTA, and the kind argument of the
		/// queries is ignored.
		/// </summary>
		public class ProjectChange : SciProjectChange, SciDelta
		{
			SciProject project;
			bool totalUpdate;

			public ProjectChange (SciProject p)
			{
				project = p;
			}

			ArrayList added = new ArrayList ();
			ArrayList deleted = new ArrayList ();
			ArrayList changed = new ArrayList ();
			Hashtable element_oldName = new Hashtable ();

			public void FixAdded (SciElement e)
			{
				if (totalUpdate)
					return;
				added.Add (e);
			}

			public void FixDeleted (SciElement e)
			{
				if (totalUpdate)
					return;
				((IStampable)e).MarkDeleted ();
				deleted.Add (e);
			}

			public void FixChanged (SciElement e)
			{
				if (totalUpdate)
					return;
				((IStampable)e).Stamp ();
				changed.Add (e);
			}

			/// <summary>
			/// Only the first old name per element is kept, so renaming A to B and then to C
			/// reports A.
			/// </summary>
			public void FixRename (SciElement e, string oldName)
			{
				if (totalUpdate)
					return;
				((IStampable)e).Stamp ();
				changed.Add (e);
				if (!element_oldName.Contains (e))
					element_oldName [e] = oldName;
			}

			/// <summary>
			/// Snapshots the current qualified name under the same first-entry-wins rule.
			/// </summary>
			internal void AddToOldNameCache (SciElement e)
			{
				if (totalUpdate)
					return;
				if (!element_oldName.Contains (e))
					element_oldName [e] = e.QualifiedName;
			}

			SciChangeKind SciProjectChange.Kind {
				get { 
					return SciChangeKind.DELTA;
				}
			}

			SciDelta SciProjectChange.Delta {
				get {
					return this;
				}
			}

			SciProject SciProjectChange.Project {
				get {
					return project;
				}
			}

			/// <summary>
			/// Falls back to the element's current name when no old name was recorded.
			/// </summary>
			string SciDelta.GetOldQualifiedName (SciElement element)
			{
				if (element_oldName.Contains (element))
					return (string)element_oldName [element];
				
				return element.QualifiedName;
				
			}


			IEnumerable SciDelta.Deleted (SciDeltaObjectKind kind)
			{
				return deleted;
			}

			IEnumerable SciDelta.Added (SciDeltaObjectKind kind)
			{
				return added;
			}

			IEnumerable SciDelta.Changed (SciDeltaObjectKind kind)
			{
				return changed;
			}

			internal void TotalUpdate ()
			{
				totalUpdate = true;
			}

			internal bool IsTotalUpdate {
				get { 
					return totalUpdate;
				}
			}

			internal void Clear ()
			{
				added.Clear ();
				deleted.Clear ();
				changed.Clear ();
				element_oldName.Clear ();
			}
		}

		/// <summary>
		/// While skipEvents is set, works out a folder under the project folder from the policy,
		/// creates it if needed and sanitizes the name. Example: "dir/List&lt;T&gt;.cs" becomes
		/// "List_T.cs". It retries with NextAutomaticName while the platform reports that the file
		/// exists. The finally resets skipEvents to false, not to its previous value.
		/// </summary>
		internal SourceFile CreateFile (string name, SciNamespace ns)
		{
			skipEvents = true;
			try {
				String prefix = platformProject.Folder;
				String nsName = sciFileCreationPolicy.GetFolderName (ns);

				string folder = prefix;
				// The default policy returns an empty string, and Path.Combine with "" leaves
				// prefix unchanged.
				if (nsName != null)
					folder = System.IO.Path.Combine (prefix, nsName);

				if (folder != null && folder.Length > 0) {
					if (!System.IO.Directory.Exists (folder))
						System.IO.Directory.CreateDirectory (folder);
				}
		
				string full = System.IO.Path.GetFileName (name).Replace ('<', '_').Replace (">", "");

				bool getResult = true;
				PlatformFile pfile = null;
				while (getResult) {
					try {
						pfile = platformProject.CreateFile (System.IO.Path.Combine (folder, full));
						getResult = false;
					} catch (VFSFileAlreadyExistsException) {
						full = SourceUtil.NextAutomaticName (full);
					}
				}
		
				SourceFile f = Helper.IElementFactory.CreateSourceFile (pfile, this);
				files.Add (pfile, f);
		
				return f;
			} finally {
				skipEvents = false;
			}
		}

		internal string Language {
			get { 
				return platformProject.Language;
			}
		}

		bool SciProject.ReadOnly {
			get { 
				return false;
			}
		}

		/// <summary>
		/// Starts as the shared DefaultSciPolicy; SetSciPolicy replaces it.
		/// </summary>
		SciPolicy sciFileCreationPolicy = DefaultSciPolicy.INSTANCE;

		/// <summary>
		/// Places files directly in the project folder, allows reference renames and disables file
		/// renames.
		/// </summary>
		private class DefaultSciPolicy : SciPolicy
		{
			string SciPolicy.GetFolderName (SciNamespace sciNamespace)
			{
				return string.Empty;
			}

			internal static DefaultSciPolicy INSTANCE = new DefaultSciPolicy ();

			bool SciPolicy.ReferenceRenameDisabled {
				get { 
					return false;
				}
			}

			bool SciPolicy.FileRenameDisabled {
				get { 
					return true;
				}
			}

		}

		void SciProject.SetSciPolicy (SciPolicy policy)
		{
			sciFileCreationPolicy = policy;
		}

		internal SciPolicy getSciPolicy ()
		{
			return sciFileCreationPolicy;
		}

		abstract public SciGenericFactory GetGenericFactory ();

		protected internal abstract SciFactory GetFactory ();

		SciFactory SciProject.GetFactory ()
		{
			return GetFactory ();
		}

		SciNamespace SciProject.RootNamespace {
			get { return root; }
		}

		SciProjectKind SciProject.Kind {
			get { return SciProjectKind.SOURCE_PROJECT; }
		}

		/// <summary>
		/// The Find members below load the project first, then filter the result by type, so an
		/// element of another kind gives null.
		/// </summary>
		SciElement SciProject.FindElement (string qualifiedName)
		{
			EnsureProjectLoaded ();
			return Find (qualifiedName);
		}

		SciElement SciProject.FindKnownElement (string qualifiedName)
		{
			return FindKnownElement(qualifiedName);
		}

		SciNamespace SciProject.FindNamespace (string qualifiedName)
		{
			EnsureProjectLoaded ();
			return Find (qualifiedName) as SciNamespace;
		}

		SciFile SciProject.FindFile (string qualifiedName)
		{
			EnsureProjectLoaded ();

			foreach (SciFile f in files.Values)
				if (String.Compare(f.QualifiedName,qualifiedName,true) ==  0)
					return f;
			return null;
		}

		/// <summary>
		/// Does not load: returns null until the project is loaded and matches Name exactly,
		/// whereas FindFile matches QualifiedName ignoring case.
		/// </summary>
		SciFile SciProject.GetFile (string qualifiedName)
		{
			if (isProjectLoaded)
				foreach (SciFile f in files.Values)
					if (f.Name.Equals (qualifiedName))
						return f;
			return null;
		}

		/// <summary>
		/// Calls go through the interface, so they reach either the loading lookup or the
		/// dependency search.
		/// </summary>
		SciClass SciProject.FindClass (string qualifiedName, bool findInDependencies)
		{
			if (findInDependencies)
				return AsSciProject.FindKnownClass (qualifiedName);

			return AsSciProject.FindClass (qualifiedName);
		}

		SciClass SciProject.FindClass (string qualifiedName)
		{
			EnsureProjectLoaded ();
			return Find (qualifiedName) as SciClass;
		}

		SciGenericFactory SciProject.GetGenericFactory ()
		{
			return GetGenericFactory ();
		}

		SciBlueprint SciProject.MatchBlueprints (SciMember member)
		{
			return null;
		}

		string SciProject.Name {
			get {
				if (platformProject != null)
					return platformProject.Name;
				return name;
			}
		}


		SciLanguageHelper SciProject.GetLanguageHelper ()
		{
			return SciModelAccess.Model.GetLanguageHelper (Language);
		}

		SciClass SciProject.FindKnownClass (string qualifiedName)
		{
			return FindKnownClass (qualifiedName);
		}

		string SciProject.Language {
			get { return Language; }
		}

		SciMember SciProject.FindMember (string qualifiedName)
		{
			EnsureProjectLoaded ();
			return Find (qualifiedName) as SciMember;
		}

		SciProject AsSciProject {
			get { return this; }
		}


		abstract protected internal NameEqual NameComparator {
			get;
		} 

		protected virtual void onProjectChanged ()
		{
		}

	}
}
