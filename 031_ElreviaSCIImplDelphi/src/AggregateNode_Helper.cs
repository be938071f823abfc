/*
 * Computes source offsets inside Delphi record, class and interface declarations where new text
 * can be pasted, and finds the member section that holds a node. The two section finders test each
 * ClassSectionNode in the type's members, by content or by visibility. The offset helpers build on
 * each other: getUsefulBodyStartPosition starts from start_body_position, which falls back to
 * inheritance_position when no ancestor list is present. endLoc and startLoc report a
 * FakeFieldNode's span as that of the field it wraps.
 */
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	using Elrevia.SCI;
	using Elrevia.SCI.Impl;
	using Elrevia.SCI.Impl.Common;

	static class AggregateNode_Helper
	{
		internal static ClassSectionNode GetClassSection(this Node anchorNode, AggregateNode classNode)
		{
			// A section matches when it holds the anchor itself, the field a FakeFieldNode anchor
			// wraps, or the node a FakeNode anchor wraps. It also matches when the anchor sits one
			// level down, directly inside a nested Section.
			return (ClassSectionNode)Elrevia.SCI.Impl.Common.AlgUtil.Find(classNode.members, delegate(object o)
			{
				Elrevia.Delphi.ClassSectionNode csn = (Elrevia.Delphi.ClassSectionNode)o;
				foreach (Node n in csn)
				{
					if (n.kind == Node.Kind.Field)
					{
						FakeFieldNode fieldNode;
						// A FakeFieldNode anchor is only compared against Field-kind nodes, by the
						// field it wraps.
						if (anchorNode is FakeFieldNode && (fieldNode = (FakeFieldNode)anchorNode).field == n)
						{
							return true;
						}
					}
					if (anchorNode is FakeNode && ((FakeNode)anchorNode).innerNode == n)
					{
						return true;
					}
					if (n == anchorNode)
					{
						return true;
					}
					if (n.kind == Node.Kind.Section)
					{
						// Only one level of nesting is searched; sections inside this Section are
						// not opened.
						foreach (Node en in ((Elrevia.Delphi.SectionNode)n).nodes)
						{
							if (en == anchorNode)
							{
								return true;
							}
						}
					}
				}
				return false;
			});
		}

		public static ClassSectionNode GetClassSectionWithVisibility(AggregateNode classNode, SciProperty visibility)
		{
			return (ClassSectionNode)Elrevia.SCI.Impl.Common.AlgUtil.Find(classNode.members, delegate(object o)
			{
				Elrevia.Delphi.ClassSectionNode csn = (Elrevia.Delphi.ClassSectionNode)o;
				// Visibility is converted to an SciProperty so it can be compared with the
				// requested value.
				if (NewNodeHelper.Visibility2Property(csn.visibility) == visibility)
				{
					return true;
				}
				return false;
			});

		}

        /// <summary> The start position to add inheritance type.
        /// </summary>
        public static int inheritance_position(Elrevia.Delphi.AggregateNode thiss)
		{
			// -1 means an inheritance list already exists; otherwise the insertion point the parser
			// recorded on the node.
			return thiss.typeList != null ? -1 : thiss.inheritance_position;
		}

		/// <summary>
		/// A declaration counts as forward when it has no body: a record with no ancestor list,
		/// members or variant part, or a class or interface with no members; class-of references
		/// and other kinds are never forward.
		/// </summary>
		public static bool forvard(Elrevia.Delphi.AggregateNode thiss)
		{
			RecordNode rn = thiss as RecordNode;
			if (rn != null)
			{
				return rn.typeList == null && rn.members == null && rn.variantSection == null;
			}
			// ClassOfNode is tested before ClassNode, so a ClassOfNode gets false here before the
			// ClassNode check is reached.
			if (thiss is ClassOfNode)
			{
				return false;
			}
			ClassNode cn = thiss as ClassNode;
			if (cn != null)
			{
				return cn.members == null;
			}
			InterfaceNode iN = thiss as InterfaceNode;
			if (iN != null)
			{
				return iN.members == null;
			}
			return false;
		}

		/// <summary>
		/// The offset before (not after as might be expected) the class definition end.
		/// </summary>
		public static int EndClassPastePosition(Elrevia.Delphi.AggregateNode thiss) 
		{
			RecordNode rcrd = thiss as RecordNode;
			if (rcrd == null)
			{
				return thiss.members.endLoc;
			}
			// Delphi requires a record's variant part to come last, so new members go in front of
			// it rather than at the end of the member list.
			if (rcrd.variantSection != null)
			{
				return rcrd.variantSection.startLoc;
			}
			return rcrd.members.endLoc;
		}

		/// A start location of the body.
		public static int start_body_position(Elrevia.Delphi.AggregateNode thiss)
		{
			// The body starts after the last header element present: for classes, forTypeId takes
			// precedence over the ancestor list, then the inheritance position. Other aggregate
			// kinds give -1.
			RecordNode rcrd = thiss as RecordNode;
			if (rcrd != null)
			{
				if (rcrd.typeList != null)
				{
					return rcrd.typeList.endLoc;
				}
				return inheritance_position(rcrd);
			}
			ClassNode clss = thiss as ClassNode;
			if (clss != null)
			{
				if (clss.forTypeId != null)
				{
					return clss.forTypeId.endLoc;
				}
				if (clss.typeList != null)
				{
					return clss.typeList.endLoc;
				}
				return inheritance_position(clss);
			}
			InterfaceNode iface = thiss as InterfaceNode;
			if (iface != null)
			{
				if (iface.typeList != null)
				{
					return iface.typeList.endLoc;
				}
				return inheritance_position(iface);
			}
			return -1;
		}
		/// <summary>
		/// The safe start of a class body in most cases.
		/// </summary>
		public static int getUsefulBodyStartPosition(Elrevia.Delphi.AggregateNode into)
		{
			// Example: if the header ends at 40 and the first member starts at 52, the result
			// moves to 52.
			int location = start_body_position(into);
			if (into.members != null && into.members.Count > 0)
			{
				if (location < into.members[0].startLoc)
				{
					location = into.members[0].startLoc;
				}
			}
			if (into.members != null && into.members.Count >= 2)
			{
				// A zero-length leading Item followed by a Section means the body really begins
				// after that section. Example: an item spanning 52..52 and a section ending at 90
				// give 90.
				if (into.members[0].kind == Node.Kind.Item && into.members[1].kind == Node.Kind.Section)
				{
					if (into.members[0].startLoc == into.members[0].endLoc)
					{
						location = into.members[1].endLoc;
					}
				}
			}
			return location;
		}
		public static int endLoc(Elrevia.Delphi.Node n)
		{
			if (n is FakeFieldNode)
			{
				return ((FakeFieldNode)n).field.endLoc;
			}
			return n.endLoc;
		}
		public static int startLoc(Elrevia.Delphi.Node n)
		{
			if (n is FakeFieldNode)
			{
				return ((FakeFieldNode)n).field.startLoc;
			}
			return n.startLoc;
		}

	}

}
