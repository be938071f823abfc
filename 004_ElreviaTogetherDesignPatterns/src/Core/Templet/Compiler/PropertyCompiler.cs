/*
 * Compiles one templet statement property into an operation with a compiled expression. Compile
 * derives the operation type from the owning statement's action and the property's in or out kind,
 * then checks the names allowed for certain outputs. It compiles the property value with
 * ExpressionCompiler and validates the chain, the value type and, for constant values, the value
 * itself. Only when all checks pass are the expression set on the operation and the operation set
 * on the property; otherwise the errors stay with the context's compiler.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler {
	internal class PropertyCompiler {
		private TempletStatementProperty m_objProperty;

		public PropertyCompiler(TempletStatementProperty objProperty) {
			m_objProperty = objProperty;
		}

		public bool Compile() {
			bool bReturn = false;

			TempletOperationType enOperationType = DetectOperationType();
			if (CheckNamesForOutProp(enOperationType)) {
				TempletOperation objOperation = new TempletOperation(enOperationType, m_objProperty.Name, m_objProperty);

				TempletExpression objExpression = new TempletExpression(objOperation, m_objProperty.Value);	
				ExpressionCompiler objExpressionCompiler = new ExpressionCompiler(objExpression);

				// The && chain short-circuits, so after a failing step the later checks do not run
				// and add no errors.
				if (objExpressionCompiler.Compile() 
					&& objExpression.IsValidChain() 
					&& CheckOperationResultType(enOperationType, objExpression)
					&& CheckOperationValue(enOperationType, objExpression)) {
					objOperation.SetExpression(objExpression);
					m_objProperty.SetOperation(objOperation);
					bReturn = true;
				}
			}

			return bReturn;
		}

		private TempletOperationType DetectOperationType() {
			// CallInput is the fallback: it is kept for unknown actions and for an Out property of
			// an Ifdef statement. Other pairs map directly, e.g. a Let statement's In property
			// gives LetSource and its Out property gives LetDestination.
			TempletOperationType enOperationType = TempletOperationType.CallInput;
			switch (m_objProperty.Owner.Action) {
				case TempletStatementAction.Create:
				case TempletStatementAction.Modify:
					if (m_objProperty.Kind == TempletStatementPropertyKind.In) {
						enOperationType = TempletOperationType.CreateInput;
					}
					else {
						enOperationType = TempletOperationType.CreateOutput;
					}
					break;

				case TempletStatementAction.Call:
					if (m_objProperty.Kind == TempletStatementPropertyKind.In) {
						enOperationType = TempletOperationType.CallInput;
					}
					else {
						enOperationType = TempletOperationType.CallOutput;
					}
					break;

				case TempletStatementAction.Let:
					if (m_objProperty.Kind == TempletStatementPropertyKind.In) {
						enOperationType = TempletOperationType.LetSource;
					}
					else {
						enOperationType = TempletOperationType.LetDestination;
					}
					break;

				case TempletStatementAction.Foreach:
					if (m_objProperty.Kind == TempletStatementPropertyKind.In) {
						enOperationType = TempletOperationType.ForeachEnumeration;
					}
					else {
						enOperationType = TempletOperationType.ForeachCurrent;
					}
					break;

				case TempletStatementAction.Ifdef:
					if (m_objProperty.Kind == TempletStatementPropertyKind.In) {
						enOperationType = TempletOperationType.IfdefValue;
					}
					break;

				default:
					break;
			}

			return enOperationType;
		}

		private bool CheckNamesForOutProp(TempletOperationType enOperationType) {
			bool bReturn = true;

			// Each of these operation types needs one fixed name: Create's output must be
			// "Result", a Foreach's In property must be named "In" and its Out property "Current".
			// Every other operation type accepts any name.
			switch (enOperationType) {
				case TempletOperationType.CreateOutput:
					if (!"Result".Equals(m_objProperty.Name)) {
						m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_out_invalid_name", m_objProperty.Name), "", m_objProperty.Name);
						bReturn = false;
					}
					break;

				case TempletOperationType.ForeachEnumeration:
					if (!"In".Equals(m_objProperty.Name)) {
						m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_out_invalid_name", m_objProperty.Name), "", m_objProperty.Name);
						bReturn = false;
					}
					break;

				case TempletOperationType.ForeachCurrent:
					if (!"Current".Equals(m_objProperty.Name)) {
						m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_out_invalid_name", m_objProperty.Name), "", m_objProperty.Name);
						bReturn = false;
					}
					break;

				default:
					bReturn = true;
					break;
			}

			return bReturn;
		}

		private bool CheckOperationResultType(TempletOperationType enOperationType, TempletExpression objExpression) {
			bool bReturn = true;

			TempletVariableType enExprType = objExpression.ValueType;
			switch (enOperationType) {
				case TempletOperationType.CreateInput:
					// For Create inputs, parent and client must be model elements, and name and
					// shapetype must be strings. Supplier and unlisted names accept any type.
					switch (m_objProperty.Name) {
						case "supplier":
							break;
						case "parent":
							bReturn = enExprType == TempletVariableType.TVT_ModelElement;
							break;
						case "name":
						case "shapetype":
							bReturn = enExprType == TempletVariableType.TVT_String;
							break;
						case "client":
							bReturn = enExprType == TempletVariableType.TVT_ModelElement;
							break;
					}
					break;

				case TempletOperationType.CreateOutput:
					bReturn = enExprType == TempletVariableType.TVT_ModelElement;
					break;

				case TempletOperationType.CallInput:
					switch (m_objProperty.Name) {
						case "parent":
							bReturn = enExprType == TempletVariableType.TVT_ModelElement;
							break;

						case "upid":
							bReturn = enExprType == TempletVariableType.TVT_String;
							break;
					}
					break;

				default:
					bReturn = true;
					break;
			}

			// One bad-type error is added, whichever rule failed.
			if (bReturn == false) {
				m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_bad_type", m_objProperty.Value), m_objProperty.Value, m_objProperty.Name);
			}

			return bReturn;
		}

		private bool CheckOperationValue(TempletOperationType enOperationType, TempletExpression objExpression) {
			bool bReturn = true;

			// Only expressions whose first token is constant text are checked here; others pass
			// unchanged.
			bool bConstantSource = objExpression.FirstToken is Tokens.ConstStringToken;
			if (bConstantSource) {
				string sConstantValue = objExpression.Value as string;
				switch (enOperationType) {
					case TempletOperationType.CreateInput:
						if ("shapetype".Equals(m_objProperty.Name)) {
							// A constant shapetype must map through CompilerTables to a metaclass
							// that the meta info lists as creatable. A value with no mapping also
							// fails.
							string sType = CompilerTables.GetElementMetaclass(sConstantValue);
							bReturn = sType != null && MetaInfo.MetaInfoConverter.CreatedMetaclasses.Contains(sType);
							if (!bReturn) {
								m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_bad_shapetype", m_objProperty.Value), m_objProperty.Name, m_objProperty.Value);
							}
						}
						break;

					case TempletOperationType.CallInput:
						if ("upid".Equals(m_objProperty.Name)) {
							// A constant upid in a call must name an item found in the pattern
							// registry.
							bReturn = PatternRegistryAccess.PatternRegistry.FindItem(sConstantValue) != null;
							if (!bReturn) {
								m_objProperty.Context.Compiler.AddError(DPResources.GetString("$error_bad_call_upid", m_objProperty.Value), m_objProperty.Name, m_objProperty.Value);
							}
						}
						break;
				}
			}

			return bReturn;
		}
	}
}
