/*
 * Abstract base for changers, which edit the source model for refactorings. It declares the
 * operations each concrete changer must supply and implements shared ones: creating classes and
 * namespaces, copying and moving members to a chosen paste position, editing inheritance lists,
 * and tracking the files a refactoring touches. Model edits follow a check-then-act pattern: each
 * Can* query comes before the matching mutation. A refusal either makes the method return false or
 * null, or throws a RefactoringException whose message is loaded through I18n. The affectedFiles
 * map is the only state; addAffectedFile fills it and timestampsChanged compares it with the
 * files' current stamps.
 */
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;
using System.Text;
using System.Collections;
using com.elrevia.refactoring.gate;
using Diagnostic = com.elrevia.refactoring.diagnostic.Diagnostic;
using com.elrevia.refactoring.service;
using System.Collections.Generic;

namespace com.elrevia.refactoring.plugins.changer
{
    abstract class ChangerBase : Changer
    {
        /// <summary>
        /// Maps each SciFile to the TimeStamp it had when first registered through addAffectedFile;
        /// later registrations of the same file keep the first stamp.
        /// </summary>
        private IDictionary affectedFiles = new Hashtable();

        protected internal abstract String getNewElementName(SciElement element);

        public abstract SciTextPositions replaceExpression(SciExpression exp, String exprText);

        public abstract void changeParameters(SciMethod method, String[] parameters);

        public abstract bool renameElement(SciElement element, String newName);

        public abstract SciTextPositions changeReference(SciAliasDirective reference, SciElement element);

        public abstract void ensureForward(SciObject obj, SciClass cls);

        public abstract void relocateInClass(SciClass targetClass, String methodSource, String targetClassSource, bool isFullMethodUsedInPaste);

        public abstract void resetOverridesModifier(SciMember member);

        public abstract void findOrCreateImport(SciNamespaceDeclaration sciNS, String expectedImport);

        public abstract void resetExplicitImplementation(SciMember member, String alias);

        public abstract SciTextPositions changeReference(SciDirective directive, String name);

        public abstract SciTextPositions changeReference(SciReference refer, SciElement el2change);

        public abstract void moveClass(SciClass sourceClass, SciNamespace destinationNamespace);

        public abstract void commit();

        public abstract void changeFutureReference(SciElementGetter sciElementGetter, int referenceIndex, String name);

        public abstract SciTextPositions changeReference(SciReference refer, String name);

        public abstract SciTextPositions changeReferenceInInitializer(SciExpression defaultArgument, SciExpression lastDecl, String prefix, SciVariable varInConstructor, String nameBefore);

        #region Template method implementations

        public virtual SciClass createClass(SciProject project, String className,
            String namespaceName, bool isInterface, SciProperty property, String specialName)
        {
            // The FORM and MODULE properties take the special-class route, which uses specialName
            // and ignores isInterface; every other value gets an ordinary class or interface from
            // the gate.
            SciClass newClass;
            if (property == SciProperty.FORM || property == SciProperty.MODULE)
            {
                newClass = SciGateAccess.Gate.createSpecialClass(project, specialName, property);
            }
            else
            {
                newClass = SciGateAccess.Gate.createClass(project, isInterface);
            }

            if (newClass == null)
            {
                throw new RefactoringException(
                    I18n.getInstance().loadString("ChangerBase.cant.create.class", className));
            }

            // The class is created first and only then placed: it is pasted into the namespace
            // with no anchor, and the object returned by Paste replaces the one from the gate.
            SciNamespace destinationNamespace = findOrCreateNamespace(project, namespaceName);

            if (destinationNamespace.CanPaste(newClass, null, false))
            {
                newClass = (SciClass)destinationNamespace.Paste(newClass, null, false);

                // When the model refuses the name, the class keeps whatever name it was created
                // with and is still returned.
                if (newClass.CanSetName(className))
                {
                    newClass.Name = className;
                }
                if (newClass.SciProperties.CanSet(SciProperty.LOCKED, true))
                {
                    newClass.SciProperties[SciProperty.LOCKED] = true;
                }
                return newClass;
            }
            else
            {
                // Reached when the namespace refuses the paste; the message names both the class
                // and the namespace's qualified name.
                throw new RefactoringException(
                    I18n.getInstance().loadString("ChangerBase.cant.Paste.class", className, destinationNamespace.QualifiedName));
            }
        }

        public virtual SciNamespace findOrCreateNamespace(SciProject project, String namespaceQualifiedName)
        {
            // A null or empty qualified name selects the project's root namespace without asking
            // the gate, so for example "" yields project.RootNamespace.
            if ((namespaceQualifiedName == null || namespaceQualifiedName.Length == 0))
            {
                return project.RootNamespace;
            }
            SciNamespace ns = SciGateAccess.Gate.findNamespace(project, namespaceQualifiedName);
            if (ns == null)
            {
                // Creation is tried only after lookup fails, so an existing namespace is reused
                // rather than duplicated; a null from creation becomes a RefactoringException.
                ns = SciGateAccess.Gate.createNamespace(project, namespaceQualifiedName);
                if (ns == null)
                {
                    throw new RefactoringException(
                        I18n.getInstance().loadString("ChangerBase.cant.create.namespace", namespaceQualifiedName));
                }
            }

            return ns;
        }

        /// <summary>
        /// Leaves the property unchanged, without any signal, when CanSet refuses the value.
        /// </summary>
        public virtual void changeProperty(SciElement element, SciProperty property, bool val)
        {
            if (element.SciProperties.CanSet(property, val))
            {
                element.SciProperties[property] = val;
            }
        }

        /// <summary>
        /// This method, makeAbstract and makeNew hand the edit to the language helper chosen for
        /// the element, so their effect depends on that language.
        /// </summary>
        public virtual void makeOverride(SciMember member, bool turnOn)
        {
            LanguageHelperAccess.getLanguageHelper(member).makeOverride(member, turnOn);
        }

        public virtual void makeAbstract(SciElement element, bool turnOn)
        {
            LanguageHelperAccess.getLanguageHelper(element).makeAbstract(element, turnOn);
        }

        public virtual void makeNew(SciMember member, bool turnOn)
        {
            LanguageHelperAccess.getLanguageHelper(member).makeNew(member, turnOn);
        }

        /// <summary>
        /// Fields, properties and both compound-member kinds count as one family, so pasting a
        /// FIELD matches an existing PROPERTY; any other kind, such as a method, matches only the
        /// identical kind.
        /// </summary>
        private bool kindMatch(SciMember memberInClass, SciMember memberToPaste)
        {
            switch (memberToPaste.Kind)
            {
                case SciElementKind.FIELD:
                case SciElementKind.PROPERTY:
                case SciElementKind.COMPOUND_MEMBER_FIELD:
                case SciElementKind.COMPOUND_MEMBER_PROPERTY:
                    return memberInClass.Kind == SciElementKind.COMPOUND_MEMBER_FIELD ||
                        memberInClass.Kind == SciElementKind.COMPOUND_MEMBER_PROPERTY ||
                        memberInClass.Kind == SciElementKind.PROPERTY ||
                        memberInClass.Kind == SciElementKind.FIELD;
                default:
                    return memberInClass.Kind == memberToPaste.Kind; // exact match
            }
        }

        /// <summary>
        /// Compares the visibility that Visibility.getVisibililtyByElement reports for the two
        /// members.
        /// </summary>
        private bool visibilityMatch(SciMember memberInClass, SciMember memberToPaste)
        {
            return Visibility.getVisibililtyByElement(memberInClass).Equals(Visibility.getVisibililtyByElement(memberToPaste));
        }

        /// <summary>
        /// Holds where a pasted member goes: after anchorObject, or before it when before is true;
        /// a null anchorObject means no anchor, which is passed on to Paste as null.
        /// </summary>
        internal class PasteAnchor
        {
            

            private ChangerBase enclosingInstance;
            public SciObject anchorObject = null;
            public bool before = false;

            public ChangerBase Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }
            }

            public PasteAnchor(ChangerBase enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }

            public PasteAnchor(ChangerBase enclosingInstance, SciObject obj, bool before)
            {
                this.enclosingInstance = enclosingInstance;
                this.anchorObject = obj;
                this.before = before;
            }
        }

        private bool kindAndVisibilityMatch(SciMember memberInClass, SciMember memberToPaste)
        {
            return kindMatch(memberInClass, memberToPaste) && visibilityMatch(memberInClass, memberToPaste);
        }
        /// <summary>
        /// Worked case: members [private field a, public method m, public property p]. Pasting a
        /// public field matches p on kind and visibility, giving "after p". Pasting a private
        /// method matches nothing on both (m is public), so the visibility-only pass picks a. When
        /// that pass finds nothing either, the last member is used, and an empty class yields an
        /// anchor of null.
        /// </summary>
        private PasteAnchor suggestPasteAnchor(SciMember memberToPaste, SciClass destinationClass)
        {
            // anchor will be the last member containing members, who complies with criteria
            // if no such member found _then_ anchor are members complies with only visibility criteria
            // if even none found _then_ anchor is the last member
            // The criteria are evaluated in an order that kind is the primary criteria. 
            SciMember lastFind = null;
            foreach (SciMember memberInClass in destinationClass.Members)
            {
                if (kindAndVisibilityMatch(memberInClass, memberToPaste))
                {
                    lastFind = memberInClass;
                }
            }
            if (lastFind != null) return new PasteAnchor(this, lastFind, false);
            else
            {
                SciMember lastKindMatch = null;
                SciMember member = null;
                // This loop ends with member holding the class's last member, which is the
                // fallback anchor when no visibility match is found.
                foreach (SciMember memberInClass in destinationClass.Members)
                {
                    member = memberInClass;
                    if (visibilityMatch(member, memberToPaste))
                    {
                        lastKindMatch = memberInClass;
                    }
                }
                if (lastKindMatch != null) return new PasteAnchor(this, lastKindMatch, false);
                if (member != null) return new PasteAnchor(this, member, false);
                else return new PasteAnchor(this);
            }
        }

        /// <summary>
        /// Copies rather than cuts, at the position picked by suggestPasteAnchor.
        /// </summary>
        public virtual SciMember copyMember(SciMember sourceMember, SciClass destinationClass)
        {
            PasteAnchor suggestedPasteAnchor = suggestPasteAnchor(sourceMember, destinationClass);
            return copyMember(sourceMember, destinationClass, suggestedPasteAnchor.anchorObject, suggestedPasteAnchor.before, false);
        }

        public virtual SciMember copyMember(SciMember sourceMember, SciClass destinationClass,
            SciObject anchor, bool before)
        {
            // A null anchor falls back to the suggested position, so callers never paste with no
            // anchor through this overload.
            if (anchor == null)
            {
                return copyMember(sourceMember, destinationClass);
            }
            return copyMember(sourceMember, destinationClass, anchor, before, false);
        }

        public virtual SciMember copyMember(SciMember sourceMember, SciClass destinationClass,
            SciObject anchor, bool before, bool toCut)
        {
            // Compound members go through copyProperty, which prepares accessor pasting before the
            // copy.
            if (sourceMember is SciCompoundMember)
            {
                return this.copyProperty((SciCompoundMember)sourceMember, destinationClass, anchor, before, toCut);
            }
            // Cut or Copy is called before CanPaste is asked; when the class refuses the paste the
            // result is null.
            SciMember member = toCut ? (SciMember)sourceMember.Cut() : (SciMember)sourceMember.Copy();
            if (destinationClass.CanPaste(member, anchor, before))
            {
                return (SciMember)destinationClass.Paste(member, anchor, before);
            }
            return null;
        }


        /// <summary>
        /// The cast means this path requires the project's language helper to be a SciDelphiHelper;
        /// any other helper raises InvalidCastException here.
        /// </summary>
        protected virtual SciCompoundMember copyProperty(SciCompoundMember sourceMember,
            SciClass destinationClass, SciObject anchor, bool before, bool toCut)
        {
            SciCompoundMember pastedMember = null;
            SciDelphiHelper dh = (SciDelphiHelper)sourceMember.Project.GetLanguageHelper();
            // The accessor paste policy is set on the source member before Cut or Copy is called.
            dh.SetAccessorsPastePolicy(sourceMember, "policyCopyAccessors", true);
            SciCompoundMember member = (SciCompoundMember)(toCut ? sourceMember.Cut() : sourceMember.Copy());
            if (destinationClass.CanPaste(member, anchor, before))
            {
                pastedMember = (SciCompoundMember)destinationClass.Paste(member, anchor, before);
            }
            return pastedMember;
        }

        /// <summary>
        /// Moves by cutting, with a null anchor passed straight to the five-argument copyMember, so
        /// no position is suggested and the placement is left to the class's Paste.
        /// </summary>
        public virtual SciMember moveMember(SciMember sourceMember, SciClass destinationClass)
        {
            return copyMember(sourceMember, destinationClass, null, false, true);
        }

        public virtual bool addInheritance(SciClass descendant, SciClass ancestor)
        {
            SciInheritanceList descList;
            // Choosing the list: a descendant whose Language is "cpp" always uses ExtendsList; so
            // does an interface descendant. A non-interface descendant uses ImplementsList only
            // when the ancestor is an interface, for example class C with interface I, and
            // ExtendsList otherwise.
            if ("cpp".Equals(descendant.Language))
            {
                descList = descendant.ExtendsList;
            }
            else if (SciTools.isInterface(descendant))
            {
                descList = descendant.ExtendsList;
            }
            else if (SciTools.isInterface(ancestor))
            {
                descList = descendant.ImplementsList;
            }
            else
            {
                descList = descendant.ExtendsList;
            }

            // The new entry comes from the descendant's project factory, is pointed at the
            // ancestor, and is appended with no anchor; false means either step was refused, and
            // no exception is thrown.
            SciInheritance inh = descendant.Project.GetFactory().NewInheritance();
            if (inh.CanSetReferencedElement(ancestor))
            {
                inh.ReferencedElement = ancestor;
                if (descList.CanPaste(inh, null, false))
                {
                    descList.Paste(inh, null, false);
                    return true;
                }
            }
            return false;
        }

        public virtual void changeAncestor(SciClass descendant, SciClass ancestor)
        {
            // The new entry is built first, so a refused ancestor throws before any existing entry
            // is touched.
            SciInheritance inh = createInheritance(ancestor, descendant.Project);

            SciInheritanceList il = descendant.ExtendsList;
            IEnumerable inIl = il.Inheritences;
            System.Collections.Generic.List<SciInheritance> toRemove = new System.Collections.Generic.List<SciInheritance>();
            string mes;

            // We have to check if we can remove, but we shouldn't make any changes in this cycle.
            // Because SciObject.CanUpdate(SciTextUpdate) is incorrect method, we only call CanDelete
            foreach (SciInheritance oldInh in inIl)
            {
                if (!oldInh.CanDelete())
                {
                    mes = I18n.getInstance().loadString(
                        "Changer.cantRemoveInheritance", descendant.Name, inh.GetText());
                    throw new RefactoringException(mes);
                }
                toRemove.Add(oldInh);
            }
            //remove Inheritance list at a time
            toRemove.ForEach(oldInh => oldInh.Delete());
            // If the list refuses the new entry, pasteInheritance throws after the old entries
            // have already been deleted.
            pasteInheritance(il, inh, descendant);
        }

        protected internal virtual SciInheritance createInheritance(SciClass ancestor, SciProject project)
        {
            // made by the descendant's project: an ancestor of a compiled unit's has no factory
            SciInheritance inh = project.GetFactory().NewInheritance();
            // Throws rather than returning null, so callers get either a usable entry or an
            // exception.
            if (!inh.CanSetReferencedElement(ancestor))
            {
                throw new RefactoringException(
                    I18n.getInstance().loadString("Changer.cantInherit", ancestor.Name));
            }
            inh.ReferencedElement = ancestor;
            return inh;
        }

        protected internal virtual void pasteInheritance(SciInheritanceList il, SciInheritance inh,
            SciClass sourceClass)
        {
            // Appends at the end of the list (null anchor, after), and throws with the entry's
            // text and the class name when the list refuses.
            if (!il.CanPaste(inh, null, false))
            {
                throw new RefactoringException(
                    I18n.getInstance().loadString("Changer.cantPaste",
                    inh.GetText(), sourceClass.Name));
            }
            il.Paste(inh, null, false);
        }

        /// <summary>
        /// Returns false and leaves the element in place when CanDelete refuses.
        /// </summary>
        public virtual bool delete(SciElement element)
        {
            if (element.CanDelete())
            {
                element.Delete();
                return true;
            }
            return false;
        }

        public virtual void addAffectedFile(SciFile file)
        {
            // Only the first registration records a stamp, so the comparison baseline is the stamp
            // seen when the file was first added.
            if (!affectedFiles.Contains(file))
            {
                affectedFiles[file] = file.TimeStamp;
            }
        }

        /// <summary>
        /// With a null sb the method returns true at the first file whose stamp differs. Otherwise
        /// it checks every file and appends the changed names separated by commas: if B and C
        /// changed and A did not, "B,C" is appended and the result is true. The order follows the
        /// enumeration, which a Hashtable does not fix.
        /// </summary>
        public virtual bool timestampsChanged(StringBuilder sb)
        {
            bool result = false;
            bool needComma = false;
            for (var enumerator = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport(affectedFiles).GetEnumerator(); enumerator.MoveNext(); )
            {
                DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
                SciFile file = (SciFile)entry.Key;
                long entryStamp = (long)entry.Value;
                if (file.TimeStamp != entryStamp)
                {
                    if (sb == null)
                    {
                        return true;
                    }
                    else
                    {
                        result = true;
                        if (needComma)
                        {
                            sb.Append(',');
                        }
                        needComma = true;
                        sb.Append(file.Name);
                    }
                }
            }
            return result;
        }

        public virtual void updateTimestamps()
        {
            for (var enumerator = new com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport(affectedFiles).GetEnumerator(); enumerator.MoveNext(); )
            {
                DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
                SciFile file = (SciFile)entry.Key;
                entry.Value = file.TimeStamp;
            }
        }

        /// <summary>
        /// The result is exactly the name getNewElementName gives for el2change, so a subclass
        /// changes reference text by overriding that method.
        /// </summary>
        protected internal virtual String getRefNameToChange(SciReference refer, SciElement el2change)
        {
            String newRefText = getNewElementName(el2change);
            StringBuilder qn = new StringBuilder(newRefText);

            return qn.ToString();
        }

        /// <summary>
        /// Walks out through ContainingClass to the outermost class before asking the gate for its
        /// namespace, so for Outer.Inner the namespace of Outer is used; a null class or a missing
        /// namespace gives null.
        /// </summary>
        private static String getNamespaceName(SciClass cls)
        {
            if (cls != null)
            {
                SciClass clsUpper = cls.ContainingClass;
                while (clsUpper != null)
                {
                    cls = clsUpper;
                    clsUpper = cls.ContainingClass;
                }
                SciNamespace ns = SciGateAccess.Gate.getContainingNamespace(cls);
                if ((ns != null))
                {
                    return ns.QualifiedName;
                }
            }
            return null;
        }
        #endregion
    }
}
