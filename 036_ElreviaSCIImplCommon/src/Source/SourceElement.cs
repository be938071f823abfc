/*
 * Serves as the base for editable source-model elements, holding a kind, a name, a modifier bit
 * mask, a tag list and a change stamp. Renames, property changes and deletions each open a file
 * updater and call a subclass hook such as doSetName, doSetProperty, doClearProperty or doDelete.
 * Each then reports the edit to the project's current change through FixRename, FixChanged or
 * FixDeleted, but only when the file belongs to a project. AdjustNode refreshes the name,
 * modifiers and tags from a syntax node without reporting anything.
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public abstract class SourceElement : SourceObject, SciElement, IStampable
	{
		// ********************			Abstract methods      *****************			

		protected abstract SourceElement CopyElement();
		public abstract void resolveColision(SciScope container);
		public abstract string GuessNameAfterPaste(SciContainer container);
		protected abstract void doDelete();
		protected abstract void doSetProperty(SciProperty p);
		public abstract void doClearProperty(SciProperty p);
		protected abstract bool doCanSetProperty(SciProperty p);
		protected abstract bool doCanClearProperty(SciProperty p);

		// ********************			SourceElement		 *****************	
		long timeStamp = 0;
		readonly SciElementKind kind;
		string name;
		/// <summary>
		/// Bit n set means the SciProperty with ordinal n is present; HaveProperty and the readable
		/// and writable checks all use this layout.
		/// </summary>
		protected internal SciPropertiesAsFlags modifiers;
		/// <summary>
		/// Only MarkDeleted sets this flag and nothing here clears it; Delete itself does not set
		/// it.
		/// </summary>
		bool isDeleted = false;

		internal SourceTagList tagList;

		public SourceElement(SciElementKind kind, SourceFile file, SourceObject owner)
			: base(file, owner)
		{
			this.kind = kind;
			// This is a virtual call made during construction, so an override in a subclass runs
			// before that subclass's constructor body.
			this.tagList = createTagList();
		}

		protected override SourceTagList createTagList()
		{
			return new SourceTagList(this);
		}

		public override void Dispose()
		{
			// Name and tag list are cleared before base disposal, so any later tag or name access
			// sees null.
			this.name = null;
			this.tagList = null;
			base.Dispose();
		}

		/// <summary>
		/// Чистый метод изменения имени элемента. 
		/// <para>Предназначен, в первую очередь, для загрузки файла, но может быть полезен и вообще.</para>
		/// <para>Метод никак не трогает файл, даже заморозку не ставит: почитайте SetName.</para>
		/// </summary>
		/// <param name="name"></param>
		protected void AdjustName(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Sets both values directly, with no updater and no change report, in the same way as
		/// AdjustName.
		/// </summary>
		protected void AdjustData(string name, SciPropertiesAsFlags modifiers)
		{
			AdjustName(name);
			this.modifiers = modifiers;

		}

		/// <summary>
		/// Copies only name and modifiers; kind, tags and stamp stay as the target has them, and a
		/// non-SourceElement argument fails the cast.
		/// </summary>
		public override void CloneTo(SourceObject obj)
		{
			SourceElement target = (SourceElement)obj;
			target.name = this.name;
			target.modifiers = this.modifiers;
		}


		/// <summary>
		/// Name comes from the overridable getNameOfNode and modifiers from the file's
		/// characteristics, then tags are re-read from the same node; this is the step doSetName
		/// relies on through the adjust list.
		/// </summary>
		public override void AdjustNode(INode n)
		{
			string new_name = getNameOfNode(n);
			SciPropertiesAsFlags new_modifiers = file.Helper.Characteristics.GetProperties(n);
			AdjustData(new_name, new_modifiers);
			tagList.Adjust(n);
		}

		protected virtual string getNameOfNode(INode n)
		{
			return this.file.Helper.Characteristics.GetName(n);
		}



		void IStampable.Stamp()
		{
			this.timeStamp++;
		}

		public virtual void MarkDeleted()
		{
			isDeleted = true;
		}

		protected bool IsDeleted
		{
			get
			{
				return isDeleted;
			}
		}

		public SciElementKind Kind
		{
			get
			{
				return kind;
			}
		}


		/// <summary>
		/// Базовая реализация проверяет только доступность для записи.
		/// </summary>
		/// <param name="newName"></param>
		/// <returns></returns>
		protected virtual bool CanSetName(string newName)
		{
			// Subclasses add naming rules; here any name is accepted unless the element is
			// read-only.
			return !ReadOnly;
		}

		/// <summary>
		/// References are synchronized before the doc text is copied, and only when the file has a
		/// project.
		/// </summary>
		protected internal override SourceObjectBase Copy()
		{
			SourceElement copy = CopyElement();
			if (this.file.project != null)
			{
				new ReferenceUpdater().SynchronizeReferences(this, copy);
			}
			UpdateTagList(copy);
			return copy;
		}

		/// <param name="copy"></param>
		public virtual void UpdateTagList(SourceElement copy)
		{
			// The updater belongs to the copy's file, so the tag text is written inside that
			// file's update scope.
			using (copy.file.GetUpdater())
			{
				copy.tagList.SetTextExternal(this.tagList.GetText());
			}
		}

		#region Name
		public virtual string GetName()
		{
			return name;
		}
		/// <param name="newName">The new name to set.</param>
		/// <param name="renameReferences">Whether or not the references should be updated.</param>
		/// <exception cref="!:IntellisenseException"/>
		public void SetName(string newName, bool renameReferences)
		{
			// The old qualified name must be read before the rename, because GetQualifiedName is
			// built from the current name.
			string oldQN = GetQualifiedName();
			SetName(newName, oldQN, renameReferences);
		}

		/// <param name="newName">The new name to set.</param>
		/// <param name="oldQN">The <see cref="SciElement.QualifiedName"/> of the corresponding element before the current change.</param>
		/// <param name="renameReferences">Whether or not the references should be updated.</param>
		/// <exception cref="!:IntellisenseException"/>
		public virtual void SetName(string newName, string oldQN, bool renameReferences)
		{
			// The outer updater groups the field change, the node write in doSetName and the
			// rename report into one update.
			using (file.GetUpdater())
			{
				name = newName;
				doSetName(newName, oldQN);
				FixRename(oldQN);
			}
		}

		/// <summary>
		/// Возвращает динамически вычисляемое квалифицированное имя 
		/// </summary>
		public virtual string GetQualifiedName()
		{

			// Example without a project: for name Foo under a namespace declaration whose full
			// name is A.B, the result is A.B.Foo. With a project, the default prefix goes in front
			// and the language helper's postfix goes before the dot.
			if (Owner is SciNamespaceDeclaration)
			{
				if (file.project != null)
				{
					return file.project.DefaultNamespacePreffix +
						SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner) +
						((SciProject)file.project).GetLanguageHelper().GetNamespaceDeclPostfix((SciNamespaceDeclaration)Owner) +
						'.' +
						this.GetName();
				}
				else
				{
					return SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner) +
						'.' +
						this.GetName();
				}
			}
			else if (Owner is SciClass)
			{
				return ((SciClass)Owner).QualifiedName + '.' + GetName();
			}
			else if (Owner is SciClassPart)
			{
				// A member of a class part is qualified by the class that part belongs to, not by
				// the part itself.
				return
					((SciClassPart)Owner).CorrespondingClass.QualifiedName +
					'.' +
					GetName();
			}
			else if (Owner is SciCompoundMember)
			{
				return ((SciCompoundMember)Owner).QualifiedName + '.' + GetName();
			}
			else
			{
				// An element with any other owner, or no owner, gets only the project prefix, or
				// its bare name when there is no project.
				if (file.project != null)
				{
					return file.project.DefaultNamespacePreffix + GetName();
				}
				else
				{
					return GetName();
				}
			}

		}

		#endregion Name

		#region AttributeSections
		private System.Collections.IList AttributeSections
		{
			get
			{
				return null;
			}
		}

		#endregion AttributeSections

		#region Deletion
		/// <summary>
		/// An element without an owner is taken to live directly in the file's child list; either
		/// holder must implement ChildsHolder, or the cast fails.
		/// </summary>
		protected virtual void RemoveFromOwner()
		{
			if (Owner != null)
			{
				((ChildsHolder)Owner).GetChilds().Remove(this);
			}
			else
			{
				((ChildsHolder)file).GetChilds().Remove(this);
			}
		}

		/// <summary>
		/// The doc comment is cleared first, then the subclass removal and the detach share one
		/// updater, and the deletion is reported only after that updater is disposed.
		/// </summary>
		protected internal override void Delete()
		{
			RemoveDocComment();
			using (file.GetUpdater())
			{
				doDelete();
				RemoveFromOwner();
			}
			FixDeleted();
		}
		#endregion Deletion

		protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
		{
			// Attribute references are visited only for a full visit. Sections are walked by
			// starting from this element and then asking for the section after the previous one
			// until null; each attribute's class reference and every argument expression are
			// visited.
			if (!inDeclarationsOnly)
			{
				SciLanguageHelper lh = this.AsSciElement.Project.GetLanguageHelper();
				SciAttributeSection section = lh.GetAttributeSection(this, true);
				while (section != null)
				{
					foreach (SciClrAttribute a in section.Attributes)
					{
						visitor(a.AttributeClassRef);

						SciExpressionList list = a.ArgumentList;
						if (list != null)
						{
							foreach (SciExpression expression in list.Expressions)
							{
								expression.VisitReferences(visitor);
							}
						}
					}
					section = lh.GetAttributeSection(section, true);
				}
			}
		}


		protected virtual void RemoveDocComment()
		{
			// Replaces the whole tag text with an empty doc element.
			this.tagList.SetTextExternal("<doc/>");
		}

		protected virtual string GetDeclarationText()
		{
			return GetQualifiedName();
		}

		/// <summary>
		/// The base type supports no moves; MoveTo correspondingly returns null.
		/// </summary>
		protected virtual bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return false;
		}

		protected virtual SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return null;
		}

		/// <summary>
		/// Пометить элемент как добавленный.
		/// @see file.project.CurrentProjectChange.Added
		/// Метод нужно вызывать сразу же после добавления элемента.
		/// </summary>
		public void FixAdded()
		{
			// Without a project this does nothing.
			if (file.project != null)
			{
				file.project.CurrentProjectChange.FixAdded(this);
			}
		}

		protected void FixRename(string oldname)
		{
			if (file.project != null)
			{
				file.project.CurrentProjectChange.FixRename(this, oldname);
			}
		}

		/// <summary>
		/// NOTE: same as in <see cref="SciProjectChange.FixChanged"/>
		/// </summary>
		public void FixChanged()
		{
			// Unlike the other reports, this one also stamps the owner; the base StampOwner is
			// empty.
			if (file.project != null)
			{
				file.project.CurrentProjectChange.FixChanged(this);
				StampOwner();
			}
		}

		internal void FixDeleted()
		{
			if (file.project != null)
			{
				file.project.CurrentProjectChange.FixDeleted(this);
			}
		}

		protected virtual void StampOwner()
		{
		}

		protected virtual void doSetName(string name, string oldQN)
		{
			// Writes the new name into the syntax node and queues this element for adjustment, so
			// AdjustNode later re-reads name, modifiers and tags from the node.
			using (IFileUpdater updater = file.GetUpdater())
			{
				INode node = updater.Get(this);
				file.Helper.Write.SetName(node, name, updater);
				updater.AddToAdjustList(this);
			}
		}

		public static bool HaveProperty(SciPropertiesAsFlags m, SciProperty property)
		{
			// Example: property ordinal 3 gives mask 1L << 3 = 8; with m = 12, 12 & 8 = 8, so the
			// result is true.
			return ((((long)m) & (1L << ((int)property))) != 0L);
		}

		protected internal virtual void SetProperty(SciProperty p, bool value)
		{
			// synch
			string oldQN = GetQualifiedName();

			// check
			if (SourceElement.HaveProperty(modifiers, p) == value) return;
			if (!CanSetProperty(p, value)) return;

			using (IFileUpdater updater = file.GetUpdater())
			{
				if (value)
				{
					doSetProperty(p);
				}
				else
				{
					doClearProperty(p);
				}
				updater.AddToAdjustList(this);
			}

			// Only for a function whose STATIC flag changed is the edit reported as a rename;
			// every other change goes to FixChanged.
			if (this.Kind == SciElementKind.FUNCTION && SciProperty.STATIC == p)
			{
				FixRename(oldQN);
				return;
			}

			FixChanged();
		}

		/// <summary>
		/// Внешняя проверка. Проверка на возможность записи для удобства.
		/// </summary>
		/// <param name="p">свойство</param>
		/// <param name="value">значение</param>
		/// <returns>может ли быть значение установлено</returns>
		internal bool CanSetProperty(SciProperty p, bool value)
		{
			// Read-only status is checked first, then the writable mask, and only then the
			// subclass hook for setting or clearing.
			if (ReadOnly)
				return false;
			if (!IsWritableProperty(p))
				return false;

			if (value)
				return doCanSetProperty(p);
			else
				return doCanClearProperty(p);
		}

		internal bool IsReadibleProperty(SciProperty p)
		{
			// Example: ordinal 2 gives bit 4; if the readable mask lacks 4, the AND is None and
			// the result is false.
			SciPropertiesAsFlags bit = (SciPropertiesAsFlags)(1L << (int)p);
			SciPropertiesAsFlags readible = GetReadible();
			SciPropertiesAsFlags rest = bit & readible;
			return rest != SciPropertiesAsFlags.None;
		}
		/// <summary>
		/// есть ли в списке правильных пропертей данная
		/// </summary>
		/// <param name="p">проверяемая проперти</param>
		/// <returns></returns>
		internal bool IsWritableProperty(SciProperty p)
		{
			SciPropertiesAsFlags bit = (SciPropertiesAsFlags)(1L << (int)p);
			SciPropertiesAsFlags writable = GetWritable();
			SciPropertiesAsFlags rest = bit & writable;
			return rest != SciPropertiesAsFlags.None;
		}

		/// <summary>
		/// Both base masks are None, so without an override no property is readable or writable,
		/// and SetProperty always stops at CanSetProperty.
		/// </summary>
		protected virtual SciPropertiesAsFlags GetReadible()
		{
			return SciPropertiesAsFlags.None;
		}

		protected virtual SciPropertiesAsFlags GetWritable()
		{
			return SciPropertiesAsFlags.None;
		}

		internal SciProperty GetDefaultVisibility()
		{
			return file.Helper.Characteristics.GetDefaultVisibility(this);
		}

		#region SciElement methods

		SciElementKind SciElement.Kind
		{
			get
			{
				return this.Kind;
			}
		}

		SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return this.MoveTo(targetContainer, anchor, before);
		}


		SciTagList SciElement.TagList
		{
			get
			{
				return tagList;
			}
		}

		SciProperties SciElement.SciProperties
		{
			get
			{
				return new SourceProperties(this);
			}
		}

		long SciElement.TimeStamp
		{
			get
			{
				return timeStamp;
			}
		}

		string SciElement.Name
		{
			get
			{
				return this.GetName();
			}
			set
			{
				// An unchanged name returns at once. Any other name is applied only if CanSetName
				// allows it, and then with renameReferences true; a refused name is dropped
				// without error.
				if (value.Equals(this.name))
					return;
				if (CanSetName(value))
					this.SetName(value, true);
			}
		}

		bool SciElement.Deleted
		{
			get
			{
				return this.isDeleted;
			}
		}

		string SciElement.DeclarationText
		{
			get
			{
				return this.GetDeclarationText();
			}
		}

		bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return CanMoveTo(targetContainer, anchor, before);
		}


		string SciElement.QualifiedName
		{
			get
			{
				return this.GetQualifiedName();
			}
		}

		bool SciElement.CanSetName(string name)
		{
			// Read-only elements refuse even their current name; otherwise the current name is
			// accepted without calling the virtual check.
			if (ReadOnly)
				return false;

			if (this.name.Equals(name))
				return true;

			return this.CanSetName(name);
		}


		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			this.Visit(visitor, inDelarationsOnly);
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			// Runs a full visit through a FilteredVisitor built from the caller's visitor and
			// referencedElement.
			this.Visit(new FilteredVisitor(visitor, referencedElement), false);
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
			this.Visit(visitor, false);
		}

		bool SciElement.IsPersistent
		{
			get
			{
				return true;
			}
		}

		private SciElement AsSciElement
		{
			get
			{
				return this;
			}
		}

		#endregion
	
		public SciProperties SciProperties
		{
			// Goes through the explicit interface member, so each access creates a new
			// SourceProperties wrapper.
			get { return ((SciElement)this).SciProperties; }
		}
	}
}
