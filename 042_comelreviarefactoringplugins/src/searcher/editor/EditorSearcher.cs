/*
 * Finds the code-model object under an editor offset, or the innermost class around a selection,
 * working over the SCI model of a file together with its text. getEditorObject first asks a
 * one-entry cache, then doGetEditorObject dispatches on the object found at the offset to helpers.
 * These helpers test either recorded text positions or, where positions are missing, the
 * identifier text around the offset via isOffsetWithinName. Inside member bodies an OffsetSearcher
 * visitor walks only the nodes whose span holds the offset and leaves by throwing an exception
 * that carries the hit. A lazily created shared instance is exposed through Instance.
 */
using System;

using static com.elrevia.refactoring.gate.SciGateAccess;

using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.editor {
    public class EditorSearcher {
        private static EditorSearcher ourInstance;
        private Cache myCache;

        public static EditorSearcher Instance {
            get {
                // Created on first access and reused by every later access.
                if (ourInstance == null) {
                    ourInstance = new EditorSearcher();
                }
                return ourInstance;
            }

        }

        /// <summary>
        /// Remembers only the last successful lookup, and stores the kind and qualified name of the
        /// result rather than the object, so a hit re-resolves the name in the file's project. A
        /// hit needs the same file name, file timestamp and offset, so a change of timestamp
        /// invalidates the entry.
        /// </summary>
        private class Cache {
            /// <summary>
            /// These initial values, together with a null myLastKind, make getObject miss until put
            /// records a result.
            /// </summary>
            private string myLastFileFqn = "";
            private int myLastOffset = -1;
            private string myLastQualifiedName;
            private long myLastFileTimestamp;

            private class Kind {
                string name;

                internal Kind(string name) {
                    this.name = name;
                }

                public override string ToString() {
                    return name;
                }
            }

            /// <summary>
            /// find compares kinds by reference, so only these three instances are meaningful.
            /// </summary>
            private static readonly Kind
                MEMBER = new Kind("Member"),
                CLASS = new Kind("Class"),
                NAMESPACE = new Kind("Namespace");

            private Kind myLastKind;

            /// <summary>
            /// Resolves the stored name through the lookup that matches its kind; a null or unknown
            /// kind yields null.
            /// </summary>
            private SciObject find(SciProject project, Kind kind, string name) {
                if (kind == MEMBER) {
                    return project.FindMember(name);
                }
                else if (kind == CLASS) {
                    return project.FindClass(name);
                }
                else if (kind == NAMESPACE) {
                    return Gate.findNamespace(project, name);
                }
                else {
                    return null;
                }
            }

            /// <summary>
            /// Objects that are not SciElement leave the cache untouched. An element of any other
            /// type still overwrites the file, timestamp and offset but clears kind and name, so
            /// the next getObject misses.
            /// </summary>
            public void put(SciObject obj, SciFile file, int offset) {
                if (obj is SciElement) {
                    if (obj is SciClass) {
                        myLastKind = CLASS;
                        myLastQualifiedName = ((SciClass) obj).QualifiedName;
                    }
                    else if (obj is SciMember) {
                        myLastKind = MEMBER;
                        myLastQualifiedName = ((SciMember) obj).QualifiedName;
                    }
                    else if (obj is SciNamespace) {
                        myLastKind = NAMESPACE;
                        myLastQualifiedName = ((SciNamespace) obj).QualifiedName;
                    }
                    else {
                        myLastKind = null;
                        myLastQualifiedName = null;
                    }

                    myLastFileFqn = file.QualifiedName;
                    myLastFileTimestamp = file.TimeStamp;
                    myLastOffset = offset;
                }
            }

            public SciObject getObject(SciFile file, int offset) {
                // All conditions must hold. For example, a lookup at the same offset after the
                // file gets a new timestamp falls through to null and forces a fresh search.
                if (myLastKind != null
                        && myLastQualifiedName != null
                        && myLastQualifiedName.Length > 0
                        && myLastOffset == offset
                        && file.QualifiedName.Equals(myLastFileFqn)
                        && file.TimeStamp == myLastFileTimestamp
                        ) {
                    return find(file.Project, myLastKind, myLastQualifiedName);
                }
                else {
                    return null;
                }
            }
        }

        protected internal EditorSearcher() {
            myCache = new Cache();
        }

        /// <summary>
        /// findInnerClass throws this to abandon the class search when the selection crosses an
        /// inner class boundary; findClass and getEditorObject catch it and return null.
        /// </summary>
        [Serializable]
        class StopException : System.Exception {
            EditorSearcher enclosingInstance;

            public StopException(EditorSearcher enclosingInstance) : base() {
                this.enclosingInstance = enclosingInstance;
            }

            public EditorSearcher Enclosing_Instance {
                get {
                    return enclosingInstance;
                }

            }
        }
        /// <summary>
        /// Takes the first class, top-level or inside a namespace declaration, whose span strictly
        /// encloses the selection, then refines it to the deepest enclosing inner class. Top-level
        /// classes are tried before the classes of each namespace declaration. The bounds are
        /// strict, so a selection starting exactly at a class's start offset is not inside it.
        /// </summary>
        public virtual SciClass findClass(SciFile file, int selStart, int selEnd) {
            try {
                foreach (SciClass cls in file.Classes) {
                    SciTextPositions positions = cls.Positions;

                    if (positions.StartOffset < selStart && selEnd < positions.EndOffset) {
                        SciClass innerCls = this.findInnerClass(cls, selStart, selEnd);

                        return innerCls == null ? cls : innerCls;
                    }
                }

                foreach (SciObject ns in file.Objects) {
                    if (ns is SciNamespaceDeclaration) {
                        foreach (SciClass cls in ((SciNamespaceDeclaration) ns).Classes) {
                            SciTextPositions positions = cls.Positions;

                            if (positions.StartOffset < selStart && selEnd < positions.EndOffset) {
                                SciClass innerCls = this.findInnerClass(cls, selStart, selEnd);

                                return innerCls == null ? cls : innerCls;
                            }
                        }
                    }
                }
            }
            catch (StopException) {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Scans direct inner classes in order. An inner class that strictly encloses the selection
        /// is descended into. One fully covered by the selection, or with its start or end inside
        /// the selection, stops the whole search. Inner classes wholly outside the selection are
        /// skipped, and null means the caller keeps the outer class.
        /// </summary>
        private SciClass findInnerClass(SciClass cls, int selStart, int selEnd) {
            foreach (SciClass innerCls in cls.Classes) {
                SciTextPositions positions = innerCls.Positions;
                int start = positions.StartOffset;
                int end = positions.EndOffset;

                if (start < selStart && selEnd < end) {
                    SciClass innerInnerCls = this.findInnerClass(innerCls, selStart, selEnd);

                    return innerInnerCls == null ? innerCls : innerInnerCls;
                }
                else if (selStart <= start && end <= selEnd) {
                    throw new StopException(this);
                }
                else if (selStart <= start && start <= selEnd) {
                    throw new StopException(this);
                }
                else if (selStart <= end && end <= selEnd) {
                    throw new StopException(this);
                }
            }

            return null;
        }

        /// <summary>
        /// A null file gives null. On a cache miss the file text is fetched once and passed down.
        /// Any exception raised during the lookup, not only StopException, becomes null, and only
        /// non-null results are cached.
        /// </summary>
        public virtual SciObject getEditorObject(SciFile file, int offset) {
            if (file == null) {
                return null;
            }

            SciObject result = myCache.getObject(file, offset);

            if (result == null) {
                try {
                    result = doGetEditorObject(file, offset, file.GetText());
                }
                catch (StopException) {
                    return null;
                }
                catch (System.Exception) {
                    return null;
                }
                if (result != null) {
                    myCache.put(result, file, offset);
                }
            }

            return result;
        }

        private SciObject doGetEditorObject(SciFile file, int offset, string fileText) {
            SciObject result = null;
            // The first type check that matches decides the branch, so an object matching several
            // of these types is handled by the earliest one.
            SciObject obj = file.ObjectAtPosition(offset);

            // A class part is replaced by its class so that the class-declaration branch handles
            // it.
            if (obj is SciClassPart) {
                obj = ((SciClassPart) obj).CorrespondingClass;
            }

            if (obj is SciReference) {
                result = this.getReferencedElement((SciReference) obj);
            }
            else if (obj is SciClass) {
                result = this.findInClassDeclaration((SciClass) obj, offset, fileText);
            }
            else if (obj is SciForwardDeclaration) {
                result = ((SciForwardDeclaration) obj).ReferencedElement;
            }
            else if (obj is SciMethod) {
                result = this.findInOpDeclaration((SciMethod) obj, offset, fileText);
            }
            else if (obj is SciMemberDefinition) {
                result = this.findInMemberDefinition((SciMemberDefinition) obj, offset, fileText);
            }
            else if (obj is SciTypeDef) {
                result = obj;
            }
            else if (obj is SciMember) {
                result = obj;
            }
            else if (obj is SciElement) {
                OffsetSearcher searcher = new OffsetSearcher(this);

                result = searcher.search((SciElement) obj, offset);
            }
            else if (obj is SciDeclarationStatement) {
                // Tries each declared element with a fresh visitor. If the visitor finds nothing
                // and the element is a variable whose type span covers the offset, the type's
                // referenced element is returned at once.
                foreach (SciElement element in ((SciDeclarationStatement) obj).Elements) {
                    OffsetSearcher searcher = new OffsetSearcher(this);

                    result = searcher.search(element, offset);
                    if (result != null) {
                        break;
                    }
                    else {
                        if (element is SciVariable) {
                            SciType type = ((SciVariable) element).Type;
                            if (type != null && isOffsetWithinObject(type, offset)) {
                                return type.ReferencedElement;
                            }
                        }
                    }
                }

            }
            else if (obj is SciNamespaceDeclaration) {
                result = this.findInNamespaceDeclaration((SciNamespaceDeclaration) obj, offset, fileText);
            }
            else if (obj is SciLoopStatement) {
                SciLoopStatement loop = (SciLoopStatement) obj;
                bool found = false;

                // A reference operand that does not cover the offset moves on to the next operand;
                // the first hit ends the loop.
                foreach (SciObject value in loop.RepeatCondition.Operands) {
                    if (value is SciReference) {
                        result = this.findInReference((SciReference) value, offset, fileText);
                        if (result == null) {
                            continue;
                        }
                        found = true;
                        break;
                    }
                    else if (value is SciElement) {
                        OffsetSearcher searcher = new OffsetSearcher(this);

                        result = searcher.search((SciElement) value, offset);
                        if (result != null) {
                            found = true;
                            break;
                        }
                    }
                }

                // The exit condition is searched only when nothing in the repeat condition
                // matched.
                if (!found) {
                    foreach (SciObject value in loop.ExitCondition.Operands) {
                        if (value is SciReference) {
                            result = this.findInReference((SciReference) value, offset, fileText);
                            if (result == null) {
                                continue;
                            }
                            found = true;
                            break;
                        }
                        else if (value is SciElement) {
                            OffsetSearcher searcher = new OffsetSearcher(this);

                            result = searcher.search((SciElement) value, offset);
                            if (result != null) {
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A reference with no resolved element falls back to the class that SciHelper reports as
        /// created in a new expression.
        /// </summary>
        private SciElement getReferencedElement(SciReference refer) {
            SciElement referencedElement = refer.ReferencedElement;

            if (referencedElement == null) {
                return com.elrevia.refactoring.plugins.util.sci.SciHelper.getClassReferencedInNew(refer);
            }
            else {
                return referencedElement;
            }
        }
        /// <summary>
        /// An unresolved reference never matches. When the reference has recorded positions, the
        /// offset must lie inside them. Otherwise the identifier at the offset is compared
        /// textually with the reference text or the target's name, using the language's case rule.
        /// </summary>
        private SciObject findInReference(SciReference refer, int offset, string fileText) {
            SciElement referencedElement = refer.ReferencedElement;
            if (referencedElement != null) {
                if (this.hasPositions(refer)) {
                    if (this.isOffsetWithinObject(refer, offset)) {
                        return referencedElement;
                    }
                }
                else {
                    bool csensitive = com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(refer).CaseSensitive;
                    if (this.isOffsetWithinName(refer.ReferenceText, offset, fileText, csensitive)
                        || this.isOffsetWithinName(referencedElement.Name, offset, fileText, csensitive)
                    ) {
                        return referencedElement;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only method definitions are searched; other members give null. The order is name-based
        /// checks of the definition, then span-based checks of the declaration, then any offset
        /// inside the definition's span, which returns the method itself.
        /// </summary>
        private SciObject findInMemberDefinition(SciMemberDefinition memDef, int offset, string fileText) {
            SciMethod op = memDef.Member as SciMethod;

            if (op == null) {
                return null;
            }

            SciObject obj = findInOperationDefinition(op, offset, fileText);
            if (obj != null) {
                return obj;
            }

            obj = findInOpDeclaration(op, offset, fileText);
            if (obj != null) {
                return obj;
            }

            SciTextPositions positions = memDef.Positions;
            if (positions.StartOffset <= offset && offset < positions.EndOffset) {
                return op;
            }

            return null;
        }

        /// <summary>
        /// Works from text alone. For each parameter, its name, its type's reference text and the
        /// type target's name are compared in that order with the identifier at the offset. The
        /// return type is matched by span, or by name only while the offset lies before the body,
        /// so a same-named type used inside the body is not taken for the return type.
        /// </summary>
        private SciObject findInOperationDefinition(SciMethod op, int offset, string fileText) {
            bool csensitive = com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(op).CaseSensitive;

            SciParameterList paramList = op.ParameterList;
            if (paramList != null) {
                foreach (SciParameter param in paramList.Parameters) {
                    if (isOffsetWithinName(param.Name, offset, fileText, csensitive)) {
                        return param;
                    }

                    SciElement elClass = param.Type.ReferencedElement;
                    if (isOffsetWithinName(param.Type.ReferenceText, offset, fileText, csensitive)) {
                        return elClass;
                    }

                    if (elClass != null && isOffsetWithinName(elClass.Name, offset, fileText, csensitive)) {
                        return elClass;
                    }
                }
            }

            SciType type = op.ReturnType;
            if (isOffsetWithinObject(type, offset)) {
                return type.ReferencedElement;
            }

            SciElement element = type.ReferencedElement;
            if (element != null && isOffsetWithinName(element.Name, offset, fileText, csensitive)
                && offset < getBodyStart(op)
            ) {
                return element;
            }

            return null;
        }

        /// <summary>
        /// Parameters are narrowed by span here. The parameter whose span holds the offset returns
        /// itself when the offset is on its name. Otherwise it returns whatever findInReference
        /// gives for its type, possibly null, without trying any later check.
        /// </summary>
        private SciObject findInOpDeclaration(SciMethod op, int offset, string fileText) {
            bool csensitive = com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(op).CaseSensitive;

            SciParameterList paramList = op.ParameterList;
            if (paramList != null) {
                foreach (SciParameter param in paramList.Parameters) {
                    if (this.isOffsetWithinObject(param, offset)) {
                        if (isOffsetWithinName(param.Name, offset, fileText, csensitive)) {
                            return param;
                        }
                        else {
                            return findInReference(param.Type, offset, fileText);
                        }
                    }
                }
            }

            SciType type = op.ReturnType;
            if (isOffsetWithinObject(type, offset)) {
                return type.ReferencedElement;
            }

            // The method's own name is checked after the return type, so an offset inside the
            // return type's span resolves to the type, not the method.
            if (isOffsetWithinName(op.Name, offset, fileText, csensitive)) {
                return op;
            }

            SciElement element = type.ReferencedElement;
            if (element != null && isOffsetWithinName(element.Name, offset, fileText, csensitive)
                && offset < getBodyStart(op)
            ) {
                return element;
            }

            return null;
        }

        /// <summary>
        /// A start of 0 is treated as no position, as in isOffsetWithinObject. A body with no start
        /// therefore falls back to the method's end offset, and the return-type name test then
        /// applies up to the end of the method.
        /// </summary>
        private int getBodyStart(SciMethod op) {
            SciCodeBlock body = op.Body;
            if (body != null) {
                int start = body.Positions.StartOffset;
                if (start > 0) {
                    return start;
                }
            }

            return op.Positions.EndOffset;
        }

        /// <summary>
        /// Uses the half-open range [start, end), and a zero start or end counts as unpositioned
        /// and never matches. For example, start 10 and end 15 accept offsets 10 through 14.
        /// </summary>
        private bool isOffsetWithinObject(SciObject obj, int offset) {
            if (obj != null) {
                SciTextPositions posis = obj.Positions;
                int start = posis.StartOffset;
                int end = posis.EndOffset;

                if (start > 0 && end > 0 && start <= offset && offset < end) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when either offset is positive; findInReference uses this to choose between span
        /// matching and text matching.
        /// </summary>
        private bool hasPositions(SciObject obj) {
            SciTextPositions posis = obj.Positions;
            return posis.StartOffset > 0 || posis.EndOffset > 0;
        }

        /// <summary>
        /// Checks the class's own name, then the extends list, then the implements list; the first
        /// match wins.
        /// </summary>
        private SciObject findInClassDeclaration(SciClass cls, int offset, string fileText) {
            if (isOffsetWithinName(cls.Name, offset, fileText, com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(cls).CaseSensitive)) {
                return cls;
            }

            SciObject obj = findInInheritanceList(cls.ExtendsList, offset, fileText);
            if (obj != null) {
                return obj;
            }

            return findInInheritanceList(cls.ImplementsList, offset, fileText);
        }

        /// <summary>
        /// Every uses directive in the whole file is checked by span before the namespace's own
        /// name. A directive under the offset therefore wins, even though the object found at the
        /// offset was the namespace declaration.
        /// </summary>
        private SciObject findInNamespaceDeclaration(SciNamespaceDeclaration nspDecl, int offset, string fileText) {
            SciFile file = nspDecl.ContainingFile;
            foreach (SciObject obj in file.Objects) {
                if (obj is SciUsesDirective) {
                    SciUsesDirective uses = (SciUsesDirective) obj;

                    if (this.isOffsetWithinObject(obj, offset)) {
                        return uses.ReferencedElement;
                    }
                }
            }

            bool csensitive = com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(nspDecl).CaseSensitive;
            if (isOffsetWithinName(nspDecl.Namespace.Name, offset, fileText, csensitive)) {
                return nspDecl.Namespace;
            }

            return null;
        }

        /// <summary>
        /// Returns the first inheritance entry that findInReference matches, or null for a null
        /// list.
        /// </summary>
        private SciObject findInInheritanceList(SciInheritanceList il, int offset, string fileText) {
            if (il == null) {
                return null;
            }
            else {
                System.Collections.IEnumerable inhs = il.Inheritences;
                foreach (SciInheritance inh in inhs) {
                    SciObject obj = this.findInReference(inh, offset, fileText);
                    if (obj != null) {
                        return obj;
                    }
                }

                return null;
            }
        }

        private bool IsDelphiIdentifierPart(char c) {
            return Char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>
        /// Finds the start of the identifier at or just before the offset by walking left over
        /// letters, digits and underscores. It then compares the next name.Length characters with
        /// name, ignoring case when caseSensitive is false. For text "int foo;" and offset 5, the
        /// walk stops at the space at 3, the start is 4, and "foo" taken from 4 to 7 matches the
        /// name "foo".
        /// </summary>
        private bool isOffsetWithinName(string name, int offset, string text, bool caseSensitive) {
            if (String.IsNullOrEmpty(name)) {
                return false;
            }

            // An offset at the end of the text moves onto the last character so that the character
            // test below stays in range.
            if (offset == text.Length) {
                offset--;
            }

            int realStart = -1;
            // If the character at the offset is not a letter or digit, the walk starts one
            // position earlier, so an offset just past an identifier still counts. With offset 0
            // on such a character the start is -1, the loop never runs, and the method returns
            // false.
            int start = (Char.IsLetterOrDigit(text, offset)) ? offset : offset - 1;
            int i;
            for (i = start; i >= 0; i--) {
                // Reaching index 0 without meeting a separator means the identifier begins the
                // text; the loop then ends by its own condition.
                if (i == 0) {
                    realStart = 0;
                }
                else if (!this.IsDelphiIdentifierPart(text[i])) {
                    realStart = i + 1;
                    break;
                }
            }

            if (realStart < 0) {
                return false;
            }

            int end = realStart + name.Length;
            // A name that would run past the end of the text cannot match.
            if (end > text.Length) {
                return false;
            }

            String testName = text.Substring(realStart, end - realStart);

            if (!caseSensitive) {
                return testName.ToUpper().Equals(name.ToUpper());
            }
            else {
                return testName.Equals(name);
            }
        }

        /// <summary>
        /// A visitor that walks one element and stops at the first node matching the offset by
        /// throwing a StopException with the hit as its cargo; search turns that cargo into the
        /// return value. Most overrides visit a node only when its span holds the offset, which
        /// prunes unrelated subtrees. doGetEditorObject creates a new instance for each search.
        /// </summary>
        private class OffsetSearcher : com.elrevia.refactoring.plugins.util.sci.SequentialVisitor {
            private EditorSearcher enclosingInstance;

            public OffsetSearcher(EditorSearcher enclosingInstance) {
                InitBlock(enclosingInstance);
            }

            private void InitBlock(EditorSearcher enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
            }

            private int myOffset;
            private SciElement myElement;
            private string myText;

            /// <summary>
            /// Loaded lazily from the searched element's file on first use, then kept for the
            /// visitor's lifetime.
            /// </summary>
            private string Text {
                get {
                    if (myText == null) {
                        myText = myElement.ContainingFile.GetText();
                    }
                    return myText;
                }

            }

            public EditorSearcher Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            /// <summary>
            /// Dispatches on the element's type, and types not listed produce null. Only a caught
            /// StopException whose cargo is a SciObject yields a result; other exceptions propagate
            /// to the caller.
            /// </summary>
            public virtual SciObject search(SciElement element, int offset) {
                myElement = element;
                myOffset = offset;
                try {
                    if (element is SciField) {
                        this.processAttrib((SciField) element);
                    }
                    else if (element is SciMethod) {
                        this.processOper((SciMethod) element);
                    }
                    else if (element is SciInitializer) {
                        this.processInitializer((SciInitializer) element);
                    }
                    else if (element is SciParameter) {
                        this.processParam((SciParameter) element);
                    }
                    else if (element is SciVariable) {
                        this.processLocalVar((SciVariable) element);
                    }
                    else if (element is SciCompoundMember) {
                        this.processCompoundMember((SciCompoundMember) element);
                    }
                }
                catch (StopException e) {
                    if (e.Cargo is SciObject) {
                        return (SciObject) e.Cargo;
                    }
                }

                return null;
            }

            public override void processAttrib(SciField attr) {
                if (isInside(attr)) {
                    base.processAttrib(attr);
                }
            }

            public override void processParam(SciParameter param) {
                if (isInside(param)) {
                    base.processParam(param);
                }
            }

            public override void processOper(SciMethod opr) {
                if (isInside(opr)) {
                    // The method is processed by the base visitor before its name is checked, so a
                    // hit thrown there takes precedence over the name.
                    base.processOper(opr);

                    if (Enclosing_Instance.isOffsetWithinName(opr.Name, myOffset, this.Text, com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(opr).CaseSensitive)) {
                        throw new StopException(opr);
                    }
                }
            }

            protected internal override void processCompoundMember(SciCompoundMember member) {
                if (isInside(member)) {
                    base.processCompoundMember(member);
                }

                // This name test runs even when the member's span does not hold the offset.
                if (Enclosing_Instance.isOffsetWithinName(member.Name, myOffset, this.Text, com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(member).CaseSensitive)) {
                    throw new StopException(member);
                }
            }

            public override void processCodeBlock(SciCodeBlock cb) {
                if (isInside(cb)) {
                    base.processCodeBlock(cb);
                }
            }

            public override void processStatement(SciStatement stmt) {
                if (isInside(stmt)) {
                    base.processStatement(stmt);
                }
            }

            public override void visitExpression(SciExpression expr) {
                if (!isInside(expr)) {
                    return;
                }

                // Only reference expressions inside the span produce a hit here.
                if (expr is SciReferenceExpression) {
                    SciReference refer = (SciReference) expr;
                    SciElement result = ((SciReferenceExpression) expr).ReferencedElement;
                    if (result == null) {
                        result = com.elrevia.refactoring.plugins.util.sci.SciHelper.getClassReferencedInNew(refer);
                    }

                    // A constructor target is replaced by its class, so an offset on the type in a
                    // new expression resolves to the class rather than its constructor.
                    if (result != null && result is SciMethod && result.Kind == SciElementKind.constructorKind) {
                        result = ((SciMethod) result).ContainingClass;
                    }

                    if (result != null) {
                        throw new StopException(result);
                    }
                }
            }

            public override void processConceptVar(SciVariable var) {
                if (!isInside(var)) {
                    return;
                }

                // Base processing runs before the name and type checks, so a hit thrown from it
                // takes precedence.
                base.processConceptVar(var);

                bool csesitive = com.elrevia.refactoring.plugins.util.sci.LanguageHelperAccess.getLanguageHelper(var).CaseSensitive;
                if (Enclosing_Instance.isOffsetWithinName(var.Name, myOffset, this.Text, csesitive)) {
                    throw new StopException(var);
                }

                SciType type = var.Type;
                if (type != null) {
                    SciElement element = type.ReferencedElement;
                    string text = this.Text;
                    // The type is matched first by its source text, then by its target's simple or
                    // qualified name; each case yields the referenced type element.
                    if (Enclosing_Instance.isOffsetWithinName(type.GetText(), myOffset, text, csesitive)) {
                        throw new StopException(element);
                    }

                    if (Enclosing_Instance.isOffsetWithinName(element.Name, myOffset, text, csesitive)
                            || Enclosing_Instance.isOffsetWithinName(element.QualifiedName, myOffset, text, csesitive)) {
                        throw new StopException(element);
                    }
                }
            }

            /// <summary>
            /// Uses a closed range: unlike isOffsetWithinObject, an offset equal to the end offset
            /// counts as inside, and zero offsets are not treated as missing.
            /// </summary>
            private bool isInside(SciObject obj) {
                if (obj == null) {
                    return false;
                }

                SciTextPositions positions = obj.Positions;
                return (positions.StartOffset <= myOffset) && (myOffset <= positions.EndOffset);
            }
        }
    }
}
