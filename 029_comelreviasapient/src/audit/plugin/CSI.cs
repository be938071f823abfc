/* CSI.cs - superfluous interface
 *
 * $Revision: 1.2 $, $Date: 2005/09/23 15:09:46 $
 *
 * AUDIT CHECKS IMLEMENTED
 * CSI.1 - abstract class with omnipotent methods and attributes shouldn't be
 * defined
 */
using com.elrevia.sapient.core;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin { 
public class CSI : AuditRuleImpl {

    public CSI() : base(DECLARATION_GRP) {}

    /// <summary>
    /// Applies only to abstract non-interface classes. It gathers every method not declared by the
    /// root object class, then reports AuditCSI.1 when ACD.containsDeclaration returns true both
    /// for those methods with kind METHOD and for all fields with kind VARIABLE.
    /// </summary>
    public override void visitClass(AptClass type) {
       if (!type.Interface && type.Abstract) {
            SafeArrayList allMeths = new SafeArrayList();
            foreach (AptMethod m in type.AllMethods) {
                if (!m.DeclaringClass.Object) {
                    allMeths.add(m);
                }
            }
            AptMethod[] methods = (AptMethod[]) allMeths.toArray(new AptMethod[allMeths.size()]);

            if (ACD.containsDeclaration(methods, AptObject_Fields.METHOD, true) 
                && ACD.containsDeclaration(type.AllFields, AptObject_Fields.VARIABLE, true)) { 
                message(type, "AuditCSI.1", new object[] {type});
            }
        }
    }
}
}
