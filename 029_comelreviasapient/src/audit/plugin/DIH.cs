/*
 * Reports name hiding of four kinds: locals and parameters that shadow fields of enclosing
 * classes, fields and methods that hide superclass members, component names that clash with fields
 * of enclosing classes, and template parameters that clash with those of enclosing classes.
 * Shadowing works in phases. visitVariable attaches ShadowingVariable data to the variable and a
 * shared ShadowedField to the field. Access visits record assignments and this-qualified field
 * uses, and analyzeVariable reports from that data. The other checks report directly while
 * visiting classes and methods.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class DIH : AuditRuleImpl
	{
		internal class ShadowingVariable : AptAuditData {
			internal bool used;
			internal bool assigned;
			internal ShadowedField shadowedField;
			 
			internal ShadowingVariable(ShadowedField shadowedField) {
				this.shadowedField = shadowedField;
			}
		}
		
		internal class ShadowedField : AptAuditData {
			internal AptVariable field;
			/// <summary>
			/// Holds the method of the most recent this-qualified access; each later access
			/// overwrites it.
			/// </summary>
			internal AptMethod usedIn;
			 
			internal ShadowedField(AptVariable field) {
				this.field = field;
			}
		}

		private bool includeInherited;
		
		public DIH() : base(6)
		{
		}
		
		public override void setParameters(com.elrevia.sapient.core.IParameterRegistry registry) {
			// Controls whether inherited fields count in the enclosing-class searches; the default
			// is true.
			includeInherited = registry.getBooleanValue("inherited", true);
		}
		
		public override void visitVariableAccessExpression(AptVariableAccessExpression expr) {
			AptVariable var = expr.ReferencedVariable;
			
			if (var != null) {
				ShadowingVariable sv = (ShadowingVariable)var.getAuditData(typeof(ShadowingVariable));
				if (sv != null) {
					if (expr.LValue) {
						sv.assigned = true;
					} else {
						sv.used = true;
					}
				}
				if (expr.ExpressionBeforeCast.Kind == AptObject_Fields.THIS_EXPRESSION) {
					ShadowedField sf = (ShadowedField)var.getAuditData(typeof(ShadowedField));
					if (sf != null) {
						sf.usedIn = expr.DeclaringMethod;
					}
				}
			}
		}
		
		public override void visitVariable(AptVariable var) {
			if (var.LocalVariable || var.FormalParameter) {
				for (AptClass cls = var.DeclaringClass; cls != null; cls = cls.DeclaringClass) {
					AptVariable field = cls.findField(var.Name, includeInherited);
					if (field != null) {
						// A static method cannot reach an instance field, so the search stops
						// without marking the variable.
						if (var.DeclaringMethod != null && var.DeclaringMethod.Static && !field.Static) break;
						ShadowedField sf = (ShadowedField)field.getAuditData(typeof(ShadowedField));
						// One ShadowedField per field is shared by every variable that shadows it.
						if (sf == null) {
							sf = new ShadowedField(field);
							field.setAuditData(sf);
						}
						var.setAuditData(new ShadowingVariable(sf));
						break;
					}
				}
			} 
		}
		
		public override void visitClass(AptClass cls) {
			checkHiddenFields(cls);
			checkHiddenMethods(cls);
			
			// check if component name clashes with some other class' field
			AptVariable[] components = cls.Components;
			for (int v = 0; v < components.Length; v++) {
				// Searches enclosing classes outward and reports only the nearest one that
				// declares a field with the component's name.
				for (AptClass c = cls; (c = c.DeclaringClass) != null;) {					
					AptVariable csf = c.findField(components[v].Name, includeInherited);
					if (csf != null) {
						IAuditMessage message = this.message(components[v], "AuditDIH.3", new object[] 
							{components[v], c});
						if (message != null) this.message(message, csf, "AuditDIH.4", new object[]{csf, cls});
						break;
					}
				}
			}
			
			// check if template parameter name clashes with some other class' template parameter
			AptTemplateParameter[] tps = cls.getTemplateParameters();
			for (int v = 0; v < tps.Length; v++) {
				for (AptClass c = cls; (c = c.DeclaringClass) != null;) {		
					AptTemplateParameter[] ownerTps = c.getTemplateParameters();
					for (int i = 0; i < ownerTps.Length; i++) {
						if (ownerTps[i].Name.Equals(tps[v].Name)) {
							IAuditMessage message = this.message(tps[v], "AuditDIH.10", tps[v], c);
							if (message != null) 
								this.message(message, ownerTps[i], "AuditDIH.11", ownerTps[i], cls);
							// This break leaves only the inner loop, so every enclosing class with
							// a same-named template parameter is reported.
							break;
						}
					}
				}
			}
		}
		
		public override void visitMethod(AptMethod method) {
			// check if method template parameter name clashes with some other method's template parameter
			AptTemplateParameter[] tps = method.getTemplateParameters();
			for (int v = 0; v < tps.Length; v++) {
				AptClass c = method.DeclaringClass;
				if (c == null) continue;
				// The search starts from the class enclosing the declaring class, so the declaring
				// class's own template parameters are never compared.
				for (; (c = c.DeclaringClass) != null;) {		
					AptTemplateParameter[] tps2 = c.getTemplateParameters();
					for (int i = 0; i < tps2.Length; i++) {
						if (tps2[i].Name.Equals(tps[v].Name)) {
							IAuditMessage message = this.message(tps[v], "AuditDIH.10", tps[v], c);
							if (message != null) 
								this.message(message, tps2[i], "AuditDIH.12", tps2[i], method);
							break;
						}
					}
				}
			}
		}
		
		private void checkHiddenFields(AptClass subclass) {
			AptClass[] superclasses = subclass.getSuperClass();
			for (int i = 0; i < superclasses.Length; i++) {
				AptClass super = superclasses[i];
				AptVariable[] fields = subclass.Fields;
				for (int j = 0; j < fields.Length; j++) {
					AptVariable field = fields[j];
					AptVariable superfield = super.findField(field.Name, true);
					// No static check is made, so static and instance fields are both matched by
					// name, but only accessible superclass fields are reported.
					if (superfield != null && subclass.isSuperclassMemberAccessible(superfield)) {
						IAuditMessage message = this.message(field, "AuditDIH.6", new object[]
							{field, superfield.DeclaringClass});
						if (message != null) this.message(message, superfield, "AuditDIH.7", new object[]
							{superfield, field.DeclaringClass});
					}
				}
			}
		}
		
		private void checkHiddenMethods(AptClass subclass) {
			AptClass[] superclasses = subclass.getSuperClass();
			for (int i = 0; i < superclasses.Length; i++) {
				AptClass super = superclasses[i];
				AptMethod[] methods = subclass.Methods;
				for (int j = 0; j < methods.Length; j++) {
					AptMethod method = methods[j];
					if (method.Language == AptObject_Fields.CPP_LANGUAGE) {
						// There can be several methods with the same name, find a method
						// with exactly the same signature or report that this methods hides 
						// all the matched names if none exists.
						AptMethod[] overriden = super.findMethodByName(method.Name, true);
						AptMethod overridden = null;
						for (int index = 0; index < overriden.Length; index++) {
							AptMethod candidate = overriden[index];
							if (candidate.Signature.Equals(method.Signature)) {
								overridden = candidate;
								break;
							}
						}
						// When a same-signature match exists, a report follows only if either
						// method is non-virtual.
						if (overridden != null) {
							if ( !method.Virtual || !overridden.Virtual) {
								reportHiddenMethod(method, overridden, subclass);
							}
						} else {
							// No candidate matched the signature, so the first test is true for
							// each one and every same-named superclass method is reported.
							for (int index = 0; index < overriden.Length; index++) {
								AptMethod candidate = overriden[index];
								// this methods hides any virtual methods with the same name
								if (!candidate.Signature.Equals(method.Signature) || !method.Virtual || !candidate.Virtual) {
									reportHiddenMethod(method, candidate, subclass);
								}
							}
						}
					} else {
						// Outside C++, a report needs a virtual base method that the subclass
						// method neither overrides virtually nor marks with the new modifier.
						AptMethod overridden = super.findMethod(method.Signature, true);
						if (overridden != null && overridden.Virtual
						&& !method.Virtual && (method.Modifiers & AptModifier_Fields.NEW) == 0) {
							reportHiddenMethod(method, overridden, subclass);
						}
					}
				}
			}
		}
		
		private void reportHiddenMethod(AptMethod method, AptMethod ovr, AptClass subclass) {
			// Inaccessible superclass methods are skipped. A static hider gets AuditDIH.8 and any
			// other gets AuditDIH.13, each with AuditDIH.9 attached at the hidden method.
			if (subclass.isSuperclassMemberAccessible(ovr)) {
				IAuditMessage message = method.Static 
					? this.message(method, "AuditDIH.8", new object[]
					{method, ovr.DeclaringClass}) // static methods can not be virtual 
					: this.message(method, "AuditDIH.13", new object[]
					{method, ovr.DeclaringClass});  // non-static override missed
				if (message != null) {
					this.message(message, ovr, "AuditDIH.9", new object[]{ovr, subclass}); // the original
				}
			}
		}

		public override void analyzeVariable(AptVariable var) {
			ShadowingVariable sv = (ShadowingVariable)var.getAuditData(typeof(ShadowingVariable));
			if (sv != null) {
				IAuditMessage message = null;
				// A local is reported unless the field's latest this-qualified access was in the
				// local's own method. A parameter is reported only when it is assigned.
				if (var.LocalVariable && sv.shadowedField.usedIn != var.DeclaringMethod) {
					message = this.message(var, "AuditDIH.1", new object[] 
						{var.Name, sv.shadowedField.field});
				} else if (var.FormalParameter && sv.assigned) {
					message = this.message(var, "AuditDIH.2", new object[] 
						{var.Name, sv.shadowedField.field});
				}
				if (message != null) {
					this.message(message, sv.shadowedField.field, "AuditDIH.5", new object[]
						{sv.shadowedField.field});
				}
			}
		}
	}
}
