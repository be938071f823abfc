/*
 * For a class with at least two descendants, finds non-const fields and non-overriding methods
 * that recur across those descendants and reports them on the class. Fields are keyed by name plus
 * type, and methods by signature plus return type. Both are counted through Member equality: the
 * first occurrence is stored as its own key and equal later ones only raise its counter. A member
 * found in two or more descendants whose share of all descendants reaches percent is reported. A
 * sub-message is added for each descendant's matching member.
 */
using System;
using System.Collections;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{

    public class SSM : AuditRuleImpl
    {
        /// <summary>
        /// Comes from the "percent" parameter with default 0, so by default any member shared by
        /// two descendants qualifies.
        /// </summary>
        private int percent;

        public SSM()
            : base(DECLARATION_GRP)
        {
        }

        public override void setParameters(IParameterRegistry registry)
        {
            percent = (int)registry.getIntegerValue("percent", 0);
        }

        public override void visitClass(AptClass type)
        {
            AptClass[] extensions = type.Descendants;
            int extensionsLength = extensions.Length;
            // With zero or one descendant there is nothing to compare.
            if (extensionsLength <= 1)
            {
                return;
            }

            Hashtable fields = new Hashtable();
            Hashtable methods = new Hashtable();
            for (int i = 0; i < extensionsLength; i++)
            {
                // Collecting fields ********
                AptVariable[] fs = extensions[i].Fields;
                for (int j = 0; j < fs.Length; j++)
                {
                    if (!fs[j].Const)
                    {
                        Member m = new Member(fs[j], fs[j].Name, fs[j].getType());

                        // The Hashtable indexer returns null for a missing key. A hit returns the
                        // stored equal Member, whose counter is the one raised.
                        Object att = fields[m];
                        Member mem = att as Member;
                        if (mem != null)
                        {
                            mem.counter++;
                        }
                        else
                            fields[m] = m;
                    }
                }

                // Collecting methods ********
                AptMethod[] ms = extensions[i].Methods;
                for (int j = 0; j < ms.Length; j++)
                {
                    // Only methods that override nothing are counted, so overrides of an inherited
                    // method are left out.
                    if (ms[j].getOverridden().Length == 0) // toplevel only
                    {
                        Member m = new Member(ms[j], ms[j].Signature, ms[j].ReturnType);
                        Object att = methods[m];
                        Member mem = att as Member;
                        if (mem != null)
                        {
                            mem.counter++;
                        }
                        else
                            methods[m] = m;
                    }
                }
            }

            foreach (var fieldO in fields.Values)
            {
                Member mem = fieldO as Member;
                // Integer division truncates. For 2 of 3 descendants the share is 200/3 = 66, so a
                // percent of 67 suppresses the report.
                if (mem.counter >= 2 && ((mem.counter * 100) / extensionsLength) >= percent)
                {
                    // Extractable
                    IAuditMessage msg = message(type, "AuditSSM.1", type, mem.decl.Name);
                    for (int i = 0; i < extensionsLength; i++)
                    {
                        AptVariable param = extensions[i].findField(mem.name, false);
                        // The type check skips same-named fields of another type, matching the key
                        // used for counting.
                        if (param != null && param.getType().Equals(mem.type))
                        {
                            // Refers to
                            message(msg, param, "AuditSSM.2", param);
                        }
                    }
                }
            }

            foreach (object methodO in methods.Values)
            {
                Member mem = methodO as Member;
                if (mem.counter >= 2 && ((mem.counter * 100) / extensionsLength) >= percent)
                {
                    // Extractable
                    IAuditMessage msg = message(type, "AuditSSM.3", type, mem.decl.Name);
                    for (int i = 0; i < extensionsLength; i++)
                    {
                        // For methods, name holds the signature, so the lookup is by signature.
                        AptMethod meth = extensions[i].findMethod(mem.name, false);
                        if (meth != null)
                        {
                            // Refers to
                            message(msg, meth, "AuditSSM.4", meth);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One counted member: the first declaration seen, its key text and type, and how many
        /// descendants declare it; the count starts at 1 for that first one.
        /// </summary>
        internal class Member
        {
            internal AptDeclaration decl;
            internal System.String name;
            internal AptType type;
            internal int counter = 1;

            internal Member(AptDeclaration decl, System.String name, AptType type)
            {
                this.decl = decl;
                this.name = name;
                this.type = type;
            }

            public override int GetHashCode()
            {
                // The hash uses the name alone while Equals also compares type, so same-named
                // members of different types share a bucket but are counted apart.
                return name.GetHashCode();
            }

            public override bool Equals(Object o)
            {
                if (!(o is Member))
                {
                    return false;
                }
                Member m = (Member)o;
                return name.Equals(m.name) && type.Equals(m.type);
            }
        }
    }
}
