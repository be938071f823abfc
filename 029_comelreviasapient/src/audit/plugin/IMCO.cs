/*
 * Reads typestate automata from an XML file named by the AutomatonFilePath parameter and hands
 * them to the dataflow engine through the FSA property, one automaton per class element. Each
 * automaton follows variables of that class from an assignment of a new object. It moves between
 * states on method calls made on the variable, or on if conditions that call one, and reports
 * calls the current state does not allow and paths that end in a non-final state. setParameters
 * must run before FSA is read. Parsing takes two passes per class, states and names first and then
 * transitions resolved by name, and a malformed definition throws AutomataBadXmlFormatException.
 */
using System;
using System.IO;

namespace com.elrevia.sapient.audit.plugin
{
	
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptIfStatement = com.elrevia.sapient.apt.AptIfStatement;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptMethodCallExpression = com.elrevia.sapient.apt.AptMethodCallExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
    using AptObjectCreationExpression = com.elrevia.sapient.apt.AptObjectCreationExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AuditRuleImpl = com.elrevia.sapient.audit.impl.AuditRuleImpl;
	using FSA = com.elrevia.sapient.dataflow.fsa.FSA;
	using FSAState = com.elrevia.sapient.dataflow.fsa.FSAState;
	using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
	using IStringParameter = com.elrevia.sapient.core.IStringParameter;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using XMLParser = com.elrevia.sapient.util.XMLParser;
    using AptAssignmentExpression = com.elrevia.sapient.apt.AptAssignmentExpression;

	public class IMCO:com.elrevia.sapient.audit.impl.AuditRuleImpl
	{
		/// <summary>
		/// Set by setParameters; null or empty means no automata are built.
		/// </summary>
		private System.String automataDescriptionPath;
        /// <summary>
        /// Name of the class element being parsed; reportXmlError appends it to each error, and
        /// each automaton keeps the value it had when built.
        /// </summary>
        private System.String className;

		public override com.elrevia.sapient.dataflow.fsa.FSA[] FSA
		{
            
			// The file is parsed again on every read of this property, and the first error aborts
			// the whole read, so a file with one bad class returns no automata at all.
			get
			{
				com.elrevia.sapient.util.SafeArrayList list = new SafeArrayList();
				if (automataDescriptionPath == null || automataDescriptionPath.Length == 0)
					return new FSA[0];

				com.elrevia.sapient.util.XMLParser parser = new XMLParser();
				if (!parser.parse(new FileInfo(automataDescriptionPath)))
				{
					throw new AutomataBadXmlFormatException(getMessageString("IMCO.parseError"));
				}
                for (com.elrevia.sapient.util.XMLParser.Element classNode = parser.getElement("/class"); classNode != null; classNode = classNode.getNextElement("class"))
				{
					className = classNode.getAttribute("name");
					// reportXmlError always throws, so each such check ends parsing at the first
					// missing or bad value.
					if (className == null)
						reportXmlError(getMessageString("IMCO.noClassName"));

					ObjectState initState = null;
					SafeArrayList states = new SafeArrayList();
					System.Collections.Hashtable nameMap = new System.Collections.Hashtable();

					// parsing the XML document
					int sid = 0;
                    for (com.elrevia.sapient.util.XMLParser.Element stateNode = classNode.getFirstElement("state"); stateNode != null; stateNode = stateNode.getNextElement("state"))
					{
						// State ids start at 1 for each class and follow document order.
						ObjectState state = new ObjectState(++sid);
						state.name = stateNode.getAttribute("name");
						if (state.name == null)
							reportXmlError(getMessageString("IMCO.noStateName"));

						System.String isFinal = stateNode.getAttribute("final");
						// Only the exact value true makes a state final or initial; any other
						// value or a missing attribute means no.
						state.isFinal = isFinal != null && isFinal.Equals("true");
						System.String init = stateNode.getAttribute("init");
						if (init != null && init.Equals("true"))
						{
							// A second state marked as initial throws.
							if (initState != null)
								reportXmlError(getMessageString("IMCO.oneInitialState"));
							
							initState = state;
						}

						// State names must be unique within a class; a repeat throws.
						System.Object previous = nameMap[state.name];
						nameMap[state.name] = state;
						if (previous != null)
							reportXmlError(getMessageString("IMCO.duplicatedStateName"));
						
						states.add(state);
					}

					// A class element with no state elements yields no automaton.
					if (states.size() == 0)
						continue;

					ObjectState[] arrStates = (ObjectState[]) states.toArray(new ObjectState[states.size()]);
					int i = 0;

					// fill the object state transiction
                    for (com.elrevia.sapient.util.XMLParser.Element stateNode = classNode.getFirstElement("state"); stateNode != null; stateNode = stateNode.getNextElement("state"))
					{
						// The second pass walks the same state elements in the same order as the
						// first, so arrStates[i] is the state built for this element.
						ObjectState st = arrStates[i++];

						SafeArrayList transfers = new SafeArrayList();
						com.elrevia.sapient.util.XMLParser.Element method = stateNode.getFirstElement("method");
                        for (; method != null; method = method.getNextElement("method"))
						{
							MethodCall call = new MethodCall();
							call.methodName = method.getAttribute("name");
							transfers.add(call);
							if (call.methodName == null)
								reportXmlError(getMessageString("IMCO.noMethodName"));
							
							com.elrevia.sapient.util.XMLParser.Element ifTrue = method.getFirstElement("iftrue");
                            if (ifTrue != null)
							{
								System.String stName = ifTrue.getAttribute("to");
								if (stName == null)
									reportXmlError(getMessageString("IMCO.noNameAttribute"));
							
								// Transition targets are looked up by name among this class's
								// states, so a target may be declared before or after the state
								// that refers to it; an unknown name throws.
								call.ifTrue = (ObjectState)nameMap[stName];
								if (call.ifTrue == null)
								reportXmlError(getMessageString("IMCO.state") + ' ' + stName + ' ' + getMessageString("IMCO.notDefined"));
							}
							com.elrevia.sapient.util.XMLParser.Element ifFalse = method.getFirstElement("iffalse");
                            if (ifFalse != null)
							{
								System.String stName = ifFalse.getAttribute("to");
								if (stName == null)
									reportXmlError(getMessageString("IMCO.noNameAttribute"));
							
								call.ifFalse = (ObjectState)nameMap[stName];
								if (call.ifFalse == null)
								reportXmlError(getMessageString("IMCO.state") + ' ' + stName + ' ' + getMessageString("IMCO.notDefined"));
							}
							com.elrevia.sapient.util.XMLParser.Element step = method.getFirstElement("step");
                            if (step != null)
							{
								System.String stName = step.getAttribute("to");
								if (stName == null)
									reportXmlError(getMessageString("IMCO.noNameAttribute"));
							
								call.step = (ObjectState)nameMap[stName];
								if (call.step == null)
								reportXmlError(getMessageString("IMCO.state") + ' ' + stName + ' ' + getMessageString("IMCO.notDefined"));
							}
							// Each method element needs either a step target or both iftrue and
							// iffalse targets; for example, a method with only an iftrue target
							// throws.
							if (call.step == null && (call.ifFalse == null || call.ifTrue == null))
								reportXmlError(getMessageString("IMCO.transitionsForState") + ' ' + st.name + ' ' + getMessageString("IMCO.notProperlyDefined"));
						}
						st.transfers = (MethodCall[]) transfers.toArray(new MethodCall[transfers.size()]);
					}

					// Without an init attribute the first state in document order is the initial
					// one.
					if (initState == null)
						initState = arrStates[0];

					// The first state in document order is also passed as the state that start
					// returns for variables not created with new.
					ValidObjectStateTransaitions objectFSA = new ValidObjectStateTransaitions(this, className, initState, arrStates[0]);
					list.add(objectFSA);
				}
				return (FSA[]) list.toArray(new FSA[list.size()]);
			}
			
		}
		
		public IMCO():base(0x1004)
		{
		}
		
		/// <summary>
		/// Always throws, with the message, a fixed suffix and the current className.
		/// </summary>
		private void reportXmlError(System.String msg)
		{
			throw new AutomataBadXmlFormatException(msg + ' ' + getMessageString("IMCO.automatonDefError") + ' ' + className);
		}
		
		public override void  setParameters(com.elrevia.sapient.core.IParameterRegistry registry)
		{
			// The registry value is taken as a string parameter; its text is the path read by the
			// FSA getter.
			IStringParameter p1 = (IStringParameter) registry.getParameter("AutomatonFilePath", 2);
			automataDescriptionPath = p1.getValue();
		}
		
		[SerializableAttribute]
		internal class AutomataBadXmlFormatException:System.SystemException
		{
			internal AutomataBadXmlFormatException(System.String msg):base(msg)
			{
			}
		}
        /// <summary>
        /// One transition of a state: methodName matches a called method by name, or any method
        /// when it is *; step is used for plain calls, ifTrue and ifFalse for calls tested in an if
        /// condition.
        /// </summary>
        internal class MethodCall
        {
            internal IMCO.ObjectState ifTrue;
            internal IMCO.ObjectState ifFalse;
            internal IMCO.ObjectState step;
            internal string methodName;
        }
		internal class ObjectState:FSAState
		{
			internal ObjectState(int id):base(id)
			{
			}
			
			internal System.String name;
			internal MethodCall[] transfers;
			internal bool isFinal;
		}
		
		internal class ValidObjectStateTransaitions:FSA
		{
			public override bool copyPropagateStates()
			{
				return true;
			}
			
			/// <summary>
			/// Reports at t when a path ends while the variable is in a state not marked final.
			/// </summary>
			public override void endOfPath(AptVariable v, FSAState state, AptObject t)
			{
				if (!((ObjectState) state).isFinal)
				{
					((com.elrevia.sapient.core.audit.AuditRule) enclosingInstance).message(t, "AuditIMCO.3", null);
				}
			}
			
			public com.elrevia.sapient.dataflow.fsa.FSAState stepIfTrue(AptVariable v, FSAState st, AptObject t)
			{
				return conditionalStep(v, st, t, true);
			}
			
			public com.elrevia.sapient.dataflow.fsa.FSAState stepIfFalse(AptVariable v, FSAState st, AptObject t)
			{
				return conditionalStep(v, st, t, false);
			}
			
			/// <summary>
			/// Only an if statement whose condition is itself a call on v moves the state; anything
			/// else leaves it. The first transfer in XML order whose name matches, or is *,
			/// decides: the branch target for the taken side if set, otherwise step. Parsing
			/// guarantees that step is set whenever either branch target is missing, so the result
			/// is never null. A call with no matching transfer is reported under AuditIMCO.1 and
			/// keeps the state.
			/// </summary>
			private com.elrevia.sapient.dataflow.fsa.FSAState conditionalStep(AptVariable v, FSAState st, AptObject t, bool ifTrue)
			{
				if (!(t is AptIfStatement))
				{
					return st;
				}
				AptIfStatement ifStatement = (AptIfStatement) t;
				if (!(ifStatement.Condition is AptMethodCallExpression))
				{
					return st;
				}
				AptMethodCallExpression met = (AptMethodCallExpression) ifStatement.Condition;
				AptMethod meth = met.Method;
				if (meth == null || met.Target == null || met.Target.ReferencedVariable != v)
				{
					return st;
				}
                System.String methodName = meth.Name;
				ObjectState os = (ObjectState) st;
                for (int i = 0; i < os.transfers.Length; i++)
                {
                    if (os.transfers[i].methodName.Equals(methodName) || os.transfers[i].methodName.Equals("*"))
                    {
                        if (ifTrue && os.transfers[i].ifTrue != null)
                        {
                            return os.transfers[i].ifTrue;
                        }
                        if (!ifTrue && os.transfers[i].ifFalse != null)
                        {
                            return os.transfers[i].ifFalse;
                        }
                        return os.transfers[i].step;
                    }
                }
                enclosingInstance.message(met, "AuditIMCO.1", new object[] { meth });
                return st;
			}
			
			public override FSAState start(AptVariable v, com.elrevia.sapient.apt.AptExpression expr)
			{
				// Only an assignment whose right side creates a new object puts the variable in
				// the initial state; every other start uses undefState.
				if (expr is AptAssignmentExpression && ((AptAssignmentExpression) expr).RightOperand is AptObjectCreationExpression)
				{
					return initState;
				}
				return undefState;
			}
			
			/// <summary>
			/// A call on v moves to the step target of the first matching transfer. When that
			/// transfer has only branch targets, the call is meant to be tested in an if: if its
			/// result is unused it is reported under AuditIMCO.2, and the state stays. A call
			/// matching no transfer is reported under AuditIMCO.1.
			/// </summary>
			public override FSAState step(AptVariable v, FSAState st, AptObject t)
			{
				if (!(t is AptMethodCallExpression))
				{
					return st;
				}

				AptMethodCallExpression met = (AptMethodCallExpression) t;
				AptMethod meth = met.Method;
				if (meth == null || met.Target == null || met.Target.ReferencedVariable != v)
				{
					return st;
				}
				
				System.String methodName = meth.Name;
				ObjectState os = (ObjectState) st;
                for (int i = 0; i < os.transfers.Length; i++)
                {
                    if (os.transfers[i].methodName.Equals(methodName) || os.transfers[i].methodName.Equals("*"))
                    {
                        if (os.transfers[i].step != null)
                        {
                            return os.transfers[i].step;
                        }
                        else
                        {
                            if (!met.Used)

                            {
                                enclosingInstance.message(met, "AuditIMCO.2", new object[] { meth });
                            }
                            return st;
                        }
                    }
                }
                enclosingInstance.message(met, "AuditIMCO.1", new object[] { meth });
                return st;
            }
			
			public override FSAState start(AptVariable v)
			{
				return undefState;
			}
			
			/// <summary>
			/// Applies only to variables of class or interface type whose class's qualified name
			/// equals className exactly.
			/// </summary>
			public override bool applicable(AptVariable v)
			{
				AptType t = v.getType();
				return (t.Kind == com.elrevia.sapient.apt.AptObject_Fields.CLASS_TYPE || t.Kind == com.elrevia.sapient.apt.AptObject_Fields.INTERFACE_TYPE)
					 && (t.ReferencedClass != null)
					 && t.ReferencedClass.QualifiedName.Equals(className);
			}
			
			internal ValidObjectStateTransaitions(IMCO enclosingInstance, System.String className, ObjectState initState, ObjectState undefState)
			{
				this.enclosingInstance = enclosingInstance;
				this.className = className;
				this.initState = initState;
				this.undefState = undefState;
			}
			private System.String className;
			private ObjectState undefState;
			private ObjectState initState;
			private IMCO enclosingInstance;
		}
	}
}
