/*
 * Runs audit rules over a parsed code tree and collects the messages they raise. RulesContainer
 * sorts each added rule into statement, expression, declaration and dataflow lists by bits of its
 * Group. CodeVisitor reads those lists once, walks declarations, statements, expressions and
 * attributes, and runs each matching analyzer through a guarded launcher. For methods and class
 * initializers it runs dataflow analysis first, and a failure there can skip dataflow rules in
 * that scope. JobControlWrapper counts methods up front so progress advances evenly and a cancel
 * request stops the walk. ReportManager filters, deduplicates, sorts and logs the messages.
 */
using System;
using System.Collections;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.audit;
using com.elrevia.sapient.util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.dataflow;

namespace com.elrevia.sapient.audit.impl
{
	/// <summary>
	/// Turns a traversal into progress reports. The constructor runs a counting pass, and
	/// CodeVisitor then calls updateJobControl() once for each method it audits.
	/// </summary>
	public sealed class JobControlWrapper : AptVisitor
	{
        /// <summary>
        /// Thrown out of updateJobControl when the job is canceled, so the traversal on the stack
        /// unwinds at once.
        /// </summary>
        [Serializable]
        public class CancelTraverseException : System.SystemException
        {
        }

		/// <summary>
		/// Share of total progress per method, 1/myMethodsNumber; for example, 400 methods give
		/// 0.0025 each. It stays 0 when no methods were counted.
		/// </summary>
		private double myDelta;
		private int myMethodsNumber;


		private com.elrevia.sapient.core.JobControl myJobControl;

		/// <summary>
		/// With a null job control it returns before counting, so myJobControl stays null and every
		/// later update is a no-op. A cancel seen during counting already throws
		/// CancelTraverseException from here.
		/// </summary>
		public JobControlWrapper(com.elrevia.sapient.core.JobControl jobControl, AptDeclaration[] decls)
		{
			if (jobControl == null)
				return;
			myJobControl = jobControl;

			myMethodsNumber = 0;
			for (int i = 0; i < decls.Length; i++)
				visitDeclaration(decls[i]);

			// With nothing to count, the job is reported complete at once instead of dividing by
			// zero.
			if (myMethodsNumber > 0)
				myDelta = 1.0 / ((double)myMethodsNumber);
			else
				myJobControl.update(1.0);
		}

		/// <summary>
		/// A counting pass only, and no analyzer runs. It overrides the base visitor so the
		/// constructor can recurse through packages and classes.
		/// </summary>
		public override void visitDeclaration(AptDeclaration decl)
		{
			if (decl == null)
				return;

			if (decl is AptMethod)
			{
				myMethodsNumber++;
				// Every 256th method (low 8 bits zero) checks for cancellation without moving
				// progress, so a long counting pass can still be stopped.
				if ((myMethodsNumber & 0xff) == 0)
					updateJobControl(0.0);
			}
			else if (decl is AptClass)
			{
				// A class adds its ExecutableFragments count in one step instead of visiting
				// methods one by one. Inner classes are then recursed into so their fragments are
				// counted too.
				myMethodsNumber += ((AptClass)decl).ExecutableFragments.Length;
				updateJobControl(0.0);
				AptClass[] clazz = ((AptClass)decl).InnerClasses;
				for (int i = 0; i < clazz.Length; ++i)
					visitDeclaration(clazz[i]);
			}
			else if (decl is AptPackage)
			{
				// Package children come back through visitDeclaration on this same counter.
				decl.visitChildren(this);
			}
		}

		internal void updateJobControl()
		{
			updateJobControl(myDelta);
		}

		/// <summary>
		/// Checks cancel before updating, so a canceled job never receives another progress step.
		/// Callers must let the exception propagate for the stop to take effect.
		/// </summary>
		private void updateJobControl(double delta)
		{
			if (myJobControl == null)
				return;

			if (myJobControl.Canceled)
			{
				throw new CancelTraverseException();
			}
			myJobControl.update(delta);
		}
	}
}
namespace com.elrevia.sapient.audit.impl
{
	using ICodeInspector = com.elrevia.sapient.core.ICodeInspector;
	using AuditRule = com.elrevia.sapient.core.audit.AuditRule;
	using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

	/// <summary>
	/// Audit traversal. Declaration analyzers run in two passes: a visit pass
	/// (decl.visit(analyzer)) as each declaration is reached, then an analyze pass
	/// (decl.analyze(analyzer)) over collected declarations, after which each is reset.
	/// </summary>
	class CodeVisitor : AptVisitor
	{
		/// <summary>
		/// Every visit records InheritedAttributesSize before running analyzers and pops contexts
		/// back to that level afterwards, so contexts pushed by analyzers stay within the node's
		/// subtree.
		/// </summary>
		private AuditManager myAuditManager;
		/// <summary>
		/// Accumulated nanoseconds per analyzer, used only when ErrorLog.debug is on.
		/// </summary>
		private System.Collections.Hashtable myPluginTimering;
		/// <summary>
		/// Must run before anything else in the constructor: the launcher captures this visitor,
		/// and the state stack starts with one base frame.
		/// </summary>
		private void  InitBlock()
		{
			myDataflowLauncher = new DataflowLauncher(this);
			myDataFlowStateStack = new DataFlowStateStack();
		}

		public System.Collections.Hashtable Timering
		{
			// The same table is handed to the dataflow analyzer when it is a DataflowAnalyzerImpl,
			// so dataflow timing lands alongside analyzer timing.
			set
			{
				myPluginTimering = value;
				if (myDataflowAnalyzer is DataflowAnalyzerImpl)
					((DataflowAnalyzerImpl) myDataflowAnalyzer).Timering = myPluginTimering;
			}
		}


		/// <summary>
		/// Declarations waiting for the analyze pass in the current scope. visitDeclaration swaps
		/// in a fresh list while inside a method.
		/// </summary>
		private System.Collections.IList myDeclarationList = new ArrayList();

		private AptAnalyzer[] myStatementAnalyzers;
		private AptAnalyzer[] myExpressionAnalyzers;
		private AptAnalyzer[] myDeclarationAnalyzers;
		private DataflowAnalyzer myDataflowAnalyzer;
		private RulesContainer myRulesContainer;

		/// <summary>
		/// Both launchers are static and reused across calls: fill stores the pair and Run clears
		/// it again.
		/// </summary>
		private static readonly AnalyzerLauncher myAnalyzerLauncher = new AnalyzerLauncher();
		private static readonly VisitorLauncher myVisitorLauncher = new VisitorLauncher();

		private DataflowLauncher myDataflowLauncher;
		private JobControlWrapper myJobControlWrapper;


		/// <summary>
		/// Analyzer arrays are read once here, so rules added to the container later are not seen
		/// by this visitor. The job wrapper's counting pass over decls also runs now.
		/// </summary>
		internal CodeVisitor(AuditManager auditManager, RulesContainer rulesContainer, com.elrevia.sapient.core.JobControl jobControl, AptDeclaration[] decls)
		{
			InitBlock();
			myAuditManager = auditManager;
			myRulesContainer = rulesContainer;
			myDeclarationAnalyzers = rulesContainer.DeclarationAnalyzers;
			myStatementAnalyzers = rulesContainer.StatementAnalyzers;
			myExpressionAnalyzers = rulesContainer.ExpressionAnalyzers;
			myDataflowAnalyzer = rulesContainer.DataflowAnalyzer;
			myJobControlWrapper = new JobControlWrapper(jobControl, decls);
		}

		/// <summary>
		/// Runs the analyze pass over top-level declarations added by addDeclaration or
		/// visitDeclaration.
		/// </summary>
		public void  analyze()
		{
			analyze(myDeclarationList);
		}

		public void  addDeclaration(AptDeclaration model)
		{
			myDeclarationList.Add(model);
		}

		// timering stuff
		private void  add(object plugin, long operation)
		{
			if (ErrorLog.debug)
			{
				if (myPluginTimering == null)
					return;

				long time = Util.nanoTime();
				if (plugin != null)
				{
					long val = (long) myPluginTimering[plugin];
					myPluginTimering[plugin] = val + operation * time;
				}
			}
		}

		/// <summary>
		/// Every declaration analyzer meant for a declaration runs before the next declaration is
		/// taken. Resets happen in a second loop, only after all analyzers have finished with every
		/// declaration in the list.
		/// </summary>
		private void  analyze(System.Collections.IList declarations)
		{
			AptDeclarationImpl aptDecl;
			AptAnalyzer ar;
			
			foreach (Object declaration in declarations)
			{
				aptDecl = (AptDeclarationImpl)declaration;
				for (int scanIndex = 0; scanIndex < myDeclarationAnalyzers.Length; scanIndex++)
				{
					ar = myDeclarationAnalyzers[scanIndex];
					if (isProperData(ar, aptDecl))
					{
						add(ar, - 1);
						try
						{
							safeRun(myAnalyzerLauncher.fill(ar, aptDecl));
						}
						finally
						{
							add(ar, 1);
						}
					}
				}
			}

			foreach (Object declaration in declarations)
			{
				aptDecl = (AptDeclarationImpl)declaration;
				aptDecl.reset();
			}
		}

		/// <summary>
		/// The visit pass: the analyzer, acting as a visitor, is applied to the declaration through
		/// VisitorLauncher.
		/// </summary>
		internal void  runDeclarationAnalyzers(AptDeclaration decl)
		{
			for (int scanIndex = 0; scanIndex < myDeclarationAnalyzers.Length; scanIndex++)
			{
				AptAnalyzer ar = myDeclarationAnalyzers[scanIndex];
				if (isProperData(ar, decl))
				{
					add(ar, - 1);
					try
					{
						safeRun(myVisitorLauncher.fill(ar, decl));
					}
					finally
					{
						add(ar, 1);
					}
				}
			}
		}

		/// <summary>
		/// Order per declaration is: push a dataflow frame, run dataflow, run the visit pass, then
		/// visit children. Running dataflow first lets skipAudit see a failure before any rule is
		/// launched.
		/// </summary>
		public override void visitDeclaration(AptDeclaration decl)
		{
			if (decl != null)
			{
				AptObjectImpl declStruct = (AptObjectImpl) decl;
				// A declaration whose Mask has bit 2 set returns at once. Bits is set to 2 before
				// any work is done on it.
				if ((declStruct.Mask & 2) != 0)
					return;
				declStruct.Bits = 2;

				int level = myAuditManager.InheritedAttributesSize;
				myDeclarationList.Add(decl);
				// Each declaration gets its own fail flag, popped in finally so the stack stays
				// balanced even on exceptions. A failure in a class's initializers therefore does
				// not mark the methods visited inside it.
				myDataFlowStateStack.push();
				try
				{
					AptCompoundStatement body = doDataflowAnalysis(decl);
					runDeclarationAnalyzers(decl);
					if (decl is AptMethod)
					{
						// Progress moves once per method, matching what JobControlWrapper counted.
						myJobControlWrapper.updateJobControl();
						// Declarations nested in a method are collected into a fresh list,
						// analyzed and reset right after the method's children are visited. The
						// outer list is then restored; the method itself stays in it for the outer
						// analyze pass.
						System.Collections.IList old = myDeclarationList;
						myDeclarationList = new ArrayList();
						decl.visitChildren(this);
						analyze(myDeclarationList);
						myDeclarationList = old;
					}
					else if (!(decl.Language == AptObject_Fields.CPP_LANGUAGE &&
					     decl is com.elrevia.sapient.apt.AptCompilationUnit))
					{
						// Children of C++ compilation units are not descended into here. Other
						// non-method declarations have their children visited into the current
						// list.
						decl.visitChildren(this);
					}
				}
				finally
				{
					myDataFlowStateStack.pop();
				}
				myAuditManager.popContexts(level);
			}
		}

		/// <summary>
		/// Returns null, doing nothing, when no rule asked for dataflow. A class is analyzed
		/// through its initializers, and any failure marks the frame just pushed for this
		/// declaration.
		/// </summary>
		private AptCompoundStatement doDataflowAnalysis(AptDeclaration decl)
		{
			AptCompoundStatement body = null;
			if (myDataflowAnalyzer == null)
				return null;
			if (decl is AptMethod)
			{
				AptMethod method = (AptMethod) decl;
				body = method.getBody();

				doDataflowAnalysis(method);
			}
			else if (decl is AptClass)
			{
				AptMethod[] initializers = ((AptClass) decl).Initializers;
				for (int i = 0; i < initializers.Length; ++i)
				{
					doDataflowAnalysis(initializers[i]);
				}

            }
			return body;
		}

		/// <summary>
		/// A thrown exception in the dataflow analyzer is caught by safeRun and logged in debug
		/// mode with the method's qualified name. The current frame is then marked failed.
		/// </summary>
		private void  doDataflowAnalysis(AptMethod method)
		{
			if (!safeRun(myDataflowLauncher.setMethod(method), method.QualifiedName))
			{
				myDataFlowStateStack.setDataFlowStateFail();
			}
		}

		/// <summary>
		/// One instance per visitor, refilled for each method. Run rebuilds the automaton array
		/// from the rules container on every call, so clean() must not run before the traversal
		/// ends.
		/// </summary>
		private sealed class DataflowLauncher : com.elrevia.sapient.util.IThreadRunnable
		{
			public void  Run()
			{
				outerInstance.myDataflowAnalyzer.analyze(myMethod, outerInstance.myRulesContainer.FiniteStateAutomaton);
				myMethod = null;
			}

			public com.elrevia.sapient.util.IThreadRunnable setMethod(AptMethod method)
			{
				myMethod = method;
				return this;
			}

			public DataflowLauncher(CodeVisitor enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void  InitBlock(CodeVisitor enclosingInstance)
			{
				this.outerInstance = enclosingInstance;
			}

			private AptMethod myMethod;

			private CodeVisitor outerInstance;
		}

		/// <summary>
		/// Drives the analyze pass, decl.analyze(analyzer). Both fields are cleared after Run so
		/// the static instance keeps no references between calls.
		/// </summary>
		private sealed class AnalyzerLauncher : com.elrevia.sapient.util.IThreadRunnable
		{
			public void  Run()
			{
				myDecl.analyze(myDeclarationAnalyzer);
				myDecl = null;
				myDeclarationAnalyzer = null;
			}

			public com.elrevia.sapient.util.IThreadRunnable fill(AptAnalyzer declarationAnalyzer, AptDeclaration decl)
			{
				myDeclarationAnalyzer = declarationAnalyzer;
				myDecl = decl;
				return this;
			}

			private AptAnalyzer myDeclarationAnalyzer;

			private AptDeclaration myDecl;
		}

		/// <summary>
		/// Drives the visit pass: the object accepts the analyzer as its visitor.
		/// </summary>
		private sealed class VisitorLauncher : com.elrevia.sapient.util.IThreadRunnable
		{
			public com.elrevia.sapient.util.IThreadRunnable fill(AptVisitor visitor, AptObject obj)
			{
				myVisitor = visitor;
				myObj = obj;
				return this;
			}

			public void  Run()
			{
				myObj.visit(myVisitor);
				myObj = null;
				myVisitor = null;
			}

			private AptVisitor myVisitor;

			private AptObject myObj;
		}

		/// <summary>
		/// Statement analyzers run on the statement before its children are visited. The contexts
		/// they push stay in place for the whole subtree and are popped after it.
		/// </summary>
		public override void  visitStatement(AptStatement stmt)
		{
			if (stmt != null)
			{
				int level = myAuditManager.InheritedAttributesSize;
				for (int scanIndex = 0; scanIndex < myStatementAnalyzers.Length; scanIndex++)
				{
					AptAnalyzer ar = myStatementAnalyzers[scanIndex];
					if (isProperData(ar, stmt))
					{
						add(ar, - 1);
						try
						{
							safeRun(myVisitorLauncher.fill(ar, stmt));
						}
						finally
						{
							add(ar, 1);
						}
					}
				}

				stmt.visitChildren(this);
				myAuditManager.popContexts(level);
			}
		}

		/// <summary>
		/// Same scheme as visitStatement, using the expression analyzers.
		/// </summary>
		public override void  visitExpression(AptExpression expr)
		{
			if (expr != null)
			{
				int level = myAuditManager.InheritedAttributesSize;
				for (int scanIndex = 0; scanIndex < myExpressionAnalyzers.Length; scanIndex++)
				{
					AptAnalyzer ar = myExpressionAnalyzers[scanIndex];
					if (isProperData(ar, expr))
					{
						add(ar, - 1);
						try
						{
							safeRun(myVisitorLauncher.fill(ar, expr));
						}
						finally
						{
							add(ar, 1);
						}
					}
				}

				expr.visitChildren(this);
				myAuditManager.popContexts(level);
			}
		}

		/// <summary>
		/// Languages are bit masks; for example, an analyzer with 0b011 on a node with 0b100 gives
		/// 0 and is skipped.
		/// </summary>
		private bool isProperData(AptAnalyzer expressionAnalyzer, AptObject expr)
		{
			if ((expressionAnalyzer.SupportedLanguages & expr.Language) == 0)
				return false;

			return !skipAudit(expressionAnalyzer);
		}

		/// <summary>
		/// Only AuditRule instances whose Group has bit 4096 are skipped, and only while the
		/// current frame is marked failed. It is the same bit addRule uses to route rules into the
		/// dataflow list.
		/// </summary>
		private bool skipAudit(AptAnalyzer a)
		{
			if (!(a is com.elrevia.sapient.core.audit.AuditRule))
				return false;
			if (!myDataFlowStateStack.DataFlowFailed)
				return false;
			return (((com.elrevia.sapient.core.audit.AuditRule) a).Group & 4096) != 0;
		}

		/// <summary>
		/// Type checks run in order, so an object matching several types is treated as an
		/// expression first, then a statement, declaration or attribute. Anything else just has its
		/// children walked.
		/// </summary>
		public override void  visit(AptObject obj)
		{
			if (obj != null)
			{
				if (obj is AptExpression)
					visitExpression((AptExpression) obj);
				else if (obj is AptStatement)
					visitStatement((AptStatement) obj);
				else if (obj is AptDeclaration)
					visitDeclaration((AptDeclaration) obj);
				else if (obj is AptAttribute)
					visitAttribute((AptAttribute) obj);
				else
					// no analyzers for enum constants, parameters, etc.
					obj.visitChildren(this);
			}
		}

		/// <summary>
		/// Attributes are audited with the expression analyzer list.
		/// </summary>
		public override void  visitAttribute(AptAttribute att)
		{
			if (att != null)
			{
				int level = myAuditManager.InheritedAttributesSize;
				for (int scanIndex = 0; scanIndex < myExpressionAnalyzers.Length; scanIndex++)
				{
					AptAnalyzer ar = myExpressionAnalyzers[scanIndex];
					if (isProperData(ar, att))
					{
						add(ar, - 1);
						try
						{
							safeRun(myVisitorLauncher.fill(ar, att));
						}
						finally
						{
							add(ar, 1);
						}
					}
				}

				att.visitChildren(this);
				myAuditManager.popContexts(level);
			}
		}

		private static bool safeRun(IThreadRunnable analyzerLauncher)
		{
			return safeRun(analyzerLauncher, null);
		}

		/// <summary>
		/// Util.safeRun returns the thrown exception or null. The exception is logged only in debug
		/// mode and otherwise dropped, so one failing analyzer does not stop the others or the
		/// traversal.
		/// </summary>
		private static bool safeRun(IThreadRunnable analyzerLauncher, string msg)
		{
			System.Exception t = Util.safeRun(analyzerLauncher);
			if (t != null)
			{
				if (ErrorLog.debug)
				{
					if (msg != null)
					{
						ErrorLog.log(1, "Error in method " + msg, t);
					}
					else
					{
						ErrorLog.log(1, t);
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// A stack of fail flags, one frame per declaration being visited. The constructor pushes a
		/// base frame so reads and writes work outside any declaration.
		/// </summary>
		private sealed class DataFlowStateStack
		{
			private class FailContainer
			{
				private bool myFail = false;

				public FailContainer()
				{
				}

				public bool isFail()
				{
					return myFail;
				}

				public void  setFail()
				{
					myFail = true;
				}
			}


			/// <summary>
			/// Reads the top frame only; flags in enclosing frames are not consulted.
			/// </summary>
			public bool DataFlowFailed
			{
				get
				{
					return ((FailContainer) myStack[myStack.Count - 1]).isFail();
				}
			}

			private System.Collections.ArrayList myStack = new System.Collections.ArrayList();


			internal DataFlowStateStack()
			{
				push();
			}

			public void  pop()
			{
				com.elrevia.sapient.util.SupportClass.StackSupport.Pop(myStack);
			}

			public void  push()
			{
				myStack.Add(new FailContainer());
			}

			public void  setDataFlowStateFail()
			{
				((FailContainer) myStack[myStack.Count-1]).setFail();
			}
		}

		private DataFlowStateStack myDataFlowStateStack;

		/// <summary>
		/// Drops references to rules and analyzers. Call it only once traversal and analysis are
		/// finished, since every visit and analyze call uses these fields.
		/// </summary>
		public void  clean()
		{
			myDeclarationList = null;
			myStatementAnalyzers = null;
			myExpressionAnalyzers = null;
			myDeclarationAnalyzers = null;
			myDataflowAnalyzer = null;
			myRulesContainer = null;
		}
	}
}
namespace com.elrevia.sapient.audit.impl
{
	using System;
	using System.Collections;

	using ILog = com.elrevia.sapient.core.ILog;
	using IMessage = com.elrevia.sapient.core.IMessage;
	using Message = com.elrevia.sapient.core.Message;
	using IProject = com.elrevia.sapient.core.IProject;
	using IStringParameter = com.elrevia.sapient.core.IStringParameter;
	using IAuditMessage = com.elrevia.sapient.core.plugin.audit.IAuditMessage;
	using AuditRule = com.elrevia.sapient.core.audit.AuditRule;
	using FSA = com.elrevia.sapient.dataflow.fsa.FSA;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using SupportClass = com.elrevia.sapient.util.SupportClass;

	using IReportManager = com.elrevia.sapient.core.audit.IReportManager;
	using IPosition = com.elrevia.sapient.apt.AptObject;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptPosition = com.elrevia.sapient.apt.AptPosition;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using com.elrevia.sapient.core.misc.template;
	using com.elrevia.sapient.converter.sci;

	/// <summary> Implementation of {@link com.elrevia.sapient.core.audit.IReportManager}
	/// to output audit's message set.
	/// </summary>
	public class ReportManager : IReportManager
	{
		/// <summary>
		/// Also read in the constructor through isXML, so it is expected to be set there.
		/// </summary>
		private com.elrevia.sapient.core.ILog log;

		/// <summary>
		/// Suppression marker strings cached per analyzer id, built on first use in printMessages.
		/// </summary>
		private System.Collections.IDictionary filters = new System.Collections.Hashtable();
		/// <summary>
		/// Positions of recorded messages. Entries are only added, never cleared by printMessages.
		/// </summary>
		private com.elrevia.sapient.util.SafeArrayList posList = new com.elrevia.sapient.util.SafeArrayList();
		/// <summary>
		/// Top-level messages only; sub-messages live under their parent. Set membership removes
		/// duplicates before printing.
		/// </summary>
		private Elrevia.Together.InternalAPI.Util.Hashset messages = new Elrevia.Together.InternalAPI.Util.Hashset();
		private bool XMLOutput = false;
		private System.String platform = null;
		private com.elrevia.sapient.core.ITemplateFormatter templateFormatter;

		public ReportManager(int language, com.elrevia.sapient.core.ILog log, System.String platform)
		{
			this.log = log;
			this.platform = platform;
			this.XMLOutput = log.isXML();
			templateFormatter = new com.elrevia.sapient.core.misc.template.TemplateFormatter(language);
		}

		/// <summary>
		/// A sub-message with no parent returns null at once. In XML mode a position with a scope
		/// is required, otherwise a notice is logged and null is returned. A top-level message
		/// already in the set also returns null, and so does one filtered by ignoreMessage.
		/// </summary>
		public com.elrevia.sapient.core.plugin.audit.IAuditMessage message(com.elrevia.sapient.core.audit.AuditRule audit, com.elrevia.sapient.core.plugin.audit.IAuditMessage parentMsg, com.elrevia.sapient.apt.AptPosition pos, System.String msg, object[] values, bool isSubMessage)
		{
			com.elrevia.sapient.core.plugin.audit.IAuditMessage mes = null;
			if (!isSubMessage || parentMsg != null)
			{
				if (XMLOutput)
				{                    
                    if (pos == null || pos.Scope == null)
					{
						log.log(new Message(2, audit.MessagesBundle.getString("ReportManager.2")));
						return null;
					}
				}
				if (ignoreMessage(audit, msg))
				{
					return null;
				}
				// The stored message and posList get a shallow copy of the position, made by
				// AptShallowPositionImpl.shallow, not the one passed in.
				AptPosition altPos = pos != null ? com.elrevia.sapient.converter.sci.AptShallowPositionImpl.shallow(pos) : null;
				mes = new AuditMessage(templateFormatter, audit, altPos, msg, values);
				if (isSubMessage)
				{
					parentMsg.addSubMessage(mes);
				}
				else
				{
					if (messages.Contains(mes))
					{
						return null;
					}
					messages.Add(mes);
				}
				if (altPos != null)
				{
					posList.add(altPos);
				}
			}
			return mes;
		}

		/// <summary>
		/// Messages are copied out, sorted, marked for suppression and then logged. The set is
		/// cleared at the end, so a second call prints only messages added since.
		/// </summary>
		public void  printMessages(IProject project)
		{
			IAuditMessage[] arr = new IAuditMessage[messages.Count];
			messages.CopyTo(arr, 0);
			sortByPosition(arr);
			for (int i = 0; i < arr.Length; i ++)
			{
				com.elrevia.sapient.core.plugin.audit.IAuditMessage thisMsg = arr[i];
				com.elrevia.sapient.apt.AptPosition pos = thisMsg.Position;
				// A message without a position cannot be suppressed, but it is still printed
				// below.
				if (pos == null)
				{
					continue;
				}
				System.String comm = pos.Comment;
				// A comment containing "$SUP-<id>$" suppresses that analyzer's message; an
				// analyzer with id "ACD" looks for "$SUP-ACD$". The message is only given a
				// SUPPRESSED property and is still logged.
				if (comm != null)
				{
					System.String id = arr[i].Analyzer.Id;
					System.String filter = (System.String) filters[id];
					if (filter == null)
					{
						filter = "$SUP-" + id + '$';
						filters[id] = filter;
					}
					if (comm.IndexOf(filter) >= 0)
					{
						arr[i].setProperty("SUPPRESSED", "");
					}
				}
			}
			if (XMLOutput)
			{
				// Opens an audit element with the current date and project name, closed after the
				// messages are written.
				System.String x = System.String.Concat("<audit date=\"", com.elrevia.sapient.util.SupportClass.FormatDateTime(com.elrevia.sapient.util.SupportClass.GetDateTimeFormatInstance(3, -1, System.Globalization.CultureInfo.CurrentCulture), System.DateTime.Now), "\" projectname=\"", project.ProjectName, "\">\n");
				log.log(0, x);
			}
			for (int i = 0; i < arr.Length; i ++)
			{
				// Falls back to the console when there is no log.
				if (log == null)
					System.Console.Out.WriteLine(arr[i].getMessage());
				else
					log.log(arr[i]);
			}
			if (XMLOutput)
			{
				log.log(0, "</audit>");
			}
			messages.Clear();
		}

		/// <summary> Sort messages by position in code.
		/// 
		/// </summary>
		/// <param name="arr">audit messages
		/// </param>
		public static void  sortByPosition(IAuditMessage[] arr)
		{
			// The first comparator orders by compilation unit name and the second by position,
			// then message text, so the second sort sets the final order.
			System.Array.Sort(arr, new AuditMessageComparator());
			System.Array.Sort(arr, new AuditMessageComparator2());
		}

		/// <summary>
		/// At each level (position, scope, compilation unit, name), a null sorts first. A shared
		/// reference at a level ends the comparison with 0, so two scopes in the same unit compare
		/// equal.
		/// </summary>
		private class AuditMessageComparator : IComparer
		{
			public int Compare(object o1, object o2)
			{
				com.elrevia.sapient.core.plugin.audit.IAuditMessage msg1 = (com.elrevia.sapient.core.plugin.audit.IAuditMessage) o1, msg2 = (com.elrevia.sapient.core.plugin.audit.IAuditMessage) o2;
				com.elrevia.sapient.apt.AptPosition pos1 = msg1.Position, pos2 = msg2.Position;
				if (pos1 == pos2)
					return 0;
				if (pos1 == null)
					return - 1;
				if (pos2 == null)
					return 1;
				com.elrevia.sapient.apt.AptDeclaration d1 = pos1.Scope, d2 = pos2.Scope;
				if (d1 == d2)
					return 0;
				if (d1 == null)
					return - 1;
				if (d2 == null)
					return 1;
				com.elrevia.sapient.apt.AptCompilationUnit c1 = d1.CompilationUnit, c2 = d2.CompilationUnit;
				if (c1 == c2)
					return 0;
				if (c1 == null)
					return - 1;
				if (c2 == null)
					return 1;
				System.String path1 = c1.QualifiedName, path2 = c2.QualifiedName;
				if (path1 == path2)
					return 0;
				if (path1 == null)
					return - 1;
				if (path2 == null)
					return 1;
				return string.CompareOrdinal(path1, path2);
			}
		}

		private class AuditMessageComparator2 : IComparer
		{
			/// <summary>
			/// A missing position sorts before a present one. Equal positions fall back to ordinal
			/// comparison of the message text.
			/// </summary>
			public int Compare(object o1, object o2)
			{
				com.elrevia.sapient.core.plugin.audit.IAuditMessage msg1 = (com.elrevia.sapient.core.plugin.audit.IAuditMessage) o1, msg2 = (com.elrevia.sapient.core.plugin.audit.IAuditMessage) o2;
				com.elrevia.sapient.apt.AptPosition pos1 = msg1.Position, pos2 = msg2.Position;
				int ret = 0;
				if (pos1 != null)
				{
					ret = pos2 != null?pos1.CompareTo(pos2):1;
				}
				else if (pos2 != null)
				{
					ret = - 1;
				}
				if (ret == 0)
				{
					ret = string.CompareOrdinal(msg1.getMessage(), msg2.getMessage());
				}
				return ret;
			}
		}

		/// <summary>
		/// Only applies when a platform is set and the rule's "message-out" parameter names that
		/// platform. The parameter value is searched for msg followed by a comma, so the value
		/// "A.1,B.2," drops message "B.2".
		/// </summary>
		private bool ignoreMessage(com.elrevia.sapient.core.audit.AuditRule audit, System.String msg)
		{
			if (platform != null)
			{
				com.elrevia.sapient.core.IStringParameter param = (com.elrevia.sapient.core.IStringParameter) audit.Analyzer.ParameterRegistry.getParameter("message-out", 2);
				if (param != null && platform.Equals(param.supportedPlatform()))
				{
					System.String messageOuput = param.getValue();
					if (messageOuput != null && messageOuput.Length > 0)
					{
						return messageOuput.IndexOf(msg + ",") >= 0;
					}
				}
			}
			return false;
		}
	}
}
namespace com.elrevia.sapient.audit.impl
{
	using System;

	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptModel = com.elrevia.sapient.apt.AptModel;
	using AptAnalyzer = com.elrevia.sapient.apt.AptAnalyzer;
	using AuditRule = com.elrevia.sapient.core.audit.AuditRule;
	using LockAnalyzer = com.elrevia.sapient.audit.sync.LockAnalyzer;
	using DataflowAnalyzer = com.elrevia.sapient.dataflow.DataflowAnalyzer;
	using FSA = com.elrevia.sapient.dataflow.fsa.FSA;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using ICodeInspector = com.elrevia.sapient.core.ICodeInspector;
	using DataflowAnalyzerImpl = com.elrevia.sapient.internals.dataflow.DataflowAnalyzerImpl;

	/// <summary>
	/// Sorts rules into per-kind analyzer lists and creates shared helpers only when some rule
	/// needs them.
	/// </summary>
	public class RulesContainer
	{
		private SafeArrayList myStatementRules = new SafeArrayList();
		private SafeArrayList myExpressionRules = new SafeArrayList();
		private SafeArrayList myDeclarationRules = new SafeArrayList();
		private SafeArrayList myDataflowRules = new SafeArrayList();

		private com.elrevia.sapient.audit.sync.LockAnalyzer myLockAnalyzer;
		private com.elrevia.sapient.core.ICodeInspector myInspector;
		private com.elrevia.sapient.apt.AptModel myModel;
		private com.elrevia.sapient.internals.dataflow.DataflowAnalyzerImpl myDataflowAnalyzer;

		/// <summary>
		/// Each get builds a new array from the list, so callers hold a snapshot.
		/// </summary>
		public com.elrevia.sapient.apt.AptAnalyzer[] DeclarationAnalyzers
		{
			get
			{
				return (com.elrevia.sapient.apt.AptAnalyzer[]) myDeclarationRules.toArray(new com.elrevia.sapient.apt.AptAnalyzer[myDeclarationRules.size()]);
			}
			
		}

		public com.elrevia.sapient.apt.AptAnalyzer[] StatementAnalyzers
		{
			get
			{
				return (com.elrevia.sapient.apt.AptAnalyzer[]) myStatementRules.toArray(new com.elrevia.sapient.apt.AptAnalyzer[myStatementRules.size()]);
			}
			
		}

		public com.elrevia.sapient.apt.AptAnalyzer[] ExpressionAnalyzers
		{
			get
			{
				return (com.elrevia.sapient.apt.AptAnalyzer[]) myExpressionRules.toArray(new com.elrevia.sapient.apt.AptAnalyzer[myExpressionRules.size()]);
			}
			
		}

		public com.elrevia.sapient.dataflow.DataflowAnalyzer DataflowAnalyzer
		{
			get
			{
				return myDataflowAnalyzer;
			}
			
		}

		/// <summary>
		/// Concatenates the FSA arrays of all dataflow rules in the order they were added; the
		/// array is rebuilt on every read.
		/// </summary>
		public com.elrevia.sapient.dataflow.fsa.FSA[] FiniteStateAutomaton
		{
			get
			{
				SafeArrayList automataList = new SafeArrayList();
				for (int i = 0, imax = myDataflowRules.size(); i < imax; i ++)
				{
					com.elrevia.sapient.core.audit.AuditRule ar = (com.elrevia.sapient.core.audit.AuditRule) myDataflowRules.getItem(i);
					com.elrevia.sapient.dataflow.fsa.FSA[] curFSA = ar.FSA;
					for (int k = 0; k < curFSA.Length; k ++)
						automataList.add(curFSA[k]);
				}
				return (com.elrevia.sapient.dataflow.fsa.FSA[]) automataList.toArray(new com.elrevia.sapient.dataflow.fsa.FSA[automataList.size()]);
			}
		}

		public RulesContainer(com.elrevia.sapient.core.ICodeInspector inspector, com.elrevia.sapient.apt.AptModel model)
		{
			myInspector = inspector;
			myModel = model;
		}

		/// <summary>
		/// Created once and inserted at index 0 of the declaration, statement and expression lists,
		/// so it runs ahead of every rule in those lists, even rules added before it.
		/// </summary>
		private com.elrevia.sapient.audit.sync.LockAnalyzer getLockAnalyzer(com.elrevia.sapient.core.ICodeInspector inspector)
		{
			if (myLockAnalyzer == null)
			{
				myLockAnalyzer = new com.elrevia.sapient.audit.sync.LockAnalyzer(inspector);
				myDeclarationRules.add(0, myLockAnalyzer);
				myStatementRules.add(0, myLockAnalyzer);
				myExpressionRules.add(0, myLockAnalyzer);
			}

			return myLockAnalyzer;
		}

		/// <summary>
		/// A rule lands in every list whose Group bit it has. Group 4098 (4096 | 2) goes into both
		/// the dataflow and expression lists, and the first such rule creates the dataflow
		/// analyzer. Bit 8192 attaches the shared lock analyzer, but only to AuditRuleImpl
		/// instances.
		/// </summary>
		public void  addRule(com.elrevia.sapient.core.audit.AuditRule auditRule)
		{
			if ((auditRule.Group & 4096) != 0)
			{
				if (myDataflowAnalyzer == null)
				{
					myDataflowAnalyzer = new DataflowAnalyzerImpl(myModel);
				}
				myDataflowRules.add(auditRule);
			}
			if ((auditRule.Group & 1) != 0)
				myStatementRules.add(auditRule);
			if ((auditRule.Group & 2) != 0)
				myExpressionRules.add(auditRule);
			if ((auditRule.Group & 4) != 0)
				myDeclarationRules.add(auditRule);
			if (auditRule is AuditRuleImpl)
			{
				AuditRuleImpl rule = (AuditRuleImpl) auditRule;
				if ((rule.Group & 8192) != 0)
				{
					rule.LockAnalyzer = getLockAnalyzer(myInspector);
				}
			}
		}
	}
}
namespace com.elrevia.sapient.audit.plugin
{
	using System;

	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core.plugin.audit;
	using com.elrevia.sapient.core.audit;
	using com.elrevia.sapient.util;

	using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptMethodCallExpression = com.elrevia.sapient.apt.AptMethodCallExpression;
	using AptReturnStatement = com.elrevia.sapient.apt.AptReturnStatement;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;

	public class ACD : AuditRuleImpl
	{
		public ACD():base(DECLARATION_GRP)
		{
		}

		/// <summary>
		/// Only abstract classes that are not interfaces are checked. AuditACD.1 is raised when
		/// neither methods nor properties carry every bit of 1024. Public constructors are reported
		/// as sub-messages under AuditACD.2.
		/// </summary>
		public override void  visitClass(AptClass type)
		{
			if (!type.Interface && type.Abstract)
			{
				if (!containsDeclaration(type.AllMethods, 1024, false) && !containsDeclaration(type.AllProperties, 1024, false))
				{
					this.message(type, "AuditACD.1", new object[]{type});
				}
				AptDeclaration[] publics = getPublicMembers(type.Constructors);
				generateMessages(type, publics, "AuditACD.2", "AuditACD.2.1");
			}
		}

		/// <summary>
		/// With all false, returns true on the first declaration holding every bit of flag. With
		/// all true, returns false on the first that lacks them. An empty array returns all;
		/// modifiers [0, 1025] with flag 1024 and all false return true at the second entry.
		/// </summary>
		public static bool containsDeclaration(AptDeclaration[] decls, int flag, bool all)
		{
			for (int i = 0; i < decls.Length; ++ i)
			{
				if ((decls[i].Modifiers & flag) == flag)
				{
					if (all == false)
						return true;
				}
				else if (all)
				{
					return false;
				}
			}
			return all;
		}

		private static AptDeclaration[] getPublicMembers(AptDeclaration[] members)
		{
			if (members.Length == 0)
				return new AptDeclaration[0];
			SafeArrayList publicMembers = new SafeArrayList(members.Length);
			for (int i = 0; i < members.Length; i ++)
			{
				if (members[i].Public)
					publicMembers.add(members[i]);
			}
			return (AptDeclaration[]) publicMembers.toArray(new AptDeclaration[publicMembers.size()]);
		}

		/// <summary>
		/// Nothing is raised when decls is empty. Otherwise one parent message is raised, followed
		/// by a sub-message for each declaration.
		/// </summary>
		private void  generateMessages(AptClass type, AptDeclaration[] decls, System.String msg, System.String subMsg)
		{
			if (decls.Length > 0)
			{
				IAuditMessage parentMsg = this.message(type, msg, new object[]{type});
				for (int i = 0; i < decls.Length; i ++)
				{
					this.message(parentMsg, decls[i], subMsg, new object[]{decls[i]});
				}
			}
		}
	}

	public class ACE : AuditRuleImpl
	{
		public ACE():base(EXPRESSION_GRP)
		{
		}

		/// <summary>
		/// Climbs from the assignment to its first ancestor that is not an expression. If that
		/// ancestor's Kind is one of the listed values, the rule reports AuditACE.2 when the
		/// assignment sits inside another expression, and AuditACE.1 when it is directly under that
		/// ancestor.
		/// </summary>
		public override void  visitAssignmentExpression(AptAssignmentExpression expr)
		{
			com.elrevia.sapient.apt.AptObject parent = expr;
			com.elrevia.sapient.apt.AptObject newParent;
			do
			{
				newParent = parent.getParent();
				parent = newParent;
			}
            while (newParent is AptExpression);
            switch (parent.Kind)
            {
                case 3:
                case 6:
                case 9:
                case 10:
                case 24:
                case 28:
					if (expr.getParent() is AptExpression)
					{
						message(expr, "AuditACE.2", (object) null);
					}
					else
					{
						message(expr, "AuditACE.1", (object) null);
					}
					break;
				
				default: 
					break;
				
			}
		}
	}
}
