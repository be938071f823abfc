/*
 * Flags a class whose instance state splits into independent clusters of methods and fields. A
 * ClassProcessor is built only for classes with no descendants whose base is absent or the root
 * object, and it does all its work in its constructor. It records which private or internal
 * instance fields each method touches and which same-class methods it calls, then merges callee
 * fields into callers. Fields touched by one method are then unioned into shared sets. Each set
 * becomes a group of methods and field names, and more than one group produces a report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class DCL : AuditRuleImpl
	{
		public DCL() : base(DECLARATION_GRP)
		{
		}
		
		public override void visitClass(AptClass type) 
		{
			if (type.Class) {
				AptClass[] superclasses = type.getSuperClass();
				// Only the first listed superclass is examined, and an empty array is treated the
				// same as a root-object base.
				AptClass superCls = (superclasses.Length > 0) ? superclasses[0] : null;
				if ((superCls == null || superCls.Object)
					&& type.Descendants.Length == 0)
				{
					new ClassProcessor(this, type);
				} 
			}
		}
		
		class ClassProcessor : AptVisitor {
			
			private DCL myDCLaudit;
			private AptClass cls;
			/// <summary>
			/// Both maps are filled before any visiting. Lookups that miss return null and the
			/// visitors ignore them, so only same-class methods and tracked fields are recorded.
			/// </summary>
			private Dictionary<AptMethod, MethodDesc> methodDescs = new Dictionary<AptMethod, MethodDesc>();
			private Dictionary<AptVariable, FieldDesc> fieldDescs = 
				new Dictionary<AptVariable, FieldDesc>();
			private MethodDesc currentMethod;
			
			internal ClassProcessor(DCL audit, AptClass cls) {
				myDCLaudit = audit;
				this.cls = cls;
				
				foreach (AptVariable field in cls.Fields) {
					if (!field.Static && (field.Private || field.Internal)) {
						fieldDescs[field] = new FieldDesc(field);
					}  
				}
				
				AptMethod[] fragments = cls.ExecutableFragments;
				for (int i=0; i<fragments.Length; i++) {
					if (!fragments[i].isInitializer()) {
						methodDescs[fragments[i]] = new MethodDesc(fragments[i]);
					}
				}
				// This second pass runs after every descriptor exists, so a call to a method
				// declared later in the array still resolves.
				for (int i=0; i<fragments.Length; i++) {
					if (!fragments[i].isInitializer()) {
						currentMethod = getMethod(fragments[i]);
						fragments[i].visit(new AptRecursiveVisitor(this));
					}
				} 
				// This is a single pass in which each method gains the fields its direct callees
				// hold at that moment. Deeper callees contribute only when they were merged
				// earlier in the iteration.
				buildClosure();
				
				foreach (MethodDesc methodDesc in methodDescs.Values) {
					AptMethod method = methodDesc.method;
					processMethodCall(method);
					// process matched set of fields
					FieldDesc started = null;
					// A method's first field gives its set this method as id, and each later field
					// whose root carries another id is linked under it. Fields already in the set
					// now report this method and are skipped, so a root is never linked to itself.
					// Example with this iteration order: a uses x and y, so x gets id a and y
					// links under x. b uses y and z, so root x takes id b and z links under y. c
					// uses w, so w gets id c.
					foreach (FieldDesc fieldAccess in methodDesc.fields) {
						if (started == null) {
							started = fieldAccess;
							fieldAccess.markSet(method);
						} else if (fieldAccess.Id != method) {
							fieldAccess.joinSet(started);
						}
					}
				}
				
				// Groups are keyed by root id. Continuing the example, key b collects methods a
				// and b with fields x, y and z, and key c collects c with w, so two groups are
				// reported. Methods touching no tracked field join no group.
				Hashtable groups = new Hashtable();
				
				foreach (MethodDesc methodDesc in methodDescs.Values) {
					foreach (FieldDesc field in methodDesc.fields) {
						AptMethod id = field.Id;
						Group group = (Group)groups[id];
						if (group == null) {
							group = new Group();
							groups[id] = group;
						} 
						group.methods.Add(methodDesc);
						group.fields[field.field.Name] = field;
					}
				}
				report(groups);
			}			
			
			private void buildClosure() {
				foreach (MethodDesc m in methodDescs.Values) {
					foreach (MethodDesc calle in m.callees) {
						addAll(m.fields, calle.fields);
					}
				}
			}
			
			private void addAll(Elrevia.Together.InternalAPI.Util.Hashset dst, 
				Elrevia.Together.InternalAPI.Util.Hashset src) 
			{
				if (dst != src) {
					foreach ( Object elem in src) {
						dst.Add(elem);
					}
				}
			}
			
			private void report(Hashtable groups) {
				if (groups.Values.Count > 1) {
					IAuditMessage message = myDCLaudit.message(cls, "AuditDCL.1", new object[]
						{cls});
					int groupNum = 1;
					foreach (Group group in groups.Values) {
						ArrayList methods = new ArrayList();
						foreach (MethodDesc method in group.methods) {
							methods.Add(method.method.Name);
						}
						myDCLaudit.message(message, cls, "AuditDCL.2", new object[]
							{groupNum, methods.ToArray()});
						ArrayList fields = new ArrayList();
						foreach (FieldDesc field in group.fields.Values) {
							fields.Add(field.field.Name);
						}
						myDCLaudit.message(message, cls, "AuditDCL.3", new object[]
							{groupNum, fields.ToArray()});
						groupNum += 1;
					}
				}
			}
			
			public override void visitVariableAccessExpression(AptVariableAccessExpression expr) {
				addUsage(expr.ReferencedDeclaration);
			}
			
			public override void visitMethodCallExpression(AptMethodCallExpression expr) {
				processMethodCall((AptMethod)expr.ReferencedDeclaration);
			}
			
			private void processMethodCall(AptMethod mth) {
				if (mth != null && mth.DeclaringClass == cls) {
					MethodDesc md = getMethod(mth);
					if (md != null) {
						currentMethod.addCallee(md);
					}
				}
			}
			
			private void addUsage(AptObject refVar) {
				if (refVar != null) {
					FieldDesc field = getField((AptVariable)refVar);
					if (field != null) {
						currentMethod.addUsage(field);
					}
				}
			}
			
			private MethodDesc getMethod(AptMethod m) {
				MethodDesc v = null;
				methodDescs.TryGetValue(m, out  v);
				return v;
			}
			
			private FieldDesc getField(AptVariable f) {
				FieldDesc v = null;
				fieldDescs.TryGetValue(f, out v);
				return v;
			}    
			
			/// <summary>
			/// This is a union-find node: next points toward the root, and only the root's setId is
			/// meaningful. For that reason Id, markSet and joinSet all walk to the end of the chain
			/// first.
			/// </summary>
			class FieldDesc {
				internal AptVariable field;
				private FieldDesc next;
				private AptMethod setId;
				
				internal FieldDesc(AptVariable field) {
					this.field = field;
				}
				
				internal AptMethod Id
				{
					get
					{
						FieldDesc it = this;
						while (it.next != null) it = it.next;
						return it.setId;
					}
				}
				
				internal void markSet(AptMethod setId) {
					FieldDesc it = this;
					while (it.next != null) it = it.next;
					it.setId = setId;
				}
				
				internal void joinSet(FieldDesc setas) {
					FieldDesc it = this;
					while (it.next != null) it = it.next;
					// The root id is cleared before linking, so the merged set reports the id of
					// the set it joined.
					it.setId = null;
					it.next = setas;
				}
			}
			
			class MethodDesc {
				internal AptMethod method;
				internal Elrevia.Together.InternalAPI.Util.Hashset fields = 
					new Elrevia.Together.InternalAPI.Util.Hashset();
				internal Elrevia.Together.InternalAPI.Util.Hashset callees =
					new Elrevia.Together.InternalAPI.Util.Hashset();
				
				internal MethodDesc(AptMethod method) {
					this.method = method;
				}
				
				internal void addUsage( FieldDesc f) {
					fields.Add(f);
				}
				
				internal void addCallee(MethodDesc m) {
					callees.Add(m);
				}
			}
			
			class Group 
			{
				internal Hashtable fields = new Hashtable();
				internal Elrevia.Together.InternalAPI.Util.Hashset methods = 
					new Elrevia.Together.InternalAPI.Util.Hashset();
			}
		}
	}
}
