/*
 * Models a namespace as one logical element that merges the declarations of that namespace found
 * in possibly many files. Its objects are child virtual elements plus the classes and typedefs
 * taken from those declarations. Deleting walks nested namespaces and records every removed
 * element. Renaming rewrites one dotted segment in each declaration's name and then stamps every
 * descendant. Moving rebuilds the namespace under the target and moves classes, typedefs and
 * nested namespaces into it. Pasting places namespaces, copies, classes and other elements,
 * creating files or declarations when needed.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using Elrevia.SCI.Impl;
	using Elrevia.SCI.Impl.Common.Tuples;
	using Elrevia.SCI;

	public	class SourceNamespace : VirtualElement,  SciNamespace  {

  		/// <summary>
  		/// Declarations of this namespace, possibly in several files; their count decides whether
  		/// there is a single containing file and whether pasting needs a new file.
  		/// </summary>
  		public new List<SourceNamespaceDeclaration> namespaceDeclarations = new List<SourceNamespaceDeclaration>();

		private SciNamespace	AsSciNamespace {
			get { return this; }
		}

		private SciContainer	AsSciContainer {
			get { return this; }
		}

		public SourceNamespace(string name, VirtualElement parent, SourceProject project) : base (name, parent, project) {
		   this.InitializeChildContainer();
		}

		public override void Dispose() {
			// Each declaration is disposed before the list is dropped, so base disposal runs last.
			foreach (SourceNamespaceDeclaration nd in namespaceDeclarations)
				nd.Dispose();

			namespaceDeclarations.Clear();
			namespaceDeclarations	= null;

			base.Dispose();
		}

		protected internal override SciElementKind Kind {
			get { return SciElementKind.NAMESPACE; }
		}

		internal void AddNamespaceDeclaration(SourceNamespaceDeclaration nd) {
			namespaceDeclarations.Add(nd);
		}

		internal void RemoveNamespaceDeclaration(SourceNamespaceDeclaration nd) {
			// As a class goes with its last part (SourceClass.RemoveClassDeclaration), a namespace
			// goes with its last declaration when nothing else stands in it: a unit removed.
			if (namespaceDeclarations.Remove(nd) && namespaceDeclarations.Count == 0 && ChildVirtualElements.Count == 0) {
				// Reached only when nd was in the list and was the last declaration, with no child
				// elements left; an absent nd changes nothing.
				project.CurrentProjectChange.FixDeleted(this);
				parent.RemoveChild(this);
			}
		}

		/// <summary>
		/// Order of the result: child virtual elements first, then the classes of each declaration
		/// in declaration order, then the typedefs of all declarations.
		/// </summary>
		internal virtual ArrayList /*SourceObject*/ GetObjects() {
			ArrayList toret = new ArrayList();

			toret.AddRange(this.ChildVirtualElements);

			foreach (SourceNamespaceDeclaration nd in namespaceDeclarations)
				foreach (SourceObject obj in nd.childs)
					if (obj is SciClass)
						toret.Add(obj);
			
			fillWidthTypedefs(toret);
			return toret;		
		}

		/// <summary>
		/// Appends to the list passed in; doMoveTo uses this too, so typedefs move along with
		/// classes.
		/// </summary>
		private void fillWidthTypedefs(IList list) {
			foreach (SourceNamespaceDeclaration nd in namespaceDeclarations)
				nd.childs.CopyTo(list, Filters.TYPEDEF);
		}

		/// <summary>
		/// Copies only the name: the new namespace sits under ns and has no declarations or
		/// children.
		/// </summary>
		private SourceNamespace CloneTo(SourceNamespace ns) {
			return new SourceNamespace(name, ns, ns.project);
		}

		#region Implementation of SciObject

		/// <summary>
		/// Only a namespace declared once (a Delphi unit) has a single file; otherwise there is none.
		/// </summary>
		protected override SciFile GetContainingFile() {
			return namespaceDeclarations.Count == 1 ? namespaceDeclarations[0].file : null;
		}

		public override SciProperties GetProperties() {
			return new SourcePropertiesEmpty();
		}

		protected override SciObject Copy() {
			return new SourceNamespaceCopy(this, false);
		}		

		/// <summary>
		/// Same copy object as Copy, with the flag set to true to mark a cut.
		/// </summary>
		protected override SciObject Cut() {
			return new SourceNamespaceCopy(this, true);
		}		

		/// <summary>
		/// The whole subtree is removed first, then each collected element is recorded as deleted.
		/// </summary>
		protected override void Delete() {
			ArrayList list = new ArrayList();
			Delete(list);
			foreach (SciElement elem in list)
				project.CurrentProjectChange.FixDeleted(elem);
		}

		internal override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly) {
			// Objects that are neither SourceElement nor VirtualElement are skipped.
			foreach (SciObject obj in GetObjects()) {
				SourceElement elem = obj as SourceElement;
				if (elem != null)
					elem.Visit(visitor, inDelarationsOnly);
				else {
					VirtualElement velem = obj as VirtualElement;
					if (velem != null)
						velem.Visit(visitor, inDelarationsOnly);
				}
			}
		}

		public virtual ICollection GetNamespaces() {
			return AlgUtil.Filter(this.ChildVirtualElements, Filters.NAMESPACE);
		}
		protected IList GetClasses() {
			return AlgUtil.Filter(GetObjects(), Filters.CLASS);
		}
		
		/// <summary>
		/// Adds this namespace, then its classes, then recurses into nested namespaces. Nested
		/// namespaces are iterated from a copy because each one calls RemoveChild on this
		/// namespace. Declarations are deleted from a snapshot too, so the list may change while
		/// the loop runs.
		/// </summary>
		private void Delete(ArrayList list) {
			list.Add(this);

			ArrayList nss = new ArrayList(GetNamespaces());
			foreach(SciClass cl in GetClasses()) {
				list.Add(cl);
			}
			foreach (SourceNamespace ns in nss)
				ns.Delete(list);

			ArrayList ndcs = new ArrayList(this.namespaceDeclarations);
			foreach (SourceNamespaceDeclaration ndc in ndcs)
				ndc.Delete();

			parent.RemoveChild(this);
		}
		#endregion

		protected override bool CanSetName(string name) {
			// Project validation is checked first; the base rules apply only if it passes.
			if (!project.Helper.Validation.CanRenameNamespace(this, name))
				return false;

			return base.CanSetName(name);
		}
		
		/// <summary>
		/// Dotted declaration names get the segment at position pos replaced; a plain name is
		/// changed only for the top-level call (isTopLevel true), never for nested namespaces.
		/// </summary>
		private void Rename(string newName, int pos, bool isTopLevel) {			
			foreach (SourceNamespaceDeclaration nd in namespaceDeclarations) {
				if (nd.name.IndexOf('.') >= 0)
					nd.SetName(newName, pos);
				else
					if(isTopLevel)
						nd.SetName(newName, 1);
			}

			// Nested namespaces get the same segment position but isTopLevel false, so their
			// plain, undotted declaration names keep their text.
			foreach (SourceNamespace ns in GetNamespaces()) {
				ns.Rename(newName, pos, false);				
			}
		}

		/// <summary>
		/// Pairs an element with its qualified name; NAMEPAIR wraps this for AlgUtil.Map.
		/// </summary>
		private static object namepair(object o) {
			SciElement e = (SciElement) o;
			return new T<SciElement, string>(e, e.QualifiedName);
		}

		private static AlgUtil.To	NAMEPAIR = new AlgUtil.To(namepair);

		/// <summary>
		/// Only sets the name and records the rename: no declaration text is rewritten and no
		/// references are updated.
		/// </summary>
		public		void	HandleRename(string newName) {
			string oldQN = GetQualifiedName();
			this.name = newName;
			project.CurrentProjectChange.FixRename(this, oldQN);
		}

		protected override void SetName(string newName) {
			SciModelImpl.Instance.FireSomethingChanged();

			ReferenceRenamer renamer = null;

			ArrayList list = new ArrayList();
			// Collects this namespace and all its descendants; a reference renamer is made only if
			// something other than a namespace is among them.
			AlgUtil.Fold(new ArrayList(new object[]{this}), list, SourceProject.COLLECT_CHILDS);
			foreach (object o in list) {
				if (!(o is SourceNamespace)) {
					renamer = new ReferenceRenamer(this);
					break;
				}
			}

			IEnumerable vector	= AlgUtil.Map(list, NAMEPAIR);

			string oldQN		= GetQualifiedName();
			// Segment position equals the segments of the qualified name minus those of the
			// default namespace. For example, "Root.A.B" with default "Root" gives 3 - 1 = 2.
			int newlength		= GetQualifiedName().Split(".".ToCharArray()).Count();
			int skipLength;
			// An empty default namespace is set to 0 on purpose, because splitting an empty string
			// would still yield one segment.
			if (project.DefaultNamespace.Length == 0)
				skipLength = 0;
			else
				skipLength = project.DefaultNamespace.Split(".".ToCharArray()).Count();

			Rename(newName, newlength - skipLength, true);
			this.name			= newName;
			project.CurrentProjectChange.FixRename(this, oldQN);

			// After the rename each collected element is stamped, and references are renamed last.
			foreach (T<SciElement, string> t in vector) {
				((IStampable) t.t1).Stamp();
			}

			if (renamer != null)
				renamer.Do();
		}

		protected override bool CanDelete() {
			return project.Helper.Validation.CanDeleteNamespace(this);
		}

		protected override SciElement doMoveTo(SciContainer containerTo) {
			// The target must be a SciNamespace, since the cast fails otherwise. The namespace
			// returned by Paste is used from then on.
			SciNamespace targetNamespace	= (SciNamespace) containerTo;
			SourceNamespace	sourceNamespace	= this;

			SciNamespace newNamespace	= targetNamespace.Project.GetFactory().NewNamesapce();
			newNamespace.Name			= sourceNamespace.name;

			newNamespace = (SciNamespace) targetNamespace.Paste(newNamespace, null, true);
  			// Classes and typedefs are moved one by one into the new namespace.
  			IList elements = sourceNamespace.GetClasses();
			sourceNamespace.fillWidthTypedefs(elements);
			foreach (SciElement elem in elements) {
				elem.MoveTo(newNamespace, null, false);
			}
			// Iterates a copy, since each nested move calls RemoveChild on this namespace.
			foreach (SourceNamespace ns in new ArrayList(sourceNamespace.GetNamespaces())) {
				ns.doMoveTo(newNamespace);
			}

			sourceNamespace.parent.RemoveChild(sourceNamespace);
			sourceNamespace.project.CurrentProjectChange.FixDeleted(sourceNamespace);

			return newNamespace;
		}

		#region Implementation of SciNamespace
		IEnumerable SciNamespace.Namespaces {
			// Both properties return copies, so callers cannot change the internal lists.
			get { return new ArrayList(GetNamespaces()); }
		}

		IEnumerable SciNamespace.NamespaceDeclarations {
			get { return new ArrayList(namespaceDeclarations); }
		}

		IEnumerable SciNamespace.Classes {
			get { return GetClasses(); }
		}

		SciNamespace SciNamespace.ParentNamespace() {
			return (SciNamespace) parent;
		}
		#endregion

		#region Implementation of SciContainer
		IEnumerable SciContainer.Objects {
			get {
				return GetObjects();
			}
		}

		protected virtual bool CanPaste(SciObject obj, SciObject anchor, bool before) {
			// A single read-only declaration blocks pasting; with no declarations pasting is
			// allowed.
			foreach (SourceNamespaceDeclaration sourceNamespaceDeclaration in namespaceDeclarations) {
				if (sourceNamespaceDeclaration.ReadOnly) {
					return false;
				}
			}
			return true;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
			return CanPaste(obj, anchor, before);
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
			return Paste(obj, anchor, before);
		}

		/// <summary>
		/// Handles four cases: an empty namespace, a namespace copy, a class, and any other
		/// element. An empty namespace is cloned under this one, and NextAutomaticName is applied
		/// until IsSafeName accepts the name. A class is copied and its collision resolved before
		/// placing. Other elements go into the first declaration, or into a new file.
		/// </summary>
		protected virtual SciObject Paste(SciObject obj, SciObject anchor, bool before) {
			if (obj is SourceNamespace) {  // empty namespace paste
				SciModelImpl.Instance.FireSomethingChanged();
				SourceNamespace ns = ((SourceNamespace) obj).CloneTo(this);
				string name = ns.name;
				while (!SourceUtil.IsSafeName(name, this, project.NameComparator))
					name = SourceUtil.NextAutomaticName(name);

				ns.name	= name;
				this.AddChild(ns);

				return ns;
			} else if (obj is SourceNamespaceCopy) {
				return ((SourceNamespaceCopy) obj).PasteTo(this);
			} else if (obj is SourceClass) {
				SourceClass	classFC	= (SourceClass) obj.Copy();
				
				classFC.resolveColision(this);
				
				SourceClass	newClass;

				// A new file is needed when the helper asks for one or when this namespace has no
				// declaration to receive the class.
				bool	needNew	= this.project.Helper.Characteristics.PasteClassInNewFile || (this.namespaceDeclarations.Count == 0);

				string	qualNsName	= this.GetQualifiedName();
				// Strips the default namespace prefix from the qualified name. For example, with
				// prefix "Root." of length 5, "Root.Util" becomes "Util", while "Root" gives the
				// empty string.
				if (this.project.DefaultNamespacePreffix.Length >= qualNsName.Length)
					qualNsName	= string.Empty;
				else
					qualNsName	= qualNsName.Substring(this.project.DefaultNamespacePreffix.Length);

				if (needNew) {
					string newFileName	= this.project.Helper.Characteristics.GetNameOfNewFile(classFC, this);
					SourceFile	newFile	= this.project.CreateFile(
						(newFileName == null) ? "Untitled" : newFileName,
						this
					);
					
					if (qualNsName.Length != 0) {
						newClass		= project.Helper.IElementFactory.CreateClass(
							classFC.name,
							this,
							this.project
						);
			
						// A non-empty name gets a matching declaration in the new file, which then
						// receives the class parts; with an empty name the parts go straight into
						// the file.
						SourceNamespaceDeclaration	ndForClass	= newFile.CreateNSDeclaration(qualNsName);
							
						foreach(SourceClassPart classPart in classFC.classParts)
							newClass.AddClassDeclaration((SourceClassPart) ndForClass.PasteObject(classPart, null, false));
					} else {
						newClass		= project.Helper.IElementFactory.CreateClass(
							classFC.name,
							this,
							this.project
						);
			
						foreach(SourceClassPart classPart in classFC.classParts)
							newClass.AddClassDeclaration((SourceClassPart) newFile.PasteObject(classPart, null, false));
					}
				} else if (qualNsName.Length != 0) {
					newClass	= project.Helper.IElementFactory.CreateClass(
						classFC.name,
						this,
						this.project
					);

					SourceNamespaceDeclaration	ndForClass	= namespaceDeclarations[0];
						
					foreach(SourceClassPart classPart in classFC.classParts)
						newClass.AddClassDeclaration((SourceClassPart) ndForClass.PasteObject(classPart, null, false));
				} else {
					throw new NotImplementedException();
				}				
					
				// The addition is recorded before the class is attached as a child of this
				// namespace.
				this.project.CurrentProjectChange.FixAdded(newClass);

				this.AddChild(newClass);

				// Each placed part has its class now; it is given the part of obj it copies.
				for (int i = 0; i < newClass.classParts.Count; i++)
					newClass.classParts[i].PastedFrom(((SourceClass) obj).classParts[i]);

				// References are synchronized from the resolved copy to the placed class.
				new ReferenceUpdater().SynchronizeReferences(classFC, newClass);

				return newClass;
			} else {
				SourceElement	fc	= (SourceElement) obj.Copy();
				bool	needNew	= this.project.Helper.Characteristics.PasteClassInNewFile;

				if (!needNew && (this.namespaceDeclarations.Count != 0)) {
					// Without a forced new file, the element joins the first declaration, and its
					// collision is resolved against that declaration.
					SourceNamespaceDeclaration		nd		= namespaceDeclarations[0];

					fc.resolveColision(nd);

					SciObject paste = nd.PasteObject(fc, null, false);

					new ReferenceUpdater().SynchronizeReferences(fc, (SciElement)paste);

					return paste;
				} else {
					string	newFileName	= project.Helper.Characteristics.GetNameOfNewFile(fc, this);
					SourceFile	newFile	= project.CreateFile(
						(newFileName == null) ? "Untitled" : newFileName,
						this
					);
					
					SciObject	paste;
					
					// Same prefix stripping as for classes; collisions are resolved against
					// whichever container receives the element.
					string	qualNsName	= this.GetQualifiedName();
					if (project.DefaultNamespacePreffix.Length >= qualNsName.Length)
						qualNsName	= string.Empty;
					else
						qualNsName	= qualNsName.Substring(this.project.DefaultNamespacePreffix.Length);

					if (qualNsName.Length != 0) {
						SourceNamespaceDeclaration nd = newFile.CreateNSDeclaration(qualNsName);

						fc.resolveColision(nd);

						paste	= nd.PasteObject(fc, null, false);
					} else {
						fc.resolveColision(newFile);

						paste	= newFile.PasteObject(fc, null, false);
					}
					
					new ReferenceUpdater().SynchronizeReferences(fc, (SciElement)paste);
					
					return paste;
				}
			}
		}
		#endregion
	}
}
