using System;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
	/// <summary>
	/// Compiles a single templet statement.
	/// </summary>
	internal class StatementCompiler
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Fields

		/// <summary>
		/// The statement to be compiled.
		/// </summary>
		private	TempletStatement		m_objStatement				;


		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Constructor
		
		/// <summary>
		/// Creates a new StatementCompiler.
		/// </summary>
		/// <param name = "objStatement">
		/// The statement to be compiled.
		/// </param>
		public StatementCompiler(TempletStatement objStatement) 
		{
			m_objStatement				= objStatement;
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Public Methods

		/// <summary>
		/// Compiles the statement.
		/// </summary>
		/// <returns>
		/// true - compilation successful.
		/// false - otherwise.
		/// </returns>
		public bool Compile()
		{
			bool result = false;
			// Statement kinds not listed here, other than CreateDeepSource, leave result false
			// without adding any error.
			switch (m_objStatement.Action)
			{
				case TempletStatementAction.Create:
				{
					result = Compile_Create();
					break;
				}

				case TempletStatementAction.Modify:
				{
					result = Compile_Modify();
					break;
				}

				case TempletStatementAction.Call:
				{
					result = Compile_Call();
					break;
				}

				case TempletStatementAction.Let:
				{
					result = Compile_Let();
					break;
				}

				case TempletStatementAction.Foreach:
				{
					result = Compile_Foreach();
					break;
				}
				case TempletStatementAction.Endforeach:
				{
					result = Compile_Endforeach();
					break;
				}

				case TempletStatementAction.Ifdef:
				{
					result = Compile_Ifdef();
					break;
				}
				case TempletStatementAction.Endifdef:
				{
					result = Compile_Endifdef();
					break;
				}

				case TempletStatementAction.CreateDeepSource:
				{
					// CreateDeepSource is recognised but rejected, so templets using it fail
					// compilation with an explicit error.
					m_objStatement.Context.Compiler.AddError(
						DPResources.GetString("$action_not_supported"),
						"",
						m_objStatement.Action.ToString());
					result = false;
					break;
				}
			} // End Switch

			return result;
		}

		/// <summary>
		/// Compiles a Create statement with an Shape-Link property.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Create()
		{
			bool result = false;

			// check the required in properties: Shape and MetaParent
			if (CheckRequiredInProperties(CompilerTables.GetInNamesForCreate()))
			{
				// get the shape-type value
				string sMetaclass = CompilerTables.GetElementMetaclass(m_objStatement.getInProperty("shapetype").Value);
				// check the LINK required in properties
				if (sMetaclass == null ||
					CompilerTables.IsLinkMetaclass(sMetaclass) == false ||
					CheckRequiredInProperties(CompilerTables.GetInNamesForCreateLink()))
				{
					// A null metaclass, a non-link metaclass, or a link with its extra required
					// properties present all reach this point; in properties compile before out
					// properties.
					if (CompileInProperties() && CompileOutProperties())
					{
						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Compiles a Modify statement with an Shape-Link property.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Modify()
		{
			bool result = false;

			// check the required in properties: Element
			// and the properties owner itself
			if (CheckRequiredInProperties(CompilerTables.GetInNamesForModify()) &&
				CompileInProperties() && CompileOutProperties())
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Compiles a Call statement with an Shape-Link property.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Call()
		{
			bool result = false;

			// check the required in properties: Name
			// and the properties owner itself
			if (CheckRequiredInProperties(CompilerTables.GetInNamesForCall()) &&
				CompileInProperties() && CompileOutProperties())
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Compiles a Let statement
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Let()
		{
			bool result = false;

			// Let statement must have only 2 properties
			// one in and one out
			if (m_objStatement.InPropertyCount != 1 ||
				m_objStatement.OutPropertyCount != 1)
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_in_required"),
					m_objStatement.Number.ToString(),
					"");
			}
			else if (CompileInProperties() && CompileOutProperties())
			{
				TempletStatementProperty inProp = m_objStatement.getInProperty(0) as TempletStatementProperty;
				TempletStatementProperty outProp = m_objStatement.getOutProperty(0) as TempletStatementProperty;

				// check the chain value type
				if (inProp.Operation.Value.ValueType != outProp.Operation.Value.ValueType)
				{
					m_objStatement.Context.Compiler.AddError(
                        DPResources.GetString("$error_bad_let", m_objStatement.Number.ToString()),
						"",
						inProp.Operation.Value.ValueType + "!=" + outProp.Operation.Value.ValueType);
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Compiles a Foreach statement.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Foreach()
		{
			// Foreach takes exactly one in and one out property, the enumeration source and the
			// current-item variable.
			if (m_objStatement.InPropertyCount != 1 ||
				m_objStatement.OutPropertyCount != 1)
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_in_required"),
					m_objStatement.Number.ToString(),
					"");
				return false;
			}
			if (!CompileInProperties())
			{
				return false;
			}
			if (!CompileOutProperties())
			{
				return false;
			}
			TempletStatementProperty inProp = m_objStatement.getInProperty(0) as TempletStatementProperty;
			TempletStatementProperty outProp = m_objStatement.getOutProperty(0) as TempletStatementProperty;
			// The properties must compile first, since their operation types are only checked
			// afterwards.
			if (!inProp.Operation.Type.Equals(TempletOperationType.ForeachEnumeration) ||
				!outProp.Operation.Type.Equals(TempletOperationType.ForeachCurrent))
			{
				m_objStatement.Context.Compiler.AddError(
                    DPResources.GetString("$error_bad_foreach", m_objStatement.Number.ToString()),
					"",
 					DPResources.GetString("$bad_foreach_details", inProp.Operation.Type.ToString(), outProp.Operation.Type.ToString()));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compiles an Endforeach statement.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Endforeach()
		{
			// End markers carry no properties; any in or out property is an error.
			if (m_objStatement.InPropertyCount > 0 ||
				m_objStatement.OutPropertyCount > 0)
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_bad_endforeach", m_objStatement.Number.ToString()),
					"",
					m_objStatement.Number.ToString());
				return false;
			}
			return true;
		}


		/// <summary>
		/// Compiles an Ifdef statement.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Ifdef()
		{
			// Ifdef accepts one or two in properties and no out property, but only the first one
			// is checked for the IfdefValue type.
			if (m_objStatement.InPropertyCount < 1 ||
				m_objStatement.InPropertyCount > 2 ||
				m_objStatement.OutPropertyCount != 0)
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_in_required"),
					m_objStatement.Number.ToString(),
					"");
				return false;
			}
			if (!CompileInProperties())
			{
				return false;
			}
			TempletStatementProperty inProp = m_objStatement.getInProperty(0) as TempletStatementProperty;
			if (!inProp.Operation.Type.Equals(TempletOperationType.IfdefValue))
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_bad_ifdef", m_objStatement.Number.ToString()),
					m_objStatement.Number.ToString(),
					"In=" + inProp.Operation.Type);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compiles an Endifdef statement.
		/// </summary>
		/// <returns>
		/// true - compiled successfully.
		/// false - otherwise.
		/// </returns>
		private bool Compile_Endifdef()
		{
			if (m_objStatement.InPropertyCount > 0 ||
				m_objStatement.OutPropertyCount > 0)
			{
				m_objStatement.Context.Compiler.AddError(
					DPResources.GetString("$error_bad_endifdef", m_objStatement.Number.ToString()),
					"",
					m_objStatement.Number.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if the statement has all the required in properties.
		/// </summary>
		/// <param name = "enumNames">
		/// The enumeration of required in properties names.
		/// </param>
		/// <returns>
		/// true - if all the required properties are contained by the statement.
		/// false - otherwise.
		/// </returns>
		private bool CheckRequiredInProperties(System.Collections.Specialized.StringEnumerator enumNames)
		{
			bool result = true;

			// Stops at the first missing name, so only one missing property is reported per
			// statement.
			while (enumNames.MoveNext())
			{
				string	sPropName = enumNames.Current;
				if (m_objStatement.getInProperty(sPropName) == null)
				{
					// error property not found
					m_objStatement.Context.Compiler.AddError(
						DPResources.GetString("$error_in_required"),
						m_objStatement.Number.ToString(),
						sPropName);
					result = false;
					break;
				}
			} // end while

			return result;
		}

		/// <summary>
		/// Compiles the in properties of the statement.
		/// </summary>
		/// <returns>
		/// true - compilation successful.
		/// false - otherwise.
		/// </returns>
		private bool CompileInProperties()
		{
			bool result = true;
			// Stops at the first property that fails to compile; later properties are left
			// uncompiled.
			for (int i=0; i<m_objStatement.InPropertyCount; i++)
			{
				TempletStatementProperty objProp = m_objStatement.getInProperty(i) as TempletStatementProperty;
				PropertyCompiler objComp = new PropertyCompiler(objProp);
				if (!objComp.Compile())
				{
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Compiles the out properties of the statement.
		/// </summary>
		/// <returns>
		/// true - compilation successful.
		/// false - otherwise.
		/// </returns>
		private bool CompileOutProperties()
		{
			bool result = true;
			for (int i=0; i<m_objStatement.OutPropertyCount; i++)
			{
				TempletStatementProperty objProp = m_objStatement.getOutProperty(i) as TempletStatementProperty;
				PropertyCompiler objComp = new PropertyCompiler(objProp);
				if (!objComp.Compile())
				{
					result = false;
					break;
				}
			}

			return result;
		}

		#endregion
	}
}
