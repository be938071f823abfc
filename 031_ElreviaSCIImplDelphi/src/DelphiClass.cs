using System;
using System.Collections.Generic;
using System.Collections;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

using VFS;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// Class of the Pascal dialect that applies the language's inheritance rules to paste, delete
	/// and rename.
	/// </summary>
	internal class DelphiClass : SourceClass
	{
		public DelphiClass(string name, VirtualElement parent, SourceProject project) : base(name, parent, project)
		{
		}

		protected override System.Collections.IEnumerable ParseTemplateParametersText(string value)
		{
			return NewParserHelper.ParseGenericParameterListText(value);
		}

		protected override SourceClass CloneTo(VirtualElement p, SourceProject project)
		{
			return new DelphiClass(name, p, project);
		}

		/// <summary>
		/// Checks, in order, the kind rules, matching visibility and the absence of an inheritance
		/// cycle before the base checks.
		/// </summary>
		protected override bool CanPasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements)
		{
			SciInheritance si = obj as SciInheritance;
			if (si == null)
			{
				return false;
			}

			SciElement re = si.ReferencedElement;
			if (isImplements)
			{
				// An unresolved target (null or Unknown) is let through, so text from other
				// languages can still be pasted.
				if (re != null &&  
					re.Kind != SciElementKind.Interface && 
					re.Kind != SciElementKind.Unknown)
				{
					return false;
				}

				// must be a class or a struct
				if (Kind != SciElementKind.Class && 
					Kind != SciElementKind.Struct)
				{
					return false;
				}

				// structs can only implement interfaces in Delphi for .NET
				if (!((DelphiProject)project).IsDelphiDotNet && 
					Kind == SciElementKind.Struct)
				{
					return false;
				}
			}
			else
			{
				switch (this.Kind)
				{
					case SciElementKind.Class:
						if (re != null &&
							re.Kind != SciElementKind.Class &&
							re.Kind != SciElementKind.Unknown)
						{
							return false;
						}
						
						//Handle case where the referenced element is already a class of Type "System.Object"
						if (re != null && re.QualifiedName.Equals("System.Object"))
						{
							return false;
						}
						if (isImplements == false)
						{
							// A class has one superclass; a second extend is allowed only while
							// the current one is a root-object type, which the new one will
							// replace.
							SciInheritance currentExtend = (SciInheritance)AlgUtil.Nth(((SciClass)this).ExtendsList.Inheritences, 0);

							//If the current class being modified has already an "extends" Element
							//It can only be extended by Delphi Class, Interfaces,TInterfacedObject and " System.Object"
							//Any new Extension beside these type, won't be applied with respect to Delphi language rules
							if (currentExtend != null)
							{
								String QualifiedRef = null;
								if (currentExtend.ReferencedElement != null)
								{
									QualifiedRef = currentExtend.ReferencedElement.QualifiedName;
								}
								else
								{
									// Falls back to the written text when the current superclass
									// does not resolve.
									QualifiedRef = currentExtend.ReferenceText;
								}
								if (QualifiedRef != "System.Object" && QualifiedRef != "TInterfacedObject" && QualifiedRef != "System.TInterfacedObject" && QualifiedRef != "Elrevia.Delphi.System.TObject")
									return false;
							}

						}
						break;
					case SciElementKind.Interface:
						if (re != null &&
							re.Kind != SciElementKind.Interface &&
							re.Kind != SciElementKind.Unknown)
						{
							return false;
						}

						// Outside Delphi for .NET an interface may list only one ancestor.
						if (!((DelphiProject)project).IsDelphiDotNet  &&
							AlgUtil.Count(((SciClass)this).ExtendsList.Inheritences) > 0)
						{
							return false;
						}
						break;
					default:
						return false;
				}
			}

			// check for mismatched visibility
			if (re != null && re.SciProperties[SciProperty.SY_VISIBILITY] != ((SciElement)this).SciProperties[SciProperty.SY_VISIBILITY])
			{
				return false;
			}

			// check for recursive inheritance loops
			// (Parsing the whole internal AST tree for every call is expensive, so we're helping the issue by caching a list of ancestors)
			List<SciElement> ancestors = new List<SciElement>();
			// Depth-first walk over the new target's ancestors; reaching this class means the edit
			// would create a cycle.
			Stack<SciElement> pending = new Stack<SciElement>();
			if (re != null)
				pending.Push(re);
			while (pending.Count > 0)
			{
				SciElement current = pending.Pop();
				if (current == this)
				{
					return false;
				}
				// When encountering elements that we haven't seen, get their ancestors and schedule them to be checked
				if (!ancestors.Contains(current))
				{
					ancestors.Add(current);
					if (current is SciClass)
					{
						foreach (SciInheritance s in ((SciClass)current).Inheritances)
						{
							SciElement ancestor = s.ReferencedElement;
							if (ancestor != null)
							{
								pending.Push(ancestor);
							}
						}
					}
					else if (current is SciTypeDef)
					{
						SciElement ancestor = ((SciTypeDef)current).OriginalType.ReferencedElement;
						// A type alias met while checking an interface must lead to an interface
						// or an unresolved type.
						if(Kind == SciElementKind.Interface && ancestor != null && ancestor.Kind != SciElementKind.Interface && ancestor.Kind !=SciElementKind.Unknown)
							return false;
						if (ancestor != null)
						{
							pending.Push(ancestor);
						}
					}
				}
			}
			return base.CanPasteInheritance(obj, anchor, before, isImplements);
		}

		protected override void DeleteInheritance(SourceClass.Inheritance si)
		{
			String rootObjectName = DelphiStrings.GetRootObjectName(((DelphiProject)project));

			/*
			When an extend inheritance is deleted while the class still has implements inheritances,
			the extend inheritance is redirected to the root object to keep the Delphi syntax
			*/
			if (!si.IsImplementation() && ((SciClass)this).ImplementsList.Inheritences.GetEnumerator().MoveNext())
			{
				// Deleting the superclass while interfaces remain rewrites it to the root object
				// name instead of removing it, since the syntax needs a class before the
				// interfaces; if it already names the root object it is removed.
				if (((SciReference)si).ReferencedElement == null || !(((SciReference)si).ReferencedElement.Name.Equals(rootObjectName)))
				{
					((SciReference)si).ReferenceText = rootObjectName;
					return;
				}
			}
			base.DeleteInheritance(si);
		}

      	protected override SciInheritance PasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements)
		{
			SciInheritance si = (SciInheritance)obj;
			if (Kind == SciElementKind.Class) //Only for class
			{
				SciInheritance extend = (SciInheritance)AlgUtil.Nth(((SciClass)this).ExtendsList.Inheritences, 0);
				if (!isImplements)
				{ 
					// take out the existing extend inheritance since we are pasting a new one
					// except if we're changing the type of our superclass from System.Object to something else.
					if (extend != null)
					{
						SciElement re = si.ReferencedElement;
						// Pasting System.Object only drops the existing extend and adds nothing,
						// so callers get null.
						if (re != null && re.QualifiedName.Equals("System.Object"))
						{
							extend.Delete();
							return null;
						}
                        if (re != null )
                        {
                            // Remove Class Inheritance because a new class Inheritante will be add just after.
                            extend.Delete();
                            return base.PasteInheritance(obj, anchor, before, isImplements);                        
                        }
                        // An unresolved target only changes the text of the existing extend, and
                        // that existing object is returned; an empty text leaves it as it was.
                        if (si.ReferenceText != string.Empty)
                            extend.ReferenceText = si.ReferenceText; // unknown type, such as from another language
						return extend;
					}
				}
				else // This is an interface that we are implementing
				{
					// Implementing an interface on a class with no superclass first adds the root
					// object as superclass so the superclass stays first.
					if (extend == null)
					{ // create a new extend inheritance
						SciInheritance newSI = ((SciProject)project).GetFactory().NewInheritance();
						newSI.ReferenceText = DelphiStrings.GetRootObjectName(((DelphiProject)project));
						((SciClass)this).ExtendsList.Paste(newSI, null, false);						
					}
				}
			}
			return base.PasteInheritance(obj, anchor, before, isImplements);
		}

        /// <summary>
        /// Tells the IDE about the rename; returns true without notifying when the class spans
        /// other than one part.
        /// </summary>
        private bool sendRenameNotification(string newName, string oldName)
        {
            string packageName = "";
            string fullClassName = "";

            // Builds the dotted chain of enclosing classes, outermost first, e.g. "Outer.Inner";
            // it is empty for a top-level class.
            for (SciClass sciClass = ((SciClass)this).ContainingClass; sciClass != null; sciClass = sciClass.ContainingClass)
            {
                if (fullClassName.Length > 0)
                    fullClassName = sciClass.Name + "." + fullClassName;
                else
                    fullClassName = sciClass.Name;
            }

            SciScope s = this;
            while (s != null && s is SciNamespaceDeclaration == false)
                s = s.ContainingScope;

            if (s is DelphiNamespaceDeclaration)
                packageName = ((SciNamespaceDeclaration)s).Name + ((DelphiNamespaceDeclaration)s).NamespaceDeclPostfix;

            SourceClass c = this;

            if (c.Parts.Count != 1)
                return true;

            SourceFile sourceFile = (SourceFile)c.Parts[0].ContainingFile;

            return sourceFile.project.platformProject.NotifyRename(sourceFile.platformFile.FullName, packageName, oldName, newName, "SY_TYPE", "type", fullClassName, string.Empty, string.Empty);
        }
        
        protected override void SetName(string newName)
		{
			// Short name taken before renaming, used both for the notice and to roll back.
			string oldName = NewNodeHelper.GetLastId(((SciElement)this).QualifiedName);
            base.SetName(newName);
           

            SourceClass c = this;
            if (c.Parts.Count != 1)
                return;

            SourceFile sourceFile = (SourceFile)c.Parts[0].ContainingFile;
            // Temporary files are renamed without notifying the IDE.
            if (DelphiGenericFactory.isTemporary(sourceFile))
                return;

            Exception fatal = null;
            bool result = false;
            try
            {
                result = sendRenameNotification(newName, oldName); // Notify LibServ we have renamed
            }
            catch (Exception exception)
            {
                result = false;
                fatal = exception;
            }
            ((SciProjectExt)sourceFile.project).SynchronizeSource();

            // something went wrong go back to previous state 
            // It may be temorary like a Management on BPL update in VCS control, so give a chance to try again, don't change the name of the class 
            if (result == false)
            {
                // A refusal or exception restores the old name; an exception is thrown again after
                // the restore.
                base.SetName(oldName);
                if (fatal != null)
                    throw fatal;
                return;
            }
		}

		protected override String GetTemplateParametersText()
		{
			// Uses only the first part's template parameter text.
			return ((DelphiClassPart)classParts[0]).GetTemplateParametersText();
		}
	}
}
