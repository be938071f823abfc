/*
 * Reports a top-level class whose name differs from the name of its .java source file, compared
 * case-sensitively. Inner classes, classes without a compilation unit and files with other endings
 * are skipped.
 */
namespace com.elrevia.sapient.audit.plugin {
    using System;
    using System.IO;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class CNSMFN : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public CNSMFN() :
                base(DECLARATION_GRP) // class
        {
        }

        public override void visitClass(AptClass type) {
            if (type.DeclaringClass!=null)
                return; // skip inner classes
            AptCompilationUnit unit = type.CompilationUnit;
            if (unit==null)
                return; // no compilation unit for example if it is a built-in class.
            // FileInfo.Name drops the directory, so for src/Foo.java holding class Bar, fname is
            // Foo and Bar is reported.
            String classname = new FileInfo(unit.Name).Name;
            if (classname.EndsWith(".java")) {
                String fname = classname.Substring(0, classname.Length-5);
                if (!fname.Equals(type.Name)) {
                    this.message(type, "AuditCNSMFN.1", new object[] { type});
                }
            }
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
