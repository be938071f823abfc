/*
 * Takes the selected members of one or more non-interface classes and puts them into an interface,
 * either a new one or an existing one found by namespace and class name, which the classes then
 * implement. The base worker sets the order: its constructor calls adjustVisibility for each
 * member info, Problems and checkParameters validate, and _refactor calls createDestinationClass,
 * processDescendantMember and processInheritance. tryFindDstClass caches its first lookup, so the
 * overrides here see whether the interface existed before it was created.
 */
namespace com.elrevia.refactoring.plugins.movemem
{
	using System.IO;
	using Elrevia.SCI;
	using I18n = com.elrevia.refactoring.service.I18n;
	using NodeKind = com.elrevia.refactoring.service.NodeKind;
	using OpenInfo = com.elrevia.refactoring.service.OpenInfo;
	using PreviewInfoNode = com.elrevia.refactoring.service.PreviewInfoNode;
	using Problem = com.elrevia.refactoring.service.Problem;
	using ProblemList = com.elrevia.refactoring.service.ProblemList;
	using RefactoringException = com.elrevia.refactoring.service.RefactoringException;
	using MutablePreviewNode = com.elrevia.refactoring.plugins.util.preview.MutablePreviewNode;
	using SciObjOpenInfo = com.elrevia.refactoring.plugins.util.preview.SciObjOpenInfo;
	using SciUtil = com.elrevia.refactoring.plugins.util.sci.SciUtil;
	using SciTools = com.elrevia.refactoring.plugins.util.sci.SciTools;
	using Visibility = com.elrevia.refactoring.plugins.util.sci.Visibility;
	using NameComparer = com.elrevia.refactoring.plugins.util.NameComparer;
	using PasteConflict = com.elrevia.refactoring.plugins.conflicts.PasteConflict;

	/// <summary>
	/// Extracts selected members of one or more classes into a new or an
	/// existing interface that the classes then implement. </summary>
	internal class ExtractInterfaceWorker : ExtractWorkerBase
	{
		public override string Name
		{
			get
			{
				return I18n.getInstance().loadString("Extract.interface.name");
			}
		}
		public override string Description
		{
			get
			{
				return I18n.getInstance().loadString("Extract.interface.description", ClassesList);
			}
		}
		public override ProblemList Problems
		{
			get
			{
				// conditional conflict - if resulting class exists and we're adding
				// members to it check if the it has no members of the same protoype.
				if (tryFindDstClass() == null)
				{
				  // No interface has the target name yet, so a paste conflict for the first source
				  // class and the target namespace is added before base.Problems builds the list.
				  addConflict(new PasteConflict(ExtractParameters.Classes[0], Project.FindNamespace(ExtractParameters.NamespaceName)));
				}
        
				ProblemList problems = base.Problems;
        
				if (tryFindDstClass() != null)
				{
				  SciClass dstClass = tryFindDstClass();
          
				  ExtractParameters par = ExtractParameters;
				  // Only for an existing interface: each selected member whose signature is
				  // already in it becomes a FATAL problem naming the signature and the interface's
				  // qualified name.
				  for (int i = 0; i < par.MembersCount; i++)
				  {
					MSInfo info = par.getMemberInfo(i);
					if (info.Selected)
					{
					  string sig = info.Signature;
					  SciMember existing = SciUtil.findMemberBySignature(dstClass, sig);
					  if (existing != null)
					  {
						string clsName = dstClass.QualifiedName;
						problems.add(new Problem(Problem.Severity.FATAL, I18n.getInstance().loadString("UpDown.duplicate.brief", sig, clsName), I18n.getInstance().loadString("UpDown.duplicate.full", sig, clsName)));
					  }
					}
				  }
				}
        
				return problems;
			}
		}

		internal ExtractInterfaceWorker(ExtractInterfaceParameters parameters) : base(parameters)
		{
			// Runs after the base constructor has already called adjustVisibility for every member
			// info. Any source that is itself an interface aborts with a RefactoringException.
			for (int i = 0; i < parameters.Classes.Length; i++)
			{
				if (SciTools.isInterface(parameters.Classes[i]))
				{
					throw new RefactoringException(I18n.getInstance().loadString("Extract.interface.no.interface"));
				}
			}
		}

		public override bool checkParameters()
		{
			if (!base.checkParameters())
			{
				return false;
			}

			// Besides valid names, at least one member must be selected.
			return ExtractParameters.hasSelectedMembers();
		}

		protected internal override void adjustVisibility(MSInfo info)
		{
		  // only Visual Basic has interfaces with methods qualified - otherwise
		  // interface items are public
		  if (!Project.Language.Equals("vbnet"))
		  {
			// For any language but vbnet, every member info becomes PUBLIC.
			// processDescendantMember later uses this as the access for the members kept in the
			// source classes.
			info.Visibility = Visibility.PUBLIC;
		  }
		}

		protected internal override SciClass createDestinationClass()
		{
			if (tryFindDstClass() != null)
			{
				// An existing interface is reused, and the members are copied into it.
				return tryFindDstClass();
			}

			SciClass newInterface = Changer.createClass(Project, ExtractParameters.ClassName, ExtractParameters.NamespaceName, true, SciProperty.ABSTRACT, "");

			// The most restrictive visibility among the source classes, capped at PUBLIC, decides.
			// If it is NONE, the Public flag is cleared where allowed, so the new interface is not
			// public.
			SciProperty vis = SciTools.getMinVisibility(ExtractParameters.Classes, Visibility.PUBLIC).SciProperty;
			if (vis == Visibility.NONE.SciProperty)
			{
				if (newInterface.SciProperties.CanSet(SciProperty.Public, false))
				{
					newInterface.SciProperties[SciProperty.Public] = false;
				}
			}

			return newInterface;
		}

		protected internal override MutablePreviewNode createDestinationClassNode()
		{
			ExtractParameters par = ExtractParameters;
			string nspName = par.NamespaceName;

			MutablePreviewNode clsNode = null;
			SciClass[] classes = par.Classes;

			// look for a file which contains classes from the same namespace
			for (int i = 0; i < classes.Length; i++)
			{
				// The file of the first source class whose namespace matches the target namespace
				// name becomes the preview node.
				if (NameComparer.CompareNamespaceName(classes[i].ContainingNamespace, nspName, true))
				{
					clsNode = new MutablePreviewNode(classes[i].ContainingFile.QualifiedName, NodeKind.FILE);
					break;
				}
			}

			if (clsNode == null)
			{
				if (classes.Length > 0)
				{
					// Otherwise a new-file node is shown in the directory of the first class's
					// file. It is named from the namespace name, a dot and the language's file
					// extension.
					FileInfo fi = new FileInfo(classes[0].ContainingFile.QualifiedName);
					clsNode = new MutablePreviewNode(I18n.getInstance().loadString("Extract.base.newfile.node", Path.Combine(fi.DirectoryName, nspName + '.' + LanguageHelper.FileExtension)), NodeKind.FILE);
				}
				else
				{
					// With no source classes there is no node. The caller inserts this result as
					// the root's first child.
					return null;
				}
			}
			clsNode.addChild(new MutablePreviewNode(par.ClassName + " = interface", NodeKind.TEXT));

			return clsNode;
		}

		protected internal override void processInheritance(SciClass sourceClass, SciClass ancestor)
		{
			// don't add inheritance if the target interface exists
			if (tryFindDstClass() == null)
			{
				// The cached lookup reflects the project before createDestinationClass ran, so a
				// newly created interface is still added as an ancestor. addInheritance is used
				// for classes too, which keeps their base class, where the base version calls
				// changeAncestor.
				Changer.addInheritance(sourceClass, ancestor);
			}
		}

		/// <summary>
		/// Special treatment of accessors for C# abstract properties
		/// </summary>
		protected internal override void processDescendantMember(SciMember member, MSInfo info, SciClass ancestor, SciMember memberInAncestor)
		{
			base.processDescendantMember(member, info, ancestor, memberInAncestor);
			// special treatment of C# abstract properties
			if (member is SciCompoundMember)
			{
				foreach (SciAccessor accessor in ((SciCompoundMember) member).Accessors)
				{
					// After the base adds visibility and implementation changes, each non-public
					// accessor of a compound member such as a property is made public to match the
					// interface member.
					if (!accessor.SciProperties[SciProperty.Public])
					{
						// if old access is different from the one of the new abstract member
						ChangesList.add(new com.elrevia.refactoring.plugins.changes.AccessorVisibilityChange(accessor, SciProperty.Public));
					}
				}
			}
		}
	}

}
