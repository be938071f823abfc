/*
 * Models a nested scope in the parsed call structure. Each context links to its parent, and
 * VariableStorage, VariableContext, StaticContext, Clazz and the type tests are answered by
 * walking up that chain until a subclass overrides them. Each context records the names of its own
 * local variables, while the variable values live in VariableStorage keyed by this context. Names
 * are lower-cased when the class language is Delphi, so lookups there ignore case.
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	/// <summary> Codecontext for a DspEvent.
	/// </summary>
	internal class DspEventContext
	{
		internal DspEventContext(DspEventContext parentContext)
		{
			myParentContext = parentContext;
			myUniqueKey = GetHashCode().ToString() + "#";
        }

		internal virtual DspEventContext ParentContext		
		{
			get
			{
				return myParentContext;
			}
			
		}

        protected internal void setParentContext(DspEventContext context)
        {
            myParentContext = context;
        }

		/// <summary>
		/// Delegates to the parent. A parentless context that does not override this, or the other
		/// delegating members below, throws NullReferenceException.
		/// </summary>
		protected virtual IContextVariableStorage VariableStorage
		{
			get
			{
				return ParentContext.VariableStorage;
			}			
		}

		/// <summary> Returns the unique key for the context
		/// </summary>
		/// <returns> unique key
		/// 
		/// </returns>
		internal string GetUniqueKey()
		{
			return myUniqueKey;
		}

		internal void setState(Object state)
		{
			VariableStorage.SetState(state);
		}

		internal virtual ClassContext VariableContext
		{
			get
			{
				return ParentContext.VariableContext;
			}	
		}
		
		internal virtual ClassContext StaticContext
		{
			get
			{
				return ParentContext.StaticContext;
			}			
		}
		
        /// <summary>Returns the clazz SciClass object</summary>
		internal virtual SciClass Clazz
		{
			get
			{
				return ParentContext.Clazz;
			}			
		}
		
		internal virtual bool IsThisOrBaseType(SciClass type)
		{
			return ParentContext.IsThisOrBaseType(type);
		}

		internal virtual bool IsThisType(SciClass type)
		{
			return ParentContext.IsThisType(type);
		}		

		/// <summary>
		/// Returns the nearest context, starting with this one, that declared the name locally, or
		/// null when no context up the chain did. Example: for a Delphi class, looking up "Foo"
		/// matches a local stored as "foo".
		/// </summary>
		internal virtual DspEventContext getVariableContext(String name)
		{
            String variableName = Clazz.Language == SciCsDefs.LANGUAGE_DELPHI ? name.ToLower() : name;
            if (myLocalNames != null && (myLocalNames.ContainsKey(variableName)))
            {
                return this;
            }    

			if (ParentContext != null)
			{
				return ParentContext.getVariableContext(name);
			}
			
			return null;
		}

		/// <summary>Returns local, member or external variable
		/// </summary>
		internal ClassContext getVariable(String name)
        {
			// Local declarations shadow those of enclosing contexts.
			ClassContext result = getLocalVariable(name);

            if (result == null && ParentContext != null)
            {
				result = ParentContext.getVariable(name); 
            }

            return result;
        }

		/// <summary>Returns local and internal variable
		/// </summary>
		internal ClassContext getLocalVariable(string name)
		{
			ClassContext result = null;

			if (name != null && myLocalNames != null)
			{
				String variableName = Clazz.Language == SciCsDefs.LANGUAGE_DELPHI ? name.ToLower() : name;
				if (myLocalNames.ContainsKey(variableName))
				{
					result = VariableStorage.GetVariable(this, variableName);
				}
			}

			return result;
		}

		/// <summary>
		/// The value is always written to VariableStorage. On the first declaration of a name, the
		/// given rvContext is stored with it. For a repeated name, the given rvContext is replaced
		/// by the one stored earlier, which, if not null, also receives the new variable.
		/// </summary>
		internal void putLocalVariable(string name, ClassContext variable, RefVariableContext rvContext)
		{
			if (myLocalNames == null)
			{
				myLocalNames = new Dictionary<string, RefVariableContext>();
			}

			String variableName = Clazz.Language == SciCsDefs.LANGUAGE_DELPHI ? name.ToLower() : name;
			VariableStorage.PutVariable(this, variableName, variable);
			if (!myLocalNames.ContainsKey(variableName))
			{
				myLocalNames[variableName] = rvContext;
			}
			else
			{
				rvContext = myLocalNames[variableName];
				if (rvContext != null)
				{
					rvContext.putLocalVariable(variable);
				}
			}
		}

		internal void putLocalVariable(string name, ClassContext variable)
		{
			putLocalVariable(name, variable, null);
		}

		internal void putLocalVariable(ClassContext variable)
		{
			putLocalVariable(variable.Name, variable);
		}

		private DspEventContext myParentContext = null;
		private string myUniqueKey;
        private Dictionary<string, RefVariableContext> myLocalNames = null;		
	}
}
