using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    /// <summary>
    /// Resolves the program model against the underlying sources: lookup, names, bodies, comments
    /// and positions.
    /// </summary>
    public interface AptSourceAccessor {
        AptPackage[] Packages { get; }
        AptPackage findPackage(string name);
        AptClass   findClass(string name);
        /// <summary>
        /// When searchInherited is set, the lookup also covers base classes. When it is false, only
        /// scope itself is searched.
        /// </summary>
        AptMethod     findMethod(AptClass scope, string signature, bool searchInherited);

        /**
         * Find properly qualified name of the given type.
         */
        string getTypeName(AptTypeImpl type);

        /**
         * Find proper scope of given declaration (package/class). If obj itself is package or class this
         * method should return the same object.
         */
        AptDeclaration getScope(AptDeclarationImpl obj);

        /// <summary>
        /// Short name of the declaration, as opposed to the qualified name below.
        /// </summary>
        string getName(AptDeclarationImpl decl);
        string getQualifiedName(AptDeclarationImpl decl);

        /// <summary>
        /// Set-only hooks through which an initializer variable or constructor is handed to the
        /// accessor.
        /// </summary>
        AptVariableImpl    VariableInitializer      	{ set; }

        AptMethodImpl      ConstructorInitializer     { set; }

        AptCompoundStatement getMethodBody(AptMethodImpl method);
        string getMethodSignature(AptMethodImpl method);
        AptClass[]           getSubclasses(AptClassImpl cls);

        AptCompilationUnit getCompilationUnit(AptObjectImpl obj);

        /// <summary>
        /// When before is true, the comment preceding the object or position is returned. When it
        /// is false, the comment following it.
        /// </summary>
        AptComment     getComment(AptObjectImpl obj, bool before);
        AptComment     getComment(AptPosition pos, bool before);
        AptComment[]   getAllComments(AptCompilationUnit unit);

        string    getText(AptObjectImpl obj);
        AptPosition getPosition(AptObjectImpl obj);
        /// <summary>
        /// Builds a position from offsets that are taken relative to pos.
        /// </summary>
        AptPosition createPosition(AptPosition pos, int startOffset, int endOffset);

        int  getLanguage(AptObjectImpl obj);

        bool IsDotNetLanguage(AptObject obj);
        /// <summary>
        /// The object from the underlying platform behind this model object.
        /// </summary>
        object getPlatformObject(AptObjectImpl obj);

        bool isObjectType(AptObject type);
        bool isStringType(AptObject type);

		/**
		 * This predicate determines if the accessor needs to cache information - ie. is it a
		 * complicated place where "look-up" is required rather than direct access.
		 */
		bool needCache();

        /// <summary>
        /// False when only metadata exists, in which case body, text and comment lookups have
        /// nothing to read.
        /// </summary>
        bool hasSources(AptObjectImpl obj);

        /// <summary>
        /// Releases everything the accessor has cached.
        /// </summary>
        void cleanDeep();
    }
}
