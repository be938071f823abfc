using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Templet.IO;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
	/// <summary>
	/// Default implementation for the ITempletContext.
	/// </summary>
	internal class TempletContext : ITempletContext
	{
		/// <summary>
		/// Identifier
		/// </summary>
		private string m_sUPID = null;
		/// <summary>
		/// Templet
		/// </summary>
		private TempletImpl m_objTemplet = null;
		/// <summary>
		/// Selected entity in the model tree.
		/// </summary>
		private object m_objSubject = null;
		/// <summary>
		/// For association by reference
		/// </summary>
		private object m_objClient = null;
		/// <summary>
		/// For association by reference
		/// </summary>
		private object m_objSupplier = null;
		/// <summary>
		/// For association by reference
		/// </summary>
		private object m_objClassDiagram = null;
		/// <summary>
		/// For association by reference
		/// </summary>
		private Rectangle m_rectBounds;
		/// <summary>
		/// Templet agent's state
		/// </summary>
		private bool m_blnLoaded = false;
		/// <summary>
		/// Templet agent's state
		/// </summary>
		private bool m_blnCompiled = false;
		/// <summary>
		/// List of errors created by this agent.
		/// </summary>
		private ArrayList m_arrErrors;
		/// <summary>
		/// Compiler
		/// </summary>
		private TempletCompiler m_objCompiler = null;
		/// <summary>
		/// Last created element
		/// </summary>
		private Element m_objCreatedElement = null;
		/// <summary>
		/// Indicated Templet
		/// </summary>
		private TempletImpl m_objCalledTemplet = null;
		/// <summary>
		/// Newly created elements, by number.
		/// </summary>
		Hashtable m_htCreatedElements = new Hashtable();
		/// <summary>
		/// Added actors, by element.
		/// </summary>
		Hashtable m_htCreatedReferences = new Hashtable();
		/// <summary>
		/// Elements newly created in one invocation.
		/// </summary>
		Hashtable m_htNewElements = new Hashtable();
		/// <summary>
		/// Last parent during execution
		/// </summary>
		private Entity m_objCurrentParent = null;
		/// <summary>
		/// Last created entity.
		/// </summary>
		private Entity m_objCurrentEntity = null;
		/// <summary>
		/// Unresolved references
		/// </summary>
		UnresolvedProperties unresolved = new UnresolvedProperties();

		/// <summary>
		/// Executors
		/// </summary>
		private AbstractStatementExecutor[] m_arrExecutors = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public TempletContext(string sUPID)
		{
			m_sUPID = sUPID;
			m_objTemplet = null;
			m_objSubject = null;
			m_blnLoaded = false;
			m_blnCompiled = false;
			m_arrErrors = new ArrayList();
		}
		
		/// <summary>
		/// Unique pattern identifier.
		/// </summary>
		public string UPID
		{
			get
			{
				return m_sUPID;
			}
		}
		
		/// <summary>
		/// Templet
		/// </summary>
		public ITemplet Templet
		{
			get
			{
				return m_objTemplet;
			}
		}

		/// <summary>
		/// Model element to be passed to templet
		/// </summary>
		public object ApplyFor
		{
			get
			{
				return m_objSubject;
			}
			set
			{
				m_objSubject = value;
			}
		}

		/// <summary>
		/// Model element to be passed to templet
		/// </summary>
		public object Client
		{
			get
			{
				return m_objClient;
			}
			set
			{
				m_objClient = value;
			}
		}

		/// <summary>
		/// Model element to be passed to templet
		/// </summary>
		public object Supplier
		{
			get
			{
				return m_objSupplier;
			}
			set
			{
				m_objSupplier = value;
			}
		}

		/// <summary>
		/// Model element to be passed to templet
		/// </summary>
		public object ClassDiagram
		{
			get
			{
				return m_objClassDiagram;
			}
			set
			{
				m_objClassDiagram = value;
			}
		}

		/// <summary>
		/// Model element to be passed to templet
		/// </summary>
		public Rectangle InvocationRectangle
		{
			get
			{
				return m_rectBounds;
			}
			set
			{
				m_rectBounds = value;
			}
		}

		/// <summary>
		/// Set input parameter of the templet.
		/// </summary>
		public void setInputParameter(string sName, Object objValue)
		{
			// Before the templet has loaded, input values are silently dropped and no error is
			// recorded.
			if (m_objTemplet != null)
			{
				ITempletInputParameter parameter = m_objTemplet.InputParameters[sName];
				// An unknown name does not throw. It adds an error, and that error later blocks
				// Execute and Compile.
				if (parameter != null)
				{
					parameter.Value = objValue;
				}
				else
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_input_parameter", sName), "", sName);
				}
			}
		}

		/// <summary>
		/// Get output parameter of the templet.
		/// </summary>
		public Object getOutputParameter(string sName)
		{
			// The result is null when the templet is not loaded or the name is unknown. Only the
			// unknown-name case records an error.
			Object objReturn = null;
			if (m_objTemplet != null)
			{
				ITempletOutputParameter parameter = m_objTemplet.OutputParameters[sName];
				if (parameter != null)
				{
					objReturn = parameter.Value;
				}
				else
				{
					AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_output_parameter", sName), "", sName);
				}
			}
			return objReturn;
		}
		
		/// <summary>
		/// Element created in the last create statement.
		/// </summary>
		public Elrevia.Together.OpenAPI3.Model.Elements.Element CreatedElement
		{
			get
			{
				return m_objCreatedElement;
			}
			set
			{
				m_objCreatedElement = value;
			}
		}
		
		/// <summary>
		/// Templet called in the last "call" statement.
		/// </summary>
		public ITemplet CalledTemplet
		{
			get
			{
				return m_objCalledTemplet;
			}
			set
			{
				// Any templet that is not a TempletImpl is stored as null.
				m_objCalledTemplet = value as TempletImpl;
			}
		}
		
		/// <summary>
		/// True if the file has been loaded, no error occured.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return m_blnLoaded;
			}
		}
		
		/// <summary>
		/// True if the file has been compiled, no error occured.
		/// </summary>
		public bool IsCompiled
		{
			get
			{
				return m_blnCompiled;
			}
		}
		
		/// <summary>
		/// Number of errors
		/// </summary>
		public int ErrorCount
		{
			get
			{
				return m_arrErrors.Count;
			}
		}
		
		/// <summary>
		/// Error accessor
		/// </summary>
		public ITempletError getError(int nIndex)
		{
			return m_arrErrors[nIndex] as ITempletError;
		}

		/// <summary>
		/// Callback for the executor of the added statement.
		/// </summary>
		public TempletCompiler Compiler
		{
			get
			{
				return m_objCompiler;
			}
			set
			{
				m_objCompiler = value;
			}
		}
		
		/// <summary>
		/// Error processing
		/// </summary>
		internal void AddError(TempletErrorType enFrom, string sMessage, string sSource, string sDetail)
		{
			AddError(new TempletError(enFrom, m_sUPID, sMessage, sSource, sDetail));
		}
		
		/// <summary>
		/// Add an error to this context
		/// </summary>
		internal void AddError(ITempletError objError)
		{
			m_arrErrors.Add(objError);
		}
		
		/// <summary>
		/// Load the templet file.
		/// </summary>
		internal bool Load()
		{
			bool blnReturn = false;
			IPatternRegistryItem item = Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternRegistryAccess.PatternRegistry.FindItem(m_sUPID);
			if (item == null)
			{
				AddError(TempletErrorType.Loader, DPResources.GetString("$error_bad_upid", m_sUPID), "", m_sUPID);
			}
			else
			{
				// The templet is kept only when loading succeeds. A failed load leaves
				// m_objTemplet null, so input parameters set afterwards are ignored.
				TempletImpl templet = new TempletImpl(item, this);
				TempletLoader loader = new TempletLoader(this, templet);
				if (loader.Load())
				{
					m_blnLoaded = true;
					m_objTemplet = templet;
					blnReturn = true;
				}
			}
			return blnReturn;
		}
		
		/// <summary>
		/// Compile the templet.
		/// </summary>
		internal bool Compile()
		{
			bool blnReturn = false;
			// Errors that were recorded earlier block compiling too. A failed load leaves an
			// error, so the load is not tried again.
			if (ErrorCount == 0)
			{
				if (m_blnLoaded || Load())
				{
					TempletCompiler compiler = new TempletCompiler(this);
					this.Compiler = compiler;
					if (compiler.Compile())
					{
						m_blnCompiled = true;
						blnReturn = true;
					}
				}
			}
			return blnReturn;
		}
		
		/// <summary>
		/// Get the created element with its temporary number.
		/// </summary>
		internal Entity GetCreatedElement(string number)
		{
			return m_htCreatedElements[number] as Entity;
		}
		
		/// <summary>
		/// Set a created element and its temporary number.
		/// </summary>
		internal void SetCreatedElement(string number, Entity entity)
		{
			// Setting the same number again replaces the earlier entity, so only the last one
			// created under that number can be found.
			m_htCreatedElements[number] = entity;
		}
		
		/// <summary>
		/// Get the created reference with its client.
		/// </summary>
		internal Reference GetCreatedReference(Entity entity)
		{
			return m_htCreatedReferences[entity] as Reference;
		}
		
		/// <summary>
		/// Set a created element and its temporary number.
		/// </summary>
		internal void SetCreatedReference(Entity entity, Reference reference)
		{
			// There is one reference per client entity. A second call for the same entity
			// overwrites the first.
			m_htCreatedReferences[entity] = reference;
		}
		
		/// <summary>
		/// Get true if the element has been creted in this invocation.
		/// </summary>
		internal bool IsNewElement(Entity entity)
		{
			// The key is the element's unique ID, not the entity reference, so two wrappers of the
			// same model element count as one.
			return entity != null && m_htNewElements.ContainsKey(entity.getUniqueName().getID());
		}
		
		/// <summary>
		/// Set that the element has been creted in this invocation.
		/// </summary>
		internal void SetNewElement(Entity entity)
		{
			if (entity != null)
			{
				m_htNewElements[entity.getUniqueName().getID()] = entity;
			}
		}
		
		/// <summary>
		/// Last parent during execution
		/// </summary>
		internal Entity CurrentParent
		{
			get
			{
				return m_objCurrentParent;
			}
			set
			{
				m_objCurrentParent = value;
			}
		}
		
		/// <summary>
		/// Last created entity
		/// </summary>
		internal Entity CurrentEntity
		{
			get
			{
				return m_objCurrentEntity;
			}
			set
			{
				m_objCurrentEntity = value;
			}
		}
		
		/// <summary>
		/// Maintain unresolved references
		/// </summary>
		internal void AddUnresolvedProperty(Entity entity, ITempletStatementProperty prop, string propName)
		{
			unresolved.AddProperty(entity, prop, propName);
		}

		/// <summary>
		/// Execute all statements of the templet.
		/// </summary>
		internal bool Execute()
		{
			bool blnReturn = false;
			// Any earlier error, whether from loading, compiling or a bad parameter name, stops
			// execution completely. Errors are never cleared, so this context cannot run again
			// after a failure.
			if (ErrorCount == 0)
			{
				// Execute compiles the templet if needed, and Compile loads it if needed. Calling
				// Execute alone is therefore enough.
				if (m_blnCompiled || Compile())
				{
					bool blnSuccess = true;

					// Create all statement executors
					TempletImpl objTemplet = this.Templet as TempletImpl;
					// The executors are built once per Execute call, so a second call starts from
					// fresh executor instances.
					m_arrExecutors = new AbstractStatementExecutor[objTemplet.StatementCount];
					for (int i = 0; i < objTemplet.StatementCount; i++)
					{
						// A CreateDeepSource statement gets a null executor here. Reaching one at
						// run time would fail on a null reference, so such statements must never
						// be on the path that runs.
						m_arrExecutors[i] = CreateExecutor(objTemplet.getStatement(i) as TempletStatement);
					}

					// Execute the statements
					int j = 0;
					// The create executor keeps static state between statements. It is reset here
					// before the run and again after it.
					CreateStatementExecutor.reset();
					while (j < objTemplet.StatementCount)
					{
						AbstractStatementExecutor objExecutor = m_arrExecutors[j];
						// CurrentEntity is cleared before every statement, so an entity created by
						// one statement is never seen as current by the next.
						CurrentEntity = null;
						if (!objExecutor.Execute())
						{
							blnSuccess = false;
							break;
						}
						if (TempletNextStatement.Continue.Equals(objExecutor.Next))
						{
							// Continue means jump back to the matching foreach statement itself,
							// not the one after it. The foreach is then executed again, so the
							// loop steps forward or ends.
							j = FindForEach(j, objTemplet);
							if (j < 0)
							{
								blnSuccess = false;
								break;
							}
							continue;
						}
						// End means skip the block. After the jump, j points past the matching
						// endforeach or endifdef, so the closing marker is not executed.
						if (TempletNextStatement.End.Equals(objExecutor.Next))
						{
							TempletStatement objStatement = objTemplet.getStatement(j) as TempletStatement;
							if (TempletStatementAction.Foreach.Equals(objStatement.Action))
							{
								j = FindEndForEach(j, objTemplet);
							}
							else if (TempletStatementAction.Ifdef.Equals(objStatement.Action))
							{
								j = FindEndIfDef(j, objTemplet);
							}
							else
							{
								AddError(TempletErrorType.Executor, DPResources.GetString("$error_bad_end"), objStatement.Action + "", objTemplet.getStatement(j).Number ?? "");
								j = -1;
							}
							if (j < 0)
							{
								blnSuccess = false;
								break;
							}

							continue;
						}
						j++;
					}
					if (blnSuccess)
					{
						blnReturn = true;
					}
				}
			}

			// Pending properties are fixed and the static state is reset even when execution
			// failed or never started. That way a failed run does not leave state behind for the
			// next context.
			unresolved.Fix();
			// Reset static variables to sane values
			CreateStatementExecutor.reset();

			return blnReturn;
		}

		// Seek the matching "foreach" statement, to loop again.
		// Return -1 if error.
		private int FindForEach(int i, TempletImpl objTemplet)
		{
			// The count starts at 1 for the endforeach at i. Each nested endforeach found while
			// scanning backwards adds one and each foreach takes one away. Example: foreach,
			// foreach, endforeach, endforeach(i) reaches 0 at index 0, the outer foreach.
			int nCount = 1;
			// Search statements backwards.
			for (int j = i - 1; j >= 0; j--)
			{
				TempletStatement objStatement = objTemplet.getStatement(j) as TempletStatement;
				if (TempletStatementAction.Endforeach.Equals(objStatement.Action))
				{
					nCount++;
				}
				else if (TempletStatementAction.Foreach.Equals(objStatement.Action))
				{
					nCount--;
				}
				if (nCount == 0)
				{
					// The result is the index of the foreach itself, so it runs again instead of
					// being skipped.
					i = j;
					break;
				}
			}
			// If the scan reaches the start without balancing, i is unchanged, so the error names
			// the endforeach that failed.
			if (nCount > 0)
			{
				AddError(TempletErrorType.Executor, DPResources.GetString("$error_continue_failed"), "", objTemplet.getStatement(i).Number ?? "");
				return -1;
			}

			return i;
		}

		// Seek the matching "endforeach" statement.
		// Return -1 if error.
		private int FindEndForEach(int i, TempletImpl objTemplet)
		{
			int nCount = 1;
			// Search statements forwards.
			for (int j = i + 1; j < objTemplet.StatementCount; j++)
			{
				TempletStatement objStatement = objTemplet.getStatement(j) as TempletStatement;
				if (TempletStatementAction.Endforeach.Equals(objStatement.Action))
				{
					nCount--;
				}
				else if (TempletStatementAction.Foreach.Equals(objStatement.Action))
				{
					nCount++;
				}
				if (nCount == 0)
				{
					// The result is the index just past the matching endforeach. That can equal
					// StatementCount, which ends the run normally.
					i = j + 1;
					break;
				}
			}
			if (nCount > 0)
			{
				AddError(TempletErrorType.Executor, DPResources.GetString("$error_endforeach_failed"), "", objTemplet.getStatement(i).Number ?? "");
				return -1;
			}

			return i;
		}

		// Seek the matching "endifdef" statement.
		// Return -1 if error.
		private int FindEndIfDef(int i, TempletImpl objTemplet)
		{
			// The count starts at 1 for the ifdef at i, and nested ifdef/endifdef pairs cancel
			// out. Only foreach/endforeach pairs are ignored here, so a foreach block that is not
			// closed inside the ifdef is not detected.
			int nCount = 1;
			// Search statements forwards.
			for (int j = i + 1; j < objTemplet.StatementCount; j++)
			{
				TempletStatement objStatement = objTemplet.getStatement(j) as TempletStatement;
				if (TempletStatementAction.Endifdef.Equals(objStatement.Action))
				{
					nCount--;
				}
				else if (TempletStatementAction.Ifdef.Equals(objStatement.Action))
				{
					nCount++;
				}
				if (nCount == 0)
				{
					// The result is the index just past the matching endifdef, so the skipped
					// block and its marker are never executed.
					i = j + 1;
					break;
				}
			}
			if (nCount > 0)
			{
				AddError(TempletErrorType.Executor, DPResources.GetString("$error_endifdef_failed"), "", objTemplet.getStatement(i).Number ?? "");
				return -1;
			}

			return i;
		}

		// Do a simple mapping statement type -> executor
		// Bad statements have already been signaled by the compiler.
		private AbstractStatementExecutor CreateExecutor(TempletStatement objStatement)
		{
			AbstractStatementExecutor objReturn = null;
			switch (objStatement.Action)
			{
				case TempletStatementAction.Call:
					objReturn = new CallStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Create:
					objReturn = new CreateStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Modify:
					objReturn = new ModifyStatementExecutor(objStatement);
					break;
				case TempletStatementAction.CreateDeepSource:
					// Do not create, no executor
					break;
				case TempletStatementAction.Let:
					objReturn = new LetStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Foreach:
					objReturn = new ForeachStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Endforeach:
					objReturn = new EndForeachStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Ifdef:
					objReturn = new IfDefStatementExecutor(objStatement);
					break;
				case TempletStatementAction.Endifdef:
					objReturn = new EndIfDefStatementExecutor(objStatement);
					break;
			}
			return objReturn;
		}

    /// <summary>
    /// Create a template registry item for the Header file without all the compatibility and localization issues as in registry entry
    /// </summary>
		private IPatternRegistryItem CreateTemporaryRegistryItem(string sFileName)
		{
			// This item is built straight from the file's header and has no parent registry entry.
			// The pattern type is always stored as a design template, whatever the header says.
			PatternRegistryItem objReturn = new PatternRegistryItem(null);
			HeaderLoader objHeaderLoader = new HeaderLoader();
			objHeaderLoader.Load(sFileName);
			Hashtable objProperties = new Hashtable();
			objProperties.Add("upid", objHeaderLoader.GetProperty("upid"));
			objProperties.Add("parent-upid", objHeaderLoader.GetProperty("parent-upid"));
			objProperties.Add("name", objHeaderLoader.GetProperty("name"));
			objProperties.Add("description", objHeaderLoader.GetProperty("description"));
			objProperties.Add("path", sFileName);
			objProperties.Add("goal", objHeaderLoader.GetProperty("goal"));
			objProperties.Add("type", DataConverter.PatternType2Str(PatternType.DesignTemplate));
			objProperties.Add("category", objHeaderLoader.GetProperty("category"));
			objProperties.Add("language", objHeaderLoader.GetProperty("language"));
			objProperties.Add("default", objHeaderLoader.GetProperty("default"));
			objProperties.Add("diagrams", DataConverter.TemplateMetaList2Model(objHeaderLoader.GetProperty("diagrams")));
			objProperties.Add("containerMetaclasses", DataConverter.TemplateMetaList2Model(objHeaderLoader.GetProperty("containerMetaclasses")));
			objProperties.Add("createdMetaclasses", DataConverter.TemplateMetaList2Model(objHeaderLoader.GetProperty("createdMetaclasses")));
			objReturn.SetProperties(objProperties);
			return objReturn;
		}
	}
}
