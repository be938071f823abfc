/*
 * Models one declared part of a class inside a source-file object tree, holding its name, modifier
 * flags, generic parameters, inheritance list, doc tags and children. The children are filled
 * lazily: the first access runs doFill, which asks a Filler to build them from this part's syntax
 * node inside a file updater. AdjustNode re-reads the cached name, modifiers, tags, inheritances,
 * generic parameters and extra objects from a node. Renames, property toggles, pasting and
 * deletion run inside a file updater scope, and the first two register callbacks with it that
 * re-read cached values from the node. Language-specific subclasses supply the abstract hooks that
 * write properties, delete text and set template parameter text.
 */
using System;
using System.Collections;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public abstract class SourceClassPart : SourceObject, ChildsHolder, GenericParametersHolder, SciClassPart {

		#region containment

		/// <summary>
		/// Filled on first use by doFill. AddClassCorrespondingClassesTo can fill it earlier so
		/// that the Filler receives a corresponding class.
		/// </summary>
		public readonly LazyChilds childs;
		public readonly GenericParameters genericParameters = new GenericParameters();
		public readonly Inheritances inheritances = new Inheritances();
		/// <summary>
		/// Extra objects that AdjustNode builds from the node's object children.
		/// SciContainer.Objects exposes them together with childs. Dispose sets this field to null.
		/// </summary>
		public ArrayList objects = new ArrayList(); 

		/// <summary>
		/// Passed to GetTextToPaste when children are pasted into this part.
		/// </summary>
		public readonly SciElementKind kind;
		#endregion

		private string name;
		/// <summary>
		/// Bit set indexed by SciProperty values and tested through HaveProperty. SetProperty
		/// reloads it from the node through an adjust callback.
		/// </summary>
		protected internal SciPropertiesAsFlags modifiers;
		internal SourceTagList tagList;

		public abstract System.Collections.Generic.IEnumerable<SciTemplateParameterConstraint> GetConstraints();

		protected abstract void doDelete();

		protected internal abstract void SetTemplateParametersText(string value);

		#region SourceClassPart <init> mechanism
		/// <summary>
		/// Null until SetCorrespondingClass runs. When it is set, AdjustNode drops that class's
		/// inheritances so they no longer reflect the old node.
		/// </summary>
		private SourceClass correspondingClass;

		public SourceClassPart(SciElementKind kind, SourceFile file, SourceObject owner):base(file, owner)
		{
			this.kind = kind;
			// The child collection calls back into doFill only when it is first enumerated or
			// queried.
			this.childs = new LazyChilds(new LazyChilds.DoFill(doFill));
			// This virtual call runs a subclass override before that subclass's constructor body,
			// so an override must not depend on state the body sets.
			this.tagList = createTagList();
		}
		
		protected virtual SourceTagList createTagList() {
			return new SourceTagList(this);
		}

		/// <summary>
		/// Empties all three collections and disposes each extra object before dropping references
		/// and handing over to the base class.
		/// </summary>
		public override void Dispose() {
			childs.Clear();
			genericParameters.Clear();
			inheritances.Clear();
			foreach (SourceObjectBase obj in objects) {
				obj.Dispose();
			}

			objects.Clear();
			objects = null;
			name = null;
			tagList = null;

			correspondingClass = null;
			base.Dispose();
		}

		internal void SetCorrespondingClass(SourceClass cls){
			this.correspondingClass = cls;
		}

		/// <summary>
		/// Looks up this part's node through a fresh updater and lets the Filler populate the
		/// children, with no corresponding class passed.
		/// </summary>
		public void doFill()
		{
			using(IFileUpdater updater = file.GetUpdater()){
				INode p = updater.Get(this);
				new Filler().FiilClass(this, p, file, null);
			}
		}

		/// <summary>
		/// Does nothing if the children are already filled. Otherwise it fills them now and passes
		/// sourceClass to the Filler, so the children can be linked to the merged class.
		/// </summary>
		internal void AddClassCorrespondingClassesTo(SourceClass sourceClass)
		{
			if(!childs.IsFiled()){
				this.childs.Init();
				using(IFileUpdater updater = file.GetUpdater()){
					INode p = updater.Get(this);
					new Filler().FiilClass(this, p, file, sourceClass);
				}
			}
		}

		public SourceClass GetCorrespondingClass() {
			return correspondingClass;
		}

		#endregion


		/// <summary>
		/// Adds the generic arity to the name, so parts that differ only in arity get different
		/// signatures. For example, a part named List with one generic parameter gives
		/// "List&lt;1&gt;", and with none it gives "List".
		/// </summary>
		public static string GetSignature(SourceClassPart scp) {
			string signature = scp.GetName();
			if(scp.genericParameters.Count != 0)
				signature += "<" + scp.genericParameters.Count + ">";
			return signature;
		}

		/// <summary>
		/// The old inheritances are marked deleted before the list is dropped and refilled from the
		/// node. The generic parameters are rebuilt the same way. The objects list is replaced by a
		/// new one built from the node's object children.
		/// </summary>
		public override void AdjustNode(INode node)
		{
			string n = file.Helper.Characteristics.GetName(node);
			SciPropertiesAsFlags m =  file.Helper.Characteristics.GetProperties(node);
			this.name = n;
			this.modifiers =  m;
			this.tagList.Adjust(node);
			foreach(SourceInheritance pei in inheritances)
				pei.MarkDeleted();
			inheritances.DropChilds();
			new Filler().FillInheritances(this, node, file);
			if(this.correspondingClass != null) {
				correspondingClass.DropInheritances();
			}
			genericParameters.DropChilds();
			new Filler().FillGenericParameters(this, genericParameters, node, file);
			objects = new ArrayList();
			foreach(INode o in file.Helper.ChildPerformer.Objects(node)) {
				
				SciObject x = file.Helper.Deep.CreateExtraObject(o, file, this);
				objects.Add(x);
			}
		}
		
		/// <summary>
		/// Top-level parts are held by the file itself, so the file's child list is used when there
		/// is no owner. Either holder is cast to ChildsHolder.
		/// </summary>
		private void RemoveFromOwner(){
			if(Owner != null)
				((ChildsHolder)Owner).GetChilds().Remove(this);
			else
				((ChildsHolder)file).GetChilds().Remove(this);
		}

		/// <summary>
		/// If this part is the only child of its file or namespace declaration, the whole container
		/// is deleted instead. Otherwise the inheritances are marked deleted and the tag text is
		/// reset to "&lt;doc/&gt;". The subclass's text removal and the removal from the owner then
		/// share one updater scope.
		/// </summary>
		protected internal override void Delete()
		{
			if(Owner == null){
				if(file.childs.Count == 1){
					file.Delete();
					return;
				}
			}
			else if(Owner is SourceNamespaceDeclaration) {
				if(((SourceNamespaceDeclaration)Owner).childs.Count == 1){
					Owner.Delete();
					return;
				}
			}
			foreach(IStampable child in inheritances)
				child.MarkDeleted();
			tagList.SetTextExternal("<doc/>");
			using(file.GetUpdater()){
				doDelete();
				RemoveFromOwner();
			}
		}

		public string GetName()
		{
			return this.name;
		}

		/// <summary>
		/// Like the three methods below, this appends the children that match a type test to list,
		/// in child order. Enumerating childs fills them if they are not filled yet.
		/// </summary>
		internal void AddMembersTo(ArrayList list)
		{
			foreach(SourceObject o in this.childs){
				if(o is SciMember)
					list.Add(o);
			}
		}

		internal void AddClassTo(ArrayList list)
		{
			foreach(SourceObject o in this.childs){
				if(o is SciClass)
					list.Add(o);
			}
		}

		internal void AddElementsTo(ArrayList list)
		{
			foreach(SourceObject o in this.childs){
				if(o is SciElement)
					list.Add(o);
			}
		}

		internal void AddClassPartTo(ArrayList list)
		{
			foreach(SourceObject o in this.childs){
				if(o is SourceClassPart)
					list.Add(o);
			}
		}

		/// <summary>
		/// Throws unless a subclass overrides it.
		/// </summary>
		protected internal virtual void SetConstraintsText(string value)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		GenericParameters GenericParametersHolder.GetGenericParameters()
		{
			return this.genericParameters;
		}

		Childs ChildsHolder.GetChilds()
		{
			return childs;
		}

		/// <summary>
		/// Inside a namespace declaration, the name is the project's prefix joined directly to the
		/// declaration's full name, or the full name alone when there is no project. At top level
		/// it is the project's default namespace, or an empty string when there is no project.
		/// </summary>
		private string Namespace {
			get { 
				if(Owner is SciNamespaceDeclaration){
					if(file.project != null)
						return file.project.DefaultNamespacePreffix + SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner); 
					else
						return SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner); 
				}
				else {
					if(file.project != null)
						return file.project.DefaultNamespace; 
					else
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Visits inheritance references first, then recurses into the children. Unless only
		/// declarations are wanted, it also walks the chain of attribute sections through
		/// GetAttributeSection. For each attribute it visits the attribute class reference and the
		/// references inside each argument expression.
		/// </summary>
		protected internal override void Visit (SciReferenceVisitor visitor,  bool inDeclarationsOnly)
		{
			foreach(SciInheritance inheritance in this.inheritances)
				visitor(inheritance);
			foreach(SourceObject obj in this.childs) 
				obj.Visit(visitor, inDeclarationsOnly);
			if (!inDeclarationsOnly) {
				SciLanguageHelper languageHelper = AsSciClassPart.Project.GetLanguageHelper();
				SciAttributeSection attrSection = languageHelper.GetAttributeSection(this, true);
				while (attrSection != null) {
					foreach(SciClrAttribute attr in attrSection.Attributes) {
						visitor(attr.AttributeClassRef);
						SciExpressionList argLists = attr.ArgumentList;
						if (argLists != null)
							foreach (SciExpression expr in argLists.Expressions)
								expr.VisitReferences(visitor);
					}
					attrSection = languageHelper.GetAttributeSection(attrSection, true);
				}
			}
		}

		/// <summary>
		/// At Reference level, inheritances are checked before the children. Both range ends are
		/// inclusive, and the first range that contains the offset wins. If nothing contains the
		/// offset, the part itself is returned.
		/// </summary>
		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) {
			if (level == SciObjectAtPositionLevel.Reference) {
				foreach(SourceInheritance inh in this.inheritances)
				{
					SciTextPositions pos = inh.GetPositions();
					if (pos.StartOffset <= offset && pos.EndOffset >= offset) 
						return inh.ObjectAtPosition(level, offset);
				}
			}
			foreach(SourceObject obj in this.childs) { 
				SciTextPositions pos = obj.GetPositions();
				if (pos.StartOffset <= offset && pos.EndOffset >= offset) 
					return obj.ObjectAtPosition(level, offset);
			}
			return this;
		}

		/// <summary>
		/// Builds the copy by reparsing this part's text, then carries the doc tag text over,
		/// because the reparsed text does not bring it along.
		/// </summary>
		protected internal override SourceObjectBase Copy()
		{
			SourceClassPart clone = this.CopyElement();
			this.UpdateTagList(clone);
			return clone;
		}

		/// <summary>
		/// Called on a part pasted as a copy of original once it has its class; a language whose
		/// parts keep code apart from the declaration takes it over here.
		/// </summary>
		protected internal virtual void PastedFrom(SourceClassPart original) {
		}

		/// <summary>
		/// Writes this part's tag text into the copy under an updater of the copy's own file.
		/// </summary>
		public void UpdateTagList(SourceClassPart copy) {
			using (copy.file.GetUpdater()) {	
				copy.tagList.SetTextExternal(tagList.GetText());
			}
		}

		/// <summary>
		/// Round-trips through text: the project's generic factory parses the paste text into a new
		/// class, and that class's first part is returned. This needs file.project to be non-null.
		/// </summary>
		protected virtual SourceClassPart CopyElement()
		{
			string text = this.GetTextToPaste(SciElementKind.None);
			return ((SourceClass)this.file.project.GetGenericFactory().NewClass(text)).classParts[0]; 
		}

		/// <summary>
		/// The same generic parameter objects are added to the target rather than copies. Tag data
		/// is set through AdjustData and not written to the target's text.
		/// </summary>
		public override void CloneTo(SourceObject obj)
		{
			SourceClassPart part = (SourceClassPart)obj;
			part.name = this.name;
			foreach(SourceObject p in genericParameters)
				part.genericParameters.Add(p);
			part.modifiers = this.modifiers;
			part.tagList.AdjustData(tagList.GetText());
		}
		
		/// <summary>
		/// Each inheritance is cloned into the given file with clone as its owner.
		/// </summary>
		protected void CloneChildsTo(SourceClassPart clone, SourceFile file){
			foreach (SourceInheritance inh in this.inheritances)	
				clone.inheritances.Add(inh.CloneTo(file, clone));			
		}

		/// <summary>
		/// Only the read-only state decides this; newName is not examined.
		/// </summary>
		internal bool CanSetName(string newName)
		{
			if(ReadOnly)
				return false;
			return true;
		}
		/// <summary>
		/// The name is cached first, then written to the node. The adjust callback later replaces
		/// the cache with the name read back from the node, so the cache matches what the language
		/// writer actually produced.
		/// </summary>
		public virtual void SetName(string newName) {
			this.name = newName;
			using (IFileUpdater updater = file.GetUpdater()){
				INode x = updater.Get(this);
				this.file.Helper.Write.SetName(x, this.name, updater);
				updater.AddToAdjustList(this, delegate(INode node){
					name = file.Helper.Characteristics.GetName(node);
				});
			}
		}

		/// <summary>
		/// Collects the declarations in this part's file. The file is renamed only when this part
		/// is the first of them.
		/// </summary>
		protected virtual void TryRenameFile(string newName) {
			ArrayList files = new ArrayList();
			files.Add(this.file);
			ArrayList declarations = new ArrayList();
			AlgUtil.Fold(files, declarations, OnMoveReferenceUpdater.COLLECT_ELEMENTS);
			if(declarations.Count >= 1 && declarations[0] == this)
				file.SetName(newName);
		}

		/// <summary>
		/// Tests the single bit at the property's index. For example, property index 3 gives the
		/// mask 8, and modifiers 10 (binary 1010) contain it, so the result is true.
		/// </summary>
		public static bool HaveProperty(SciPropertiesAsFlags m, SciProperty property)
		{
			return  (((ulong)m & ((ulong)1<<(int)property)) != 0);
		}
		
		/// <summary>
		/// Does nothing if the flag already has the requested value or the change is not allowed.
		/// Otherwise the subclass edits the text, and modifiers are re-read from the node
		/// afterwards.
		/// </summary>
		protected internal virtual void SetProperty(SciProperty p, bool value) {
			if(HaveProperty(modifiers,p) == value)
				return;
			if(!CanSetProperty(p, value))
				return;
			using (IFileUpdater updater = file.GetUpdater()){
				if(value)
					doSetProperty(p);
				else
					doClearProperty(p);
				updater.AddToAdjustList(this, delegate(INode node){
					modifiers = file.Helper.Characteristics.GetProperties(node);
				});
			}
		}

		
		/// <summary>
		/// A change is refused when the part is read-only or the property is missing from the
		/// GetWritable mask. Only after both checks does the subclass decide.
		/// </summary>
		internal bool CanSetProperty(SciProperty p, bool value) {
			if(ReadOnly)
				return false;
			if(!IsWritableProperty(p))
				return false;
			if(value)
				return doCanSetProperty(p);
			else
				return doCanClearProperty(p);
		}

        public abstract void doSetProperty(SciProperty p);
        public abstract void doClearProperty(SciProperty p);
		public abstract bool doCanSetProperty(SciProperty p);
		public abstract bool doCanClearProperty(SciProperty p);


		/// <summary>
		/// Builds a one-bit mask for p and intersects it with GetReadible. The base mask is None,
		/// so every property is unreadable unless a subclass overrides it.
		/// </summary>
		internal bool IsReadibleProperty(SciProperty p){
			SciPropertiesAsFlags pr = (SciPropertiesAsFlags)((ulong)(1L<<(int)p));
			SciPropertiesAsFlags rd = GetReadible();
			SciPropertiesAsFlags trd = pr & rd;
			return trd != SciPropertiesAsFlags.None;
		}

		internal bool IsWritableProperty(SciProperty p){
			SciPropertiesAsFlags pr = (SciPropertiesAsFlags)((ulong)(1L<<(int)p));
			SciPropertiesAsFlags wr = GetWritable();
			SciPropertiesAsFlags twr = pr & wr;
			return twr != SciPropertiesAsFlags.None;
		}

		#region properties support
		
		public virtual SciPropertiesAsFlags GetReadible() {
			return  SciPropertiesAsFlags.None;
		}
		
		public virtual SciPropertiesAsFlags GetWritable(){
			return SciPropertiesAsFlags.None;
		}
		#endregion
		
		internal SciProperty GetDefaultVisibility() {
			// Parts nested inside another class part default to Public. Other parts default to
			// Internal.
			if (Owner is SourceClassPart) 
				return SciProperty.Public;
			else
				return SciProperty.Internal;
		}

		
		/// <summary>
		/// When the reference has no alias (the alias lookup returns the text unchanged), the
		/// qualified name is shortened to its last segment only if that short name resolves to the
		/// same element from this part. For example, "A.B.IList" becomes "IList" under that
		/// condition. Otherwise the alias is used. Implements entries go to the end of the list,
		/// and extends entries go to the front.
		/// </summary>
		protected internal virtual SciInheritance PasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements){
			using(IFileUpdater updater = file.GetUpdater()){
				SourceInheritance pastedInheritance = (SourceInheritance)((SourceInheritance)obj).CloneTo(file, this);
				INode rootNode = updater.Get(this);
				string text = file.Helper.LanguageType.ConvertToLanguage((SciReference)obj, this);
				string fromAlias = ((SciProject)this.file.project).GetLanguageHelper().GetAliasByQN(text);
				if(text == fromAlias) {
					SciElement el = ((SciInheritance)obj).ReferencedElement;
					if(el != null) {
						int lastDot = text.LastIndexOf('.');
						if(lastDot > 0) {
							string wn =  text.Substring(lastDot + 1);
							SciElement shortNameElement = this.file.Helper.ResolveInheritance(wn, this);
							if(shortNameElement == el) {
								text = wn;
							}
						}
					}
				}
				else {
					text = fromAlias;
				}
				text = file.Helper.LanguageType.ToVerbatimForm(text);
				file.Helper.Write.PasteInheritance(rootNode, text, isImplements , updater);
				if(isImplements)
					inheritances.Add(pastedInheritance);
				else
					inheritances.AddFist(pastedInheritance);
				pastedInheritance.FixAdded();
				return pastedInheritance;
			}
		}

		/// <summary>
		/// Elements are copied, renamed if their name collides in the corresponding class, and
		/// inserted as text at the node's default paste position. After the updater closes, tags
		/// are copied and the project change is told about the addition. Any other object follows
		/// the same insertion path. When that object is a class part, its tag text is copied from
		/// obj, which is then cast to SourceClassPart.
		/// </summary>
		protected internal virtual SourceObject Paste(SciObject obj, SciObject anchor, bool before){
			
			if(obj is SourceElement){
				SourceElement element;
				SourceElement pastedElement;
				using(IFileUpdater updater = file.GetUpdater()){
					element = (SourceElement)obj.Copy();
					element.resolveColision(this.GetCorrespondingClass());
					string textToPaste = element.GetTextToPaste(kind);
					SciElementKind elementKind = ((SciElement)element).Kind;
					if(elementKind == SciElementKind.NestedClass || elementKind == SciElementKind.NestedInterface)
						textToPaste = AddTypePreffix(textToPaste);
					pastedElement = (SourceElement)element.CloneTo(file, this);
					INode rootNode = updater.Get(this);
					int at = file.Helper.Write.GetDefaultPositionToPasteTo(rootNode);
					updater.Replace(at, at, textToPaste+"\n");
					childs.Add(pastedElement);
					if(pastedElement is SourceMember)
						updater.AddToAdjustList(pastedElement);
				}
				element.UpdateTagList(pastedElement);
				this.file.project.CurrentProjectChange.FixAdded(pastedElement);
				return pastedElement;
			}
			
			IFileUpdater pasteUpdater = file.GetUpdater();
			
			SourceObject source;
			SourceObject clone;
			try {
				source = (SourceObject)obj.Copy();
				string textToPaste = source.GetTextToPaste(kind);
				if(source is SourceClassPart)
					textToPaste = AddTypePreffix(textToPaste);
				clone = source.CloneTo(file, this);
				INode rootNode = pasteUpdater.Get(this);
				int at = file.Helper.Write.GetDefaultPositionToPasteTo(rootNode);
				pasteUpdater.Replace(at, at, textToPaste+"\n");
				childs.Add(clone);
				pasteUpdater.AddToAdjustList(clone);
			}
			finally {
				if(pasteUpdater != null)
					pasteUpdater.Dispose();
			}
			if(clone is SourceClassPart){
				IFileUpdater tagUpdater = file.GetUpdater();
				try {
					((SourceClassPart)clone).tagList.SetTextExternal(((SourceClassPart)obj).tagList.GetText());
				}
				finally {
					if(tagUpdater != null)
						tagUpdater.Dispose();
				}
			}
			return clone;
		}
		
		/// <summary>
		/// Returns the text unchanged unless a language subclass adds a prefix for nested types.
		/// </summary>
		protected virtual string AddTypePreffix(string text){
			return text;
		}
		
		/// <summary>
		/// Accepts every element. The SciContainer entry point rejects non-elements before this is
		/// reached.
		/// </summary>
		protected virtual bool CanPaste(SciElement pe){
			return true;
		}

		IEnumerable SciClassPart.Methods {
			get { return AlgUtil.Filter(childs, Filters.METHOD); }
		}


		SciInheritanceList SciClassPart.ImplementsList {
			get { return GetInheritanceList(true); }
		}
		/// <summary>
		/// Returns null for both the implements list and the extends list unless overridden.
		/// </summary>
		protected virtual SciInheritanceList GetInheritanceList(bool isImplements){
			return null;
		}
	
		SciInheritanceList SciClassPart.ExtendsList {
			get { return GetInheritanceList(false); }
		}

		IEnumerable SciClassPart.Inheritances {
			get { return this.inheritances; }
		}

		IEnumerable SciClassPart.Members {
			get { return AlgUtil.Filter(childs, Filters.MEMBER); }
		}

		IEnumerable SciClassPart.Fields {
			get { return AlgUtil.Filter(childs, Filters.FIELD); }
		}

		SciClass SciClassPart.CorrespondingClass {
			get { return this.GetCorrespondingClass(); }
		}

		IEnumerable SciClassPart.Classes {
			get { return  AlgUtil.Filter(childs, Filters.CLASS); }
		}

		IEnumerable SciScope.DeclaredElements {
			get { return AlgUtil.Filter(childs, Filters.ELEMENT); }
		}

		/// <summary>
		/// Always reports the part as not deleted.
		/// </summary>
		Boolean SciScope.IsDeleted {
			get { return false; }
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind) {
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor) {
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind) {
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor) {
		}

		/// <summary>
		/// Wraps the visitor so that only references to referencedElement reach it. Attribute
		/// references are always included.
		/// </summary>
		void SciScope.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) {
			this.Visit(new FilteredVisitor(visitor, referencedElement), false);
		}

		void SciScope.VisitReferences(SciReferenceVisitor visitor) {
			this.Visit(visitor, false);
		}

		Boolean SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
			SciElement element = obj as SciElement;
			if (element == null)
				return false;
			return CanPaste(element);
		}

		/// <summary>
		/// After the shared paste, pasted elements are marked added and get the original's tag text
		/// once more, and are registered for adjustment in a new updater scope.
		/// </summary>
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			SourceObject clone = this.Paste(obj, anchor, before);
			if(clone is SourceElement) {
				((SourceElement)clone).FixAdded();
				using(IFileUpdater updater = file.GetUpdater()){
					((SourceElement)clone).tagList.SetTextExternal(((SourceElement)obj).tagList.GetText());
					updater.AddToAdjustList(clone);
				}
			}
			return clone;
		}

		/// <summary>
		/// Builds a new list on every call: the extra objects come first, then the children, whose
		/// enumeration fills them if needed.
		/// </summary>
		IEnumerable SciContainer.Objects {
			get {
				ArrayList all = new ArrayList();
				all.AddRange(objects);
				foreach(object child in childs) {
					all.Add(child);
				}
				return all;
			}
		}

		/// <summary>
		/// Gives access to explicitly implemented interface members such as Project, which Visit
		/// uses to reach the language helper.
		/// </summary>
		private SciClassPart AsSciClassPart {
			get { return this; }
		}

		private SciScope AsSciScope {
			get { return this; }
		}

		private SciContainer AsSciContainer {
			get { return this; }
		}
	}
}
