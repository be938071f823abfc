namespace com.elrevia.refactoring.plugins.movemem
{

	using Elrevia.SCI;
	using com.elrevia.refactoring.plugins.util.sci.collections;
	using ProblemList = com.elrevia.refactoring.service.ProblemList;
	using RefactoringException = com.elrevia.refactoring.service.RefactoringException;
	using I18n = com.elrevia.refactoring.service.I18n;
	using UiFactoryAccess = com.elrevia.refactoring.service.ui.UiFactoryAccess;
	using ReferenceSearcher = com.elrevia.refactoring.plugins.searcher.references.ReferenceSearcher;
	using ReferenceSearchResults = com.elrevia.refactoring.plugins.searcher.references.ReferenceSearchResults;
	using RefactoringWorkerBase = com.elrevia.refactoring.plugins.bases.RefactoringWorkerBase;
	using CrossRef = com.elrevia.refactoring.plugins.util.sci.CrossRef;
	using SciTools = com.elrevia.refactoring.plugins.util.sci.SciTools;

	/// <summary>
	/// Shared base for workers that move selected members out of a source class, either into
	/// another class or into an extracted interface. Subclasses decide where members go and how
	/// visibility is adjusted.
	/// </summary>
	public abstract class MoveMemWorkerBase : RefactoringWorkerBase
	{

	  /// <summary>
	  /// Cast.
	  /// </summary>
	  protected internal virtual MoveMemParametersBase MoveMembersParameters
	  {
		  get
		  {
			// The cast holds only while the worker is built with a MoveMemParametersBase, which
			// the constructor below requires.
			return (MoveMemParametersBase) Parameters;
		  }
	  }

	  protected internal MoveMemWorkerBase(MoveMemParametersBase parameters) : base(parameters)
	  {
	  }

	  public override void init()
	  {
		// no pre-init needed
	  }

	  public override void prepare()
	  {
		// Sorting before base.prepare means every later pass that walks the member infos by index
		// sees the same order.
		MoveMembersParameters.sortSelectedMemberInfos();
		base.prepare();
	  }

	  /// <summary>
	  /// Searches the references to the static members of the source class
	  /// and prepares the changes needed to point them to the destination class. </summary>
	  protected internal virtual void prepareMovingStatics(SciClass sourceClass, string destinationClassName, string destinationNamespaceName)
	  {
		// Only members listed in the parameters are examined, so a static of the source class that
		// was not listed keeps its references unchanged.
		BaseList<SciMember> statics = getStaticMembers(sourceClass);

		if (!statics.Empty)
		{
		  // The search runs only when there is at least one static, which avoids a progress dialog
		  // for moves with none.
		  string searchingReferencesMsg = I18n.getInstance().loadString("MoveMemWorkerBase.statics.search.progress");
		  ReferenceSearcher searcher = new ReferenceSearcher(UiFactoryAccess.Factory.createProgressIndicator(searchingReferencesMsg));
		  // A false result ends the refactoring with an empty message, so nothing is prepared from
		  // partial results.
		  if (!searcher.search(statics.elements()))
		  {
			throw new RefactoringException("", false);
		  }

		  prepareMovingStatics(statics, sourceClass, destinationClassName, destinationNamespaceName, searcher.Results);
		}
	  }

	  private void prepareMovingStatics(BaseList<SciMember> statics, SciClass sourceClass, string destinationClassName, string destinationNamespaceName, ReferenceSearchResults searchResults)
	  {
		// Changes are queued on the worker's change list and are applied later, when that list is
		// performed.
		StaticMemberRefChanger changer = new StaticMemberRefChanger(this, statics, sourceClass, destinationClassName, destinationNamespaceName);
		changer.addChanges(searchResults);
	  }

	  /// <summary>
	  /// Returns a list of static members found in a class, including Delphi
	  /// class variables without a declared type. Override to provide local language extensions. </summary>
	  protected internal virtual BaseList<SciMember> getStaticMembers(SciClass sourceClass)
	  {
		BaseList<SciMember> ret = new BaseList<SciMember>();

		MoveMemParametersBase mmp = this.MoveMembersParameters;
		for (int i = 0; i < mmp.MembersCount; i++)
		{
		  // Every member info, selected or added as a dependency, is resolved against the given
		  // class.
		  SciMember member = mmp.getMemberInfo(i).getMember(sourceClass);

		  // A member counts as static when it is flagged static, or when it is a Delphi class
		  // variable field whose type text is empty.
		  if (member.SciProperties[SciProperty.STATIC] || member.Language.Equals("delphi") && member is SciField && member.SciProperties[SciProperty.ClassVar] && string.IsNullOrEmpty(((SciField) member).Type.GetCanonicalText()))
		  {
			ret.add(member);
		  }
		}

		return ret;
	  }

	  /// <summary>
	  /// Moved member factory method that optionally duplicates additional
	  /// info/properties from the MSInfo. </summary>
	  /// <param name="member">
	  ///          the member in the source to copy into the destination. </param>
	  /// <param name="destinationClass">
	  ///          the class to put the copied member in. </param>
	  /// <param name="info">
	  ///          additional member info. May be effectless.
	  /// </param>
	  /// <returns> the new member. May return null if copying failed.
	  ///  </returns>
	  protected internal virtual SciMember createMemberInDestination(SciMember member, SciClass destinationClass, MSInfo info)
	  {
		// The copy can be null, and every following step checks for that before touching it.
		SciMember newMember = Changer.copyMember(member, destinationClass);

		// An abstract target member must not stay virtual, so that flag is cleared on the copy.
		if (info != null && newMember != null && info.Abstract)
		{
		  newMember.SciProperties[SciProperty.VIRTUAL] = false;
		}

		// Visibility is raised only when the copy does not already match it and the language
		// allows the modifier. Unlike the check above, this reads info without a null test.
		if (newMember != null && !info.Visibility.match(newMember) && newMember.SciProperties.CanSet(info.Visibility.SciProperty, true))
		{
		  newMember.SciProperties[info.Visibility.SciProperty] = true;
		}

		return newMember;
	  }

	  /// <summary>
	  /// This method is called for each member that will be moved from source
	  /// element into the ancestor. Since the class should remain valid
	  /// the method only checks for abstract members and
	  /// prepares the corresponding changes.
	  /// </summary>
	  /// <param name="mem">
	  ///          newly added member (not the original) </param>
	  /// <param name="info">
	  ///          the member info associated with the member to be moved </param>
	  protected internal virtual void processAncestorMember(SciMember mem, MSInfo info)
	  {
		// A non-abstract moved member leaves both the class and the member untouched.
		if (info.Abstract)
		{
		  SciClass cls = mem.ContainingClass;
		  // An abstract member needs an abstract containing class, so the class is made abstract
		  // first, where the language permits it.
		  if (!LanguageHelper.isAbstract(cls) && cls.SciProperties.CanSet(SciProperty.ABSTRACT, true))
		  {
			cls.SciProperties[SciProperty.ABSTRACT] = true;
		  }

		  if (!LanguageHelper.isAbstract(mem))
		  {
			makeAbstract(mem);
		  }
		}
	  }

	  /// <summary>
	  /// This method is called for each member that will be moved from source
	  /// element into ancestor and the member is to stay in a descendant
	  /// rather being deleted from it. Such may be the case for abstract
	  /// methods and fields. To support this the method will adjust access
	  /// level and will turn the method into an override. </summary>
	  /// <param name="member">
	  ///          old member (to stay on the descendant, presumably) </param>
	  /// <param name="info">
	  ///          the member info associated with the member to be moved </param>
	  /// <param name="ancestor">
	  ///          ancestor into which the member was moved </param>
	  /// <param name="memberInAncestor">
	  ///          new member after the moving happened. NULL if pull up is being performed
	  ///          and the source member in ancestor was moved
	  /// </param>
	  protected internal virtual void processDescendantMember(SciMember member, MSInfo info, SciClass ancestor, SciMember memberInAncestor)
	  {
		// Only abstract moves keep the member in the descendant, so only they need visibility,
		// override or implement adjustments.
		if (info.Abstract)
		{
		  SciProperty newAccess = info.Visibility.SciProperty;
		  if (!member.SciProperties[newAccess])
		  {
			// if old access is different from the one of the new abstract member
			ChangesList.add(new com.elrevia.refactoring.plugins.changes.VisibilityChange(member, newAccess));
		  }

		  // When the ancestor is a class, the remaining member becomes an override. When it is an
		  // interface, the member is linked to the member it implements.
		  if (!SciTools.isInterface(ancestor))
		  {
			// A null memberInAncestor still allows the override. A deleted ancestor member
			// prevents it, because there would be nothing to override.
			if ((memberInAncestor == null || !memberInAncestor.Deleted) && LanguageHelper.canMakeOverride(member))
			{
			  ChangesList.add(new com.elrevia.refactoring.plugins.changes.MakeOverrideChange(member));
			}
		  }
		  else
		  {
			if (memberInAncestor != null)
			{
			  LanguageHelper.makeImplement(member, memberInAncestor);
			}
		  }
		}
	  }

	  /// <summary>
	  /// Deletes the given member from the source element. </summary>
	  protected internal virtual void deleteMember(SciMember mem)
	  {
		// The preview entry is cleared before deletion, because the member's signature can no
		// longer be opened afterwards.
		NodesKeeper.changeOpenInfo(mem.Signature, null, SciTextPositions.NULL);

		Changer.delete(mem);
	  }

	  protected internal virtual void makeAbstract(SciMember newMem)
	  {
		ChangesList.add(new com.elrevia.refactoring.plugins.changes.MakeAbstractChange(newMem));
	  }

	  protected internal virtual bool sourceMemberWillBeChanged(MSInfo info, SciClass sourceClass)
	  {
		// Subclasses may widen this rule. The default changes the source member only when the user
		// selected it.
		return info.Selected;
	  }

	  protected override bool _canRefactor()
	  {
		return checkParameters();
	  }

	  /// <summary>
	  /// Fills in the structure of <seealso cref="MoveMemParametersBase"/> passed to the
	  /// constructor with members that need to be moved in addition
	  /// to the ones selected by the user </summary>
	  protected internal virtual void addDependents(SciClass source, bool movingUp)
	  {

		// The cross references are built once from the source class, and every selected member is
		// checked against that single snapshot.
		CrossRef crossRef = new CrossRef();
		crossRef.processClass(source);
		MoveMemParametersBase mmp = this.MoveMembersParameters;

		// MembersCount is read on every pass, so dependents added inside the loop are visited too,
		// and their own dependents get pulled in. Each member is added once, because of the null
		// check below.
		for (int i = 0; i < mmp.MembersCount; i++)
		{
		  // one of the selected members
		  SciMember selectedMember = mmp.getMemberInfo(i).getMember(source);

		  // clients for up-refactoring, servers for down-refactoring
		  com.elrevia.refactoring.plugins.util.sci.collections.BaseSet dependents = movingUp ? crossRef.getServers(selectedMember, true) : crossRef.getClients(selectedMember, true);
		  foreach (SciMember dependent in dependents.elements())
		  {
			// A dependent that cannot be deleted stops the whole refactoring, because moving its
			// user without it would break the code.
			if (!dependent.CanDelete())
			{
			  throw new RefactoringException(string.Format(I18n.getInstance().loadString("MoveMemWorkerBase.dependency.not.movable"), dependent.Name));
			}
			mmp.addDependency(selectedMember, dependent);

			if (mmp.getMemberInfo(dependent) == null)
			{
			  mmp.addMember(dependent, false);
			}
		  }

		  // Some languages also need the dependency in the opposite direction, for example servers
		  // when moving down.
		  if (LanguageHelper.shouldAddBackwardDependency(selectedMember))
		  {

			// servers for up-refactoring, clients for down-refactoring
			dependents = !movingUp ? crossRef.getServers(selectedMember, true) : crossRef.getClients(selectedMember, true);
			foreach (SciMember dependent in dependents.elements())
			{
			  if (!dependent.CanDelete())
			  {
				throw new RefactoringException(string.Format(I18n.getInstance().loadString("MoveMemWorkerBase.dependency.not.movable"), dependent.Name));
			  }
			  mmp.addDependency(selectedMember, dependent);

			  if (mmp.getMemberInfo(dependent) == null)
			  {
				mmp.addMember(dependent, false);
			  }
			}
		  }
		}
	  }

	  /// <summary>
	  /// Explicit implementations of a member in C# must be accordingly fixed if
	  /// the member is moved to another class. </summary>
	  internal class ExpImpChanger
	  {
		  private MoveMemWorkerBase enclosingInstance;
		  private SciClass source;
		  private string dstFqn;
		  private com.elrevia.refactoring.plugins.util.SupportClass.SetSupport signatures = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport();
		  private com.elrevia.refactoring.plugins.util.sci.collections.BaseSet explicitImplementations = new com.elrevia.refactoring.plugins.util.sci.collections.BaseSet();

		internal ExpImpChanger(MoveMemWorkerBase enclosingInstance, SciClass source, string dstName, string dstNspName)
		{
		  this.enclosingInstance = enclosingInstance;
		  this.source = source;
		  // With an empty namespace the qualified name is just the class name, e.g. "" and "IFoo"
		  // give "IFoo", while "N" and "IFoo" give "N.IFoo".
		  this.dstFqn = dstNspName.Length > 0 ? dstNspName + '.' + dstName : dstName;
		  MoveMemParametersBase mmp = enclosingInstance.MoveMembersParameters;
		  for (int i = 0; i < mmp.MembersCount; i++)
		  {
			MSInfo info = mmp.getMemberInfo(i);
			if (info.Selected)
			{ // no virtual methods possible here, skip info.getDeclaration()
			  string sig = info.Signature;
			  // Three spellings are stored, covering the bare, short-qualified and fully qualified
			  // forms, e.g. "M()", "I.M()" and "N.I.M()".
			  signatures.Add(sig);
			  signatures.Add(source.Name + '.' + sig);
			  signatures.Add(source.QualifiedName + '.' + sig);
			}
		  }
		}

		public virtual void searchInClass(SciClass cls)
		{
		  SciElementKind kind = cls.Kind;

		  switch (kind)
		  {
			case SciElementKind.Class:
			case SciElementKind.Struct:
			  // Only classes and structs that inherit from the source are inspected. Other kinds
			  // are skipped.
			  if (com.elrevia.refactoring.plugins.util.sci.SciUtil.isInheritor(cls, source, true))
			  {
				processImplementor(cls);
			  }
			  break;
		  }
		}

		private void processImplementor(SciClass cls)
		{
		  string sig, name;
		  foreach (SciMember member in cls.Members)
		  {
			sig = member.Signature;
			name = member.Name;
			// A dot in the name marks an explicit implementation. Implicit ones keep matching
			// after the move and need no change.
			if (signatures.Contains(sig) && name.IndexOf('.') >= 0)
			{
			  explicitImplementations.add(member);
			}
		  }
		}

		public virtual void search()
		{
		  com.elrevia.refactoring.plugins.searcher.inheritance.AbstractClassSearcher clssr = new AnonymousClassAbstractClassSearcher(this);
		  try
		  {
			// The whole project is scanned. A failed search is swallowed, so the preview still
			// shows the other changes.
			clssr.searchModel(source.Project);
		  }
		  catch (RefactoringException)
		  {
			// ignore, lets see at least the rest of the preview
		  }
		}

		public virtual void addChanges()
		{
		  foreach (SciMember member in explicitImplementations.elements())
		  {
			this.enclosingInstance.ChangesList.add(new com.elrevia.refactoring.plugins.changes.ExplicitImplementationChange(member, dstFqn));
		  }
		}

		private class AnonymousClassAbstractClassSearcher : com.elrevia.refactoring.plugins.searcher.inheritance.AbstractClassSearcher
		{
			private MoveMemWorkerBase.ExpImpChanger enclosingInstance;
			public AnonymousClassAbstractClassSearcher(MoveMemWorkerBase.ExpImpChanger enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			protected internal override void processClass(SciClass cls)
			{
				enclosingInstance.searchInClass(cls);
			}
		}
	  }
	}

}
