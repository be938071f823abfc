/*
 * Finds constant fields in a class, or constants in an enum, that share the same type and
 * initializer value, and reports each such group. getConstants groups the fields in a Hashtable
 * keyed by Constant, whose Equals compares both type and initializer. checkConstants then reports
 * only the groups with more than one member.
 */
namespace com.elrevia.sapient.audit.plugin {
    using System;
    using System.Collections;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class CEV : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public CEV() :
                base(DECLARATION_GRP) // type
        {
        }

        public override void visitClass(AptClass type) {
            this.checkConstants(type.Fields);
        }

        public override void visitEnum(AptEnum decl) {
            this.checkConstants(decl.Constants);
        }

        private void checkConstants(AptVariable[] vars) {
            Hashtable constants = this.getConstants(vars);
            // Hashtable enumeration order is unspecified, so groups are not necessarily reported
            // in declaration order.
            foreach (DictionaryEntry entry in constants) {
                ArrayList values = (ArrayList)entry.Value;
                if (values.Count<=1)
                    continue;
                Constant constant = (Constant)entry.Key;
                // The key holds the first field seen with that value, so the main message sits on
                // that field, and one sub-message follows for every field in the group, the first
                // one included.
                IAuditMessage msg = this.message(constant.decl, "AuditCEV.1", null);
                foreach (AptVariable varible in values) {
                    this.message(msg, varible, "AuditCEV.2", new object[] { varible});
                }
            }
        }

        private Hashtable getConstants(AptVariable[] fields) {
            Hashtable result = new Hashtable();
            for(int i = 0;i<fields.Length;i++) {
                AptVariable field = fields[i];
                AptExpression init = field.InitValue;
                // Only const fields whose initializer exists and is not an access expression are
                // grouped.
                if (!(field.Const && init!=null && !(init is AptAccessExpression)))
                    continue;
                Constant constant = new Constant(init, field);
                // The new Constant serves only as a lookup when a matching key exists; it becomes
                // the key just for the first field of a group.
                ArrayList values = (ArrayList)result[constant];
                if (values==null) {
                    values = new ArrayList();
                    result[constant] = values;
                }
                values.Add(field);
            }
            return result;
        }

        private class Constant {
            private AptExpression value;
            internal AptVariable decl;

            internal Constant(AptExpression value, AptVariable decl) {
                this.value = value;
                this.decl = decl;
            }

            public override bool Equals(Object obj) {
                if (obj is Constant) {
                    Constant key = (Constant)obj;
                    return this.decl.getType().Equals(key.decl.getType()) && this.value.Equals(key.value);
                }
                return false;
            }

            public override int GetHashCode() {
                // Hashing by value alone keeps equal keys in one bucket; fields with equal values
                // but different types collide there yet still form separate groups through Equals.
                return this.value.GetHashCode();
            }
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
