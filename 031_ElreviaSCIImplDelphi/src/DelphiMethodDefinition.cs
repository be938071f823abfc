/*
 * Provides a read-only object for a Delphi routine body written outside its class. The object
 * lazily binds itself to its parse-tree MethodNode and to the declared member it implements, then
 * hands most element queries to that member. Nodes are bound for every definition in the file at
 * once: the method nodes of the first file-or-namespace element are given, in order, to the
 * DelphiMethodDefinition objects of the first namespace declaration. Each bound node is stamped
 * with the compilation unit node it came from, so a reparse leads to a rebind. The member is found
 * by comparing case-insensitive signatures built from the definition and from each candidate
 * method.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	using Elrevia.Delphi;

	public class DelphiMethodDefinition : SourceObjectBase, SciMemberDefinition, SciFunction {
		/// <summary>
		/// Cache for the member this body implements, filled lazily by the Member getter or set
		/// through its internal setter.
		/// </summary>
		private SciMember myMember = null;
		private MethodNode myNode = null;
		/// <summary>
		/// Compilation unit node that was current when myNode was bound; IsValidNode compares it by
		/// reference to detect a reparse.
		/// </summary>
		private INode myCUN = null;

		public DelphiMethodDefinition(SourceFile file, SourceObject owner) : base(file, owner) {}

        public override void Dispose() {
            myMember = null;
            myNode = null;
            myCUN = null;
            base.Dispose();
        }

        protected override SourceObjectBase Copy() {
            return null;
        }

        /// <summary>
        /// Rebinds when no node is cached or the cached one belongs to an older compilation unit;
        /// may still return null if the rebind assigns nothing to this object.
        /// </summary>
        internal MethodNode DefinitionNode {
			get {
                if(myNode == null || !IsValidNode())
                    CorrespondDefinitionsWithNodes();
                return myNode;
			}
		}

		internal void setNode(MethodNode node, INode cun) {
			myNode = node;
            myCUN = cun;
		}

		/// <summary>
		/// The casts to object force a reference comparison, so an overloaded equality operator on
		/// the node type cannot make an old tree look current.
		/// </summary>
		private bool IsValidNode() {
			if(myNode != null) {
				using(IFileUpdater updater = file.GetUpdater()) {
					if((object)updater.CompilationUnitNode == (object)myCUN) return true;
				}
			}
			return false;
		}

		public override bool ReadOnly { get {	return true; } }

		/// <summary>
		/// At Header level the definition itself is the answer; otherwise a MethodBodyBlock is
		/// built anew on each call, and an offset inside its range (both ends included) is passed
		/// down to it, falling back to this definition when nothing deeper is found.
		/// </summary>
		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) {
			if(level == SciObjectAtPositionLevel.Header) return this;
			DeepObjects.MethodBodyBlock	body = new DeepObjects.MethodBodyBlock(file, this, DefinitionNode, ContainingScope);
			SciTextPositions pos = body.GetPositions();
			if(pos.StartOffset <= offset && pos.EndOffset >= offset) {
				SciObject obj = body.ObjectAtPosition(offset);
				if(null != obj) return obj;
			}
			return this;
		}

        /// <summary>
        /// Without a bound node the range is the empty span 0..0.
        /// </summary>
        public override Elrevia.SCI.SciTextPositions GetPositions() {
            Node node = DefinitionNode;
            if(null != node) return new SciTextPositions(node.startLoc, node.endLoc);
            return new SciTextPositions(0, 0);
        }

		/// <summary>
		/// Relies on the method nodes and the DelphiMethodDefinition children appearing in the same
		/// order, and on there being at least as many nodes as definitions, because the nth
		/// definition takes nodes[n].
		/// </summary>
		private void CorrespondDefinitionsWithNodes() {
			System.Collections.Generic.List<MethodNode> nodes = new System.Collections.Generic.List<MethodNode>();

			SourceNamespaceDeclaration nsdecl = (SourceNamespaceDeclaration)AlgUtil.Nth(file.childs, 0);
			using(IFileUpdater updater = file.GetUpdater()) {
				INode cun = (INode)AlgUtil.Nth(file.project.Helper.ChildPerformer.FileOrNamespaceElements(updater.CompilationUnitNode), 0);
				System.Collections.IEnumerable methodsSRC = file.project.Helper.ChildPerformer.Objects(cun);
				foreach(INode mn in methodsSRC) {
					MethodNode node = NewParserHelper.Convert(mn) as MethodNode;
					if(node != null) nodes.Add(node);
				}

				int index = 0;
				foreach(object child in nsdecl.objects) {
					DelphiMethodDefinition methodDefinition = child as DelphiMethodDefinition;
					if(methodDefinition != null) {
						// Stamps each node with updater.CompilationUnitNode, not the local cun,
						// because IsValidNode later compares against exactly that value.
						methodDefinition.setNode(nodes[index], updater.CompilationUnitNode);
						++index;
					}
				}
			}
		}

		private void CorrespondDefinitionsWithDeclarations() {
			System.Collections.Generic.List<SciMember> members = new System.Collections.Generic.List<SciMember>();

			SourceNamespaceDeclaration nsdecl = (SourceNamespaceDeclaration)AlgUtil.Nth(file.childs, 0);
			using(IFileUpdater updater = file.GetUpdater()) {
				INode cun = (INode)AlgUtil.Nth(file.project.Helper.ChildPerformer.FileOrNamespaceElements(updater.CompilationUnitNode), 0);
				System.Collections.IEnumerable methodsSRC = file.project.Helper.ChildPerformer.Objects(cun);
				foreach(INode mn in methodsSRC) {
					MethodNode node = NewParserHelper.Convert(mn) as MethodNode;
					if(node != null) {
						SciMember member = GetMember(node, nsdecl);
						members.Add(member);
					}
				}

				int index = 0;
				foreach(object child in nsdecl.objects) {
					DelphiMethodDefinition methodDefinition = child as DelphiMethodDefinition;
					if(methodDefinition != null) {
						methodDefinition.Member = members[index];
						++index;
					}
				}
			}
		}

		/// <summary>
		/// For a dotted name such as "TOuter.TInner.Foo", the class path "TOuter.TInner" is
		/// resolved part by part, case-insensitively: "TOuter" is looked up among the namespace's
		/// objects, then "TInner" among that class part's objects. Inside the class found, the
		/// first SciMethod whose signature matches is returned. A name without a dot is matched
		/// against the unit class instead, and null means no match was found.
		/// </summary>
		private SciMember GetMember(MethodNode mn, SciNamespaceDeclaration nsdecl) {
			string nodename = Node.NameOf(mn.name);
			int pos = nodename.LastIndexOf('.');
			if(pos != -1) {
				string clsname = nodename.Substring(0, pos);
				SciClassPart found = null;
				foreach(string clsnamepart in clsname.Split('.')) {
					System.Collections.IEnumerable set = (found == null) ? nsdecl.Objects : found.Objects;
					found = null;
					foreach(SciObject obj in set) {
						if(obj is SciClassPart && String.Compare(((SciClassPart)obj).CorrespondingClass.Name, clsnamepart, true) == 0) {
							found = (SciClassPart)obj;
							break;
						}
					}
					// Any missing path part ends the walk with found null, so no method lookup is
					// done.
					if(found == null) break;
				}
				if(found != null) {
					string sgn = buildSignature(mn, nodename);
					using(IFileUpdater updater = file.GetUpdater()) {
						foreach(SciObject obj in found.Objects) {
							if(obj is SciMethod) {
								MethodNode method;
								method = NewParserHelper.Convert(updater.Get(obj)) as MethodNode;
								string sig = buildSignature(method, null);
								if(method != null && String.Compare(sig, sgn, true) == 0)
									return (SciMethod)obj;
							}
						}
					}
				}
			} else {
				// Classless function in unit implementation file matches unit class from interface file only
				SciClass unitclass = null;
				foreach(SciClass cls in nsdecl.Classes) {
					if(cls.Kind == SciElementKind.otUnitClass) {
						unitclass = cls;
						break;
					}
				}
				if(unitclass == null) return null;

				string sgn = buildSignature(mn, nodename);
				using(IFileUpdater updater = file.GetUpdater()) {
					foreach(SciMethod meth in unitclass.Methods) {
						MethodNode method;
						method = NewParserHelper.Convert(updater.Get(meth)) as MethodNode;
						string sig = buildSignature(method, null);
						if(method != null && String.Compare(sig, sgn, true) == 0)
							return meth;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the key used for matching, e.g. "TList.Add" with two generic parameters gives
		/// "Add&lt;2&gt;(" + the parameter signature + ")", and "static" is appended for a class
		/// static method carrying the static directive. A null name means the node's own name is
		/// used.
		/// </summary>
		private string buildSignature(MethodNode mn, string name) {
			System.Text.StringBuilder sgn = new System.Text.StringBuilder();
			if (name == null) name = Node.NameOf(mn.name);
			int pos = name.LastIndexOf('.');
			// Only the last dotted part is kept; a dot at index 0 leaves the name unchanged.
			if (pos > 0)
				name = name.Substring(pos + 1);
			sgn.Append(name);
			if (mn.name.GenericParms != null && mn.name.GenericParms.ParamCount > 0)
				sgn.Append("<").Append(mn.name.GenericParms.ParamCount).Append(">");
			else
			{
				// For a dotted name the generic parameters can sit on the right operand, so that
				// side is checked when the name node has none.
				BinaryOp binNode = mn.name as BinaryOp;
				if (binNode != null && binNode.right != null && binNode.right.GenericParms != null && binNode.right.GenericParms.ParamCount > 0)
					sgn.Append("<").Append(binNode.right.GenericParms.ParamCount).Append(">");
			}
			string parms = NewResolver.getParametersSignature(mn.type.Symbol, base.Project, this);
            sgn.Append("(").Append(parms).Append(")");
            if(mn.kind == Node.Kind.classStaticMethod &&
                mn.directives != null && mn.directives.Contains(Modifiers.static_)) {
                sgn.Append("static");
            }
			return sgn.ToString();
		}

		/// <summary>
		/// A null lookup result is not cached, so each later read repeats the GetMember search.
		/// </summary>
		public SciMember Member  {
			get	{
				if(myMember == null) {
					SourceNamespaceDeclaration decl = (SourceNamespaceDeclaration)AlgUtil.Nth(file.childs, 0);
					myMember =  GetMember(DefinitionNode, decl);
				}
				return myMember;
			}
			internal set { myMember = value; }
		}

		public SciTagList TagList { get { return null; } }

		public bool CanSetReturnType(SciType value) { throw new Exception("The method or operation is not implemented."); }
		public SciType ReturnType {
		  get { return ((SciMethod)Member).ReturnType; }
		  set { throw new Exception("The method or operation is not implemented."); }
		}
		public SciParameterList ParameterList { get { return ((SciMethod)Member).ParameterList; } }
		public SciThrowList ThrowList { get { return ((SciMethod)Member).ThrowList; } }
		public bool StateCorrect { get { throw new Exception("The method or operation is not implemented."); } }
		public SciCodeBlock Body {
		  get { return ((SciMethod)Member).Body; }
		  set { throw new Exception("The method or operation is not implemented."); }
		}
		public bool CanSetBody(SciCodeBlock block) { throw new Exception("The method or operation is not implemented."); }
		public string QualifiedName { get { return Member.QualifiedName; } }
		public SciElementKind Kind { get { return Member.Kind; } }
		public string Name {
		  get { return Member.Name; }
		  set { throw new Exception("The method or operation is not implemented."); }
		}
		public SciProperties SciProperties { get { return Member.SciProperties; } }
		public string DeclarationText { get { throw new Exception("The method or operation is not implemented."); } }
		public bool Deleted { get { throw new Exception("The method or operation is not implemented."); } }
		public long TimeStamp { get { throw new Exception("The method or operation is not implemented."); } }

		public void VisitReferences(SciReferenceVisitor visitor) { throw new Exception("The method or operation is not implemented."); }
		public void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) { throw new Exception("The method or operation is not implemented."); }
		public void VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly) { throw new Exception("The method or operation is not implemented."); }
		public bool CanSetName(string name) { throw new Exception("The method or operation is not implemented."); }
		public bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before) { throw new Exception("The method or operation is not implemented."); }
		public SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before) { throw new Exception("The method or operation is not implemented."); }

		public bool IsPersistent { get { return Member.IsPersistent; } }
	}
}
