/*
 * Static helpers that read a Delphi parse tree, whose nodes carry startLoc/endLoc source offsets,
 * and rewrite the source through IFileUpdater.Replace. Query helpers classify type nodes, find the
 * declaration lists of a program, library or unit, and gather declarations, forwards and
 * implementations into ArrayLists. Editing helpers compute paste offsets for new globals, members,
 * directives and headings, or the ranges to erase. UpdateMemberVisibility and UpdateMemberSection
 * chain these helpers: they read the member's current section, delete its text, call InsertMember
 * for a new place, then move the member in its owner's childs to the returned offset.
 */
using System;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using System.Collections;

namespace Elrevia.SCI.Impl.Delphi.ParserImpl {

	/// <summary>
	/// Holds only static helpers; the public constructor at the end does nothing.
	/// </summary>
	class NodeHelper {
		#region Node Manipulating stuff
		/// <summary>
		/// Returns the text after the last dot of a dotted id, or the whole id if it has no dot;
		/// e.g. "TForm1.Button1Click" gives "Button1Click".
		/// </summary>
		internal static string GetLastId(string GenId) {
			int i = GenId.LastIndexOf('.');
			if (i == -1) return GenId;
			else return GenId.Substring(i+1);
		}

		/// <summary>
		/// Keeps everything up to and including the last dot and appends id; "A.B.C" with "D" gives
		/// "A.B.D", and an id without a dot is replaced entirely.
		/// </summary>
		internal static string ReplaceLastId(string GenId, string id) {
			int i = GenId.LastIndexOf('.');
			if (i == -1) return id;
			else return GenId.Substring(0, i+1) + id;
		}

		/// <summary>
		/// Erases the node's text, widening the range when deleting it would leave an empty
		/// declaration group behind, so that the enclosing section keyword or visibility header
		/// goes too.
		/// </summary>
		internal static void DeleteNode(Node n, IFileUpdater fu) {
			int start = n.startLoc;
			int end = n.endLoc;
			if (n is VariantRecordFieldDecl) {
				VariantRecordFieldDecl f = (VariantRecordFieldDecl)n;
				// For the selector field of a case section, the erase stops at the start of its
				// type; in a variant section it extends to the recorded semicolon when one was
				// found (non-zero).
				if (f.owner is RecordCaseSection) end = f.typeDecl.startLoc;
				else if (f.owner is RecordVariantSection && f.semicolon != 0) end = f.semicolon;
			} else if (n is VariableNode || (n is ConstNode && ((ConstNode)n).container != null) || n is ResourceStringNode) {
				SectionNode sect = n is VariableNode ? ((VariableNode)n).container : 
					(n is ResourceStringNode ? ((ResourceStringNode)n).container : ((ConstNode)n).container);
				// When the node is the only entry of its var, const or resourcestring section, the
				// range is widened from the section start, keyword included, to the end of its
				// node list.
				if (sect != null && sect.nodes.Count == 1) {
					start = sect.startLoc;
					end = sect.nodes.endLoc;
				}
			} else if (n is ScopedNode) {
				ClassSectionNode csn = ((ScopedNode)n).sectionNode;
				// Only a class member that is the sole entry of its visibility slice may take the
				// slice header with it.
				if (csn != null && csn.Count == 1) {
					bool linkedSliceHasMembers = false;
					// For a root slice (no parent_visibility), any linked slice that still holds
					// members keeps the header; then only the member itself is removed.
					if (csn.parent_visibility == null)
						for (ClassSectionNode slice = csn.linked_visibility; slice != null; slice = slice.linked_visibility)
							if (slice.Count > 0) {
								linkedSliceHasMembers = true;
								break;
							}
					if (!linkedSliceHasMembers) {
						start = csn.startLoc;
						end = csn.endLoc;
						// The empty linked slices that follow are erased as well, walking
						// linked_visibility until a non-empty one; a slice whose start equals its
						// end has no text and is skipped.
						ClassSectionNode slice = csn.linked_visibility;
						for (; slice != null && slice.Count == 0; slice = slice.linked_visibility) {
							if (slice.startLoc < slice.endLoc) {
								fu.Replace(slice.startLoc, slice.endLoc, String.Empty);
							}
						}
						csn = csn.parent_visibility;
						// Then empty slices up the parent_visibility chain are erased; the top one
						// without a parent is erased only when the linked walk reached the end of
						// the chain.
						for (; csn != null && csn.Count == 0 && (csn.parent_visibility != null || slice == null); csn = csn.parent_visibility) {
							if (csn.startLoc < csn.endLoc) {
								fu.Replace(csn.startLoc, csn.endLoc, String.Empty);
							}
						}
					}
				}
			}
			// The node, or the widened range, is erased last.
			fu.Replace(start, end, String.Empty);
		}

		internal static Node GetTypeNode(INode o) {
			if (o == null) return null;
			return null;
		}

		/// <summary>
		/// Maps a type-expression node to a coarse SourceTypeKind: null gives None, error nodes and
		/// unlisted kinds give Unknown, and a constant expression is classified by the node it
		/// wraps.
		/// </summary>
		internal static SourceTypeKind GetTypeKind(Node n) {
			if (n == null) return SourceTypeKind.None;
			if (n.kind == Node.Kind.Error) return SourceTypeKind.Unknown;
			if (n.kind == Node.Kind.ConstExpr) return GetTypeKind(((ConstExprNode)n).node);
			switch (n.kind) {
				case Node.Kind.Record: return SourceTypeKind.Record;
				case Node.Kind.Enum: return SourceTypeKind.Enum;
				case Node.Kind.Set: return SourceTypeKind.File;
				// Only string, open, const and indexed arrays count as Array; other array node
				// types break out of the switch and fall to Unknown.
				case Node.Kind.Array: {
						switch (((ArrayNode)n).arrayNodeType) {
							case ArrayNodeType.String:
							case ArrayNodeType.Open:
							case ArrayNodeType.Const:
							case ArrayNodeType.Index: return SourceTypeKind.Array;
						}
						break;
				}
				case Node.Kind.ArrayRange: return SourceTypeKind.Array;
				case Node.Kind.Delegate: return SourceTypeKind.Delegate;
				// A bare name is recognised only when it is "text", compared ignoring case, which
				// maps to File; every other name is Unknown.
				case Node.Kind.Unresolved: {
						string name = Node.NameOf(n).ToLower();
						if (String.Compare(name, "text", true) == 0) return SourceTypeKind.File;
						return SourceTypeKind.Unknown;
				}
				// Dotted names follow the same rule as bare names: only "text" maps to File.
				case Node.Kind.Dot: {
						string name = Node.NameOf(n).ToLower();
						if (String.Compare(name, "text", true) == 0) return SourceTypeKind.File;
						return SourceTypeKind.Unknown;
				}
				// For built-in type references, String maps to Unknown and File to File; other
				// reftypes fall to Unknown.
				case Node.Kind.Type: {
						TypeRef tr = (TypeRef)n;
						switch (tr.reftype) {
							case TypeRef.Type.String: return SourceTypeKind.Unknown;
							case TypeRef.Type.File: return SourceTypeKind.File;
						}
						break;
				}

				case Node.Kind.PointerType: return SourceTypeKind.Pointer;
				case Node.Kind.SubRange: return SourceTypeKind.Integer;
			}
			return SourceTypeKind.Unknown;
		}

		/// <summary>
		/// Returns the element type of an open or const array, or of an array range; an indexed
		/// array is unwrapped one level so its arrayType is checked again as an ArrayRangeNode, and
		/// anything else yields null.
		/// </summary>
		internal static Node GetBaseNode(Node n) {
			if (n is ArrayNode) {
				switch (((ArrayNode)n).arrayNodeType) {
					case ArrayNodeType.Open:
					case ArrayNodeType.Const: return ((ArrayNode)n).arrayType;
					case ArrayNodeType.Index: n = ((ArrayNode)n).arrayType; break;
				}
			}
			if (n is ArrayRangeNode) {
				return ((ArrayRangeNode)n).arrayType;
			}
			return null;
		}

		#endregion

		#region COMPOSITION NODE STUFF
		/// <summary>
		/// Collects method, constructor and destructor nodes from the implementation-side list
		/// found by GetSectionLists; a null genid returns all of them. Otherwise names are compared
		/// ignoring case, and class operators are prefixed with "operator " so genid "operator Add"
		/// matches a class operator named Add.
		/// </summary>
		internal static ArrayList GetMethodImplementations(CompiledNode file, string genid) {
			ArrayList ret = new ArrayList();
			NodeList ifaceNodes, implNodes;
			GetSectionLists(file, out ifaceNodes, out implNodes);
			foreach (Node n in implNodes) {
				switch (n.kind) {
					case Node.Kind.Method:
					case Node.Kind.Ctor:
					case Node.Kind.Dtor: {
							MethodNode mn = (MethodNode)n;
							if (genid != null) {
								string name = Node.NameOf(mn.name);
								if (mn.ContainsDirective(Modifiers.ClassOperator)) name = "operator " + name;
								if (String.Compare(name, genid, true) == 0)
									ret.Add(mn);
							} else
								ret.Add(mn);
							break;
						}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the declaration lists for each compiled kind: a program or library has only
		/// implementation-side declarations from its main block, while a unit has both interface
		/// and implementation section lists; any list not found stays null.
		/// </summary>
		internal static void GetSectionLists(CompiledNode compiled, out NodeList iface, out NodeList impl) {
			impl = iface = null;

			switch (compiled.kind) {
				case Node.Kind.Program:
					ProgramNode pn = (ProgramNode)compiled;
					if (pn.block != null && pn.block.kind == Node.Kind.ProgramBlock)
						if (pn.block.block != null && pn.block.block.kind == Node.Kind.Block)
							impl = pn.block.block.declSections;

					break;
				case Node.Kind.Library:
					LibraryNode ln = (LibraryNode)compiled;
					if (ln.block != null && ln.block.kind == Node.Kind.ProgramBlock)
						if (ln.block.block != null && ln.block.block.kind == Node.Kind.Block)
							impl = ln.block.block.declSections;
					break;

				case Node.Kind.Unit:
					UnitNode un = (UnitNode)compiled;
					if (un.interfaceSection != null && un.interfaceSection.kind == Node.Kind.InterfaceSection)
						iface = un.interfaceSection.section;
					if (un.implementationSection != null && un.implementationSection.kind == Node.Kind.ImplementationSection)
						impl = un.implementationSection.section;

					break;
			}
		}
		
		/// <summary>
		/// Returns the offset where a new global declaration should be pasted and may rewrite text.
		/// Visibility and section prefixes are stripped from text first; public or published puts a
		/// unit's declaration in the interface section, any other visibility in the implementation.
		/// </summary>
		internal static int GetPositionForNewGlobalVar(CompiledNode compiled, ref string text) {
			int offset = 0;
			NodeList section = null;
			SciProperty w_vis = DelphiStrings.ExtractVisibilityPrefix(ref text);
			SectionType w_sect = DelphiStrings.ExtractSectionPrefix(ref text);
			bool iface = w_vis == SciProperty.Public || w_vis == SciProperty.Published;

			switch (compiled.kind) {
				case Node.Kind.Program:
					ProgramNode pn = (ProgramNode)compiled;
					if (pn.block != null && pn.block.kind == Node.Kind.ProgramBlock) {
						offset = pn.block.pastePosition;
						section = pn.block.block.declSections;
					}
					break;

				case Node.Kind.Library:
					LibraryNode ln = (LibraryNode)compiled;
					if (ln.block != null && ln.block.kind == Node.Kind.ProgramBlock) {
						offset = ln.block.pastePosition;
						section = ln.block.block.declSections;
					}
					break;

				case Node.Kind.Unit:
					UnitNode un = (UnitNode)compiled;
					// The fallback offset for a unit is the start of the following section: the
					// implementation section for interface declarations, the init section for
					// implementation ones.
					if (iface) {
						offset = un.implementationSection.startLoc;
						section = un.interfaceSection.section;
					} else {
						offset = un.initSection.startLoc;
						section = un.implementationSection.section;
					}
					break;
			}

			// The stripped section prefix picks which section kind to look for; anything
			// unrecognised is treated as a var section.
			Node.Kind sect = Node.Kind.VarSection;
			switch (w_sect) {
				case SectionType.Const: sect = Node.Kind.ConstSection; break;
				case SectionType.ThreadVar: sect = Node.Kind.ThreadVarSection; break;
				case SectionType.ResString: sect = Node.Kind.ResourceStrSection; break;
				default: w_sect = SectionType.Var; break;
			}
			
			// The first matching section with a positive AfterKWPlace wins: the text is prefixed
			// with a newline and placed just after its keyword; with no such section the fallback
			// offset from the switch above is returned.
			foreach (Node type_section in section) {
				if (type_section != null && type_section.kind == sect && ((SectionNode)type_section).AfterKWPlace > 0) {
					text = "\n" + text;
					offset = ((SectionNode)type_section).AfterKWPlace;
					return offset;
				}
			}

			return offset;
		}

		/// <summary>
		/// Returns where a new routine implementation goes: before the main statement block of a
		/// program or library, before a unit's init section, or at the end of the compiled node
		/// when no block is found.
		/// </summary>
		internal static int GetPositionForNewImpl(CompiledNode compiled) {
			switch (compiled.kind) {
				case Node.Kind.Program:
					ProgramNode pn = (ProgramNode)compiled;
					if (pn.block != null && pn.block.kind == Node.Kind.ProgramBlock
						&& pn.block.block != null && pn.block.block.kind == Node.Kind.Block) {
						return pn.block.block.statements.PasteBeforeLocation;
					}
					break;

				case Node.Kind.Library:
					LibraryNode ln = (LibraryNode)compiled;
					if (ln.block != null && ln.block.kind == Node.Kind.ProgramBlock
						&& ln.block.block != null && ln.block.block.kind == Node.Kind.Block) {
						return ln.block.block.statements.PasteBeforeLocation;
					}
					break;

				case Node.Kind.Unit:
					UnitNode un = (UnitNode)compiled;
					return un.initSection.startLoc;
			} // switch

			return compiled.endLoc;
		}
		#endregion

		#region Prop <-> string manipulations

		/// <summary>
		/// Translates one directive into SciPropertiesAsFlags bits. The directives in the first
		/// case group all become the generic Attribute flag, dynamic sets both Virtual and Dynamic,
		/// and final and sealed share Final; absolute, winapi, helper and unlisted directives give
		/// None.
		/// </summary>
		internal static SciPropertiesAsFlags NodeModifierToProperty(Modifier m) {
			SciPropertiesAsFlags result = SciPropertiesAsFlags.None;

			switch (m.modifier) {
				case Modifiers.CDecl:
				case Modifiers.Deprecated:
				case Modifiers.Experimental:
				case Modifiers.Export:
				case Modifiers.External:
				case Modifiers.Library:
				case Modifiers.Platform:
				case Modifiers.Reintroduce:
				case Modifiers.VarArgs: {
						result |= SciPropertiesAsFlags.Attribute;
						break;
					}
				case Modifiers.Overload: {
						result |= SciPropertiesAsFlags.Overload;
						break;
					}
				// The class directive maps to Static, while the static directive maps to
				// Old_Static.
				case Modifiers.Class: {
						result |= SciPropertiesAsFlags.Static;
						break;
					}
				case Modifiers.Static: {
						result |= SciPropertiesAsFlags.Old_Static;
						break;
					}
				case Modifiers.Message:
					{
						result |= SciPropertiesAsFlags.Message_;
						break;
					}
				case Modifiers.Virtual: {
						result |= SciPropertiesAsFlags.Virtual;
						break;
					}
				case Modifiers.Dynamic: {
						result |= SciPropertiesAsFlags.Virtual | SciPropertiesAsFlags.Dynamic;
						break;
					}
				case Modifiers.ClassOperator: {
						result |= SciPropertiesAsFlags.Class;
						break;
					}
				case Modifiers.Override: {
						result |= SciPropertiesAsFlags.Override;
						break;
					}
				case Modifiers.Abstract: {
						result |= SciPropertiesAsFlags.Abstract;
						break;
					}
				case Modifiers.Final:
				case Modifiers.Sealed: {
						result |= SciPropertiesAsFlags.Final;
						break;
					}
				case Modifiers.SafeCall: {
						result |= SciPropertiesAsFlags.SafeCall;
						break;
					}
				case Modifiers.StdCall: {
						result |= SciPropertiesAsFlags.StdCall;
						break;
					}
				case Modifiers.Pascal: {
						result |= SciPropertiesAsFlags.Pascal;
						break;
					}
				case Modifiers.Register: {
						result |= SciPropertiesAsFlags.Register;
						break;
					}

				case Modifiers.None:
				case Modifiers.Absolute:
				case Modifiers.WinApi:
				case Modifiers.Helper:
					break;
			}
			return result;
		}

		/// <summary>
		/// Maps parser visibility to SciProperty; automated is reported as Public, and None (no
		/// visibility keyword) as Implicit.
		/// </summary>
		internal static SciProperty Visibility2Property(Visibility v) {
			switch (v) {
				case Visibility.StrictPrivate: return SciProperty.StrictPrivate;
				case Visibility.Private: return SciProperty.Private;
				case Visibility.StrictProtected: return SciProperty.StrictProtected;
				case Visibility.Protected: return SciProperty.Protected;
				case Visibility.Published: return SciProperty.Published;
				case Visibility.Public:
				case Visibility.Automated: return SciProperty.Public;
				case Visibility.None: return SciProperty.Implicit;
				default: return SciProperty.None;
			}
		}

		/// <summary>
		/// Tells whether pos lies on the requested side of anchor_pos, inclusive; an anchor of 0
		/// accepts every position. E.g. with anchor 120, before=true accepts 100 and 120 but not
		/// 130.
		/// </summary>
		private static bool good_pos(int pos, bool before, int anchor_pos) {
			if (anchor_pos == 0) return true;
			if (before)
				return pos <= anchor_pos;
			return pos >= anchor_pos;
		}

		/// <summary>
		/// Pastes member text into the class body and returns the paste offset, which callers use
		/// to reorder the member's childs. The place is chosen in order: an empty class body, a
		/// nested type section, a same-visibility section near near_class_sect or anywhere in the
		/// class, and finally the default position with a new visibility header.
		/// </summary>
		internal static int InsertMember(string text, AggregateNode into, SciProperty new_visibility, IFileUpdater fu, ClassSectionNode near_class_sect, bool before, int anchor_pos) {
			int insert_pos = into.EndClassPastePosition;
			ClassSectionNode fit_var = null, fit = null;

			// A class with no member list gets its text at EndClassPastePosition, preceded by a
			// visibility header unless it is a type block, and followed by end to close the body.
			if (into.members == null) {
				if (!text.StartsWith("type\n"))
					text = "\n" + DelphiStrings.GetPropertyText(new_visibility,
								true, false) + "\n" + text;
				fu.Replace(insert_pos, insert_pos, text + "\nend");
				return insert_pos;
			}

			// Nested type declarations go at the paste position of the first type section,
			// dropping the leading type keyword since that section already has one; with no type
			// section they go at the body start, keyword kept.
			if (text.StartsWith("type\n")) {
				insert_pos = into.start_body_position;
				foreach (Node n in into.members)
					if (n.kind == Node.Kind.TypeSection) {
						SectionNode sect = (SectionNode)n;
						insert_pos = sect.NewTypePastePosition;
						text = text.Substring("type\n".Length);
						break;
					}
				fu.Replace(insert_pos, insert_pos, "\n" + text);
				return insert_pos;
			}

			// When inserting before, the default is the body start; but if the first member is a
			// class section with an empty range followed by a type section, the default moves past
			// that type section.
			if (before) {
				insert_pos = into.start_body_position;
				if (into.members != null && into.members.Count >= 2 && into.members[0].kind == Node.Kind.ClassSection
					&& into.members[1].kind == Node.Kind.TypeSection && into.members[0].startLoc == into.members[0].endLoc)
					insert_pos = into.members[1].endLoc;
			}

			// o_text keeps the text as given, so that a section header prefixed to text can be
			// dropped again when an existing section of the right kind is found.
			string o_text = text;
			SectionType sec = SectionType.Normal;
			switch (sec) {
				case SectionType.ThreadVar:
				case SectionType.ResString:
					if (!(fu.File.platformFile is DelphiGenericFactory.PlatformFileImpl)) {
						if (sec == SectionType.ThreadVar) {
							sec = SectionType.ClassVar;
							text = "class var\n" + o_text;
						} else {
							sec = SectionType.Const;
							text = "const\n" + o_text;
						}
					}
					break;
			}

			// With a reference section, only sections in the same run of consecutive class
			// sections as near_class_sect count: a non-section member resets the candidates and
			// records its end as prev_pos, and the scan stops at the first non-section member
			// after the reference is seen.
			if (near_class_sect != null) {
				ClassSectionNode prev_class_sect = null;
				bool found = false;
				int prev_pos = into.start_body_position;
				foreach (Node n in into.members) {
					if(n is ClassSectionNode) {
						prev_class_sect = n as ClassSectionNode;
						if(n == near_class_sect)
							found = true;
						// A candidate must have the requested visibility and a non-empty range;
						// fit_var takes the last plain section and fit the last one of kind sec,
						// each only if its insert position or end lies on the right side of the
						// anchor.
						if (prev_class_sect.visibility != Visibility.Unknown && Visibility2Property(prev_class_sect.visibility) == new_visibility
							&& prev_class_sect.startLoc < prev_class_sect.endLoc) {
							if (prev_class_sect.sectionType == SectionType.Normal &&
								(good_pos(prev_class_sect.InsertPosition, before, anchor_pos)
								|| good_pos(n.endLoc, before, anchor_pos)))
								fit_var = prev_class_sect;
							if (prev_class_sect.sectionType == sec &&
								(good_pos(prev_class_sect.InsertPosition, before, anchor_pos)
								|| good_pos(n.endLoc, before, anchor_pos)))
								fit = prev_class_sect;
						}
					} else {
						if(found) break;
						prev_class_sect = null;
						fit_var = null;
						fit = null;
						prev_pos = n.endLoc;
					}
				}
				// If the reference section was never met, no candidate counts.
				if(!found) {
					fit_var = null;
					fit = null;
				}
				// When the run holds no matching section, the text goes before the run (prev_pos)
				// or, when inserting after, at the end of the last class section seen.
				if(found && fit_var == null && fit == null)
					if(before || prev_class_sect == null)
						insert_pos = prev_pos;
					else
						insert_pos = prev_class_sect.endLoc;
			} else {
				// Without a reference section, the first suitable plain section of the requested
				// visibility becomes fit_var, and the first section of kind sec ends the scan; a
				// plain first section also accepts var members.
				foreach (Node n in into.members)
					if (n is ClassSectionNode) {
						ClassSectionNode sect = (ClassSectionNode)n;
						if (Visibility2Property(sect.visibility) == new_visibility) {
							if (sect.sectionType == SectionType.Normal &&
								(good_pos(sect.InsertPosition, before, anchor_pos)
								|| good_pos(n.endLoc, before, anchor_pos))) {
								if (fit_var == null)
									fit_var = sect;
							}
							if (sect.sectionType == sec || (sect.sectionType == SectionType.Normal && sect.FirstSection && sec == SectionType.Var)) {
								if (good_pos(sect.InsertPosition, before, anchor_pos)
									|| good_pos(n.endLoc, before, anchor_pos)) {
									fit = sect;
									break;
								}
							}
						}
					}
			}

			// A section of the exact kind takes precedence over the plain one, and the text
			// reverts to o_text without any added section header.
			if (fit != null) {
				fit_var = fit;
				text = o_text;
			}

			if (fit_var != null) {
				// For plain, class var and const sections whose first entry is a field, the text
				// is appended at the section end so it follows those fields; otherwise the
				// section's insert position is used if it is on the anchor's side, else the
				// section end.
				switch (sec) {
					case SectionType.Normal:
					case SectionType.ClassVar:
					case SectionType.Const:
						// if the fields is the first this dosnt mean that new varibale will be there
						if (fit_var.Count > 0 && fit_var[0] != null && fit_var[0].kind == Node.Kind.Field)
							insert_pos = fit_var.endLoc;
						else
							insert_pos = good_pos(fit_var.InsertPosition, before, anchor_pos)
								? fit_var.InsertPosition : fit_var.endLoc;
						break;

					default:
						insert_pos = good_pos(fit_var.InsertPosition, before, anchor_pos)
							? fit_var.InsertPosition : fit_var.endLoc;
						break;
				} // switch
				// The chosen section already carries the right visibility, so only the
				// newline-wrapped text is pasted.
				fu.Replace(insert_pos, insert_pos, "\n" + text + "\n");
				return insert_pos;
			}

			// No matching section exists, so a new visibility header is added. The scan stops at
			// the first section with a visibility keyword; if a leading section without one holds
			// members at or after the paste point, a public header follows the text so the new
			// header does not cover those members.
			foreach (Node n in into.members) {
				if (n.kind == Node.Kind.ClassSection) {
					ClassSectionNode sec_node = (ClassSectionNode)n;
					if (sec_node.visibility != Visibility.Unknown)
						break;
					if (sec_node.Count > 0 && insert_pos <= n.startLoc) {
						text = text + "\npublic";
						break;
					}
				}
			}

			// The new visibility header goes on its own line before the member text.
			text = "\n" + DelphiStrings.GetPropertyText(new_visibility,
						true, false) + "\n" + text + "\n";
			fu.Replace(insert_pos, insert_pos, text);
			return insert_pos;
		}

		/// <summary>
		/// Moves a member to another visibility: if its current section already maps to
		/// new_visibility nothing happens; otherwise its paste text, with the visibility prefix
		/// stripped, is deleted from its old place and reinserted by InsertMember next to its old
		/// section, and its childs entry is moved to the new offset.
		/// </summary>
		internal static void UpdateMemberVisibility(SourceMember member, SciProperty new_visibility, IFileUpdater fu, bool before, int anchor_pos) {
			Node o = (Node)fu.Get(member);
			ClassSectionNode src = o is ScopedNode ? ((ScopedNode)o).sectionNode : null;
			// For an Unresolved node whose context is a scoped declaration, the section comes from
			// that declaration.
			if (o is Unresolved && ((Unresolved)o).context != null && ((Unresolved)o).context is ScopedNode)
				src = ((ScopedNode)((Unresolved)o).context).sectionNode;

			SciProperty p = Visibility2Property(src.visibility);
			if (p == new_visibility)
				return;

			string text = member.GetTextToPaste(member.ContainingClass.Kind);
			DelphiStrings.ExtractVisibilityPrefix(ref text);
			// Fields are removed through the member's own TextualDelete; other members are erased
			// with DeleteNode, which also drops a section left empty.
			if (member is DelphiField)
				((DelphiField)member).TextualDelete();
			else
				DeleteNode(o, fu);
			INode into = fu.Get(member.Owner);
			Childs childs = ((SourceClassPart)member.Owner).childs;
			int pos = InsertMember(text, into as AggregateNode, new_visibility, fu, src, before, anchor_pos);
			childs.MoveToPos(pos, member);
		}

		/// <summary>
		/// Moves a field to a section of another kind within its class, using the same
		/// delete-then-InsertMember sequence as UpdateMemberVisibility.
		/// </summary>
		internal static void UpdateMemberSection(DelphiField member, SectionType new_section, IFileUpdater fu, bool before, int anchor_pos) {
			Node o = (Node)fu.Get(member);
			ClassSectionNode src = o is ScopedNode ? ((ScopedNode)o).sectionNode : null;
			if (o is Unresolved && ((Unresolved)o).context != null && ((Unresolved)o).context is ScopedNode)
				src = ((ScopedNode)((Unresolved)o).context).sectionNode;
			if (src.sectionType == new_section)
				return;

			// special case is where the makign variable inside new section last declarition
			// we should move previous colon to end of the contaning struct,
			// create new struct and move current there
			Childs childs = ((SourceClassPart)member.ContainingScope).childs;
			// When the section's only entry is a non-field node or a field declared by an
			// Unresolved name, the section body from its insert position to its end is copied into
			// the first linked section of the target kind and the old section erased; if no such
			// section is found, nothing is edited.
			if (src.Count == 1 && (src[0].kind != Node.Kind.Field || ((FieldNode)src[0]).name.kind == Node.Kind.Unresolved)) {
				ClassSectionNode slice = src;
				// Climbs to the root of the parent chain, then walks the root's linked slices
				// looking for the first one of the requested kind.
				for (; slice.parent_visibility != null; slice = slice.parent_visibility) ;
				slice = slice.linked_visibility;
				for (; slice != null && slice.sectionType != new_section; slice = slice.linked_visibility) ;
				if (slice != null) {
					fu.Replace(slice.InsertPosition, slice.InsertPosition, "\n" + fu.FileText.Substring(src.InsertPosition, src.endLoc - src.InsertPosition) + "\n");
					fu.Replace(src.startLoc, src.endLoc, String.Empty);
					childs.MoveToPos(slice.InsertPosition, member);
				}
				return;
			}

			// Otherwise the text is rebuilt with the new section keyword in place of the old
			// prefix, and the stripped visibility is passed on to InsertMember.
			string text = member.GetTextToPaste(member.ContainingClass.Kind);
			SciProperty p = DelphiStrings.ExtractVisibilityPrefix(ref text);
			DelphiStrings.ExtractSectionPrefix(ref text);
			text = DelphiStrings.SectionToString(new_section) + text;
			member.TextualDelete();
			INode into = fu.Get(member.ContainingClass);
			int pos = InsertMember(text, into as AggregateNode, p, fu, src, before, anchor_pos);
			childs.MoveToPos(pos, member);
		}
		#endregion PropertyOperations

		#region PropertyInsert Operations
		/// <summary>
		/// Removes every directive of node that sets the bit for p, treating flag bit n as
		/// SciProperty value n; e.g. a p of value 3 tests mask 0x8. A removed dynamic directive is
		/// replaced by the virtual keyword.
		/// </summary>
		internal static void ClearProperty(NamedNode node, SciProperty p, IFileUpdater fu) {
			for (Modifier m = node.directives; m != null; m = m.next) {
				SciPropertiesAsFlags n = NodeModifierToProperty(m);
				if (((ulong)n & (0x1UL << (int)p)) != 0) {
					int pos = m.endLoc;
					// When the next directive starts inside this one's range, the erase stops at
					// the next directive's start so that directive is not removed too.
					if (m.next != null && m.next.startLoc < m.endLoc
						&& m.next.startLoc > m.startLoc) {
						pos = m.next.startLoc;
					}
					if (p == SciProperty.Dynamic) {
						fu.Replace(m.startLoc, pos, DelphiStrings.GetPropertyText(SciProperty.Virtual, true, false) + " ");
					} else {
						fu.Replace(m.startLoc, pos, String.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Ranks directives for PropertyPastePosition: a new directive goes before existing ones of
		/// equal or higher rank, and 0 means unranked, which skips that search.
		/// </summary>
		private static int ModifierPriority(Modifiers m) {
			switch (m) {
				case Modifiers.Reintroduce:
					return 1;
				case Modifiers.Overload:
					return 2;
				case Modifiers.Virtual:
				case Modifiers.Dynamic:
				case Modifiers.Override:
					return 3;
				case Modifiers.Pascal:
				case Modifiers.CDecl:
				case Modifiers.StdCall:
				case Modifiers.SafeCall:
				case Modifiers.Register:
					return 4;
				case Modifiers.Abstract:
					return 5;
				case Modifiers.Final:
					return 6;
				case Modifiers.Experimental:
				case Modifiers.Library:
				case Modifiers.Platform:
				case Modifiers.Deprecated:
					return 7;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Only properties that have a rank in ModifierPriority are mapped; all others give None,
		/// which ranks 0.
		/// </summary>
		static Modifiers SciPropertyToModifiers(SciProperty p) {
			switch (p) {
				case SciProperty.Reintroduce:
					return Modifiers.Reintroduce;
				case SciProperty.Overload:
					return Modifiers.Overload;
				case SciProperty.Override:
					return Modifiers.Override;
				case SciProperty.Virtual:
					return Modifiers.Virtual;
				case SciProperty.Dynamic:
					return Modifiers.Dynamic;
				case SciProperty.Abstract:
					return Modifiers.Abstract;
				case SciProperty.Final:
					return Modifiers.Final;
				default:
					return Modifiers.None;
			}
		}

		// as per DelphiStrings.GetPropertyText all properties will be inserted
		// before semicolon (due to ; before "virtual;" etc.)
		private static int PropertyPastePosition(NamedNode node, SciProperty p, ref string text) {
			// Returns the paste offset for a new directive and adjusts its text. A static marker
			// goes before a method's heading with a trailing space; any other method directive
			// gets a semicolon and goes before the existing directive with the lowest rank at
			// least its own, earliest on ties. E.g. adding overload (2) to a method with virtual
			// (3) and stdcall (4) places it at virtual's start; unranked ones go at the node end.
			if (node is MethodNode) {
				if (p == SciProperty.Static) {
					text = text + " ";
					return node.nonAttrStart;
				} else {
					int index = node.endLoc;
					int priority = int.MaxValue;
					int newp = ModifierPriority(SciPropertyToModifiers(p));
					text = text + ";";
					if (newp > 0) {
						for (Modifier m = node.directives; m != null; m = m.next) {
							int mod = ModifierPriority(m.modifier);
							if (mod >= newp && mod <= priority && m.startLoc < index) {
								priority = mod;
								index = m.startLoc;
							}
						}
					}
					return index;
				}
			} else if (node is ClassNode) {
				// Class directives go at the recorded modifiers place, padded with a space on both
				// sides.
				text = " " + text + " ";
				return ((ClassNode)node).modifiersPlace;
			} else if (node is PropertyNode && p == SciProperty.Static) {
				text = text + " ";
				return node.nonAttrStart;
			} else if (node.directives != null) {
				text = text + " ";
				return node.directives.startLoc;
			} else {
				text = text + ";";
				return node.endLoc;
			}
		}

		/// <summary>
		/// Finds an existing directive that the new one should overwrite instead of joining: for
		/// classes any final/sealed or abstract, for methods gaining virtual or dynamic any virtual
		/// or dynamic; otherwise null.
		/// </summary>
		private static Modifier modifier_to_replace(NamedNode nn, SciProperty p) {
			SciPropertiesAsFlags value = 0;
			if (nn is ClassNode) {
				value = (SciPropertiesAsFlags.Final | SciPropertiesAsFlags.Abstract);
			} else if (nn is MethodNode && (p == SciProperty.Dynamic || p == SciProperty.Virtual)) {
				value = (SciPropertiesAsFlags.Dynamic | SciPropertiesAsFlags.Virtual);
			} else {
				return null;
			}

			for (Modifier m = nn.directives; m != null; m = m.next) {
				SciPropertiesAsFlags modifierFlags = NodeModifierToProperty(m);
				if ((modifierFlags & value) != 0) {
					// If the next directive starts inside this one's range, the returned
					// directive's endLoc is shortened to just before it; this changes the parse
					// node itself.
					if (m.next != null && m.next.startLoc < m.endLoc
						&& m.next.startLoc > m.startLoc)
						m.endLoc = m.next.startLoc - 1;
					return m;
				}
			}
			return null;
		}

		internal static void InsertProperty(NamedNode nn, SciProperty p, Helper h, IFileUpdater fu) 
		{
			// Adds property p unless a directive already sets its bit: a conflicting directive
			// found by modifier_to_replace is overwritten, otherwise the text is pasted at
			// PropertyPastePosition. The keyword text depends on whether the node is a member and
			// whether it is a field.
			for (Modifier m = nn.directives; m != null; m = m.next) {
				SciPropertiesAsFlags modifierFlags = NodeModifierToProperty(m);
				if (((ulong)modifierFlags & (0x1UL << (int)p)) != 0)
					return;
			}
			string text = DelphiStrings.GetPropertyText(p, h.Identification.isMember(nn.Convert()), nn.kind == Node.Kind.Field);
			Modifier mod = modifier_to_replace(nn, p);
			if (mod != null) {
				fu.Replace(mod.startLoc, mod.endLoc, text);
			} else {
				int pos = PropertyPastePosition(nn, p, ref text);
				fu.Replace(pos, pos, text);
			}
		}
		#endregion property insert

		// can add like comma separated decl
		internal static void CollectCommaSeparatedNames(ArrayList target, Node names) {
			// Flattens a left-nested Comma tree into the names in source order, skipping Error
			// nodes. E.g. a, b, c parses as Comma(Comma(a, b), c); the loop collects c then b,
			// then adds a, and the reversal yields a, b, c.
			ArrayList accum = new ArrayList();
			for (; names != null && names.kind == Node.Kind.Comma; names = ((BinaryOp)names).left) {
				if (((BinaryOp)names).right != null && ((BinaryOp)names).right.kind != Node.Kind.Error)
					accum.Add(((BinaryOp)names).right);
			}
			if (names != null && names.kind != Node.Kind.Error)
				accum.Add(names);
			accum.Reverse();
			target.AddRange(accum);
		}

		// can add only complete types
		internal static void CollectTypeSectionElements(ArrayList list, SectionNode sect) {
			// Appends the complete type declarations of a type section: non-forward aggregates,
			// enums, delegates and aliases whose type is valid; all other kinds are ignored.
			if (sect.kind == Node.Kind.TypeSection && sect.nodes != null && sect.nodes.kind == Node.Kind.List) {
				foreach (Node n in sect.nodes)
					switch (n.kind) {
						case Node.Kind.Class:
						case Node.Kind.ClassHelper:
						case Node.Kind.ClassOf:
						case Node.Kind.Record:
						case Node.Kind.Interface:
						case Node.Kind.DispInterface:
							if (!((AggregateNode)n).forward) list.Add(n);
							break;

						case Node.Kind.Enum:
						case Node.Kind.Delegate:
							list.Add(n);
							break;

						case Node.Kind.BasicType:
							if (((BasicTypeNode)n).typeDecl != null && ((BasicTypeNode)n).typeDecl.kind != Node.Kind.Error) {
								list.Add(n); // for ArrayOf/PointerTo
							}
							break;
						case Node.Kind.TypeType:
						case Node.Kind.VariantRecordField:
						case Node.Kind.RecordCaseSection:
						case Node.Kind.RecordVarSection:
						case Node.Kind.ClassSection:
							break;
					} // switch
			} // if needed section
		}

		/// <summary>
		/// Collects a class body's members: methods, constructors, destructors, properties and
		/// GUIDs directly, each field name separately, and complete types from nested sections.
		/// </summary>
		internal static void CollectClassTypeBody(ArrayList list, NodeList members) {
			foreach (Node n in members)
				if (n is ClassSectionNode) {
					foreach (Node mbr in n)
						switch (mbr.kind) {
							// directly
							case Node.Kind.Method:
							case Node.Kind.Ctor:
							case Node.Kind.Dtor:
							case Node.Kind.Property:
							case Node.Kind.Guid:
								list.Add(mbr);
								break;

							// fields are comma sep
							case Node.Kind.Field: {
									FieldNode field = (FieldNode)mbr;
									CollectCommaSeparatedNames(list, field.name);
									break;
								}
						}
				} else if (n is SectionNode) {
					CollectTypeSectionElements(list, (SectionNode)n);
				}
		}

		/// <summary>
		/// Tells whether fwd declares meth: names must match ignoring case, and parameter lists
		/// must both be absent or have the same count with matching modifier, name and type name at
		/// each position; any non-formal parameter fails the match.
		/// </summary>
		internal static bool isForwardFor(MethodNode fwd, MethodNode meth) {
			if (String.Compare(Node.NameOf(fwd.name), Node.NameOf(meth.name), true) != 0)
				return false;
			if (fwd.parms != null && meth.parms != null) {
				if (fwd.parms.Count != meth.parms.Count)
					return false;
				for (int i = 0; i < fwd.parms.Count; i++) {
					FormalParamNode cf = fwd.parms[i] as FormalParamNode;
					FormalParamNode cm = meth.parms[i] as FormalParamNode;
					if (cf == null || cm == null) return false;
					if (cf.modifier != cm.modifier) return false;
					if (String.Compare(Node.NameOf(cf.name), Node.NameOf(cm.name), true) != 0) return false;
					if (String.Compare(Node.NameOf(cf.typeName), Node.NameOf(cm.typeName), true) != 0) return false;
				}
			} else if (fwd.parms != null || meth.parms != null) {
				return false;
			}
			return true;
		}

		internal static void CollectGlobalDeclarations(ArrayList list, NodeList members, bool impl, NodeList ifacemembers) {
			// Gathers global names: constants and resource strings by name, var and threadvar
			// names one per comma entry, and global routines. A routine whose forward declaration
			// is found in ifacemembers gets forwardnode set, so this call also links the two.
			foreach (Node n in members)
				switch (n.kind) {
					case Node.Kind.VarSection:
					case Node.Kind.ThreadVarSection:
					case Node.Kind.ConstSection:
					case Node.Kind.ResourceStrSection: {
							foreach (Node c in n)
								switch (c.kind) {
									case Node.Kind.ResourceString:
									case Node.Kind.Const: list.Add(((NamedNode)c).name); break;
									case Node.Kind.ThreadVar:
									case Node.Kind.Var: CollectCommaSeparatedNames(list, ((VariableNode)c).name); break;
								}
							break;
						}
					case Node.Kind.Method: {
							MethodNode md = (MethodNode)n;
							if (md.IsGlobal()) {
								if (ifacemembers != null) {
									foreach (Node nf in ifacemembers) {
										if (nf.kind == Node.Kind.Method && ((MethodNode)nf).IsForward() && isForwardFor((MethodNode)nf, md)) {
											md.forwardnode = (MethodNode)nf;
											break;
										}
									}
								}
								list.Add(md);
							}
							break;
						}
				}
		}

		// only forwards
		internal static void CollectTypeSectionObjects(SectionNode sect, ArrayList list) {
			// Collects forward-declared aggregates of a type section, the counterpart of
			// CollectTypeSectionElements.
			if (sect.kind == Node.Kind.TypeSection && sect.nodes != null && sect.nodes.kind == Node.Kind.List) {
				foreach (Node n in sect.nodes) {
					switch (n.kind) {
						case Node.Kind.Class:
						case Node.Kind.ClassHelper:
						case Node.Kind.Record:
						case Node.Kind.Interface:
						case Node.Kind.DispInterface:
							if (((AggregateNode)n).forward) list.Add(n);
							break;
					}
				}
			}
		}

		// only forwards
		internal static void CollectClassObjects(AggregateNode cl, ArrayList list) {
			// Searches only the nested type sections of a class for forward declarations.
			if (cl.members != null && cl.members.kind == Node.Kind.List) {
				foreach (Node n in cl.members) {
					switch (n.kind) {
						case Node.Kind.TypeSection:
							CollectTypeSectionObjects((SectionNode)n, list);
							break;
					}
				}
			}
		}

		// forwards + type sections
		internal static void CollectGlobalObjects(NodeList decls, ArrayList list) {
			// Only type sections in the declaration list are searched for forward declarations.
			if (decls != null && decls.kind == Node.Kind.List) {
				foreach (Node n in decls) {
					switch (n.kind) {
						case Node.Kind.TypeSection:
							CollectTypeSectionObjects((SectionNode)n, list);
							break;
					}
				}
			}
		}

		// only forwards
		internal static void CollectUnitObjects(NodeList decls, ArrayList list) {
			// Collects routines from a declaration list that IsForward reports as forward
			// declarations.
			if (decls != null && decls.kind == Node.Kind.List) {
				foreach (Node n in decls) {
					switch (n.kind) {
						case Node.Kind.Method: {
								MethodNode mn = (MethodNode)n;
								if (mn.IsForward()) {
									list.Add(n);
								}
								break;
							}
					}
				}
			}
		}

		// only implementations
		internal static void CollectImplementations(NodeList decls, ArrayList list) {
			// Collects routines, constructors and destructors that IsImplementation reports as
			// implementations.
			if (decls != null && decls.kind == Node.Kind.List) {
				foreach (Node n in decls) {
					switch (n.kind) {
						case Node.Kind.Method:
						case Node.Kind.Ctor:
						case Node.Kind.Dtor: {
								MethodNode mn = (MethodNode)n;
								if (mn.IsImplementation()) {
									list.Add(n);
								}
								break;
							}
					}
				}
			}
		}

		internal static void CollectRecordCaseSection(ArrayList list, RecordCaseSection sect) {
			// Collects the field names of a variant record part: the case selector's name when it
			// is an Unresolved node, then the comma-separated names of each variant's fields,
			// descending into nested case sections recursively.
			if (sect == null || sect.kind != Node.Kind.RecordCaseSection) {
				return;
			}

			if (sect.caseTypeDecl != null && sect.caseTypeDecl.kind == Node.Kind.VariantRecordField) {
				VariantRecordFieldDecl vard = (VariantRecordFieldDecl)sect.caseTypeDecl;
				if (vard.name != null && vard.name.kind == Node.Kind.Unresolved) {
					list.Add(vard.name);
				}
			}
			if (sect.caseOf != null) {
				foreach (RecordVariantSection sct in sect.caseOf) {
					if (sct != null && sct.fieldList != null && sct.fieldList.kind == Node.Kind.List) {
						foreach (Node f in sct.fieldList) {
							if (f != null)
								switch (f.kind) {
									case Node.Kind.VariantRecordField:
										CollectCommaSeparatedNames(list, ((VariantRecordFieldDecl)f).name);
										break;
									case Node.Kind.RecordCaseSection:
										CollectRecordCaseSection(list, (RecordCaseSection)f);
										break;
								}
						}
					}
				}
			}
		}

		#region Replacing segments
		// changes impl when declaration methed signature is updated
		public static void TransformHeading(MethodNode mn, string new_kw, string new_type, IFileUpdater fu) {
			// Switches a routine heading between procedure and function form. Without a return
			// type, new_type is inserted after the parameters or the name and the word procedure
			// is replaced by new_kw; with one, the return type is replaced or removed and the word
			// function is replaced. The replaced length follows the current form, so procfunc_pos
			// must point at that keyword.
			if (mn.returnType == null) {
				if (new_type != null) {
					int at = mn.parms != null ? mn.parms.endLoc : mn.name.endLoc;
					fu.Replace(at, at, ": " + new_type + " ");
				}
				fu.Replace(mn.procfunc_pos, mn.procfunc_pos + "procedure".Length, new_kw);
			} else {
				fu.Replace(mn.returnType.startLoc, mn.returnType.endLoc, new_type != null ? ": " + new_type : String.Empty);
				fu.Replace(mn.procfunc_pos, mn.procfunc_pos + "function".Length, new_kw);
			}
		}
		#endregion

		#region DeleteVariables
		static void CollectLocalVarsAndVarlines(ArrayList list, ArrayList var_lines, SectionNode sect) {
			// Appends constants and each var name to list, and the whole declaration lines to
			// var_lines, in section order.
			if (sect.nodes != null && sect.nodes.kind == Node.Kind.List) {
				foreach (Node n in sect.nodes)
					switch (n.kind) {
						case Node.Kind.Const:
							list.Add(((ConstNode)n).name);
							var_lines.Add(n);
							break;
						case Node.Kind.Var:
							CollectCommaSeparatedNames(list, ((NamedNode)n).name);
							var_lines.Add(n);
							break;
					}
			}
		}

		// The following nodes can get changes when eliminating variables
		// - start of the first var section before the first variable,
		//   or that section if after removal it's empty
		// - variable sections with removed variables not followed by removed variable section
		// - variables that are followed in the same section by deleted variables
		//   (including removed ones)
		// @warning resulting SciTextPositions can contain overlaps
		internal static IEnumerable GetDeletePositionsForLocalVars(MethodBodyBlock code_block, ArrayList nodes, bool keep_first_varsect) {
			// Returns ranges to erase so that the local constants and variables listed in nodes
			// disappear from a routine's declaration sections. Each var or const section is
			// handled on its own: if every name in it is listed, the whole section goes, or only
			// the part after the var keyword for the first var section when keep_first_varsect is
			// set; otherwise lines and parts of lines are chosen.
			ArrayList local_decls = new ArrayList();
			Block blk = null;
			ArrayList of = new ArrayList();
			ArrayList var_lines = new ArrayList(16);
			int var_sect_count = 0;

			if (blk.declSections != null && blk.declSections.kind != Node.Kind.Error) {
				foreach (Node n in blk.declSections)
					switch (n.kind) {
						case Node.Kind.VarSection:
						case Node.Kind.ConstSection:
							// merges consecutive deletions
							if (n.kind == Node.Kind.VarSection)
								var_sect_count++;
							// var_sect_count counts var sections only, so keep_first_varsect
							// spares the keyword of the first var section even when const sections
							// come before it.
							CollectLocalVarsAndVarlines(of, var_lines, (SectionNode)n);
							// section is entirely deleted ?
							bool left = true;
							// left ends up true only when every collected name of this section is
							// in nodes.
							foreach (Node loc_var in of) {
								if (nodes.IndexOf(loc_var) == -1) {
									left = false;
									break;
								}
							}
							if (!left) {
								foreach (Node that in var_lines) {
									// A const line is removed whole when its name is listed.
									if (that.kind == Node.Kind.Const) {
										if (nodes.IndexOf(((ConstNode)that).name) != -1)
											local_decls.Add(new SciTextPositions(that.startLoc, that.endLoc));
									} else {
										VarNode varnode = (VarNode)that;
										bool removeline = true;
										// A var line is removed whole only when none of its names
										// survives.
										foreach (Node node in of) {
											if (node.kind == Node.Kind.Unresolved && ((Unresolved)node).context == varnode && nodes.IndexOf(node) == -1) {
												removeline = false;
												break;
											}
										}

										if (!removeline) {
											// remove only part of variable line
											int sp = -1; // start
											int ep = -1; // accumulated end
											// count is 0 until a surviving name is seen and 1
											// afterwards. E.g. names a, b, c with only b kept: a
											// sets sp to a's start; b adds (a.start, b.start) and
											// sets sp and ep to b's end; c moves ep to c's end;
											// after the loop (b.end, c.end) is added, taking the
											// comma before c with it.
											int count = 0;
											foreach (Node node in of) {
												if (node.kind == Node.Kind.Unresolved && ((Unresolved)node).context == varnode) {
													bool ours = nodes.IndexOf(node) != -1;
													switch (count) {
														case 0: // NEW
															if (ours) {
																if (sp == -1) sp = node.startLoc;
															} else {
																// Leading deleted names are cut up to the start of
																// the first survivor, which removes their trailing
																// commas.
																if (sp >= 0) local_decls.Add(new SciTextPositions(sp, node.startLoc));
																count = 1;
																ep = sp = node.endLoc;
															}
															break;
														case 1: // FOUND
															// A surviving name closes the pending run that
															// started at the previous survivor's end, so the
															// comma before each deleted name is removed with it.
															if (!ours) {
																if (sp < ep)
																	local_decls.Add(new SciTextPositions(sp, ep));
																sp = node.endLoc;
															}
															ep = node.endLoc;
															break;
													}
												}
											}
											// A trailing run of deleted names is emitted after the
											// loop.
											if (sp < ep && sp != -1 && ep != -1) {
												local_decls.Add(new SciTextPositions(sp, ep));
											}
										} else {
											// remove whole variable line
											local_decls.Add(new SciTextPositions(varnode.startLoc, varnode.endLoc));
										}
									}
								}
							} else {
								// all section is removed
								if (keep_first_varsect && n.kind == Node.Kind.VarSection && var_sect_count == 1) {
									// remove only below the `var` keyword
									local_decls.Add(new SciTextPositions(n.startLoc + "var".Length, n.endLoc));
								} else {
									// remove with `var` keyword
									local_decls.Add(new SciTextPositions(n.startLoc, n.endLoc));
								}
							}
							// Per-section state is reset so the names of one section never affect
							// the next.
							of.Clear();
							var_lines.Clear();
							break;

						default:
							break;
					}
			}
			return local_decls;
		}
		#endregion

		/// <summary>
		/// Empty constructor; every member of the class is static.
		/// </summary>
		public NodeHelper() {
		}
	}
} // Elrevia.SCI.Impl.Delphi.ParserImpl
