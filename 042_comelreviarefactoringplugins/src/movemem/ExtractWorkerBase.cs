namespace com.elrevia.refactoring.plugins.movemem
{

	using System.Collections;
	using System.Text;
	using Elrevia.SCI;
	using Elrevia.SCI.Ext;
	using ProblemList = com.elrevia.refactoring.service.ProblemList;
	using I18n = com.elrevia.refactoring.service.I18n;
	using NodeKind = com.elrevia.refactoring.service.NodeKind;
	using OpenInfo = com.elrevia.refactoring.service.OpenInfo;
	using PreviewInfoNode = com.elrevia.refactoring.service.PreviewInfoNode;
	using MutablePreviewNode = com.elrevia.refactoring.plugins.util.preview.MutablePreviewNode;
	using PreviewTreeBuilder = com.elrevia.refactoring.plugins.util.preview.PreviewTreeBuilder;
	using SciObjOpenInfo = com.elrevia.refactoring.plugins.util.preview.SciObjOpenInfo;
	using ImportManager = com.elrevia.refactoring.plugins.util.sci.ImportManager;

	/// <summary>
	/// Base for extracting members into a new class or a new interface.
	/// </summary>
	internal abstract class ExtractWorkerBase : MoveMemWorkerBase
	{
	  /// <summary>
	  /// Cast
	  /// </summary>
	  protected internal virtual ExtractParameters ExtractParameters
	  {
		  get
		  {
			return (ExtractParameters) Parameters;
		  }
	  }

	  /// <summary>
	  /// Comma separated names without spaces, e.g. "A,B", used in descriptions.
	  /// </summary>
	  protected internal virtual string ClassesList
	  {
		  get
		  {
			StringBuilder buf = new StringBuilder();
			SciClass[] classes = ExtractParameters.Classes;
			for (int i = 0; i < classes.Length; i++)
			{
			  SciClass cls = classes[i];
			  if (i > 0)
			  {
				buf.Append(',');
			  }
			  buf.Append(cls.Name);
			}
			return buf.ToString();
		  }
	  }

	  /// <summary>
	  /// Stores the text of template parameters gathered from the references
	  /// of the extracted members </summary>
	  private com.elrevia.refactoring.plugins.util.SupportClass.SetSupport templateParams = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport();

	  /// <summary>
	  /// Stores template parameters that correspond to the source class </summary>
	  private com.elrevia.refactoring.plugins.util.SupportClass.SetSupport classTemplateParams = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport();

	  /// <summary>
	  /// Stores scielements corresponding to template parameters </summary>
	  private com.elrevia.refactoring.plugins.util.SupportClass.SetSupport templateParamsAsElements = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport();

	  protected internal ExtractWorkerBase(ExtractParameters parameters) : base(parameters)
	  {
		// Runs from the constructor, so subclass overrides execute before the subclass constructor
		// body.
		adjustVisibility();
	  }

	  /// <summary>
	  /// Adjust access levels according to the user's input. </summary>
	  protected internal void adjustVisibility()
	  {
		for (int i = 0; i < ExtractParameters.MembersCount; i++)
		{
		  adjustVisibility(ExtractParameters.getMemberInfo(i));
		}
	  }

	  /// <summary>
	  /// Makes visibility modifications according to user input </summary>
	  protected internal abstract void adjustVisibility(MSInfo info);

	  /// <summary>
	  /// Checks that class and namespace names are valid identifiers. </summary>
	  public override bool checkParameters()
	  {
		ExtractParameters par = ExtractParameters;
		if (!isValidIdentifier(par.ClassName, false))
		{
		  return false;
		}

		string nspName = par.NamespaceName;
		// An empty namespace is allowed and means the destination has no namespace.
		if (nspName.Length > 0 && !isValidIdentifier(nspName, true))
		{
		  return false;
		}

		return true;
	  }

	  protected override PreviewInfoNode createPreviewRoot()
	  {
		// create root element
		MutablePreviewNode root = new MutablePreviewNode(Description, NodeKind.ROOT);

		PreviewTreeBuilder builder = new PreviewTreeBuilder(root);

		foreach (SciClass cls in ExtractParameters.Classes)
		{
				// The member nodes of a class are added before the class node itself.
				for (int i = 0; i < ExtractParameters.MembersCount; i++)
				{
				  MSInfo memberInfo = MoveMembersParameters.getMemberInfo(i);
				  if (sourceMemberWillBeChanged(memberInfo, cls))
				  {
					MutablePreviewNode memberNode = builder.addNode(memberInfo.getMember(cls), true);
					NodesKeeper.registerPreviewNode(memberNode, memberInfo.getMember(cls).Signature);
				  }
				}
				builder.addNode(cls, true);
		}

		ChangesList.createPreviewNodes(builder);

		dstClassNode = createDestinationClassNode();
		// Index 0 places the destination node first in the preview.
		root.addChild(dstClassNode, 0);

		return root;
	  }

	  public override void prepare()
	  {
		// The base sorts member infos, and that order is relied on below.
		base.prepare();

		ExtractParameters par = ExtractParameters;
		SciClass[] classes = par.Classes;
		// Statics and explicit implementations are handled only when extracting from a single
		// class, since the target of a static reference would be ambiguous otherwise.
		if (classes.Length == 1)
		{
		  prepareMovingStatics(classes[0], par.ClassName, par.NamespaceName);

		  // handle explicit implementations in C# through extractions
		  if (classes[0].Kind == SciElementKind.INTERFACE && "csharp".Equals(classes[0].Language))
		  {
			ExpImpChanger eic = new ExpImpChanger(this, classes[0], par.ClassName, par.NamespaceName);
			eic.search();
			eic.addChanges();
		  }
		}

		// A missing file means the destination goes into a new file, which is not yet an affected
		// file.
		SciFile destination = LanguageHelper.getFileToPasteInto(ExtractParameters.NamespaceName, Project);
		if (destination != null)
		{
		  Changer.addAffectedFile(destination);
		}

		// for beautification purposes we need to get class parts
		for (int i = 0; i < classes.Length; i++)
		{
		  SciClass cls = classes[i];
		  foreach (SciClassPart classPart in cls.Parts)
		  {
			Changer.addAffectedFile(classPart.ContainingFile);
		  }
		}
		ChangesList.addAffectedFiles();
	  }


	  protected override void _refactor()
	  {
		// The timestamp check comes first, so the refactoring stops before anything is created if
		// the files changed.
		checkTimestamps();

		SciClass destinationClass = createDestinationClass();
		ImportManager importManager = new ImportManager();

		// process source classes/interfaces
		SciClass[] sourceClasses = ExtractParameters.Classes;
		ArrayList extractedFields = new ArrayList();
		for (int j = 0; j < sourceClasses.Length; j++)
		{
		  SciClass sourceClass = sourceClasses[j];
		  importManager.collectImports(sourceClass);

		  gatherClassTemplateParams(sourceClass);

				for (int i = 0; i < ExtractParameters.MembersCount; i++)
				{
				  MSInfo info = ExtractParameters.getMemberInfo(i);
				  if (info.Selected)
				  {
					SciMember member = info.getMember(sourceClass);

					// usages of abstract members are not collected, this is needed when extracting
					// interfaces where all members are added as abstract
					importManager.collectUsages(member, !info.Abstract);

					// static members are handled after the new class has been created.
					if (!member.SciProperties[SciProperty.STATIC])
					{
					  SciMember newMember = null;
					  // The destination gets one copy per member, taken from the first class only.
					  // The other classes just have their own member made to implement it or
					  // deleted.
					  if (j == 0) // first class
					  {
						gatherTemplateParamsAsText(member);

						// This copy can be null, for example when the member cannot be copied.
						newMember = createMemberInDestination(member, destinationClass, info);
						processAncestorMember(newMember, info);
					  }

					  if (info.Abstract)
					  {
						// Abstract members stay in the source and are adjusted. Non-abstract ones
						// move away and are deleted from the source.
						processDescendantMember(member, info, destinationClass, newMember);
					  }
					  else
					  {
						deleteMember(member);
					  }
					}
					else
					{
					  // Statics are deferred, which keeps the change list and commit below from
					  // running against a destination class that is still incomplete.
					  extractedFields.Add(info);
					}
				  } // if selected
				} // for each member info

		} // for each source class

		// after generating the target class text we can replace template parameter names
		TemplateParamList = destinationClass;

		// Inheritance runs after the parameter list is set, so a template destination is
		// instantiated with its final parameters.
		manageInheritanceTemplates(sourceClasses, destinationClass);

		// provide import/include statements to the new class
		importManager.addImports(destinationClass);

		// provide correct opening for the destination class
		dstClassNode.setOpenInfo(new SciObjOpenInfo(destinationClass, true), true);

		// Queued changes are performed and committed before statics move, because static
		// references already point to the destination class.
		ChangesList.perform();

		Changer.commit();

		// moving static members has to be done after the destination class has been created and the changes
		// performed
		for (int i = 0; i < extractedFields.Count; i++)
		{
		  MSInfo info = (MSInfo) extractedFields[i];
		  // Statics are taken from the first class only. Statics are prepared only when there is a
		  // single source class.
		  SciMember member = info.getMember(sourceClasses[0]);
		  SciMember newMember = createMemberInDestination(member, destinationClass, info);

		  // newMember might be null if something failed, for example language issues
		  processAncestorMember(newMember, info);

		  // now delete the member
		  deleteMember(member);
		}
	  }

	  private void manageInheritanceTemplates(SciClass[] classes, SciClass destinationClass)
	  {
		for (int j = 0; j < classes.Length; j++)
		{
		  SciClass sourceClass = classes[j];

		  // we need to treat template specialization independently
		  if (destinationClass is SciTemplateEx && templateParamsAsElements.Count > 0)
		  {
		    SciElement[] templArguments = new SciElement[templateParams.Count];
		    int index = 0;
		    foreach (string paramName in templateParams)
		    {
			foreach (SciElement element in templateParamsAsElements)
			{
			  if (paramName.Equals(element.Name))
			  {
				templArguments[index++] = element;
				break;
			  }
			}
		    }
		    SciTemplateEx templEx = (SciTemplateEx) destinationClass;
		    // The null argument is passed through unchanged to getInstantiation, together with the
		    // collected elements.
		    SciClass optDstEx = (SciClass)(object) templEx.getInstantiation(null, templArguments);

		    processInheritance(sourceClass, optDstEx);
		  }
		  else
		  {
			processInheritance(sourceClass, destinationClass);
		  }
		}
	  }

	  /// <summary>
	  /// Tries to gather template parameters from the source class
	  /// </summary>
	  private void gatherClassTemplateParams(SciClass sourceClass)
	  {
		// Reset so parameters from the previous source class do not match.
		classTemplateParams.Clear();
		if (sourceClass is SciTemplate)
		{
		  SciTemplate templ = (SciTemplate) sourceClass;
		  foreach (SciTemplateNonSpecializedParameter templParam in templ.TemplateParameterList.Parameters)
		  {
			classTemplateParams.Add(templParam.Name);
		  }
		}
	  }

	  private void gatherTemplateParamsAsText(SciMember member)
	  {
		member.VisitReferences(new AnonymousClassSciReferenceVisitor(this).visitReference, true);
	  }

	  private class AnonymousClassSciReferenceVisitor
	  {
		  public AnonymousClassSciReferenceVisitor(ExtractWorkerBase enclosingInstance)
		  {
			  this.enclosingInstance = enclosingInstance;
		  }
		  private ExtractWorkerBase enclosingInstance;
		  public ExtractWorkerBase Enclosing_Instance
		  {
			  get
			  {
				  return enclosingInstance;
			  }
		  }
		  public void visitReference(SciReference refer)
		  {
			SciElement elem = refer.ReferencedElement;
			if (elem != null)
			{
			  // any member can possibly use template parameter of the class, we want
			  // names of that parameters, what gets updated after the class creation
			  if (elem is SciTemplateNonSpecializedParameter && enclosingInstance.classTemplateParams.Contains(elem.GetText()))
			  {
				enclosingInstance.templateParamsAsElements.Add(elem);
				enclosingInstance.templateParams.Add(elem.GetText());
			  }

			  // if the class we are moving in from is a template and class specializes
			  // templates then we need to specialize the new class as well
			  if (elem is SciTemplateInstantiation)
			  {
				enclosingInstance.gatherTemplaterParamsForInstantiation((SciTemplateInstantiation) elem);
			  }
			}
		  }
	  }

	  private void gatherTemplaterParamsForInstantiation(SciTemplateInstantiation templateInst)
	  {
		IEnumerable specParams = templateInst.SpecializedParameters;
		foreach (SciTemplateSpecializedParameter specParam in specParams)
		{
				// Each specialized value is assumed to be a reference. The element it resolves to
				// may be null.
				SciElement specValue = ((SciReference)(object) specParam.Value).ReferencedElement;

		  // check if the element is among the template arguments and add it to the list
		  if (specValue != null && classTemplateParams.Contains(specValue.Name))
		  {
			templateParamsAsElements.Add(specValue);
			templateParams.Add(specValue.Name);
		  }
		}
	  }

	  private SciClass TemplateParamList
	  {
		  set
		  {
			// A non-template destination leaves this setter doing nothing.
			if (value is SciTemplate && templateParams.Count > 0)
			{
			  SciTemplate templ = (SciTemplate) value;
			  StringBuilder tmplArgText = new StringBuilder();
			  for (IEnumerator iter = templateParams.GetEnumerator(); iter.MoveNext(); )
			  {
					string tmplParam = (string) iter.Current;
				// The result is a comma list in set order, e.g. "T,U". The set's order is not
				// guaranteed.
				if (tmplArgText.Length > 0)
				{
				  tmplArgText.Append(",");
				}
				tmplArgText.Append(tmplParam);
			  }
			  templ.TemplateParameterList.Text = tmplArgText.ToString();
			}
		  }
	  }

	  /// <summary>
	  /// Makes the source class inherit from the given ancestor: an interface
	  /// gets an additional inheritance, a class gets its ancestor changed.
	  /// </summary>
	  protected internal virtual void processInheritance(SciClass sourceClass, SciClass ancestor)
	  {
		if (sourceClass.Kind == SciElementKind.INTERFACE)
		{ // interface inheritance
		  Changer.addInheritance(sourceClass, ancestor);
		}
		else
		{ // class inheritance
		  Changer.changeAncestor(sourceClass, ancestor);
		}
	  }

	  /// <summary>
	  /// Creates the node for the destination class </summary>
	  protected internal virtual MutablePreviewNode createDestinationClassNode()
	  {
		    string classNm = ExtractParameters.ClassName;
		    string nspName = ExtractParameters.NamespaceName;
		    SciFile fileToPasteInto = LanguageHelper.getFileToPasteInto(nspName, Project);
		    string filePath = fileToPasteInto == null ? I18n.getInstance().loadString("Extract.base.newfile.node", LanguageHelper.getNewFileName(classNm, nspName, Project)) : fileToPasteInto.Name;
		    string fullClsName = I18n.getInstance().loadString("Extract.base.class.node", classNm, filePath);
		    MutablePreviewNode clsNode = new MutablePreviewNode(fullClsName, NodeKind.FILE);
		    if (fileToPasteInto != null)
		    {
			  clsNode.setOpenInfo(new SciObjOpenInfo(fileToPasteInto, true));
		    }
		    return clsNode;
	  }

	  /// <summary>
	  /// Used for checking whether the destination class exists. </summary>
	  protected internal virtual SciClass tryFindDstClass()
	  {
		// The lookup runs once and its result is cached, even when it is null, so a class created
		// later is not found by this method.
		if (!dstClassWasSearched)
		{
		  dstClassWasSearched = true;
		  ExtractParameters par = ExtractParameters;
		  // An empty namespace gives just the class name. Otherwise the language's separator joins
		  // them, e.g. "N" and "IFoo" with "." give "N.IFoo".
		  string key = par.NamespaceName.Equals("") ? par.ClassName : par.NamespaceName + LanguageHelper.FqnSeparator + par.ClassName;

		  dstClass = Project.FindClass(key);
		}

		return dstClass;
	  }

	  /// <summary>
	  /// Factory method that creates or provides the destination class, to which
	  /// the members should be appended to. Restrictions about presence of
	  /// correct parents, parameters etc. should be declared by the language
	  /// parameters checks. </summary>
	  protected internal abstract SciClass createDestinationClass();

	  /// <summary>
	  /// Caches the node for the file that contains the destination
	  /// class. Its open info is set once the destination class exists. </summary>
	  protected internal com.elrevia.refactoring.plugins.util.preview.MutablePreviewNode dstClassNode;

	  /// <summary>
	  /// Cached class instance that was retrieved after a search.
	  /// </summary>
	  private SciClass dstClass;
	  /// <summary>
	  /// Indicator if search was performed once </summary>
	  private bool dstClassWasSearched;
	}

}
