/*
 * Runs a call statement that invokes another code pattern or templet, named by the statement's
 * "upid" input, and passes values in and out of it. DoExecute picks one of two chains. A registry
 * item typed as a code pattern goes through Init, Prepare, input setting, CanApply, Apply and
 * output reading. Anything else gets a templet context that is loaded, compiled, given inputs,
 * executed and read back. At the first failing step the callee's errors are copied into the
 * caller's context and the statement reports false. The templet helpers share m_objCalledContext,
 * so they may only run after DoExecute has created it.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    /// <summary>
    /// Calls a sub template.
    /// </summary>
    internal class CallStatementExecutor : AbstractStatementExecutor
    {
        
        // Called templet context
        private ITempletContext m_objCalledContext;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objStatement"></param>
        public CallStatementExecutor(TempletStatement objStatement) : base(objStatement)
        {}

        /// <summary>
        /// Execute the statement.
        /// </summary>
        /// <returns>TRUE if the statement was executed. FALSE otherwise.</returns>
        protected internal override bool DoExecute()
        {
            // Stays false unless the final output step of either chain succeeds.
            bool bResult = false;

            // Without "upid" there is no callee, so a single error carrying the statement number
            // is reported and nothing runs.
            ITempletStatementProperty objTemplateName = Statement.getInProperty("upid"); 
            if(objTemplateName == null)
            {
                Statement.Context.AddError(TempletErrorType.Executor,
                    DPResources.GetString("$error_bad_value"),
                    "upid",Statement.Number);
            }
            else
            {
                // The "upid" value read as a string serves both as the registry lookup key and as
                // the templet ID for CreateContext.
                string sTempletRegistryID = objTemplateName.Operation.Value.Value as string;
				IPatternRegistryItem item = PatternRegistryAccess.PatternRegistry.FindItem(sTempletRegistryID);
				// Only items typed as code patterns take the pattern chain; an ID the registry
				// doesn't know, or an item of another type, falls to the templet engine chain.
				if((item!=null) && (PatternType.CodePattern.Equals(item.Type)))
				{
					PatternBase objPatternToCall = PatternToolSmithAccess.getToolSmith(sTempletRegistryID);
					// Init and Prepare come before any inputs are set, so values written by
					// SetInputPatternParameters are not reset by preparation.
					objPatternToCall.Init();
					if(!objPatternToCall.Prepare())
					{
						CopyPatternErrors(objPatternToCall);
					}
					else
					{
						// Inputs are pushed between Prepare and CanApply so that CanApply judges
						// the container and the caller's values.
						if(!this.SetInputPatternParameters(objPatternToCall))
						{
							CopyPatternErrors(objPatternToCall);
						}
						else
						{
							if(!objPatternToCall.CanApply())
							{
								CopyPatternErrors(objPatternToCall);
							}
							else
							{
								if(!objPatternToCall.Apply())
								{
									CopyPatternErrors(objPatternToCall);
								}
								else
								{
									// Outputs are read only after Apply succeeded, since
									// "$out_element" is only looked for at that point.
									if(!SetOutputPatternParameters(objPatternToCall))
									{
										CopyPatternErrors(objPatternToCall);
									}
									else
										bResult = true;
								}
							}
						}
					}
				}
				else
				{
					// Get the template and create the context
					m_objCalledContext = TempletEngineAccess.Engine.CreateContext(sTempletRegistryID);
					// A context that failed to load is not compiled; its load errors are copied
					// instead.
					if(!m_objCalledContext.IsLoaded)
					{
						this.CopyErrors();
					}
					else
					{
						// Compile the template
						if(!TempletEngineAccess.Engine.Compile(m_objCalledContext))
						{
							this.CopyErrors();
						}
						else
						{
							// Set input parameters
							if(!SetInputParameters())
							{
								this.CopyErrors();
							}
							else
							{
								// Execute the template
								if(!TempletEngineAccess.Engine.Execute(m_objCalledContext))
								{
									this.CopyErrors();
								}
								else
								{
									if(!SetOutputParameters())
									{
										this.CopyErrors();
									}
									else
										bResult = true;
								}
							}
						}
					}
				}
			}

            return bResult;
        }

        /// <summary>
        /// Copies the errors.
        /// </summary>
        private void CopyErrors()
        {
            // Copy errors
            for(int i = 0 ; i < m_objCalledContext.ErrorCount ; i++)
            {
                // Errors are appended in the callee's index order after any errors the caller
                // already holds.
                Statement.Context.AddError(m_objCalledContext.getError(i));
            }
        }

		/// <summary>
		/// Copies the errors.
		/// </summary>
		private void CopyPatternErrors(PatternBase pattern)
		{
			// Copy errors
			foreach(TempletError error in pattern.Errors)
			{
				Statement.Context.AddError((ITempletError)error);
			}
		}

		/// <summary>
		/// Sets input parameters.
		/// </summary>
		/// <returns></returns>
		private bool SetInputParameters()
		{
			bool bResult = true;
            // Both chains require a "parent" input whose value type is model element; it becomes
            // the element the callee is applied to.
            ITempletStatementProperty objTemplateParent = Statement.getInProperty("parent");
			if(objTemplateParent == null)
			{
				Statement.Context.AddError(TempletErrorType.Executor,
					DPResources.GetString("$error_bad_value"),
					"parent",Statement.Number);
				bResult = false;
			}
			else
			{
				if(objTemplateParent.Operation.Value.ValueType != TempletVariableType.TVT_ModelElement)
				{
					Statement.Context.AddError(TempletErrorType.Executor,
						DPResources.GetString("$error_bad_value"),
						"parent",Statement.Number);
					bResult = false;
				}
				else
				{
					m_objCalledContext.ApplyFor = objTemplateParent.Operation.Value.Value;
                    // The caller's class diagram is handed over only when the callee is applied to
                    // the same element as the caller.
                    if((Statement.Context.ClassDiagram != null) &&
						(m_objCalledContext.ApplyFor.Equals(Statement.Context.ApplyFor)))
                    {
                        m_objCalledContext.ClassDiagram = Statement.Context.ClassDiagram;
                    }

					// Declared defaults are applied before the caller's values, so a parameter the
					// statement omits gets its default; one without a default keeps whatever value
					// it already held.
					foreach(ITempletInputParameter param in m_objCalledContext.Templet.InputParameters.Values) 
					{  
						if(param.DefaultValue != null) 
						{ 
							param.Value = param.DefaultValue; 
						}
					}

					for(int i = 0 ; i < Statement.InPropertyCount ; i++)
					{
						ITempletStatementProperty objProp = Statement.getInProperty(i);
						string sInputParameter = objProp.Name;
						// "parent" and "upid" were consumed above and are not callee parameters.
						if(("parent".Equals(sInputParameter))||("upid".Equals(sInputParameter)))
						{
						}
						else
						{
							// A name the callee doesn't declare stops the loop; parameters
							// assigned earlier in the loop keep their new values.
							ITempletInputParameter objParam = m_objCalledContext.Templet.InputParameters[sInputParameter];
							if(objParam == null)
							{
								Statement.Context.AddError(TempletErrorType.Executor,
									DPResources.GetString("$error_bad_input_parameter",sInputParameter),
									sInputParameter,Statement.Number);
								bResult = false;
								break;
							}
							// Types must match exactly; for example, a string value sent to a
							// model element parameter is rejected without conversion.
							if(objParam.Type != objProp.Operation.Value.ValueType)
							{
								Statement.Context.AddError(TempletErrorType.Executor,
									DPResources.GetString("$error_bad_assign_type"),
									sInputParameter,Statement.Number);
								bResult = false;
								break;
							}
							objParam.Value = objProp.Operation.Value.Value;
						}
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Sets input parameters.
		/// </summary>
		/// <returns></returns>
		private bool SetInputPatternParameters(PatternBase pattern)
		{
			bool bResult = true;
            ITempletStatementProperty objTemplateParent = Statement.getInProperty("parent");
			if(objTemplateParent == null)
			{
				Statement.Context.AddError(TempletErrorType.Executor,
					DPResources.GetString("$error_bad_value"),
					"parent",Statement.Number);
				bResult = false;
			}
			else
			{
				if(objTemplateParent.Operation.Value.ValueType != TempletVariableType.TVT_ModelElement)
				{
					Statement.Context.AddError(TempletErrorType.Executor,
						DPResources.GetString("$error_bad_value"),
						"parent",Statement.Number);
					bResult = false;
				}
				else
				{
					Entity objParent = objTemplateParent.Operation.Value.Value as Entity;
					// The pattern receives the container as its unique ID string, not as the
					// entity itself.
					pattern.GetProperties()["$container"] = objParent.getUniqueName().getID();
					
					for(int i = 0 ; i < Statement.InPropertyCount ; i++)
					{
						ITempletStatementProperty objProp = Statement.getInProperty(i);
						string sInputParameter = objProp.Name;
						if(("parent".Equals(sInputParameter))||("upid".Equals(sInputParameter)))
						{
						}
						else
						{
							// Entities are passed as unique ID strings; other values are read with
							// "as string", so a non-string value becomes null. Names the pattern
							// doesn't declare as inputs are still stored in its properties and are
							// not reported as errors, unlike the templet chain.
							if(objProp.Operation.Value.Value is Entity)
							{
								Entity objParam = objProp.Operation.Value.Value as Entity;
								ITempletInputParameter objTempletParam;
								pattern.GetProperties()[sInputParameter] = objParam.getUniqueName().getID();
								if(pattern.InputParameters.TryGetValue(sInputParameter, out objTempletParam))
								{
									objTempletParam.Value = objParam.getUniqueName().getID();
								}
							}
							else
							{
								pattern.GetProperties()[sInputParameter] = objProp.Operation.Value.Value as string;
								ITempletInputParameter objTempletParam;
								if(pattern.InputParameters.TryGetValue(sInputParameter, out objTempletParam))
								{
									objTempletParam.Value = objProp.Operation.Value.Value as string;
								}
							}
						}
					}
				}
			}
			// Once the parent checks pass this returns true whatever the other inputs held.
			return bResult;

		}
		/// <summary>
		/// Set output parameters.
		/// </summary>
		/// <returns></returns>
		private bool SetOutputParameters()
		{
			bool bResult = true;

			// Set output parameters
			for(int i = 0 ; i < Statement.OutPropertyCount ; i++)
			{
				ITempletStatementProperty objProp = Statement.getOutProperty(i);
				string sOutputParameter = objProp.Name;
                // "Result" is reserved: it receives the element the callee created rather than a
                // declared output parameter.
                if("Result".Equals(sOutputParameter))
                {
                    objProp.Operation.Value.Value = m_objCalledContext.CreatedElement;
                }
                else
                {
				    ITempletOutputParameter objParam = m_objCalledContext.Templet.OutputParameters[sOutputParameter];
				    if(objParam == null)
				    {
					    Statement.Context.AddError(TempletErrorType.Executor,
						    DPResources.GetString("$error_bad_output_parameter",sOutputParameter),
						    sOutputParameter,Statement.Number);
					    bResult = false;
					    // The first unknown name or type mismatch ends the loop; outputs copied
					    // before it stay set.
					    break;
				    }
				    if(objParam.Type != objProp.Operation.Value.ValueType)
				    {
					    Statement.Context.AddError(TempletErrorType.Executor,
						    DPResources.GetString("$error_bad_assign_type"),
						    sOutputParameter,Statement.Number);
					    bResult = false;
					    break;
				    }
				    objProp.Operation.Value.Value = objParam.Value;
                }
			}

			return bResult;
		}

		/// <summary>
		/// Set output parameters.
		/// </summary>
		/// <returns></returns>
		private bool SetOutputPatternParameters(PatternBase pattern)
		{
			bool bResult = true;

			// Set output parameters
			for(int i = 0 ; i < Statement.OutPropertyCount ; i++)
			{
				ITempletStatementProperty objProp = Statement.getOutProperty(i);
				string sOutputParameter = objProp.Name;
                // Only "Result" is filled, from the pattern's "$out_element" property; other
                // output names are left unchanged and no error is raised, so this always returns
                // true.
                if("Result".Equals(sOutputParameter))
                {
					objProp.Operation.Value.Value = pattern.GetProperties()["$out_element"];
                }
			}

			return bResult;
		}
	}
}
