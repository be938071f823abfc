using System;
using System.Collections;
using Elrevia.Delphi.Parser.Internals;


namespace Elrevia.Delphi
{

	[System.Serializable]
	public class Node: Elrevia.Studio.Delphi.STAPI.IDelphiNode, IEnumerable
	{
		// ATTENTION!
		// ONLY Nodes which are deciated to provide editing/refactoring functionality (like UsesNode, EnumNode, etc.)
		// are pretended to be ReNodable (i.e. contain Undo code information in AST).
		// All other noder shouldn't contain it, because re-noding depends on fact that AST has to contain up-to-date information only.
		public enum Kind {
			Unknown,
			Unit,
			Program,
			Library,
			Package,
			EmptyUnit,
			Namespace,
			ProgramBlock,
			ProgramTitle,
			InterfaceSection,
			ImplementationSection,
			UsesClause,
			VarSection,
			ThreadVarSection,
			ConstSection,
			TypeSection,
			LabelSection,
			ResourceStrSection,
			ExportsSection,
			Class,
			ClassHelper,
			BasicType,
			TypeType,
			ClassOf,
			Record,      
			RecordVarSection,
			RecordCaseSection,
			VariantRecordField,// Recordfield-with-variant, recordcase-type
			ClassSection,
			Interface,  
			DispInterface, 
			Enum,
			Set,
			Array,
			ArrayRange,
			Guid,
			Const, // RENODABLE
			Field, // RENODABLE
			Property, // RENODABLE
			ExplicitImplementation,
			Method,
			AnonymousMethod,
			Delegate,
			Ctor, // RENODABLE
			Dtor, // RENODABLE
			ReturnType,
			Comment,
			Var,
			ThreadVar,
			OnDecl,
			ResourceString,
			Export,
			Label,
			Block,
			Compound,
			AsmCompound,
			Drop,
			If,
			EmptyStatement,
			Case,
			CaseSelector, 
			While,
			Do,
			For,
			Repeat,
			Goto,
			Exit,
			Raise,
			Try,
			On,
			Labeled,
			With,
			SetOrArray,// Ambiguity node
			Unresolved,// "ID" node
			Literal,
			Self,
			Inherited,
			AddressOf,
			PositiveOf,
			NegativeOf,
			Not,
			CastOrCall,// Ambiguity node
			Add,
			Subtract,
			Multiply,
			Divide,
			Div,
			Mod,
			Shl,
			Shr,
			GT,
			LT,
			LE,
			GE,
			Is,
			As,
			EQ,
			NE,
			And,
			Or,
			Xor,
			In,
			Paren,
			Colon,
			Assign,
			Dot,
			Deref,
			Call,
			Index,
			Comma,
			Ident,
			Type,
			FileType,
			PointerType,
			FormalParam,
			Modifier,
			List,
			ResourceNode,
			PropertySpecifiers,
			InitSection,
			SubRange,
			Attribute,
			Region,
			EndRegion,
			ConstExpr,
			UnitClass,//  Ambiguity node
			EmptyNode,
			Object,
			Statement,
			FunctionDeclaration,
			ClassMethResolution,
			EnumValue,
			ArrayForward,
			AttributeSet,
			Brackets,
			ClassForward,
			ClassKeyword,
			ClassProperty,
			ClassRef,
			Constant,
			ConstraintClass,
			ConstraintConstructor,
			ConstraintRecord,
			ConstructorDefinition,
			DestructorDefinition,
			MethodDefinition,
			ProcedureHeading,
			FunctionHeading,
			OperatorHeading,
			EnumForward,
			SetForward,
			RecordForward,
			TypedefForward,
			ExportList,
			ImportList,
			FakeCaseField,
			FakeCaseSelector,
			Fake,
			FieldSection,
			FieldSectionElement,
			Finalization,
			Initialization,
			FormatStatements,
			GenericType,
			InterfaceMapping,
			Item,
			Section,
			Map,
			MasqueradeBegin,
			MetaDecl,
			NAttrSeq,
			NAttribute,
			NAttributes,
			Op,
			RecordVariant,
			RecordDecl,
			Resolved,
			ResourceSection,
			Sequence,
			StatementList,
			TypeDeclaration,
			Tuple,
			TypeParameterItem,
			Union,
			Variant,
			VariableArray,
			VariableFormalParam,
			SourceFile,
			Name,
			Constraint,
			Decl,
			ProcedureType,
			Strict,
			Symbol,
			ParamModifier,
			RecordHelper,
			InterfaceForward,
			Error,
			Read,
			Write,
			typeList,
			UsesItem, // a uses entry with its file: Name in 'file.pas'
			array, // an array type of another form than ArrayNode; no node of this parser

			// Spellings of the same kinds used across the code
			ReturnSpec = ReturnType,
			read = Read, write = Write, classStaticMethod = Method, librarySource = Library, sectionDeclaration = TypeSection,
			UNIT = Unit, unit = Unit, UnitNode = Unit, SystemUnit = Unit,
			PROGRAM = Program, program = Program,
			LIBRARY = Library, library = Library,
			PACKAGE = Package,
			namespaceFake = Namespace, NameSpaceFake = Namespace,
			unitClassFake = UnitClass, UnitClassFake = UnitClass,
			CompoundBlock = ProgramBlock, block = ProgramBlock,
			ImplementationBlock = Block,
			interfaceSection = InterfaceSection,
			implementationSection = ImplementationSection,
			uses = UsesClause, UsesList = UsesClause, USESSECTION = UsesClause,
			usesItem = UsesItem,
			VARSECTION = VarSection, varDeclSection = VarSection,
			ThreadvarSection = ThreadVarSection,
			TYPESECTION = TypeSection,
			LABELSECTION = LabelSection,
			ResourceStringSection = ResourceStrSection, RESOURCESTRINGSECTION = ResourceStrSection,
			EXPORTSECTION = ExportsSection,
			ClassType = Class, classType = Class, classdecl = Class,
			ClassHelperType = ClassHelper, helperType = ClassHelper, RecordHelperType = RecordHelper,
			ClassRefType = ClassOf,
			ObjectType = Object, objectType = Object,
			RecordType = Record, recordType = Record, RECORD = Record, recdecl = Record,
			recorddecl = RecordDecl,
			Aggregate = ClassSection, // a class body's visibility section, as NewNodeHelper reads it
			CaseElement = RecordCaseSection, RecordCase = RecordCaseSection,
			InterfaceType = Interface, interfaceType = Interface,
			DispInterfaceType = DispInterface, dispinterfaceType = DispInterface,
			EnumType = Enum, enumType = Enum, ENUM = Enum, enumdecl = Enum, EnumList = Enum,
			enumValue = EnumValue,
			ArrayType = Array, arrayNode = Array,
			guid = Guid,
			ConstDeclaration = Const, variableConst = Const,
			FieldDeclaration = Field, VarsDeclaration = Field, field = Field, fieldDecl = Field,
			PropertyDeclaration = Property, property = Property, PROPERTY = Property,
			MethodDeclaration = Method, method = Method, procdecl = Method, PROC = Method, ProcedureDeclaration = Method,
			DELEGATE = Delegate, routine = ProcedureType,
			ConstructorDeclaration = Ctor, constructor = Ctor,
			DestructorDeclaration = Dtor, destructor = Dtor,
			VarDeclaration = Var, Variable = Var, VAR = Var, variableSpecified = Var,
			variableThreadVar = ThreadVar,
			ResourceDeclaration = ResourceString,
			LABELEXPR = Unresolved,
			COMMONSTATEMENT = Statement,
			Dotted = Dot, DottedName = Dot, fullyQualifiedName = Dot, nkQualified = Dot, QUALIFIED_EXPR = Dot, BinaryOp = Dot, symbol = Dot,
			unresolved = Unresolved, UNRESOLVED = Unresolved, ident = Unresolved, nuId = Unresolved,
			MINUS = Subtract,
			CommaList = Comma, commaList = Comma,
			LIST = List, DeclarationList = List, nodeList = List, declSections = List, AttributeList = List,
			NAMEDINDEX = UsesItem,
			fkField = Fake,
			formalParam = FormalParam, nkFormalParam = FormalParam, PARAMETER = FormalParam, nuParam = FormalParam,
			variableFormalParam = VariableFormalParam,
			variableArray = VariableArray,
			variableVariant = VariantRecordField,
			name = Name,
			initialization = InitSection,
			basicType = BasicType, TYPEDECL = BasicType, TYPE_DECLARATION = BasicType,
			typeType = TypeType,
			typeref = Type, StringType = Type, type = Type,
			File = FileType,
			pointerType = PointerType, psymbol = PointerType,
			range = SubRange,
			MethodPointer = ProcedureType, kprocedureType = ProcedureType, fake = ProcedureType, // 031's wrapper of a procedural type (FakeNode)
			constExpr = ConstExpr, constexpr = ConstExpr, cexpr = ConstExpr, nuConstant = ConstExpr,
			constraint = Constraint, genericConstraint = Constraint,
			decl = Decl,
			strict = Strict,
			value = Unresolved, // a property's read/write name
			valueMbrRef = Dot, // a property's read/write record member (a.b)
			sourceFile = SourceFile,
			EMPTY = EmptyNode, noneNode = EmptyNode, nuNull = EmptyNode, nkNoParmList = EmptyNode, cParamSignature = EmptyNode, Empty = EmptyNode,
			error = Error, ErrorOp = Error, Bad = Error
		}


		public   Kind           kind;

		// make public to allow many classes in the same library as us change it
		public   int            markLoc;
		public   int            startLoc;
		public   int            endLoc;
		public   int            fileMarker;
		public   CommentNode    comment; 
		public   Symbol         symbol;
		public   SymType        type;
		public   TypeParamsNodeList GenericParms;

		public Node (Kind kind) 
		{
			this.kind = kind;
		}
 
		public virtual int GetRawCode () 
		{
			return (int) kind;
		}
 
		/// <summary>
		/// Change fingerprint of this subtree, built from the kind and the codes of all enumerated
		/// children. Equal trees give equal codes, but different trees may still collide.
		/// </summary>
		public virtual int GetCode () 
		{
			// xor children
			int code = GetRawCode ();
			// Each child folds into the running code by rotating it left 8 bits and XOR-ing the
			// child's code, so child order matters: the same children in another order give
			// another fingerprint. Example: a code of 0x01 becomes 0x100 before the XOR.
			foreach (Node n in this) 
			{
				// Guards against a node that yields itself as a child, which would otherwise
				// recurse without end.
				if (! Object.ReferenceEquals (n, this))
					code = (code << 8 | code >> 24) ^ n.GetCode ();
			}
			return code;
		}
 
		public bool ContainsOffset (int offset)
		{
			// Both ends are inclusive, so an offset equal to endLoc counts as inside.
			return startLoc <= offset && offset <= endLoc;
		}

		/// <summary>
		/// Text form used in displays and in ToString. It joins dotted and comma names recursively,
		/// writes a null literal as "null", and returns an empty string for kinds with no name.
		/// </summary>
		public static string NameOf (Node n) 
		{
			if (n == null)
				return null;
			switch (n.kind)
			{
				case Kind.Unresolved: 
				{
					return ((Unresolved) n).name;
				}
				case Kind.Literal:
				{
					return ((Literal)n).value == null ? "null" : ((Literal)n).value.ToString();
				}
				case Kind.Dot:
				{
					return NameOf (((BinaryOp) n).left) + "." + NameOf (((BinaryOp) n).right);
				}
				case Kind.ConstExpr:
				{
					return NameOf (((ConstExprNode)n).node);
				}
				case Kind.Comma:
				{
					return NameOf ( ((BinaryOp) n).left ) + ", " + NameOf ( ((BinaryOp) n).right );
				}
				case Kind.Error:
				{
					return "<error>";
				}
				default: 
				{
					// a declaration is named by its name node
					if (n is NamedNode && ((NamedNode)n).name != null && ((NamedNode)n).name != n)
						return NameOf(((NamedNode)n).name);
					return string.Empty;
				}
			}
		}

		public override string ToString ()
		{
			string value = "(kind = " + kind + ", " + startLoc + " - " + endLoc + " )";
			if (kind == Kind.Unresolved || kind == Kind.Literal || kind == Kind.Dot || kind == Kind.Comma) 
			{
				value += " = " + NameOf (this); 
			}
			return value;
		}

		[System.Serializable]
		public class ForEachVisitor
		{
			public Visitor visitor;
			public ForEachVisitor (Visitor visitor) 
			{
				this.visitor = visitor;
			}


			public void Visit (Node node) 
			{
				if (node != null)
				{
					node.ForEach (visitor);
				}
			}
		}


		public delegate void Visitor (Node node);
		public virtual void VisitChildren (Visitor visitor) 
		{
		}

		/// <summary>
		/// Pre-order walk: the node is visited before its children, and ForEachVisitor carries the
		/// walk into every descendant, skipping null children.
		/// </summary>
		public void ForEach (Visitor visitor) 
		{
			visitor (this);
			VisitChildren (new Visitor (new ForEachVisitor (visitor).Visit));
		}

	
		/// <summary>
		/// Takes a snapshot of the direct children when it is created, so changing the tree while
		/// enumerating does not change what is returned. Current is only valid after MoveNext has
		/// returned true.
		/// </summary>
		[System.Serializable]
		public class NodeEnumerator: IEnumerator 
		{
			protected Node       node;
			protected ArrayList     children;
			protected int           index;

			public NodeEnumerator (Node node) 
			{
				this.node = node;
				children = new ArrayList ();
				node.VisitChildren (new Visitor (ChildVisitor));
				index = -1;
			}

			void ChildVisitor (Node node) 
			{
				children.Add (node);
			}

			object System.Collections.IEnumerator.Current 
			{
				get { return children [index]; }
			}

			bool System.Collections.IEnumerator.MoveNext () 
			{
				return ++index < children.Count;
			}
  
			void System.Collections.IEnumerator.Reset () 
			{
				index = -1;
			}
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return new NodeEnumerator (this);
		}
	}


	[System.Serializable]
	public class CommentNode: Node {
		public CommentNode      next;
		public CommentNode      last;
		public CommentStyle    style;
		public bool             isPostComment;

		public CommentNode (int start, int mark, int fileMarker, CommentStyle style): 
			base (Kind.Comment) 
		{
			startLoc = start;
			markLoc  = mark;
			this.fileMarker = fileMarker;
			this.style = style;
		}
	}


	[System.Serializable]
	public class ResourceNode: Node
	{
		public string fileName;

		public ResourceNode (string fileName, int start, int end, int fileMarker): 
			base (Kind.ResourceNode) 
		{
			this.fileName = fileName;
			this.startLoc = start;
			this.endLoc = end;
			this.fileMarker = fileMarker;
		}
	}

	[System.Serializable]
	public abstract class AttributableNode: Node 
	{
		public NodeList attributes;
		public int nonAttrStart;

		public AttributableNode (Kind kind): base (kind) 
		{
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (attributes != null) 
			{
				visitor (attributes);
			}
		}
	}
  

	[System.Serializable]
	public abstract class NamedNode: AttributableNode 
	{
		public   Node           name;
		public   Modifier       directives;

		public NamedNode (Kind kind, Node name): base (kind) 
		{
			this.name = name;
		}
 
		public NamedNode (Kind kind) : this (kind, null) 
		{
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (name != null) 
			{
				visitor (name);
			}
			if (directives != null) 
			{
				directives.VisitThisThenSibling (visitor);
			}
		}

		/// <summary>
		/// Appends at the tail of the singly linked directive chain, so directives keep their
		/// source order. Null is ignored. This costs linear time in the chain length.
		/// </summary>
		public void AddDirective (Modifier newDirective) 
		{
			if (newDirective != null) 
			{
				if (directives == null) 
				{
					directives = newDirective;
				}
				else 
				{
					Modifier end;
					for (end = directives; end.next != null; end = end.next) 
					{
						// loop
					}
					end.next = newDirective;
				}
			}
		}

		public void AddDirective (Modifiers m, int startLoc, int endLoc) 
		{
			var newDirective = new Modifier (m);
			newDirective.startLoc = newDirective.markLoc = startLoc;
			newDirective.endLoc = endLoc;
			AddDirective (newDirective);
		}
		public bool ContainsDirective (Modifiers m) 
		{
			return directives != null && directives.Contains (m);
		}
	
		/// <summary>
		/// Walks a comma-separated list of names and sets this node as the context of each
		/// identifier. Any other kind is ignored.
		/// </summary>
		public void FillNames (Node n) 
		{
			switch (n.kind) 
			{
				case Kind.Comma: 
				{
					var bo = (BinaryOp)n;
					FillNames (bo.left);
					FillNames (bo.right);
					break;
				}
				case Kind.Unresolved: 
				{
					var ur = (Unresolved)n;
					ur.context = this;
					break;
				}
			}
		}
	}
  

	// Scoped types and class members.
	[System.Serializable]
	public abstract class ScopedNode: NamedNode 
	{
		public ClassSectionNode sectionNode;
		public InterfaceNode ifacenode;
		public bool propertyAccessor;

		public ScopedNode (Kind kind, Node name) : base (kind, name) 
		{
		}
	}


	[System.Serializable]
	public class SectionNode : ScopedNode
	{
		public   NodeList            nodes;
		public int AfterKWPlace; // position after "var" || "const" || "type"
		public bool InClass;

		public int NewTypePastePosition
		{
			get
			{
				// An empty section pastes new types right after its keyword. Otherwise it pastes
				// at the end of the last node added.
				return this.nodes.Count == 0 ? this.AfterKWPlace : this.nodes.endLoc;
			}
		}

		public SectionNode (Node.Kind kind) 
			: base (kind, null) 
		{
			nodes = new NodeList ();
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			nodes.VisitChildren (visitor);
		}

		/// <summary>
		/// Null is ignored. The first node sets the list start and every node moves the list end,
		/// so nodes should be added in source order. Each member also gets a back-reference to this
		/// section, chosen by its node type.
		/// </summary>
		public void Add (Node n) 
		{
			if (n != null) 
			{
				if (nodes.Count == 0) 
				{
					nodes.startLoc = n.startLoc;
				}
				nodes.Add (n);
				nodes.endLoc = n.endLoc;

				var stn = n as ScopedTypeNode;
				if (stn != null) 
				{
					stn.typeSection = this;
				} 
				else 
				{
					switch (n.kind) 
					{
						case Kind.OnDecl:
							break;
						case Kind.ResourceString:
							((ResourceStringNode)n).container = this;
							break;
						case Kind.Var:
						case Kind.ThreadVar:
							((VariableNode)n).container = this;
							break;
						case Kind.Const:
							((ConstNode)n).container = this;
							break;
					}
				}
			}
		}
	}

	[System.Serializable]
	public class NodeList : Node, IEnumerable, System.Collections.Generic.IEnumerable<Node>
	{
		#region Fields (1) 

		protected ArrayList nodes;

		#endregion Fields 

		#region Constructors (2) 

		public NodeList (Kind kind) : base (kind) 
		{
		}

		public NodeList ()
			: this (Kind.List) 
		{
		}

		#endregion Constructors 

		#region Properties (2) 

		System.Collections.Generic.IEnumerator<Node> System.Collections.Generic.IEnumerable<Node>.GetEnumerator()
		{
			if (this.nodes == null)
				this.nodes = new ArrayList();
			foreach (Node n in nodes)
				yield return n;
		}

		public int Count {
			get {
				return nodes == null ? 0 : nodes.Count;
			}
		}

		public Node this [int index] {
			get {
				return (Node) nodes [index];
			}
		}

		#endregion Properties 

		#region Methods (8) 

		// Public Methods (7) 

		public void Add (Node item) 
		{
			if (item != null) 
			{
				if (nodes == null) 
				{
					nodes = new ArrayList ();
				}
				nodes.Add (item);
			}
		}

		public void Insert (int index, Node item) 
		{
			if (item != null) 
			{
				if (nodes == null) 
				{
					nodes = new ArrayList ();
				}
				// The item goes to the position given by index.
				nodes.Insert (index, item);
			}
		}

		public void Remove (Node n)
		{
			if (n != null && nodes != null) 
			{
				nodes.Remove (n);
			}
		}

		public void Clear () 
		{
			if (nodes != null) 
			{
				nodes.Clear ();
			}
		}

		public int IndexOf (Node n) 
		{
			if (nodes != null) 
			{
				return nodes.IndexOf(n);
			}
			return -1;
		}

		/// <summary>
		/// Nested NodeLists are flattened: their items are passed to the visitor directly, and the
		/// list node itself is never visited.
		/// </summary>
		public override void VisitChildren (Visitor visitor) 
		{
			if (nodes != null) 
			{
				foreach (Node nodeEnumerator in nodes) 
				{
					if(nodeEnumerator is NodeList list) 
					{
						list.VisitChildren (visitor);
					} 
					else 
					{
						visitor (nodeEnumerator);
					}
				}
			}
		}

		// Private Methods (1) 

		IEnumerator IEnumerable.GetEnumerator ()
		{
			if (this.nodes == null)
				this.nodes = new ArrayList();
			return this.nodes.GetEnumerator();
		}

		#endregion Methods 
	}

	[System.Serializable]
	public class UsesSectionNode: Node 
	{
		public UsesNode       usesClause;
		public NodeList       section;
		public int    AfterIfaceOrImpl;
		public int    insertPosition;

		public UsesSectionNode (UsesNode usesClause, NodeList section, Kind kind, int AfterIfaceOrImpl) : 
			base (kind) 
		{
			this.usesClause = usesClause;
			this.section = section;
			// Uses clauses of the implementation section are flagged so that later edits can tell
			// them apart from interface uses.
			if (kind == Kind.ImplementationSection && usesClause != null) 
			{
				usesClause.IsFromImplementation = true;
			}
			// New units go after the section keyword when there is no uses clause, and after the
			// existing clause when there is one.
			insertPosition = this.AfterIfaceOrImpl = AfterIfaceOrImpl;
			if (usesClause != null) 
			{
				insertPosition = usesClause.endLoc;
			}
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (usesClause != null) 
			{
				visitor (usesClause);
			}
			if (section != null) 
			{
				visitor (section);
			}
		}
	}

	[System.Serializable]
	public class UsesNode: Node 
	{
		public Node usesList;
		public bool IsFromImplementation;

		public UsesNode (Node usesList) : base (Kind.UsesClause) 
		{
			this.usesList = usesList;
			if (usesList != null) 
			{
				FillNames (usesList);
			}
		}

		/// <summary>
		/// Points every unit name in the list at this clause. For an "in" entry only the left side
		/// is the unit name, so the file part is skipped.
		/// </summary>
		void FillNames (Node n) 
		{
			switch (n.kind) 
			{
				case Kind.Dot : case Kind.Comma :
				{
					BinaryOp bo = (BinaryOp)n;
					FillNames (bo.left);
					FillNames (bo.right);
					break;
				}
				case Kind.Unresolved:
				{
					Unresolved ur = (Unresolved)n;
					ur.context = this;
					break;
				}
				case Kind.UsesItem:
				{
					BinaryOp bo = (BinaryOp)n;
					FillNames (bo.left);
					break;
				}
			}
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (usesList != null)
			{
				// A comma list is expanded so that each unit name is visited as a child of its
				// own.
				if (usesList.kind == Kind.Comma)
					usesList.VisitChildren (visitor);
				else
					visitor (usesList);
			}
		}
	}

	[System.Serializable]
	public class CompiledNode : NamedNode 
	{
		public string filename;
		public Hashtable enumConstants;
		public NodeList assemblyAttributes;
		[System.NonSerialized] internal Elrevia.Delphi.Parser.Internals.Binder binder;	// its names, for the units that use it

		protected CompiledNode (Kind kind, Node name, string filename) :
			base (kind, name)
		{
			this.assemblyAttributes = new NodeList() ;
			this.filename = filename;
		}

		/// <summary>
		/// Builds a unit without content. It is passed Unit and then marked EmptyUnit at once, and
		/// assemblyAttributes stays null on this path.
		/// </summary>
		public CompiledNode (string filename) 
			: base (Kind.Unit, null)
		{
			this.filename = filename;
			kind = Kind.EmptyUnit;
		}

		/// <summary>
		/// Drops the compiled unit's own name from its uses lists, so a unit never lists itself.
		/// </summary>
		public void RemoveThisFromUses ()
		{
			var unit = this as UnitNode;
			if (unit == null || name == null)
				return;
			string own = NameOf (name);
			foreach (UsesSectionNode section in new UsesSectionNode[] { unit.interfaceSection, unit.implementationSection })
			{
				if (section != null && section.usesClause != null && section.usesClause.usesList != null)
					section.usesClause.usesList = RemoveName (section.usesClause.usesList, own);
			}
		}

		static Node RemoveName (Node list, string own)
		{
			if (list == null)
				return null;
			if (list.kind == Kind.Comma)
			{
				var bo = (BinaryOp)list;
				bo.left = RemoveName (bo.left, own);
				bo.right = RemoveName (bo.right, own);
				if (bo.left == null)
					return bo.right;
				if (bo.right == null)
					return bo.left;
				return bo;
			}
			Node unitName = list.kind == Kind.UsesItem ? ((BinaryOp)list).left : list;
			return String.Compare (NameOf (unitName), own, true) == 0 ? null : list;
		}

		#region public override void VisitChildren (Visitor visitor) (1) 
/// <summary>
/// A compiled node visits neither its name nor its directives or attributes. Subclasses add their
/// own children.
/// </summary>
public override void VisitChildren (Visitor visitor) 
		{
		}

		#endregion public override void VisitChildren (Visitor visitor) 
	}

	[System.Serializable]
	public class UnitNode : CompiledNode 
	{
		public UsesSectionNode interfaceSection;
		public UsesSectionNode implementationSection;
		public InitSection initSection;

		public UnitNode (
			Node name,
			Modifier directives,
			string filename,
			UsesSectionNode iface
			)
			:
				base (Kind.Unit, name, filename)
		{
			this.directives = directives;
			interfaceSection = iface;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (interfaceSection != null) 
			{
				interfaceSection.VisitChildren (visitor);
			}
			if (implementationSection != null) 
			{
				implementationSection.VisitChildren (visitor);
			}
			if (initSection != null) 
			{
				initSection.VisitChildren (visitor);
			}
		}
	}

	[System.Serializable]
	public class PackageNode : CompiledNode 
	{
		public Node contains;	
		public Node requires;

		public PackageNode (Node name, Modifier directives, string filename) :
			base (Kind.Package, name, filename)
		{
			this.directives = directives;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (contains != null) 
			{
				visitor (contains);
			}
			if (requires != null) 
			{
				visitor (requires);
			}
		}
	}

	[System.Serializable]
	public class ProgramTitleNode: Node 
	{
		public Node title;
		public Node args;

		public ProgramTitleNode (Node title, Node args) :
			base (Kind.ProgramTitle) 
		{
			this.title = title;
			this.args = args;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (title != null) 
			{
				visitor (title);
			}
			if (args != null) 
			{
				visitor (args);
			}
		}
	}

	[System.Serializable]
	public class ProgramNode : CompiledNode 
	{
		public ProgramTitleNode titleNode; //null is allowed
		public ProgramBlock block;

		public ProgramNode (
			string      filename,
			ProgramTitleNode titleNode ,
			ProgramBlock  block
			) : base (Kind.Program, null, filename) 
		{
			this.titleNode = titleNode;
			this.block = block;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (titleNode != null) 
			{
				visitor (titleNode);
			}
			if (block != null) 
			{
				block.VisitChildren (visitor);
			}
		}
	}

	[System.Serializable]
	public class LibraryNode : CompiledNode 
	{
		public ProgramBlock block;

		public LibraryNode (
			Node name, 
			Modifier directives, 
			string filename,
			ProgramBlock block
			) : base (Kind.Library, name, filename) 
		{
			this.directives = directives;
			this.block = block;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (block != null) 
			{
				block.VisitChildren (visitor);
			}
		}
	}

	[System.Serializable]
	public class ProgramBlock: Node 
	{
		public UsesNode uses;
		public Block block;
		public int pastePosition;

		public ProgramBlock (
			UsesNode uses, 
			Block block, 
			int pastePosition
			) : base (Kind.ProgramBlock) 
		{
			this.uses = uses;
			this.block = block;
			this.pastePosition = pastePosition;
		}
		
		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (uses != null) 
			{
				visitor (uses);
			}
			if (block != null) 
			{
				visitor (block);
			}
		}
	}

	// A section in a class or interface declaration.
	[System.Serializable]
	public class ClassSectionNode : NodeList 
	{
		public Visibility visibility;
		public SectionType sectionType;
		public NodeList keywords;
		public int visibilityStart;
		public int visibilityEnd;
		public bool FirstSection;
		/// <summary>
		/// Fixed at construction to the position right after the visibility keyword.
		/// </summary>
		public readonly int InsertPosition;//place for new copmonents

		public ClassSectionNode linked_visibility; // for implementation only, for interface links from implementation
		public ClassSectionNode parent_visibility; // for interface links to implementation

		public ClassSectionNode (Visibility visibility, int afterKW) :
			base (Kind.ClassSection) 
		{
			this.visibility = visibility;
			InsertPosition = afterKW;
		}

		/// <summary>
		/// Sets the member's back-link to this section and extends the section end. startLoc is
		/// left to the caller.
		/// </summary>
		public void AddMember (ScopedNode n) 
		{
			if (n != null) 
			{
				n.sectionNode = this;
				Add (n);
				endLoc = n.endLoc;
			}
		}
	}

	[System.Serializable]
	public class ScopedTypeNode : ScopedNode 
	{
		public SectionNode typeSection;

		public ScopedTypeNode (Kind kind, Node name) :
			base (kind, name) 
		{
		}
	}

	// NOTE don't create anything derrived from AggregateNode, it is too fragile and only brings shame to the spot
	// use composition instead. Used in VariablePack and possibly others
	[System.Serializable]
	public abstract class AggregateNode : ScopedTypeNode 
	{
		public Node typeList;
		public NodeList members;
		public int end_kw_position;
		public int inheritance_position; // paste target
		public int start_body_position; // paste target
		public bool from_implementation;

		abstract public bool forward { get; }
		public bool forvard() { return forward; }
		// as 031's AggregateNode_Helper.getUsefulBodyStartPosition: never before the first member
		public int getUsefulBodyStartPosition() {
			int location = start_body_position;
			if (members != null && members.Count > 0 && location < members[0].startLoc)
				location = members[0].startLoc;
			if (members != null && members.Count >= 2 && members[0].kind == Kind.Item && members[1].kind == Kind.Section && members[0].startLoc == members[0].endLoc)
				location = members[1].endLoc;
			return location;
		}

		// This needs to be split up into member and type varieties because other records can be hooted onto the end, changing the paste target
		// as 031's AggregateNode_Helper.EndClassPastePosition: the end of the member list, before the class's "end"
		virtual public int EndClassPastePosition { get { return members != null ? members.endLoc : end_kw_position; } }

		public AggregateNode (Kind kind, Node name, Node typeList, NodeList members, bool from_implementation) 
			: base (kind, name) 
		{
			this.typeList = typeList;
			this.members = members;
			this.from_implementation = from_implementation;
		}

		/// <summary>
		/// Adds the inheritance list to the kind, using the same rotate-and-XOR step as
		/// Node.GetCode.
		/// </summary>
		public override int GetRawCode () 
		{
			int code = base.GetRawCode ();
			if (typeList != null)
				code = (code << 8 | code >> 24) ^ typeList.GetCode ();
			return code;
		}
		/// <summary>
		/// Aggregates fold in only their own raw code and attributes. Members are left out so that
		/// editing a member body does not change the fingerprint of the enclosing type.
		/// </summary>
		public override int GetCode () 
		{
			int code = GetRawCode ();
			if (attributes != null)
				foreach (Node n in attributes) 
				{
					code = (code << 8 | code >> 24) ^ n.GetCode ();
				}
			// we don't consider typelist and members here,
			// because pasting/liitng methods and class attributes is independent
			return code;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeList != null) 
			{
				typeList.VisitChildren (visitor);
			}
			if (members != null) 
			{
				members.VisitChildren (visitor);
			}
		}
	}

	// Only classes will end with an actual "forward" flag.
	[System.Serializable]
	public class ClassNode : AggregateNode 
	{
		// Put here to avoid creation of the additional "v-type" for class definition with modifiers.
		public int modifiersPlace;
		public Node forTypeId; 


		/// <summary>
		/// A class is forward when it has no member list and no end keyword was recorded. A
		/// position of 0 is taken to mean "no end keyword".
		/// </summary>
		public override bool forward { get { return (this.members == null && end_kw_position == 0); } }

		public ClassNode (Kind kind, Node typeList, NodeList members, Modifier directives, int end_kw_position, bool from_implementation) 
			: base (kind, null, typeList, members, from_implementation) 
		{
			this.directives = directives;
			this.end_kw_position = end_kw_position;
		}

		// test compiler, for forward declaration
		public ClassNode (Kind kind, bool from_implementation)
			: base(kind, null, null, null, from_implementation)
        {
        }

		/// <summary>
		/// Recomputes the paste targets: inheritance goes after the directives, or at
		/// ModifiersPlace. The body starts after the inheritance list, or after the helper's "for"
		/// type when one is present, which overrides the list.
		/// </summary>
		public void update_positions() 
		{
			inheritance_position = directives == null ? modifiersPlace : directives.endLoc;
			start_body_position = typeList == null ? inheritance_position : typeList.endLoc;
			if (forTypeId != null)
                {
				start_body_position = forTypeId.endLoc;
                }
        }

	}

	[System.Serializable]
	public class InterfaceNode : AggregateNode 
	{
		public override bool forward { get { return (this.members == null); } }

		public InterfaceNode (Node typeList, NodeList members, bool from_implementation) 
			: base (Kind.Interface, null, typeList, members, from_implementation) {
			// Assign self to all members.
			if (members != null) 
			{
				// Every member must be a ScopedNode, or the cast throws. The back-link lets
				// members find their interface.
				foreach (ScopedNode n in members) 
				{
					if (n != null) 
					{
						n.ifacenode = this;
					}
				}
			}
		}

		public void update_positions() 
		{
			start_body_position = typeList == null ? inheritance_position : typeList.endLoc;
		}
	}

	[System.Serializable]
	public class RecordNode : AggregateNode 
	{
		public NodeList variantSection; // one variant section per record
		/// <summary>
		/// When a variant section exists, new members must be pasted before it, because the variant
		/// part has to stay last in the record.
		/// </summary>
		public override int EndClassPastePosition 
		{ 
			get 
			{
				if (this.variantSection != null)
					return this.variantSection.startLoc;

				return this.end_kw_position;
			} 
		}

		/// <summary>
		/// A record counts as forward only when it has no inheritance list, no members and no
		/// variant section.
		/// </summary>
		public override bool forward { get { return this.typeList == null && this.members == null && this.variantSection == null; } }

		public RecordNode (NodeList members, Node typeList, bool from_implementation) 
			: base (Kind.Record, null, typeList, members, from_implementation) 
		{
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (this.variantSection != null) 
			{
				this.variantSection.VisitChildren (visitor);
			}
		}

		public void update_positions() 
		{
			this.start_body_position = this.typeList == null ? this.inheritance_position : this.typeList.endLoc;
		}
	}

	[System.Serializable]
	public class ClassOfNode : ClassNode 
	{
		public Node typeName;

		public ClassOfNode (Node typeName, bool from_implementation) : base (Kind.ClassOf, from_implementation) 
		{
			this.typeName = typeName;
		}

		/// <summary>
		/// A class-of reference always has a body-less form, yet it is never treated as a forward
		/// declaration.
		/// </summary>
		public override bool forward 
		{
			get { return false; }
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeName != null) 
			{
				visitor (typeName);
			}
		}
	}

	[System.Serializable]
	public class BasicTypeNode : ScopedTypeNode 
	{
		public Node typeDecl;
		public bool from_implementation;
		public bool fromVarCaseMiddle;
		public int semicolon;

		public BasicTypeNode (Node typeDecl, bool from_implementation) : base (Kind.BasicType, null) 
		{
			this.typeDecl = typeDecl;
			this.from_implementation = from_implementation;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeDecl != null) 
			{
				visitor (typeDecl);
			}
		}
	}

	[System.Serializable]
	public class TypeTypeNode : ScopedTypeNode 
	{
		public Node typeDecl;

		public TypeTypeNode (Node typeDecl) : base (Kind.TypeType, null) 
		{
			this.typeDecl = typeDecl;
		}


		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeDecl != null) 
			{
				visitor (typeDecl);
			}
		}
	}

	[System.Serializable]
	public class RecordVariantSection : Node 
	{
		public Node constExpressions;
		public Node fieldList;
		public RecordCaseSection owner;

		/// <summary>
		/// Links the variant fields back to this section. Enumeration gives the direct children of
		/// fieldList.
		/// </summary>
		public RecordVariantSection (Node constExpressions, Node fieldList) : base (Kind.RecordVarSection) 
		{
			this.fieldList = fieldList;
			this.constExpressions = constExpressions;
			if (fieldList != null) 
			{
				foreach (Node n in fieldList) 
				{
					if (n != null && n.kind == Kind.VariantRecordField) 
					{
						((VariantRecordFieldDecl)n).owner = this;
					}
				}
			}
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (constExpressions != null) 
			{
				visitor (constExpressions);
			}
			if (fieldList != null) 
			{
				visitor (fieldList);
			}
		}
	}

	[System.Serializable]
	public class RecordCaseSection : Node 
	{
		public Node caseTypeDecl;
		public NodeList caseOf;

		public RecordCaseSection (Node caseTypeDecl, NodeList caseOf) : base (Kind.RecordCaseSection) 
		{
			this.caseOf = caseOf;
			this.caseTypeDecl = caseTypeDecl;
			if (caseTypeDecl != null && caseTypeDecl.kind == Kind.VariantRecordField) 
			{
				((VariantRecordFieldDecl)caseTypeDecl).owner = this;
			}
			if (caseOf != null) 
			{
				foreach (Node n in caseOf) 
				{
					if (n != null && n.kind == Kind.RecordVarSection) 
					{
						((RecordVariantSection)n).owner = this;
					}
				}
			}
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (caseTypeDecl != null) 
			{
				visitor (caseTypeDecl);
			}
			if (caseOf != null) 
			{
				visitor (caseOf);
			}
		}
	}

	[System.Serializable]
	public class VariantRecordFieldDecl : NamedNode 
	{
		public Node typeDecl;
		public Node owner;
		public int semicolon;

		public VariantRecordFieldDecl (Node typeDecl) : base (Kind.VariantRecordField) 
		{
			this.typeDecl = typeDecl;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeDecl != null) 
			{
				visitor (typeDecl);
			}
		}
	}


	[System.Serializable]
	public class EnumNode : ScopedTypeNode 
	{
		public Node enums;
		public int startComma, endComma;
		public int membersEnd;
		public bool from_implementation;

		public EnumNode (Node enums, int startComma, int endComma, bool from_implementation)
			: base (Kind.Enum, null) 
		{
			this.enums = enums;
			if (enums != null) 
			{
				FillNames (enums);
			}
			this.endComma = endComma;
			this.startComma = startComma;
			this.from_implementation = from_implementation;
		}
		/// <summary>
		/// For "name = value" entries only the name side gets this enum as its context. Values are
		/// left alone.
		/// </summary>
		void FillNames (Node n) 
		{
			switch (n.kind) 
			{
				case Kind.EQ:
				{
					BinaryOp bo = (BinaryOp)n;
					FillNames (bo.left);
				}
					break;
				case Kind.Comma: {
					BinaryOp bo = (BinaryOp)n;
					FillNames (bo.left);
					FillNames (bo.right);
					break;
				}
				case Kind.Unresolved: {
					Unresolved ur = (Unresolved)n;
					ur.context = this;
					break;
				}
			}
		}
		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (enums != null) 
			{
				visitor (enums);
			}
		}
	}

	[System.Serializable]
	public class SetNode : ScopedTypeNode 
	{
		public Node ordinalSetType;

		public SetNode (Node ordinalSetType) : base (Kind.Set, null) 
		{
			this.ordinalSetType = ordinalSetType;
		}
		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (ordinalSetType != null) 
			{
				visitor (ordinalSetType);
			}
		}

	}

	[System.Serializable]
	public class ArrayRangeNode : Node 
	{
		public Node arrayIndex;
		public Node arrayType;
		public ArrayRangeType arangeType;

		public ArrayRangeNode (Node arrayIndex, Node arrayType, ArrayRangeType arangeType) : base (Kind.ArrayRange)
		{
			this.arrayType = arrayType;
			this.arrayIndex = arrayIndex;
			this.arangeType = arangeType;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (arrayType != null) 
			{
				visitor (arrayType);
			}
			if (arrayIndex != null) 
			{
				visitor (arrayIndex);
			}
		}
	}

	[System.Serializable]
	public class ArrayNode : ScopedTypeNode {
		public Node arrayType;
		public ArrayNodeType arrayNodeType;
		public Node dimensions; // index types or ranges between the brackets, a comma chain; null for an open array

		public ArrayNode (Node arrayType, ArrayNodeType arrayNodeType) : base (Kind.Array, null) 
		{
			this.arrayType = arrayType;
			this.arrayNodeType = arrayNodeType;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (arrayType != null) {
				visitor (arrayType);
			}
		}
	}

	[System.Serializable]
	public class FieldNode : ScopedNode 
	{
		public Node typeName;
		public Node initializer;

		public FieldNode (Node typeName, Node name, NodeList attributes, Node initializer) :
			base (Node.Kind.Field, name) 
		{
			this.typeName = typeName;
			this.attributes = attributes;
			this.initializer = initializer;
			if (name != null) 
			{
				FillNames (name);
			}
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (typeName != null) 
			{
				visitor (typeName);
			}
			if (initializer != null) 
			{
				visitor (initializer);
			}
		}
	}

	[System.Serializable]
	public class ConstExprNode : Node 
	{
		public object value;
		public bool valid;
		public Node node;
		public int deep_id;

		/// <summary>
		/// Folds the expression when the node is built. valid is set to true first because
		/// FoldExpression clears it on any unsupported form, and value is then null.
		/// </summary>
		public ConstExprNode(Node node) :
		base(Node.Kind.ConstExpr) 
		{
			this.valid = true;
			this.value = FoldExpression(node);
			this.node = node;
		}		

		object FoldExpression(Node n) 
		{
			if (n != null) 
			{
				switch (n.kind) 
				{
					case Kind.Unresolved:
						// should never contain unresolved expressions.
						break;
					case Kind.Literal: 
						return ((Literal)n).value;
					case Kind.Not: 
						{
							BinaryOp b = (BinaryOp)n;
							object o = FoldExpression(b.left);
							if (o is bool) return !(bool)o;
							break;
						}
					case Kind.And: 
					case Kind.Or: 
						{
							BinaryOp b = (BinaryOp)n;
							object o1 = FoldExpression (b.left);
							// The right side is only folded while folding is still valid and the
							// left side is a boolean. There is no short-circuit on the value
							// itself, so both sides must fold.
							if (valid && (o1 is bool)) 
							{
								object o2 = FoldExpression (b.right);
								if (o2 is bool) 
								{
									if (n.kind == Kind.And)
										return (bool)o1 && (bool)o2;
									return (bool)o1 || (bool)o2;
								}
							}
							break;
						}
					case Kind.Dot://"defined" unit name considered as dot-statement
						{
							break;
						}
					// Only defined(Symbol) is folded, and the name is matched without regard to
					// case. Its result comes from the scanner's current set of conditional
					// symbols.
					case Kind.CastOrCall: 
						//NOTE this doesn't allow other functions than "defined",
						//      to implement others, you should add code to scanner
						//(scanner have means to determine the type of expression deeper)
						BinaryOp cc = (BinaryOp)n;
						if (cc.left != null && cc.left.kind == Kind.Unresolved && cc.right != null && cc.right.kind == Kind.Unresolved)
						{
							if (String.Compare(((Unresolved)cc.left).name, "defined", true) == 0)
							{
								return Scanner.DefinedCondSymbol(((Unresolved)cc.right).name);
							}
						}
						break;
				}//switch - DOESN'T Handle Dot-chain
			}
			// Every form that is not handled, including a Not over something that is not a
			// boolean, ends here and marks the whole expression invalid.
			valid = false;
			return null;
		}

		public override void VisitChildren (Visitor visitor) 
		{
			base.VisitChildren (visitor);
			if (node != null)
				visitor (node);
		}
	}
}
