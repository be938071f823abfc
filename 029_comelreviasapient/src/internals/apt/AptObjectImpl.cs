namespace com.elrevia.sapient.internals.apt
{
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using AptComment = com.elrevia.sapient.apt.AptComment;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptMethodCallExpression = com.elrevia.sapient.apt.AptMethodCallExpression;
	using AptModel = com.elrevia.sapient.apt.AptModel;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using AptPosition = com.elrevia.sapient.apt.AptPosition;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
	using ErrorLog = com.elrevia.sapient.util.ErrorLog;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

	/// <summary>
	/// Base node of the program tree. The constants are bit flags kept in mask. Parent links are
	/// set once by buildTree, and positions, text and comments are fetched on demand through
	/// SourceAccessor.
	/// </summary>
	public class AptObjectImpl : AptObject
	{
		public const int REACHABLE = 1;
		public const int VISITED = 2;
		public const int TOP_SCOPE = (1 << 3);

		//expression-related
		public const int USED = (1 << 4);

		public const int DISJOINT_LIVE_AREA = (1 << 5);

		//method-related
		public const int CHECKED = (1 << 6);

		public const int HAS_SIDE_EFFECT = (1 << 7);

		//loop-related
		public const int FOREVER_LOOP = (1 << 8);
		public const int EXECUTED_ONCE_LOOP = (1 << 9);
		public const int ZERO_ITERATIONS_LOOP = (1 << 10);

		public const int CALLED_ALWAYS = (1 << 11);
		public const int FALL_THROUGH = (1 << 12);
		public const int ASSIGNED = (1 << 13);
		public const int OUTPUT = (1 << 14);
		public const int BY_REF = (1 << 15);
		public const int UNSAFE = (1 << 16);
		public const int OBSCURE = (1 << 17);
		public const int MULTIVAR_DECL = (1 << 18);
		public const int LOCAL_CLASS = (1 << 19); //part of two-bit representation of Declaration.
		public const int ANONYMOUS_CLASS = (1 << 20);
		//the dataflow translator's marks on the expressions whose value is read: they mean USED
		public const int RESOLVED_VALUE_USED = USED;
		public const int ARGUMENTS_CLEANED = USED;
		public const int ARGUMENTS_RESOLVED = USED;
		//set on methods and variables by the data flow graph
		public const int NO_SIDE_EFFECTS = (1 << 24);
		public const int VALUE_PROPAGATION_FAILED = (1 << 25);
		public const int POSSIBLY_UNINITIALIZED = (1 << 26);
		public const int NEED_VOLATILE_UPDATE = (1 << 27);
		public const int NEEDS_VALUE_TRANSFER = (1 << 28);

		protected internal static readonly AptClass[] EMPTY_CLASS_SET = new AptClass[0];

		private int myLanguage;
		private bool isLanguageInited = false;
		protected internal int kind;
		protected internal AptObject parent;

		/// <summary>
		/// original kind - used to store the kind of ast node for the kind->AptKind translation
		/// </summary>
		protected internal int originalKind = -1;

		/// <summary>
		/// Flags for things like VISTIED/REACHABLE as per AptObject
		/// </summary>
		protected internal int mask;
		private object ast;
		private string myText;

		public int Kind
		{
			get
			{
				return kind;
			}
		}

		/// <summary>
		/// Builds a new array on each call from whatever visitChildren reports, skipping nulls. The
		/// base class reports no children.
		/// </summary>
		public AptObject[] Children
		{
			get
			{
				SafeArrayList list = new SafeArrayList();
				visitChildren(new ChildrenCollector(list));
				return (AptObject[])list.toArray(new AptObject[list.size()]);
			}
		}

		public virtual AptPosition Position
		{
			get
			{
				return SourceAccessor.getPosition(this);
			}
		}

		public AptMethod DeclaringMethod
		{
			get
			{
				for (AptObject ancestor = getParent(); ancestor != null; ancestor = ancestor.getParent())
				{
					if (ancestor is AptMethod)
						return (AptMethod)ancestor;
				}
				return null;
			}
		}

		public AptClass DeclaringClass
		{
			get
			{
				for (AptObject ancestor = getParent(); ancestor != null; ancestor = ancestor.getParent())
				{
					if (ancestor is AptClass)
						return (AptClass)ancestor;
				}
				return null;
			}
		}

		public AptCompilationUnit CompilationUnit
		{
			get
			{
				if (this is AptCompilationUnit)
					return (AptCompilationUnit)this;

				return SourceAccessor.getCompilationUnit(this);
			}
		}

		/// <summary>
		/// Recovers the original textual representation of the node
		/// from the meta-pointer represented by AST object.
		/// 
		/// @return the original text
		/// </summary>
		public virtual string Text
		{
			get
			{
				return SourceAccessor.getText(this);
			}
		}

		public AptModel Model
		{
			get
			{
				return AptModelImpl.Instance;
			}
		}

		public virtual bool Reachable
		{
			get
			{
				return ((mask & REACHABLE) != 0);
			}
		}

		public virtual int Language
		{
			get
			{
				// The language is looked up once and cached for the life of the node.
				if (!isLanguageInited)
				{
					myLanguage = SourceAccessor.getLanguage(this);
					isLanguageInited = true;
				}

				return myLanguage;
			}
		}

		public bool DotNetLanguage
		{
			get
			{
				return SourceAccessor.IsDotNetLanguage(this);
			}
		}

		public virtual AptClass[] Exceptions
		{
			get
			{
				ExceptionClosureBuilder builder = new ExceptionClosureBuilder();
				visitChildren(builder);
				// The exceptions of all direct children are merged in a set, so each class appears
				// once. Order is not defined.
				return (AptClass[])builder.closure.ToArray(typeof(AptClass));
			}
		}

		public int Bits
		{
			set
			{
				// Only ORs bits in. Use clearBits to remove them.
				mask |= value;
			}
		}

		public int Mask
		{
			get
			{
				return mask;
			}
		}

		public object PlatformObject
		{
			get
			{
				return SourceAccessor.getPlatformObject(this);
			}
		}

		public AptObjectImpl(int kind, object ast)
		{
			this.kind = kind;
			setUnderlyingObject(ast);
		}

		/// <summary>
		/// helper method to set the serializable kind (that is, translated into AptKind)
		/// </summary>
		public int getTranslatedKind()
		{
			return originalKind;
		}

		public virtual AptObject getParent()
		{
			return parent;
		}

		public virtual void setParent(AptObject parent)
		{
			// The first parent wins, and later calls are ignored, so a node cannot be moved by
			// running buildTree again.
			if (this.parent == null)
			{
				this.parent = parent;

				//cache state we need to reconstruct from meta-pointers:
				if (ErrorLog.debug && SourceAccessor != null)
				{
					// In debug mode the source text is captured now so that ToString still shows
					// it after the underlying object has been dropped.
					myText = SourceAccessor.getText(this);
				}
			}
		}

		/// <summary>
		/// builds the tree-structure (parent/child relations) by walking through
		/// its children and calling Element.setParent(Element) for each of them
		/// 
		/// Note: this method should be called after all the children are installed into
		/// this Element.  Note: though this method works for all Elements currently,
		/// it is the responsibility of a subclass to override it if it does not conform
		/// to the standard pattern, such as AptIfElseStatementImpl
		/// </summary>
		public void buildTree()
		{
			// Must run after all children are attached. It links the whole subtree, not just the
			// direct children.
			visitChildren(new TreeBuilder(this));
		}

		public AptPackage getPackage()
		{
			for (AptObject ancestor = getParent(); ancestor != null; ancestor = ancestor.getParent())
			{
				if (ancestor.Kind == com.elrevia.sapient.apt.AptObject_Fields.PACKAGE_DECLARATION)
					return (AptPackage)ancestor;
			}
			return null;
		}

		public virtual void visit(AptVisitor visitor)
		{
			visitor.visit(this);
		}

		public virtual void visitChildren(AptVisitor visitor)
		{
		}

		public AptComment getComment(bool before)
		{
			return SourceAccessor.getComment(this, before);
		}

		public virtual void clearBits(int bits)
		{
			mask &= ~bits;
		}

		public virtual void reset()
		{
			// Clears only the traversal flags. Analysis flags such as USED or CHECKED survive a
			// reset.
			mask &= ~(REACHABLE | VISITED);
		}

		public virtual bool areBitsSet(int bits)
		{
			// True only when every requested bit is set. areBitsSet(0) is always true.
			return ((mask & bits) == bits);
		}

		public virtual AptDeclaration getTopScope()
		{
			AptObject cur = this;
			while (cur != null)
			{
				if (cur is AptDeclaration)
				{
					AptDeclaration decl = (AptDeclaration)cur;
					if (decl.isTopScope())
						return decl;
				}
				cur = cur.getParent();
			}
			return null;
		}

		/// <summary>
		/// Structural equality: same kind, same file path, same start offset and pairwise-equal
		/// children, compared recursively. This is expensive on large subtrees. GetHashCode
		/// combines the same parts so the two stay consistent.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o is AptObject)
			{
				AptObject other = (AptObject)o;
				if (kind != other.Kind)
					return false;

				//check position equality:
				AptPosition thisPos = Position;
				AptPosition otherPos = other.Position;

				//check if the positions are equal:
				if (thisPos.FilePath != otherPos.FilePath || thisPos.StartOffset != otherPos.StartOffset)
					return false;

				//check if the children is equall:
				AptObject[] thisChildren = Children;
				AptObject[] otherChildren = other.Children;
				if (thisChildren.Length != otherChildren.Length)
					return false;
				for (int i = 0; i < thisChildren.Length; i++)
				{
					if (!thisChildren[i].Equals(otherChildren[i]))
					{
						return false;
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}


		private class ChildrenCollector : AptVisitor
		{
			private SafeArrayList list;

			public ChildrenCollector(SafeArrayList list)
			{
				this.list = list;
			}

			public override void visit(AptObject obj)
			{
				if (obj != null)
				{
					list.add(obj);
				}
			}
		}

		/// <summary>
		/// Object-identity hash, for callers that need reference semantics despite the structural
		/// Equals.
		/// </summary>
		public int GetIdentityHashCode()
		{
			return base.GetHashCode();
		}

		public override int GetHashCode()
		{
			ChildrenHashCode childrenHash = new ChildrenHashCode();
			visitChildren(childrenHash);

			AptPosition thisPos = Position;
			return kind ^ thisPos.FilePath.GetHashCode() ^ thisPos.StartOffset ^ childrenHash.hashCode;
		}

		internal class TreeBuilder : AptVisitor
		{
			private AptObject parent;

			internal TreeBuilder(AptObject parent)
			{
				this.parent = parent;
			}

			public override void visit(AptObject o)
			{
				// we dont add children that have not been added to parents
				if (null != o)
				{
					// Every child reached here must be an AptObjectImpl, or the cast throws.
					AptObjectImpl element = (AptObjectImpl)o;
					AptObject curParent = parent;
					element.setParent(curParent);
					// The current node becomes the parent while its own children are visited. The
					// outer parent is restored afterwards so that siblings link to the right node.
					parent = element;

					element.visitChildren(this); // recursive call

					parent = curParent;
				}
			}
		}

		internal class ExceptionClosureBuilder : AptVisitor
		{
			internal Hashset closure = new Hashset();

			public override void visit(AptObject obj)
			{
				if (obj != null)
				{
					AptClass[] objects = obj.Exceptions;
					for (int i = 0; i < objects.Length; i++)
					{
						closure.Add(objects[i]);
					}
				}
			}
		}

		public object getUnderlyingObject()
		{
			return ast;
		}

		public override string ToString()
		{
			if (myText != null)
				return myText;

			return base.ToString();
		}

		public virtual void setUnderlyingObject(object ast)
		{
			this.ast = ast;
		}

		public virtual bool hasSources()
		{
			if (SourceAccessor != null)
				return SourceAccessor.hasSources(this);
			else
				return true;
		}

		/// <summary>
		/// helper method used in APT-element implementations - it's
		/// just a shortcut to AptModelImpl#SourceAccessor
		/// </summary>
		public AptSourceAccessor SourceAccessor
		{
			get
			{
				if (AptModelImpl.Instance != null)
					return AptModelImpl.Instance.SourceAccessor;
				else
					return null;
			}
		}

		internal class ChildrenHashCode : AptVisitor
		{
			internal int hashCode;

			public override void visit(AptObject o)
			{
				// XOR makes the result independent of child order, and two equal children cancel
				// each other out.
				if (o != null)
					hashCode ^= o.GetHashCode();
			}
		}
	}

}
