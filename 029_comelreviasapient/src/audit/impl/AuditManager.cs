/*
 * Runs audit rules over a project's declaration model and reports what they find. run builds an
 * AuditRule for each analyzer descriptor through createRule and createAudit, and hands the rules
 * to a RulesContainer and a CodeVisitor. It then visits each requested declaration after that
 * declaration's unvisited ancestors and related compilation units. The context stack filled
 * through pushContext is emptied after each declaration. The visitor then analyzes and is cleaned,
 * and the ReportManager prints the collected messages, with timing logs when timing is switched
 * on.
 */
namespace com.elrevia.sapient.audit.impl
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using AptExpression=com.elrevia.sapient.apt.AptExpression;
	using AptObject=com.elrevia.sapient.apt.AptObject;
	using AptVisitorContext=com.elrevia.sapient.apt.AptVisitorContext;
	using IAnalyzerDescriptor=com.elrevia.sapient.core.IAnalyzerDescriptor;
	using IAnalyzerRegistry=com.elrevia.sapient.core.IAnalyzerRegistry;
	using ICodeInspector=com.elrevia.sapient.core.ICodeInspector;
	using IExtension=com.elrevia.sapient.core.IExtension;
	using IIntegerParameter=com.elrevia.sapient.core.IIntegerParameter;
	using IListParameter=com.elrevia.sapient.core.IListParameter;
	using IParameterRegistry=com.elrevia.sapient.core.IParameterRegistry;
	using IProject=com.elrevia.sapient.core.IProject;
	using JobControl=com.elrevia.sapient.core.JobControl;
	using AuditRule=com.elrevia.sapient.core.audit.AuditRule;
	using IReportManager=com.elrevia.sapient.core.audit.IReportManager;
	using AptModelImpl=com.elrevia.sapient.internals.apt.AptModelImpl;
	using AptObjectImpl=com.elrevia.sapient.internals.apt.AptObjectImpl;
	using AptDeclarationImpl=com.elrevia.sapient.internals.apt.AptDeclarationImpl;
	using AnalyzerDescriptor=com.elrevia.sapient.internals.core.AnalyzerDescriptor;
	using Util=com.elrevia.sapient.util.Util;
	using Uri=System.Uri;

	public class AuditManager : ICodeInspector, IExtension
	{
		public AuditManager()
		{
		}
		/// <summary>
		/// Context stack that popContexts unwinds. run creates it, so pushContext, popContexts and
		/// InheritedAttributesSize can only be used once run has started.
		/// </summary>
		private ArrayList myInheritedAttributes;

		public virtual IParameterRegistry Parameters
		{
			set
			{
			}
		}

		internal virtual int InheritedAttributesSize
		{
			get
			{
				return myInheritedAttributes.Count;
			}
		}

		public virtual void configureRegistry(IAnalyzerRegistry registry)
		{ // NOP
		}

		public virtual void pushContext(AptVisitorContext ctx)
		{
			myInheritedAttributes.Add(ctx);
		}

		/// <summary>
		/// Removes the contexts above depth top and calls pop() on each one. With 5 contexts and
		/// top 2, count starts at 3 and three contexts are removed; if top is at or above the
		/// current size, none are removed.
		/// </summary>
		internal virtual void popContexts(int top)
		{
			int count = myInheritedAttributes.Count - top;
			while (--count >= 0)
			{
				((AptVisitorContext) com.elrevia.sapient.util.SupportClass.StackSupport.Pop(myInheritedAttributes)).pop();
			}
		}

		/// <summary>
		/// Runs declaration analyzers on the unvisited ancestors of obj, outermost first, because
		/// the recursive call comes before the parent's own run. The walk stops at a parent that is
		/// not a declaration, a parent whose Mask already has bit 2 set, or a C++ compilation unit.
		/// </summary>
		private void visitParents(CodeVisitor cv, AptObject obj)
		{
			AptObject parent = obj.getParent();
			if (parent is com.elrevia.sapient.apt.AptDeclaration && (((AptObjectImpl) parent).Mask & 2) == 0 && (parent.Language != com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_CPP || !(parent is com.elrevia.sapient.apt.AptCompilationUnit)))
			{
				visitParents(cv, parent);
				((AptObjectImpl) parent).Bits = 2;
				cv.runDeclarationAnalyzers((com.elrevia.sapient.apt.AptDeclaration) parent);
			}
		}

		/// <summary>
		/// Runs declaration analyzers on the compilation unit of decl, or on the unit of each
		/// member when decl is a package. Java and C++ declarations are skipped, as are ROOT and
		/// FILE kinds. A unit is also skipped when it is null, is decl itself, or already has bit 2
		/// set in its Mask.
		/// </summary>
		private static void visitCompilationUnits(CodeVisitor cv, com.elrevia.sapient.apt.AptDeclaration decl)
		{
			if (decl.Language == com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_JAVA || decl.Language == com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_CPP)
			{
				return ;
			}
			int kind = decl.Kind;
			if (kind == com.elrevia.sapient.apt.AptObject_Fields.ROOT || kind == com.elrevia.sapient.apt.AptObject_Fields.FILE)
			{
				return ;
			}

			com.elrevia.sapient.apt.AptDeclaration[] decls;
			if (kind == com.elrevia.sapient.apt.AptObject_Fields.PACKAGE)
			{
				com.elrevia.sapient.apt.AptPackage p = (com.elrevia.sapient.apt.AptPackage) decl;
				decls = p.getMembers();
			}
			else
			{
				decls = new com.elrevia.sapient.apt.AptDeclaration[]{decl};
			}
			for (int i = 0; i < decls.Length; i++)
			{
				com.elrevia.sapient.apt.AptCompilationUnit cunit = decls[i].CompilationUnit;
				if (cunit != null && !System.Object.ReferenceEquals(decl, cunit) && (((AptObjectImpl) cunit).Mask & 2) == 0)
				{
					((AptObjectImpl) cunit).Bits = 2;
					cv.runDeclarationAnalyzers(cunit);
				}
			}
		}

		/// <summary>
		/// Descriptors that yield no rule are left out. A CancelTraverseException ends the walk
		/// early, and visitor cleanup and message printing still run after it.
		/// </summary>
		public virtual void run(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl, string platform)
		{
			com.elrevia.sapient.apt.AptModel model = project.Model;
			RulesContainer rulesContainer = new RulesContainer(this, model);
			IReportManager logger = new ReportManager(project.ProjectLanguage, project.Log, platform);
			myInheritedAttributes = new ArrayList();
			for (int i = 0; i < analyzers.Length; i++)
			{
				AuditRule ar = createRule(analyzers[i], project, logger);
				if (ar != null)
				{
					rulesContainer.addRule(ar);
				}
			}

			com.elrevia.sapient.apt.AptDeclaration[] decls = project.Declarations;
			CodeVisitor visitor = new CodeVisitor(this, rulesContainer, jobControl, decls);
			Hashtable myPluginTimering = null;
			if (com.elrevia.sapient.util.ErrorLog.timering)
			{
				myPluginTimering = new Hashtable();
				visitor.Timering = myPluginTimering;
			}
			try
			{
				bool containsModelRoot;
				// For a partial project, setTopScope first marks the requested top-level
				// declarations with Bits 8.
				if (!project.Full)
				{
					setTopScope(decls, jobControl);
				}
				containsModelRoot = false;
				// Ancestors are visited first, then compilation units, then the declaration
				// itself, so ancestor analyzers run before the declaration's own. The context
				// stack is then emptied and cleanDeep is called before the next declaration.
				for (int j = 0; j < decls.Length; j++)
				{
					if (System.Object.ReferenceEquals(decls[j], model))
					{
						containsModelRoot = true;
					}
					if (jobControl != null)
					{
						jobControl.update(0);
						if (decls[j] is com.elrevia.sapient.apt.AptPackage || decls[j] is com.elrevia.sapient.apt.AptClass)
						{
							String str = Messages.getMessages().getString("task.Auditing");
							jobControl.subTask(str + " " + decls[j].Name);
						}
					}
					visitParents(visitor, decls[j]);
					visitCompilationUnits(visitor, decls[j]);
					visitor.visitDeclaration(decls[j]);
					popContexts(0);
					AptModelImpl.Instance.SourceAccessor.cleanDeep();
				}
				// The model root is added through addDeclaration only when it was not among the
				// declarations visited above.
				if (!containsModelRoot)
				{
					visitor.addDeclaration(model);
				}
				visitor.analyze();
			}
			catch (JobControlWrapper.CancelTraverseException e)
			{
			}
			visitor.clean();
			// timeStamp is taken after printTimering, so the logged time covers only
			// printMessages.
			long timeStamp = 0L;
			if (com.elrevia.sapient.util.ErrorLog.timering)
			{
				printTimering(myPluginTimering);
				timeStamp = Util.nanoTime();
			}
			logger.printMessages(project);
			if (com.elrevia.sapient.util.ErrorLog.timering)
			{
				long timeStampEnd = Util.nanoTime();
				com.elrevia.sapient.util.ErrorLog.log(com.elrevia.sapient.util.ErrorLog.TIMERING, Util.nanoToString(timeStampEnd - timeStamp) + "\tSort Audit messages");
			}
		}

		/// <summary>
		/// Logs timings sorted by name. An AuditRule key becomes its analyzer Id, a string key
		/// stays as it is, and any other key becomes its type's full name; when several keys map to
		/// the same string, the last value wins. Values must be boxed longs. The Count line counts
		/// only AuditRule keys, and the total closes the list.
		/// </summary>
		private static void printTimering(Hashtable myPluginTimering)
		{
			SortedList timering = new SortedList();

			int rules = 0;
			foreach (DictionaryEntry entry in myPluginTimering)
			{
				Object key = entry.Key;
				if (key is AuditRule)
				{
					rules++;
					timering[((AuditRule) key).Analyzer.Id] = entry.Value;
				}
				else if (key is String)
				{
					timering[key] = entry.Value;
				}
				else
				{
					timering[key.GetType().FullName] = entry.Value;
				}
			}
			long sum = 0L;
			com.elrevia.sapient.util.ErrorLog.log(com.elrevia.sapient.util.ErrorLog.TIMERING, "===Audit===");
			com.elrevia.sapient.util.ErrorLog.log(com.elrevia.sapient.util.ErrorLog.TIMERING, rules + "\tCount");
			foreach (DictionaryEntry entry in timering)
			{
				String analyzer = (string)entry.Key;
				long t = (long) (entry.Value);
				sum += t;
				com.elrevia.sapient.util.ErrorLog.log(com.elrevia.sapient.util.ErrorLog.TIMERING, Util.nanoToString(t) + "\t" + analyzer);
			}
			com.elrevia.sapient.util.ErrorLog.log(com.elrevia.sapient.util.ErrorLog.TIMERING, Util.nanoToString(sum) + "\tAll");
		}

		/// <summary>
		/// Builds one configured rule or returns null. A descriptor without an integer "severity"
		/// parameter is logged and skipped before any rule instance is created.
		/// </summary>
		private AuditRule createRule(IAnalyzerDescriptor analyzerDescriptor, IProject project, IReportManager logger)
		{
			com.elrevia.sapient.core.ILog log = project.Log;
			IParameterRegistry decls = analyzerDescriptor.ParameterRegistry;

			// First get the severity (I) parameter, then the language list
			// (L) parameter.
			IIntegerParameter severity = (IIntegerParameter) decls.getParameter("severity", com.elrevia.sapient.core.IParameter_Fields.INT_TYPE);
			if (severity == null)
			{
				log.log(Messages.getMessages().getString("AuditPlugin.7"), new Object[]{analyzerDescriptor.Id});
				return null;
			}

			AuditRule r = createAudit(log, analyzerDescriptor);
			if (r == null)
			{
				return null;
			}

			// The flags in the "language" list are ORed together: java and cpp give LANGUAGE_JAVA
			// | LANGUAGE_CPP, and no set flags give 0. Without the parameter, the rule gets
			// LANGUAGE_MIXED.
			int langBits = 0;
			IListParameter langParam = (IListParameter) decls.getParameter("language", com.elrevia.sapient.core.IParameter_Fields.LIST_TYPE);
			// Old severity rules didn't even have language params.
			if (langParam != null)
			{
				if (langParam.getBooleanValue("java", false))
					langBits |= com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_JAVA;
				if (langParam.getBooleanValue("csharp", false))
					langBits |= com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_CS;
				if (langParam.getBooleanValue("vbnet", false))
					langBits |= com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_VB_NET;
				if (langParam.getBooleanValue("delphi", false))
					langBits |= com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_DELPHI;
				if (langParam.getBooleanValue("cpp", false))
					langBits |= com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_CPP;
			}
			else
			{
				langBits = com.elrevia.sapient.apt.AptObject_Fields.LANGUAGE_MIXED;
			}

			r.setContext(project.Model, analyzerDescriptor, (int)severity.getValue(), logger, langBits, this);

			r.setParameters(analyzerDescriptor.ParameterRegistry);
			return r;
		}

		/// <summary>
		/// If we're doing a topScope audit then mark all top scope objects as active.
		/// </summary>
		private void setTopScope(com.elrevia.sapient.apt.AptDeclaration[] decls, JobControl jobControl)
		{
			// FILE entries are not marked; their members are walked instead, and every other
			// declaration gets Bits 8. A cancel stops the walk at each level of the recursion.
			for (int i = 0; i < decls.Length; i++)
			{
				if (jobControl != null)
				{
					jobControl.update(0); // force an update
					if (jobControl.Canceled)
					{
						return ;
					}
				}
				if (decls[i].Kind == com.elrevia.sapient.apt.AptObject_Fields.FILE)
				{
					setTopScope(((com.elrevia.sapient.apt.AptCompilationUnit)decls[i]).getMembers(), jobControl);
				}
				else
				{
					((AptDeclarationImpl) decls[i]).Bits = 8;
				}
			}
		}

		/// <summary>
		/// Create an executable audit for an singleton rule.
		/// </summary>
		private static AuditRule createAudit(com.elrevia.sapient.core.ILog log, IAnalyzerDescriptor rule)
		{
			string samples = rule.Implementation;
			Exception orig = null;
			try
			{
				// Internal descriptors build the rule through createExecutable. Other descriptors
				// resolve the Implementation name with Type.GetType; an unknown name gives a null
				// type, and CreateInstance then throws.
				if (rule is AnalyzerDescriptor)
				{
					return (AuditRule) ((AnalyzerDescriptor) rule).createExecutable(samples, typeof(AuditRule));
				}

				Type c = Type.GetType(samples);
				return (AuditRule) System.Activator.CreateInstance(c);
			}
			catch (System.ApplicationException e)
			{
				orig = e;
			}
			catch (Exception e)
			{
				orig = e;
			}
			// Any failure is logged as FATAL with the implementation name and the exception, and
			// no rule is returned.
			log.log(new com.elrevia.sapient.core.Message(com.elrevia.sapient.core.IMessage_Fields.FATAL, Messages.getMessages().getString("AuditPlugin.1"), new Object[]{samples, orig}, orig));
			return null;
		}
	}

}
