/*
 * A package or namespace node whose member declarations are resolved lazily. Members can arrive as
 * resolved declarations, as declaration references, or through a namespace members reference. On
 * its first call, getMembers resolves whichever form is pending into the members array and then
 * drops the references. Classes is built once from the members, replacing each compilation unit
 * with the classes it contains. findMember and findClass scan those arrays by name.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*													 
    * This is the actual implementation of the AptParseTreePackage interface.
    */
    public class AptPackageImpl : AptDeclarationImpl, AptPackage
    {
        private AptClass[] classes;
        private AptDeclarationReference[] memberRefs;
        private AptNamespaceMembersReference membersRef;

        // answers true if this package is the default one
        public bool DefaultPackage
        {
            get
            {
                // True only when the UNNAMED modifier bit is clear and the qualified name is
                // empty.
                return (Modifiers & AptModifier_Fields.UNNAMED) == 0 && QualifiedName.Length == 0;
            }

        }
        private AptDeclaration[] members;

        private bool sourcePackage;

        // provides direct access to nested classes
        public AptClass[] Classes
        {
            get
            {
                // Built once and cached. Neither setMembers nor MembersReference clears this
                // cache, so it reflects the members as they stood on first read.
                if (classes == null)
                {
                    AptDeclaration[] decls = getMembers();
                    com.elrevia.sapient.util.SafeArrayList list = new com.elrevia.sapient.util.SafeArrayList();
                    for (int i = 0; i < decls.Length; i++)
                    {
                        if (decls[i] is AptClass)
                            list.add(decls[i]);
                        else if (decls[i] is AptCompilationUnit)
                        {
                            // A compilation unit contributes its own classes in its place, for
                            // example a unit declaring A and B adds both.
                            AptClass[] cls = ((AptCompilationUnit)decls[i]).Classes;
                            for (int j = 0; j < cls.Length; j++)
                                list.add(cls[j]);
                        }
                    }
                    classes = (AptClass[])list.toArray(new AptClass[list.size()]);
                }
                return classes;
            }

        }

        // Sets the reference from which members are resolved
        public AptNamespaceMembersReference MembersReference
        {
            set
            {
                membersRef = value;
                // Dropping the resolved members forces the next getMembers call to resolve from
                // the new reference.
                members = null;
            }

        }

        // answers the value of the receiver's package members
        public AptDeclaration[] getMembers()
        {
            if (members == null)
            {
                // A pending namespace reference takes priority over earlier references. It is
                // cleared after its declaration references are read, so it is queried only once.
                if (membersRef != null)
                {
                    memberRefs = membersRef.DeclarationReferences;
                    membersRef = null; // clear since info is bound eagerly
                }
                // The references are resolved into members and then cleared, so each pending set
                // is resolved at most once.
                setMembers(resolveDeclarationReferences(memberRefs));
                memberRefs = null;
            }
            return members;
        }

        // finds a member of this package by name
        public AptDeclaration findMember(String name)
        {
            AptDeclaration[] m = getMembers();
            // The first member with a matching name wins; null is returned when no member matches.
            for (int i = 0; i < m.Length; i++)
                if (name.Equals(m[i].Name))
                    return m[i];
            return null;
        }

        // finds a class of this package by name
        public AptClass findClass(String name)
        {
            // Goes through Classes, so classes declared inside compilation units are found too.
            AptClass[] cl = Classes;
            for (int i = 0; i < cl.Length; i++)
                if (name.Equals(cl[i].Name))
                    return cl[i];
            return null;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitPackage(this);
        }

        public override void analyze(AptAnalyzer analyzer)
        {
            analyzer.analyzePackage(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            base.visitChildren(visitor);
            // getMembers runs here, so visiting the children triggers member resolution if it is
            // still pending.
            visitor.visitDeclarations(getMembers());
        }

        public AptPackageImpl(int kind, object ast, AptAttribute[] attributes, bool sourcePackage)
            : base(kind, ast, attributes, 0)
        {
            // The flag is returned by hasSources; this constructor leaves the modifiers at 0.
            this.sourcePackage = sourcePackage;
        }


        public AptPackageImpl(int kind, object ast, AptAttribute[] attributes, bool sourcePackage, int modifiers)
            : base(kind, ast, attributes, modifiers)
        {
            this.sourcePackage = sourcePackage;
        }

        public void setMembers(AptDeclarationReference[] memberRefs)
        {
            // Resolution is deferred: the resolved members are discarded and getMembers will
            // rebuild them from these references.
            this.memberRefs = memberRefs;
            members = null;
        }

        public void setMembers(AptDeclaration[] members)
        {
            // Sets the resolved array directly; getMembers then returns it without consulting any
            // pending references.
            this.members = members;
        }

        public override bool hasSources()
        {
            return sourcePackage;
        }
    }

}
