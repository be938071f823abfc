/*
 * Presents an alias directive as a read-only reference to a given class, so the directive can be
 * handled wherever a SciReference is expected. Location, file, scope, language and project come
 * from the alias. The reference text is the alias's namespace-or-type name, and the referenced
 * element is the class passed to the constructor. Every Can query returns false, the setters and
 * Delete do nothing, and user properties are not stored.
 */
using System;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.sfu
{
    class SciDirectiveAsSciReference: SciReference
    {
        private SciAliasDirective alias;
        private SciClass refElt;

        /// <summary>
        /// Assignments are ignored; the referenced class is fixed at construction.
        /// </summary>
        public virtual SciElement ReferencedElement
		{
            get
            {
                return refElt;
            }
            set
            {}
		}

        public virtual string ReferenceText
        {
            get
            {
                return alias.NamespaceOrTypeName;
            }
            set
            { }
        }

        public virtual SciObject Owner
        {
            get
            {
                // The owner is the alias's containing scope, the same value that ContainingScope
                // returns.
                return alias.ContainingScope;
            }
        }

        public virtual String Language
        {
            get
            {
                return alias.Language;
            }
        }

        public virtual SciFile ContainingFile
        {
            get
            {
                return alias.ContainingFile;
            }
        }

        public virtual SciScope ContainingScope
        {
            get
            {
                return alias.ContainingScope;
            }
        }

        public virtual SciTextPositions Positions
        {
            get
            {
                return alias.Positions;
            }
        }

        public virtual String Text
        {
            get
            {
                // Text reads the alias's own text, whereas this type's GetText throws.
                return alias.GetText();
            }
        }

        public virtual bool ReadOnly
        {
            get
            {
                return alias.ReadOnly;
            }
        }

        public virtual SciProject Project
        {
            get
            {
                return alias.Project;
            }
        }

        /// <summary>
        /// The alias directive this reference stands for.
        /// </summary>
        public virtual SciDirective Directive
        {
            get
            {
                return alias;
            }
        }
        internal SciDirectiveAsSciReference(SciAliasDirective alias, SciClass refElt)
        {
            this.alias = alias;
            this.refElt = refElt;
        }

		public virtual bool CanSetReferencedElement(SciElement element)
		{
            return false;
		}

		public virtual bool CanSetReferenceText(string text)
		{
            return false;
		}

		/// <summary>
		/// Copy, Cut and Replace forward to the alias directive, so they act on the directive
		/// itself rather than on this wrapper.
		/// </summary>
		public virtual SciObject Copy()
		{
            return alias.Copy();
		}

		public virtual SciObject Cut()
		{
            return alias.Cut();
		}

		public virtual bool CanCut()
		{
            return false;
		}

		public virtual void Delete()
		{
		}

		public virtual bool CanDelete()
		{
            return false;
		}

		public virtual SciObject Replace(SciObject newObject)
		{
            return alias.Replace(newObject);
		}

		public virtual bool CanReplace(SciObject newObject)
		{
            return false;
		}

        public virtual void setUserProperty(object key, object val)
        {}

        /// <summary>
        /// No user properties are kept, so every lookup gives null.
        /// </summary>
        public virtual object getUserProperty(object key)
        {
            return null;
        }

        public string GetText()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public SciUserData UserData
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
