using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * This is the actual implementation of the AptParseTreeVariable interface.
    */
    public class AptVariableImpl : AptDeclarationImpl, AptVariable
    {
        private AptType type;
        private AptExpression initializer;
        private AptExpression initValue;
        private int parameterIndex;
        private int declarationStartOffs;
        private int declarationDocOffs;

        // determines if variable is a local
        public bool LocalVariable
        {
            get
            {
                return kind == AptObject_Fields.LOCAL_VARIABLE_DECLARATION;
            }

        }

        // determines if variable is a param
        public bool FormalParameter
        {
            get
            {
                return kind == AptObject_Fields.FORMAL_PARAMETER_DECLARATION;
            }

        }

        // determines if variable is a field
        public bool ObjectField
        {
            get
            {
                return kind == AptObject_Fields.FIELD_DECLARATION;
            }

        }

        // determines if variable is an event
        public bool Event
        {
            get
            {
                return kind == AptObject_Fields.EVENT_DECLARATION;
            }

        }

        // determines if variable is a property
        public bool Property
        {
            get
            {
                return kind == AptObject_Fields.PROPERTY_DECLARATION;
            }

        }

        // returns the initial value of the variable, loading it on demand
        public AptExpression InitValue
        {
            get
            {
                // Reading this property asks SourceAccessor to load the initializer. Loading is
                // expected to call setInitializer, which sets the flag.
                if (!isInitInited)
                {
                    SourceAccessor.VariableInitializer = this;
                }
                return initValue;
            }

        }

        // provides javadoc position of this declaration
        public AptPosition DeclarationDocPosition
        {
            get
            {
                AptPosition p = Position;
                // The span runs from declarationDocOffs to the end of Position. With a start of
                // 100, an end of 160 and an offset of 10, that gives the subposition (10, 50).
                return p.getSubposition(declarationDocOffs, p.EndOffset - p.StartOffset - declarationDocOffs);
            }

        }

        // provides position of this declaration without javadoc
        public AptPosition DeclarationPosition
        {
            get
            {
                AptPosition p = Position;
                return p.getSubposition(declarationStartOffs, p.EndOffset - p.StartOffset - declarationStartOffs);
            }

        }

        // determines if variable is used.
        // Variable is determined as used if it is accesed.
        public bool ValueUsed
        {
            get
            {
                // A variable counts as used when bit 16 of the mask is set or when its initializer
                // is marked used.
                return (mask & 16) != 0 || (getInitializer() != null && getInitializer().Used);
            }

        }

        public bool ValueSet
        {
            get
            {
                return ((mask & ASSIGNED) != 0);
            }

        }

        public bool SingleDeclaration
        {
            get
            {
                return ((mask & MULTIVAR_DECL) == 0);
            }

        }

        /// <summary>
        /// Dropping both expressions and resetting the flag makes the next access load them again.
        /// </summary>
        override public void cleanDeep()
        {
            base.cleanDeep();
            if (initializer != null)
            {
                initializer = null;
            }
            if (initValue != null)
            {
                initValue = null;
            }
            isInitInited = false;
        }

        // answers the initializer expression, loading it on demand
        public AptExpression getInitializer()
        {
            if (!isInitInited)
            {
                SourceAccessor.VariableInitializer = this;
            }
            return initializer;
        }

        // sets the initial value and the initializer expression
        public void setInitializer(AptExpression initValue, AptExpression initializer)
        {
            this.initValue = initValue;
            this.initializer = initializer;
            isInitInited = true;
        }

        // returns the index of the parameter if any
        public int getParameterIndex()
        {
            return parameterIndex;
        }

        // sets a type of the variable
        public void setType(AptType type)
        {
            this.type = type;
        }

        // gets a type of the variable
        public AptType getType()
        {
            return type;
        }

        public void setParameterIndex(int parameterIndex)
        {
            this.parameterIndex = parameterIndex;
        }

        // default position used by the source accessor to return a location of variable
        public void setDeclarationStartOffset(int offs)
        {
            // A single offset sets both the doc start and the declaration start.
            this.declarationDocOffs = this.declarationStartOffs = offs;
        }

        // default position used by the source accessor to return a location of variable
        public void setDeclarationStartOffset(int startOffs, int docOffs)
        {
            this.declarationStartOffs = startOffs;
            this.declarationDocOffs = docOffs;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitVariable(this);
        }

        public override void analyze(AptAnalyzer analyzer)
        {
            analyzer.analyzeVariable(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            base.visitChildren(visitor);
            // The initializer is preferred; the initial value is visited only when there is no
            // initializer.
            visitor.visitExpression(getInitializer() != null ? getInitializer() : InitValue);
        }

        // lazy loading: initializers are loaded on demand
        bool isInitInited = false;

        // determines if a declared variable is used in more than one disjoint area
        public bool hasDisjointLiveArea()
        {
            // Bit 32 of the mask records disjoint live areas.
            return ((mask & 32) != 0);
        }

        public AptVariableImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptType type, AptExpression initValue, AptExpression initializer)
            : base(kind, ast, attributes, modifiers)
        {
            this.type = type;
            this.initValue = initValue;
            this.initializer = initializer;
            // The initializers are supplied here, so no lazy load will happen.
            isInitInited = true;
        }

        /// <summary>
        /// The initializers are left unloaded and will be fetched on first access.
        /// </summary>
        public AptVariableImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptType type)
            : base(kind, ast, attributes, modifiers)
        {
            this.type = type;
        }
    }

}
