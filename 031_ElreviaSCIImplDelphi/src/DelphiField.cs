/*
 * Represents a Delphi field, variable, constant, resourcestring or enumeration value, and reads or
 * edits its declaration directly in the source text. Each operation opens an IFileUpdater from
 * file.GetUpdater() and looks up this element's node with updater.Get. It converts that node with
 * NewParserHelper.Convert into either a FakeFieldNode (a name paired with its declaring node) or
 * an EnumValueNode. It then replaces character ranges given by the nodes' startLoc/endLoc.
 * Renaming also notifies the platform project and reverts if the notification is refused, and the
 * owned cashed_type is disposed, adjusted and marked deleted together with the field.
 */
using System;
using System.Collections;
using System.Reflection;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;


namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// Source-backed field whose Owner may be a class, a class part, an enumeration or a
	/// module-kind element for unit-level declarations.
	/// </summary>
	[Serializable]
	public class DelphiField : SourceField
	{
		/// <summary>
		/// Type object owned by this field: Dispose releases it, AdjustNode passes it by ref so it
		/// can be replaced, and MarkDeleted flags it together with the field.
		/// </summary>
		private DelphiType cashed_type;

		/// <summary>
		/// True when the owner is a module-kind SciElement, i.e. a unit-level declaration;
		/// sendRenameNotification then reports "SY_VAR"/"variable" instead of "SY_FIELD"/"field".
		/// </summary>
		internal bool InUnitClass
		{
			get
			{
				return Owner is SciElement && ((SciElement)Owner).Kind == SciElementKind.Module;
			}
		}
		public DelphiField(SourceFile file, SourceObject owner) : base( file, owner ) { }

		/// <summary>
		/// The cached type is released before base disposal so it does not outlive the field.
		/// </summary>
		public override void Dispose()
		{
			if (cashed_type != null)
				cashed_type.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Checks the flags in a fixed priority, so a field marked both ThreadVar and Const yields
		/// "threadvar\n"; with none of the four flags it falls back to "var\n".
		/// </summary>
		private string GetSectionName( SciProperties prop ) 
		{
			if (prop[SciProperty.ThreadVar])
				return "threadvar\n";
			if (prop[SciProperty.ResourceString])
				return "resourcestring\n";
			if (prop[SciProperty.Const])
				return "const\n";
			if (prop[SciProperty.ClassVar])
				return "class var\n";
			return "var\n";

		}

		/// <summary>
		/// Only FakeFieldNode-backed elements count; enumeration values convert to EnumValueNode
		/// and return false, which makes doCanSetProperty and doCanClearProperty refuse changes.
		/// </summary>
		internal bool IsClassField(Node n)
		{
			return n is FakeFieldNode;
		}

		/// <summary>
		/// Creates the copy as a DelphiField in the target file and owner, then lets the base
		/// CloneTo(result) overload copy the element state into it.
		/// </summary>
		public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
		{
			DelphiField result = new DelphiField(file, owner);
			CloneTo(result);
			return result;
		}

		/// <summary>
		/// For an initialized name such as `X = 5` the name is an Initialization BinaryOp whose
		/// left side holds the identifier. Returns null for null input or a non-Unresolved name,
		/// and the cast throws for any node that is not a FakeFieldNode.
		/// </summary>
		private Unresolved GetFieldNameNode(Node field)
		{
			if (field == null)
			{
				return null;
			}
			FakeFieldNode ff = (FakeFieldNode)field;

			Node nameNode = (ff.name.kind == Node.Kind.Initialization) ? ((BinaryOp)ff.name).left : ff.name;
			return nameNode as Unresolved;
		}

		/// <summary>
		/// Deletes the declaration but keeps any attached comment.
		/// </summary>
		internal void TextualDelete()
		{
			TextualDelete(false);
		}

		/// <summary>
		/// Removes this declaration's text in one of three ways: as an enumeration member, as a
		/// record variant case, or as a var/const/field declaration. All edits go through the
		/// single updater opened here.
		/// </summary>
		internal void TextualDelete(bool withComment)
		{
			// Hack for allow delete inside nested records.
			using (IFileUpdater updater = file.GetUpdater())
			{
				// Parser node of the owner, used below to enumerate sibling declarations and to
				// read record variant sections.
				INode me = updater.Get(this.Owner);
				
				SourceClassPart classPart = this.Owner as SourceClassPart;
				// Enumeration member: removes from the previous sibling's end to this node's end,
				// or from this node's start to the next sibling's start, or only the node itself.
				// Example: deleting b in (a, b, c) removes ", b", which keeps the commas balanced.
				if (classPart != null && classPart.kind == SciElementKind.Enumeration )
				{
					Node node = NewParserHelper.Convert( updater.Get( this ) );
					Node l, r;
					AlgUtil.FindSibling(NewParserHelper.ConvertBack(this.file.project.Helper.ChildPerformer.Class(me)), node, out l, out r);
					if (l != null)
						updater.Replace(l.endLoc, node.endLoc, ""); // For nested class/record
					else if (r != null)
						updater.Replace(node.startLoc, r.startLoc, ""); // For enum delete
					else
						updater.Replace(node.startLoc, node.endLoc, ""); // For constants	/ classvars			
				}
				else
				{
					// Outside enumerations the node must be a FakeFieldNode, otherwise the cast
					// throws.
					FakeFieldNode node = (FakeFieldNode)NewParserHelper.Convert( updater.Get( this ) );
					Unresolved field = GetFieldNameNode(node);
					bool deleted = false;
					// Var, const and resourcestring declarations are handled here; record cases
					// and class members fall through to the branches below.
					if (node.field != null && (deleted || node.field.kind == Node.Kind.Variable ||  node.field.kind == Node.Kind.Const ||  node.field.kind == Node.Kind.ResourceString))
					{
						Node classNode = NewParserHelper.Convert(updater.Get(Owner));
                        // Several names can share one unit-level declaration, such as `a, b:
                        // Integer`. A neighbour whose field is the same node means only this name
                        // and its separator are removed.
                        if ( classNode.kind == Node.Kind.UnitClass )
                        {
                            Node l, r;
                            AlgUtil.FindSibling(NewParserHelper.ConvertBack(this.file.project.Helper.ChildPerformer.Class(me)), node, out l, out r);
                            FakeFieldNode ffl = l as FakeFieldNode;
                            FakeFieldNode ffr = r as FakeFieldNode;
                            // Example: deleting b from `a, b: Integer` removes the range from the
                            // end of a to the end of b, leaving `a: Integer`.
                            if (ffl != null && ffl.field == node.field)
                            {
                                updater.Replace(ffl.name.endLoc, node.name.endLoc, "");
                            }
                            else if (ffr != null && ffr.field == node.field)
                            {
                                updater.Replace(node.name.startLoc, ffr.name.startLoc, "");
                            }
                            else
                            {
                                // Sole name: the default is to remove the whole declaration,
                                // widened below to its section when possible.
                                int startPos = node.field.startLoc;
                                int endPos = node.field.endLoc;
                                UnitClassFakeNode unitClassFakeNode = (UnitClassFakeNode)classNode;
                                NodeList unitSections = null;
                                // Declaration sections come from the program block for programs
                                // and from the interface section for units; for any other kind the
                                // search is skipped.
                                if (unitClassFakeNode.compiled.kind == Node.Kind.Program)
                                {
                                    unitSections = ((ProgramNode)unitClassFakeNode.compiled).block.block.declSections;
                                }
                                else if (unitClassFakeNode.compiled.kind == Node.Kind.Unit)
                                {
                                    unitSections = ((UnitNode)unitClassFakeNode.compiled).interfaceSection.section;
                                }

                                if (unitSections != null)
                                {
                                    Node.Kind kind = node.field.kind;
                                    for (int i = 0; i < unitSections.Count; i++)
                                    {
                                        SectionNode unitSection = unitSections[i] as SectionNode;
                                        // A var or resourcestring section whose only declaration
                                        // contains this field is removed together with its
                                        // keyword, so no empty `var` header is left. Const
                                        // sections are not matched, so only the declaration itself
                                        // goes.
                                        if (unitSection != null && unitSection.nodes.Count == 1 &&
                                            unitSection.startLoc <= node.field.startLoc && node.field.endLoc <= unitSection.endLoc)
                                        {
                                            if ((kind == Node.Kind.Variable && unitSection.kind == Node.Kind.VarSection) ||
                                                (kind == Node.Kind.ResourceString && unitSection.kind == Node.Kind.ResourceSection))
                                            {
                                                startPos = unitSection.startLoc;
                                                endPos = unitSection.endLoc;
                                                break;
                                            }
                                        }
                                    }
                                }
                                updater.Replace( startPos, endPos, String.Empty );
                            }
                        }
						else
							NewNodeHelper.DeleteNode(node.field, updater); //For constants in SourceInterface / member fields in SourceImplementation
					}
					else if (node.kind == Node.Kind.RecordCase)
					{
						// Variant record part: the owner is cast to RecordNode and only its first
						// variant section is examined.
						RecordNode r = (RecordNode) NewParserHelper.Convert(me);
						NodeList l = ((RecordCaseSection)r.variantSection[0]).caseOf;
						// prev becomes the case branch whose range strictly encloses the field,
						// and next the branch after it. The text runs from prev up to next's
						// start, or to the list end when prev is last.
						if (l.Count > 1)
						{
							Node prev = null;
							Node next = null;
							foreach (Node curr in l)
							{
								if (prev != null)
								{
									next = curr;
									break;
								}
								if (curr.startLoc < node.field.startLoc && curr.endLoc > node.field.endLoc)
									prev = curr;
							}
							if (next != null)
								updater.Replace(prev.startLoc, next.startLoc, "");
							else
								updater.Replace(prev.startLoc, l.endLoc, "");
						}
						else
						{
							// With a single case branch the entire variant section is removed.
							updater.Replace(r.variantSection.startLoc, r.variantSection.endLoc, "");
						}

					}
					else
					{
						// For enum delete
						Node classNode = NewParserHelper.Convert(me);
						
						// Class members: the same shared-name handling as for unit-level
						// declarations applies first.
						Node l, r;
						AlgUtil.FindSibling(NewParserHelper.ConvertBack(this.file.project.Helper.ChildPerformer.Class(me)), node, out l, out r);
						FakeFieldNode ffl = l as FakeFieldNode;
						FakeFieldNode ffr = r as FakeFieldNode;
						if (ffl != null && ffl.field == node.field)
						{
							updater.Replace(ffl.name.endLoc, node.name.endLoc, "");
						}
						else if (ffr != null && ffr.field == node.field)
						{
							updater.Replace(node.name.startLoc, ffr.name.startLoc, "");
						}
						else
						{
							// find aggregate node for class
							AggregateNode classNodeConverted = (AggregateNode)classNode;

							// find class block 
							ClassSectionNode pClassSection = ((FieldNode)node.field).sectionNode;

							// Visibility sections before and after this field's section among the
							// class members; the next one decides whether the whole section can
							// go.
							ClassSectionNode prevClassSection, nextClassSection;
							AlgUtil.FindSibling<ClassSectionNode>(classNodeConverted.members, pClassSection, out prevClassSection, out nextClassSection);

							ClassSectionNode pRealSection = ((FieldNode)node.field).sectionNode;

							Node curNode, nextNode;
							// Declarations around this field inside its own section, used to see
							// whether the field is the only one under its keyword.
							AlgUtil.FindSibling<Node>(pRealSection, node.field, out curNode, out nextNode);
							
							// Keyword such as `const` or `class var` governing this field inside
							// the section, or null when there is none.
							Node kw = NewNodeHelper.GetFieldKeyword(node.field, pRealSection);

							bool wasChanged = false;
							if (kw != null)
							{
								// The keyword belongs to this field alone when no earlier
								// declaration follows it, and the next item is absent, has its own
								// keyword, or is not a field.
								if (curNode == null || curNode.startLoc < kw.startLoc)
								{
									if (nextNode == null || NewNodeHelper.GetFieldKeyword(nextNode, pRealSection) != null || nextNode.kind != Node.Kind.Field)
									{
										// find class visibility section
                                        if ((pClassSection.Count == 1)
                                            && (nextClassSection == null || (nextClassSection != null && ClassSectionNode_Helper.HasExplicitVisibility(nextClassSection) && nextClassSection.visibility != pClassSection.visibility)))
										{
											// The whole visibility section is removed when the
											// field is its only member and the next section is
											// absent or states a different explicit visibility.
											// Otherwise only the keyword through the field's end
											// is removed.
											updater.Replace(pClassSection.startLoc, pClassSection.endLoc, string.Empty);
										}
										else
										{
											updater.Replace(kw.startLoc, node.field.endLoc, string.Empty);
										}
										wasChanged = true;
									}
								}
							}

							// In every other case the generic node deletion runs, and withComment
							// decides whether the comment is removed too.
							if (!wasChanged)
							{
								NewNodeHelper.DeleteNode(node.field, updater, withComment); //For constants in SourceInterface / member fields in SourceImplementation
							}
						}
					}
				}
            }
		}
		/// <summary>
		/// Carries the "unionField" user-data entry over to the copy so it keeps the same value.
		/// </summary>
		protected override void CopySpecificData(SourceElement newElement) 
		{
			((SciObject)newElement).UserData[ "unionField" ] = ((SciObject)this).UserData[ "unionField" ];

		}

		/// <summary>
		/// Deleting the element is done purely by editing the source text.
		/// </summary>
		protected override void doDelete() 
		{
			TextualDelete();
		}
		/// <summary>
		/// A null type, which means removing the type, is accepted only for constants, since a
		/// declaration like `X = 5` needs no type.
		/// </summary>
		protected override bool CanSetType(SciType type_) 
		{
			return type_ != null || SciProperties[Elrevia.SCI.SciProperty.Const];
		}
		/// <summary>
		/// No type yet inserts " : T" after the name; a null type deletes from the name's end
		/// through the type, including the colon; otherwise only the type name is replaced.
		/// Example: `X: Integer` set to Word becomes `X: Word`. AddToAdjustList then queues this
		/// element to be re-adjusted to the edited text.
		/// </summary>
		protected override void SetNewType( SciType type_) 
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				FieldNode node = (FieldNode)((FakeFieldNode)NewParserHelper.Convert( updater.Get( this ) )).field;
				string text = type_==null? string.Empty : type_.GetText();
				if (node.typeName == null)
				{
					updater.Replace(node.name.endLoc, node.name.endLoc, " : "+text);
				}
				else if (type_==null)
				{
					updater.Replace(node.name.endLoc, node.typeName.endLoc, text);
				}
				else
					updater.Replace(node.typeName.startLoc, node.typeName.endLoc, text);
				updater.AddToAdjustList(this);
			}
			
		}
		/// <summary>
		/// Into an enumeration only the name is pasted. Initialized names and enum-kind fields use
		/// the base text. Other fields are rebuilt from the name text plus the text after the
		/// declaration's own name, with attributes on a preceding line and a closing semicolon
		/// added if missing.
		/// </summary>
		public override string GetTextToPaste(SciElementKind destContainerkind)
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				INode n = updater.Get(this);
				if (destContainerkind == SciElementKind.Enumeration)
				{
					return file.Helper.Characteristics.GetName(n);
				}
				Node node = NewParserHelper.Convert(n);
				if (node is FakeFieldNode)
				{
					FakeFieldNode fakeField = (FakeFieldNode)node;
					// && binds tighter than ||, so the Enum check applies only to plain Unresolved
					// names.
					if (fakeField.name.kind == Node.Kind.Initialization || fakeField.name.kind == Node.Kind.Unresolved && fakeField.field.kind == Node.Kind.Enum)
						return base.GetTextToPaste(destContainerkind);
					string text = string.Empty;
					Node nameNode = fakeField.name;
					text += updater.FileText.Substring(nameNode.startLoc, nameNode.endLoc - nameNode.startLoc);
					Node fieldNode = fakeField.field;
					int start = ((NamedNode)fieldNode).name.endLoc;
					int end = fieldNode.endLoc;
					text += updater.FileText.Substring(start, end - start);
					AttributableNode attrNode = (AttributableNode)fakeField.field;
					if (attrNode.attributes != null) 
					{
						text = updater.FileText.Substring( attrNode.attributes.startLoc, attrNode.attributes.endLoc - attrNode.attributes.startLoc) + "\n" + text;
					}
					// Trailing whitespace is trimmed before ";" is added, so the text ends in
					// exactly one semicolon.
					if (!text.Trim().EndsWith(";"))
						text = text.TrimEnd(new char[]{'\n', '\r', ' ', '\t'}) + ";";
					return text;
				}
				// An enumeration value pasted outside an enumeration becomes a `Name:Integer;`
				// declaration.
				return ((Unresolved)((EnumValueNode)node).child).name + ":Integer;";
			}
		}

		/// <summary>
		/// Builds the nesting path of containing classes up to the unit class and the enclosing
		/// Delphi namespace name with its postfix. It then asks the platform project to rename and
		/// returns its answer.
		/// </summary>
		private bool sendRenameNotification(string newName, string oldName)
		{
			string scopeName = "";
			string scopeText = "";
			SciClass currContainingClass = this.ContainingClass;
			while (currContainingClass != null && !(currContainingClass is DelphiUnitClass))
			{
				// Each outer class is prepended, so field x in class B nested in A gets scopeText
				// "A.B".
				if (scopeText.Length > 0)
					scopeText = currContainingClass.Name + "." + scopeText;
				else
					scopeText = currContainingClass.Name;

				currContainingClass = currContainingClass.ContainingClass;
			}

			SciScope currContainingScope = this.ContainingScope;
			// Climbs to the nearest namespace declaration; scopeName stays empty unless it is a
			// Delphi one.
			while (currContainingScope != null && !(currContainingScope is SciNamespaceDeclaration))
			{
				currContainingScope = currContainingScope.ContainingScope;
			}

			if (currContainingScope is DelphiNamespaceDeclaration)
			{
				scopeName = ((SciNamespaceDeclaration)currContainingScope).Name + ((DelphiNamespaceDeclaration)currContainingScope).NamespaceDeclPostfix;
			}

			bool notificationResult = file.project.platformProject.NotifyRename(file.platformFile.FullName, scopeName, oldName, newName, (this.InUnitClass) ? "SY_VAR" : "SY_FIELD",
				(this.InUnitClass) ? "variable" : "field", scopeText, "", "");
			return notificationResult;
		}

		/// <summary>
		/// The model is renamed first. Temporary generic files stop there, and otherwise the
		/// platform is notified with the old simple name taken from the last identifier of oldQN.
		/// After syncing source, a refused notification renames back to that old name.
		/// </summary>
		public override void SetName(string newName, string oldQN, bool renameReferences)
		{
			base.SetName(newName, oldQN, renameReferences);
			if (DelphiGenericFactory.isTemporary(this.file))
				return;
		   
			 string newTitle = NewNodeHelper.GetLastId(oldQN);
			bool notificationResult = sendRenameNotification(newName, newTitle);
			((SciProjectExt)file.project).SynchronizeSource();
			if (!notificationResult)
			{
				base.SetName(newTitle, this.GetQualifiedName(), renameReferences);
			}

		}

		/// <summary>
		/// A change only in letter case, such as count to Count, is accepted at once without a
		/// collision check. Any other name must be a valid identifier that does not clash in the
		/// owner under the project's name comparer.
		/// </summary>
		protected override bool CanSetName(string newName)
		{
			if (!NewParserHelper.IsValidId(newName))
				return false;
			if (string.Compare(newName, GetName(), true)==0 && !newName.Equals(GetName()))
				return true;
			if (!SourceUtil.IsSafeName(newName, (SciContainer)Owner, DelphiProject.GetNameComparer()))
				return false;
			
			return base.CanSetName(newName);
		}

		/// <summary>
		/// The member is transformed for the container itself if it is a class, otherwise for the
		/// class part's corresponding class; any other container makes the cast throw.
		/// </summary>
		public override void	resolveColision(SciScope container)
		{
			base.resolveColision(container);

			SciClass cls = container as SciClass;
			if (cls == null)
			{
				cls = ((SciClassPart)container).CorrespondingClass;
			}

			DelphiMemberTransformer.Transform(this, cls);
		}

		/// <summary>
		/// Only for enumeration targets, given directly or as a class part: starts from the current
		/// name and applies NextAutomaticName until it clashes neither in the container nor with
		/// any enumeration constant in the namespace.
		/// </summary>
		public override string GuessNameAfterPaste(SciContainer container)
		{
			SciClass cls = container as SciClass;
			SciClassPart cp = container as SciClassPart;
			if (cls == null || cls.Kind != SciElementKind.Enumeration)
			{
				if (cp == null || cp.CorrespondingClass == null || cp.CorrespondingClass.Kind != SciElementKind.Enumeration)
				{
					return base.GuessNameAfterPaste(container);
				}
			}
			Hashtable enumerationConsts = getDeclaredEnumerationConstInContainer(container);
			string ret = GetName();
			while (!SourceUtil.IsSafeName(ret,container, DelphiProject.GetNameComparer()) || (enumerationConsts!=null && enumerationConsts.ContainsKey(ret)))
			{
				ret = SourceUtil.NextAutomaticName(ret);
			}
			return ret;
		}

        /// <summary>
        /// Exposes ObjectAtPosition internally with the same level and offset arguments.
        /// </summary>
        internal SciObject DelphiObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            return this.ObjectAtPosition(level, offset);
        }

		/// <summary>
		/// Collects enumeration constant names from the namespace of the container's class; returns
		/// an empty table when no class or namespace is found.
		/// </summary>
		internal static Hashtable getDeclaredEnumerationConstInContainer(SciContainer container)
		{
			Hashtable ret = new Hashtable();
			IEnumerable objs = null;
			SciClass cls = container as SciClass;
			SciClassPart cp = container as SciClassPart;
			SciNamespace ns = null;
			if (cp!=null && cls==null)
				cls = cp.CorrespondingClass;
			if (cls!=null)
				ns = cls.ContainingNamespace;
			if (ns != null)
				objs = ns.Objects;
			searchEnums(ret, objs);
			return ret;
		}

		/// <summary>
		/// Walks objects recursively: fields of enumerations are added and other classes are
		/// searched through their nested objects. ContainsKey keeps each name once.
		/// </summary>
		internal static void searchEnums(Hashtable h, IEnumerable objects)
		{
			if (objects== null)
				return;
			IEnumerable fields = null;
			foreach (SciObject o in objects)
			{
				SciClass c = o as SciClass;
				if (c != null)
				{
					if (c.Kind == SciElementKind.Enumeration)
					{
						fields = c.Fields;
					}
					else
					{
						searchEnums(h, c.Objects);
					}
				}
				if (fields != null)
				{
					foreach (SciField f in fields)
					{
						if (!h.ContainsKey(f.Name))
						{
							h.Add(f.Name, f.Name);
						}
					}
				}
			}
		}
		/// <summary>
		/// Readable flags include ThreadVar and ResourceString, which GetWritable leaves out, while
		/// Static is only writable.
		/// </summary>
		protected override SciPropertiesAsFlags GetReadible()
		{
			return SciPropertiesAsFlags.Public | 
				SciPropertiesAsFlags.Published | 
				SciPropertiesAsFlags.Protected | 
				SciPropertiesAsFlags.Private | 
				SciPropertiesAsFlags.StrictPrivate | 
				SciPropertiesAsFlags.Unknown | 
				SciPropertiesAsFlags.ClassVar | 
				SciPropertiesAsFlags.Const | 
				SciPropertiesAsFlags.ThreadVar | 
				SciPropertiesAsFlags.ResourceString;
		}

		/// <summary>
		/// Visibility, Static, Unknown, ClassVar and Const are the flags that doSetProperty and
		/// doClearProperty act on.
		/// </summary>
		protected override SciPropertiesAsFlags GetWritable()
		{
			return SciPropertiesAsFlags.Public | 
				SciPropertiesAsFlags.Published | 
				SciPropertiesAsFlags.Protected | 
				SciPropertiesAsFlags.Private | 
				SciPropertiesAsFlags.StrictPrivate | 
				SciPropertiesAsFlags.Static | 
				SciPropertiesAsFlags.Unknown | 
				SciPropertiesAsFlags.ClassVar | 
				SciPropertiesAsFlags.Const;
		}

		/// <summary>
		/// Property changes are refused for non-FakeFieldNode elements, and visibility changes are
		/// refused inside interfaces; the using covers only the first if statement.
		/// </summary>
		protected override bool doCanSetProperty(SciProperty p) 
		{
			using (IFileUpdater updater = file.GetUpdater())
			if (!IsClassField(NewParserHelper.Convert(updater.Get(this))))
				return false;
			if (GetContainingClass().Kind == SciElementKind.Interface && SourceProperties.isVisibilityProperty(p))
				return false;

			return true;
		}
		protected override bool doCanClearProperty(SciProperty p) 
		{
			using (IFileUpdater updater = file.GetUpdater())
			if (!IsClassField(NewParserHelper.Convert(updater.Get(this))))
				return false;
			if (GetContainingClass().Kind == SciElementKind.Interface && SourceProperties.isVisibilityProperty(p))
				return false;

			return true;
		}

		private int GetRelatedPropertyPosition()
		{
			return DelphiProperty.GetRelatedPropertyPosition(this);
		}

		/// <summary>
		/// Setting Static applies Public visibility; the visibility cases pass the related property
		/// position, and a positive value signals that a related property exists. ClassVarSpecific
		/// and GroupName change nothing.
		/// </summary>
		protected override void doSetProperty(SciProperty p) 
		{
			int relatedPropertyPosition = 0;
			using (IFileUpdater updater = this.file.GetUpdater())
			{
				updater.Get(this);
				switch (p)
				{
					case SciProperty.Static :
						relatedPropertyPosition = GetRelatedPropertyPosition();
						NewNodeHelper.UpdateMemberVisibility(this, SciProperty.Public, updater, relatedPropertyPosition > 0, relatedPropertyPosition);
						break;
					case SciProperty.Public :
					case SciProperty.Published :
					case SciProperty.Protected :
					case SciProperty.Private :
					case SciProperty.StrictPrivate :
					case SciProperty.Unknown:
					case SciProperty.StrictProtected :
					{
						relatedPropertyPosition = GetRelatedPropertyPosition();
						NewNodeHelper.UpdateMemberVisibility(this, p, updater, relatedPropertyPosition > 0, relatedPropertyPosition);
						break;
					}
					case SciProperty.ClassVar :
					NewNodeHelper.SetFieldClass(this);
					break;
					case SciProperty.Const :
					NewNodeHelper.Set_Field_Const(this);
					break;
					case SciProperty.ClassVarSpecific :
					break;
					case SciProperty.GroupName :
					break;
				}
			}
		}

		/// <summary>
		/// Clearing any visibility flag resets the member to Public; clearing Const moves it into a
		/// var section; clearing ClassVar removes the class marker.
		/// </summary>
		public override void doClearProperty(SciProperty p) 
		{
			using (IFileUpdater updater = this.file.GetUpdater())
			{
				switch (p)
				{
					case SciProperty.Public :
					case SciProperty.Published :
					case SciProperty.Protected :
					case SciProperty.Private :
					case SciProperty.StrictPrivate :
					case SciProperty.Unknown:
						NewNodeHelper.SetMemberVisibility(this, Elrevia.SCI.SciProperty.Public);
						break;
					case SciProperty.Const :
						NewNodeHelper.UpdateMemberSection(this, SectionType.Var, updater, false, GetRelatedPropertyPosition());
						break;
					case SciProperty.ClassVar :
					NewNodeHelper.ClearFieldClass(this);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the const value, the field, var or threadvar initializer, or the resourcestring
		/// value as an expression. An enumeration value like `b = 3` yields its right side;
		/// anything else gives null.
		/// </summary>
		protected override SciExpression GetInitialValue() 
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				Node n = NewParserHelper.Convert(updater.Get(this));
				FakeFieldNode fakeField = n as FakeFieldNode;
				if (fakeField != null)
				{
					Unresolved field = GetFieldNameNode(fakeField);
					if (field != null && fakeField.field != null)
					{
						if (fakeField.field.kind == Node.Kind.Const)
						{
							return ElementFactory.CreateExpression(((ConstNode)fakeField.field).value,file,this);
						}
						if (fakeField.field.kind == Node.Kind.Field)
						{
							return ElementFactory.CreateExpression(((FieldNode)fakeField.field).initializer,file,this);
						}
						if (fakeField.field.kind == Node.Kind.Variable || fakeField.field.kind == Node.Kind.ThreadVar)
						{
							return ElementFactory.CreateExpression(((VariableNode)fakeField.field).initializer,file,this);
						}
						if (fakeField.field.kind == Node.Kind.ResourceString)
						{
							return ElementFactory.CreateExpression(((ResourceStringNode)fakeField.field).value,file,this);
						}
					}
				}
				else if (n.kind == Node.Kind.EnumValue && ((EnumValueNode)n).child.kind == Node.Kind.Initialization)
				{
					return ElementFactory.CreateExpression(((BinaryOp)((EnumValueNode)n).child).right,file,this);
				}

				return null;
			}
		}

		/// <summary>
		/// A named FakeFieldNode accepts a new value only when it is a constant or a
		/// resourcestring; enumeration values go straight to the base check.
		/// </summary>
		public override bool CanSetInitialValue(SciExpression expression) 
		{
			string text = expression.GetText();
			
			using (IFileUpdater updater = file.GetUpdater())
			{
				Node n = NewParserHelper.Convert(updater.Get(this));
				if (n is FakeFieldNode)
				{
					FakeFieldNode fakeField = (FakeFieldNode)n;
					Unresolved field = GetFieldNameNode( fakeField );
					if (field != null && fakeField.field != null)
					{
						if (!(SciProperties[Elrevia.SCI.SciProperty.Const] || fakeField.field.kind==Node.Kind.ResourceString))
							return false;
					}
				}
			}
			return base.CanSetInitialValue(expression);
		}

		/// <summary>
		/// Writes the expression text into the declaration according to its kind.
		/// </summary>
		protected override void 	SetInitialValue(SciExpression expression)
		{
			string text = expression.GetText();
			using (IFileUpdater updater = file.GetUpdater())
			{
				Node n = NewParserHelper.Convert(updater.Get(this));

				if (n is FakeFieldNode)
				{
					FakeFieldNode fakeField = (FakeFieldNode)n;
					Unresolved field = GetFieldNameNode( fakeField );

					if (fakeField.field.kind == Node.Kind.Const)
					{
						ConstNode constNode = (ConstNode)fakeField.field;
						if (constNode.value != null)
							updater.Replace(constNode.value.startLoc, constNode.value.endLoc, text);
					}
					else if (fakeField.field.kind == Node.Kind.Field)
					{
						FieldNode fieldNode = (FieldNode)fakeField.field;
						// Edits only when the declaration's name node is this element's name node,
						// compared by reference; otherwise nothing changes.
						if (fieldNode.name != field)
							return;
						if (fieldNode.initializer != null)
						{
							// Empty text removes the initializer together with what precedes it,
							// from the type's end, or from the name's end when there is no type.
							if (text.Length == 0)
							{
								if (fieldNode.typeName == null)
									updater.Replace(fieldNode.name.endLoc, fieldNode.initializer.endLoc, String.Empty);
								else
									updater.Replace(fieldNode.typeName.endLoc, fieldNode.initializer.endLoc, String.Empty);
							}
							else
								updater.Replace(fieldNode.initializer.startLoc, fieldNode.initializer.endLoc, text);
								
						}
						else if( text.Length !=0 )
						{
							// A missing initializer is added as "=" plus the text right after the
							// type name.
							updater.Replace(fieldNode.typeName.endLoc, fieldNode.typeName.endLoc, "=" + text);
						}
					}
					else if (fakeField.field.kind == Node.Kind.Variable)
					{
						VariableNode varNode = (VariableNode)fakeField.field;
						if (varNode.name != field)
							return;
						if (varNode.initializer != null)
						{
							updater.Replace(varNode.initializer.startLoc, varNode.initializer.endLoc, text);
						}
						else
						{
							// Without an initializer the text is inserted verbatim after the type,
							// or after the directives when present.
							int position = varNode.varType.endLoc;
							if (varNode.directives != null)
								position = varNode.directives.endLoc;
							updater.Replace(position, position, text);
						}
					}
					else if (fakeField.field.kind == Node.Kind.ResourceString)
					{
						ResourceStringNode constNode = (ResourceStringNode)fakeField.field;
						if (constNode.value != null)
							updater.Replace(constNode.value.startLoc, constNode.value.endLoc, text);
					}
				}
				else if (n is EnumValueNode)
				{
					Node node = ((EnumValueNode)n).child;
					// Enumeration values: empty text drops `= value`, otherwise the right side is
					// replaced. Example: b set to "5" becomes `b=5`.
					if (node.kind == Node.Kind.Initialization)
					{
						if (text.Length == 0)
							updater.Replace(((BinaryOp)node).left.endLoc, ((BinaryOp)node).right.endLoc, String.Empty);
						else
							updater.Replace(((BinaryOp)node).right.startLoc, ((BinaryOp)node).right.endLoc, text);
					}
					else if( text.Length !=0 )
					{
						updater.Replace(node.endLoc, node.endLoc, "=" + text);
					}
				}
			}	
		}

		/// <summary>
		/// After the base adjustment the cached type is adjusted by ref, so TypeBuilder may replace
		/// it.
		/// </summary>
		public override void AdjustNode(INode n)
		{
			base.AdjustNode(n);
			if (cashed_type!=null)
				TypeBuilder.AdjustType(ref cashed_type, n);
		}

		/// <summary>
		/// The cached type is flagged deleted together with the field.
		/// </summary>
		public override void MarkDeleted()
		{
			base.MarkDeleted ();
			if (cashed_type!=null)
				TypeBuilder.MarkTypeDeleted(cashed_type);
		}
	}
}
