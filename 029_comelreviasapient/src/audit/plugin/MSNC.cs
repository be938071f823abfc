/*
 * Reports any non-constructor method whose name equals its declaring class's name.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Find method with name like class
	/// </summary>
    public class MSNC : AuditRuleImpl
    {
        public MSNC() : base(DECLARATION_GRP)
        {
        }

        public override void visitMethod(AptMethod method)
        {
            AptClass cls = method.DeclaringClass;
            if (cls == null)
            {
                return;
            }
            string class_name = cls.Name;
            string method_name = method.Name;

            // string.Equals compares ordinally and case-sensitively, so a name differing only in
            // case is not reported.
            if (!method.Constructor && method_name.Equals(class_name))
            {
                message(method, "AuditMSNC.1", method);
            }
        }
    }
}
