/*
 * Serves as the abstract base for virtual model elements built from source. It holds a normalized
 * name, a parent link, the owning project and an optional list of children. SciElement and
 * SciObject members are implemented explicitly and mostly forward to protected hooks that
 * subclasses supply, such as doMoveTo, SetName, CanDelete, Visit, Copy, Cut and Delete. The checks
 * for moving and cutting both defer to CanDelete. Dispose tears the child tree down recursively
 * and clears the name, parent, project and user data.
 */
using System;
using System.Collections;

using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Common
{
    public abstract class VirtualElement : SciElement, SciObject, IStampable, IDisposable
    {
        /// <summary>
        /// Stays null until InitializeChildContainer runs, so only elements that call it can hold
        /// children.
        /// </summary>
        private ArrayList childVirtualElements = null;

        protected internal string name; //! Normalized name

        public SourceProject project;
        internal VirtualElement parent;

        /// <summary>
        /// Change counter: IStampable.Stamp increments it and SciElement.TimeStamp reports it.
        /// </summary>
        private long stamp;
        /// <summary>
        /// Created lazily on first UserData access.
        /// </summary>
        private UserData userData;

        protected bool isDeleted = false;

        #region Constructor & desructor
        protected VirtualElement(string name, VirtualElement parent, SourceProject project)
        {
            this.name = name;
            this.parent = parent;
            this.project = project;
        }

        protected void InitializeChildContainer()
        {
            childVirtualElements = new ArrayList();
        }

        /// <summary>
        /// The setter casts to ArrayList, so assigning any other IList implementation throws
        /// InvalidCastException.
        /// </summary>
        internal virtual IList ChildVirtualElements
        {
            get { return childVirtualElements; }
            set
            {
                childVirtualElements = (ArrayList)value;
            }
        }

        /// <summary>
        /// Disposes children depth-first, skipping null slots, then drops the list and the
        /// element's own links. Because user data is dropped too, a later UserData access creates a
        /// fresh instance.
        /// </summary>
        public virtual void Dispose()
        {
            if (childVirtualElements != null)
            {
                foreach (VirtualElement ve in childVirtualElements)
                {
                    if (ve != null)
                    {
                        ve.Dispose();
                    }
                }
                childVirtualElements.Clear();
                childVirtualElements = null;
            }
            name = null;
            parent = null;
            project = null;
            userData = null;
        }
        #endregion

        /// <summary>
        /// With the base property, both need InitializeChildContainer to have run first, since the
        /// list is null until then.
        /// </summary>
        internal void AddChild(VirtualElement ve) { ChildVirtualElements.Add(ve); }
        internal void RemoveChild(VirtualElement ve) { ChildVirtualElements.Remove(ve); }

        public void FixChanged()
        {
            project.CurrentProjectChange.FixChanged(this);
        }

        /// <summary>
        /// Namespace declarations become SourceNamespace children, and any other source object is
        /// built as a class by the project's element factory. The child is added to the backing
        /// list directly. With addToDelta set, it is also recorded as added in the current project
        /// change.
        /// </summary>
        internal VirtualElement CreateChild(SourceObject obj, string name, bool addToDelta)
        {
            VirtualElement newVe;
            if (obj is SourceNamespaceDeclaration)
            {
                newVe = new SourceNamespace(name, this, this.project);
            }
            else
            {
                newVe = project.Helper.IElementFactory.CreateClass(name, this, project);
            }
            this.childVirtualElements.Add(newVe);
            if (addToDelta)
            {
                project.CurrentProjectChange.FixAdded(newVe);
            }
            return newVe;
        }

        // Internal methods
        internal string GetQualifiedName()
        {
            // Walks parent links to the root, prefixing each non-empty name with a dot. For
            // example, a class C under namespace N under a root with an empty name gives N.C. An
            // empty own name is effectively skipped too, since the first non-empty name starts the
            // result.
            string qualifiedName = string.Empty;
            VirtualElement ve = this;
            while (ve != null)
            {
                string name = ve.name;
                if (qualifiedName.Length == 0)
                {
                    qualifiedName = name;
                }
                else
                {
                    if (name.Length != 0)
                    {
                        qualifiedName = name + '.' + qualifiedName;
                    }
                }
                ve = ve.parent;
            }
            return qualifiedName;
        }

        protected virtual string GetName()
        {
            return name;
        }

        /// <summary>
        /// Accepts a name only if the language helper deems it a valid identifier. When there is a
        /// parent, no sibling other than this element may already have it under the project's name
        /// comparison; a root element gets only the identifier check.
        /// </summary>
        protected virtual bool CanSetName(string name)
        {
            if (!SciModelAccess.Model.GetLanguageHelper(Language).IsValidIdentifier(name))
                return false;

            // check to see if the name already exists
            if (parent != null)
            {
                foreach (VirtualElement ve in parent.ChildVirtualElements)
                {
                    // The explicit Name property is reached through AsSciElement, so subclasses'
                    // GetName overrides take part in the comparison.
                    if (ve != this && project.NameComparator(ve.AsSciElement.Name, name))
                        return false;
                }
            }
            return true;
        }

        internal string Language { get { return project.Language; } }

        protected virtual SciFile GetContainingFile()
        {
            return null;
        }

        protected virtual SciTagList GetTagList()
        {
            return new SourceTagListStub();
        }

        protected virtual SciTextPositions GetTextPositions()
        {
            return new SciTextPositions();
        }

        protected abstract SciElement doMoveTo(SciContainer to);

        protected abstract void SetName(string newName);

        protected abstract bool CanDelete();

        protected internal abstract SciElementKind Kind { get; }

        public abstract SciProperties GetProperties();

        SciElementKind SciElement.Kind { get { return this.Kind; } }
        /// <summary>
        /// Anchor and before are ignored; placement is left entirely to doMoveTo.
        /// </summary>
        SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
        {
            return doMoveTo(targetContainer);
        }

        SciTagList SciElement.TagList { get { return GetTagList(); } }


        SciProperties SciElement.SciProperties { get { return GetProperties(); } }


        long SciElement.TimeStamp { get { return this.stamp; } }

        void IStampable.Stamp() { this.stamp++; }

        string SciElement.Name
        {
            get { return GetName(); }
            set
            {
                // The incoming name is converted from its verbatim form first; a root element
                // stores it directly, while a child goes through SetName.
                value = project.Helper.LanguageType.FromVerbatimForm(value);
                if (parent != null)
                    SetName(value);
                else
                    this.name = value;
            }
        }

        bool SciElement.Deleted { get { return isDeleted; } }
        public virtual void MarkDeleted()
        {
            isDeleted = true;
        }

        string SciElement.DeclarationText { get { return this.name; } }

        /// <summary>
        /// Movability is decided by CanDelete alone, as is CanCut below.
        /// </summary>
        bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
        {
            return CanDelete();
        }
        string SciElement.QualifiedName { get { return GetQualifiedName(); } }

        bool SciElement.CanSetName(string name)
        {
            return CanSetName(name);
        }

        void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
        {
            Visit(visitor, inDelarationsOnly);
        }

        void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
        {
            // Wraps the visitor in a FilteredVisitor for the given element and visits declarations
            // only, as the single-argument overload below also does.
            Visit(new FilteredVisitor(visitor, referencedElement), true);
        }

        void SciElement.VisitReferences(SciReferenceVisitor visitor)
        {
            Visit(visitor, true);
        }

        internal abstract void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly);
        bool SciElement.IsPersistent { get { return true; } }
        //--------------- SciObject implementation ----
        bool SciObject.ReadOnly { get { return false; } }
        SciTextPositions SciObject.Positions { get { return this.GetTextPositions(); } }

        protected abstract SciObject Copy();
        SciObject SciObject.Copy() { return Copy(); }

        SciScope SciObject.ContainingScope
        {
            get { return GetContainingScope(); }
        }
        protected virtual SciScope GetContainingScope()
        {
            return null;
        }

        SciFile SciObject.ContainingFile { get { return GetContainingFile(); } }

        bool SciObject.CanReplace(SciObject newObj)
        {
            return false;
        }

        SciObject SciObject.Replace(SciObject newObj)
        {
            return null;
        }

        protected abstract SciObject Cut();
        SciObject SciObject.Cut()
        {
            return Cut();
        }
        bool SciObject.CanDelete()
        {
            return CanDelete();
        }
        protected abstract void Delete();
        void SciObject.Delete()
        {
            Delete();
        }
        bool SciObject.CanCut()
        {
            return CanDelete();
        }

        SciUserData SciObject.UserData
        {
            get { return userData ?? (userData = new UserData()); }
        }

        SciProject SciObject.Project { get { return this.project; } }

        string SciObject.GetText() { return null; }

        string SciObject.Language { get { return Language; } }

        public override string ToString()
        {
            // Gives the runtime type's full name followed by the element name in brackets, such as
            // the type name plus [Foo] for an element named Foo.
            return base.ToString() + "[" + this.name + "]";
        }

        /// <summary>
        /// These casts let this class's own code reach the explicitly implemented interface
        /// members.
        /// </summary>
        private SciObject AsSciObject { get { return this; } }
        private SciElement AsSciElement { get { return this; } }

    }
}
