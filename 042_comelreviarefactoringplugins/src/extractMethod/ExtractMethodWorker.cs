/*
 * Drives an extract-method refactoring over a text selection in a file. init finds the selected
 * statements with SelectedStatementsSearcher and moves up to the nearest non-anonymous routine. It
 * then runs a language-dependent Investigator to sort variables into parameters, local
 * declarations and a returned value, and fills the parameter object with a static choice, a body
 * preview and a signature preview. checkParameters and Problems test the chosen name by a built
 * signature. _refactor rewrites the routine body around a call and adds the new method. init must
 * run before anything that reads cls, resultSet or objects, because the constructor only stores
 * the file and the raw bounds.
 */
namespace com.elrevia.refactoring.plugins.extractMethod
{
    using com.elrevia.refactoring.service;
    using RefactoringWorkerBase = com.elrevia.refactoring.plugins.bases.RefactoringWorkerBase;
    using SciVisitor = com.elrevia.refactoring.plugins.util.sci.SequentialVisitor;
    using System;
    using System.Collections;
    using System.Text;
    using Elrevia.SCI;
    
    internal class ExtractMethodWorker : RefactoringWorkerBase
    {
        private const bool TRACE = true;
        
        private Investigator investigator;
        private InvestigationResultSet resultSet;
        private com.elrevia.refactoring.plugins.util.sci.collections.BaseList<Elrevia.SCI.SciObject> objects;
        private Elrevia.SCI.SciClass cls;
        private Elrevia.SCI.SciElement containingElement;
        private Elrevia.SCI.SciFile file;
        /// <summary>
        /// selStart and selEnd begin as the raw selection from the parameters. init replaces them
        /// with the bounds the searcher settles on, and those bounds go to the investigator.
        /// </summary>
        private int selStart;
        private int selEnd;
        /// <summary>
        /// After init this is the nearest enclosing routine that is not marked anonymous. Its body
        /// is the one that _refactor reads and replaces.
        /// </summary>
        private Elrevia.SCI.SciRoutine containingRoutine;
        /// <summary>
        /// Set only by getContainingNonAnonymousRoutine when the searcher's routine is anonymous.
        /// createMethod then passes containingRoutine instead of containingElement to
        /// Changer.copyMember.
        /// </summary>
        private bool isAnonymousMethodBeingExtracted;

        private ExtractMethodParameters ExtractParameters
        {
            get
            {
                return (ExtractMethodParameters)Parameters;
            }
            
        }
        private SciCodeBlock ContainingBody
        {
            get
            {
                return (containingRoutine.Body);
            }
            
            set
            {
                containingRoutine.Body = value;
            }
            
        }
        private ExtractMethodLanguageHelper MyLanguageHelper
        {
            get
            {
                return (ExtractMethodLanguageHelperAccess.getHelper(Project));
            }
            
        }
        /// <summary>
        /// Yields the first entry of the containing body's Objects, or null when the routine has no
        /// body or the body has no objects.
        /// </summary>
        private SciObject FirstBodyObject
        {
            get
            {
                SciCodeBlock codeBlock = ContainingBody;
                if (codeBlock != null)
                {
                    IEnumerator bodyElements = codeBlock.Objects.GetEnumerator();
                    if (bodyElements.MoveNext())
                        return ((SciObject) bodyElements.Current);
                }
                return (null);
            }
            
        }
        /// <summary>
        /// Adds a warning when a member of cls matches the future signature. checkParameters makes
        /// a similar lookup without the third argument and returns false on a hit. Needs cls and
        /// resultSet from init.
        /// </summary>
        public override com.elrevia.refactoring.service.ProblemList Problems
        {
            get
            {
                ProblemList localProblems = base.Problems;
                SciMember methodWithSuchSignature = util.sci.SciUtil.findMemberBySignature(cls, buildFutureMethodSignature(), true);
                if (methodWithSuchSignature != null)
                {
                    localProblems.add(new com.elrevia.refactoring.service.Problem(Problem.Severity.WARNING, com.elrevia.refactoring.service.I18n.getInstance().loadString("ExtractMethod.name.exists.brief", methodWithSuchSignature.Name), com.elrevia.refactoring.service.I18n.getInstance().loadString("ExtractMethod.name.exists.full", methodWithSuchSignature.Name, methodWithSuchSignature.ContainingClass.Name)));
                }
                return localProblems;
            }
            
        }
        public override string Name
        {
            get
            {
                return (com.elrevia.refactoring.service.I18n.getInstance().loadString("ExtractMethod.worker.name"));
            }
            
        }
        public override string Description
        {
            get
            {
                return ("");
            }
            
        }
        
        
        internal ExtractMethodWorker(ExtractMethodParameters paramas):base(paramas)
        {
            this.file = paramas.File;
            this.selStart = paramas.SelectionStart;
            this.selEnd = paramas.SelectionEnd;
        }
        
        /// <summary>
        /// Passes only if the name is a legal identifier for the project language and no member of
        /// cls has the future signature.
        /// </summary>
        public override bool checkParameters()
        {
            string chosenName = ExtractParameters.Name;
            if (!Project.GetLanguageHelper().IsValidIdentifier(chosenName))
                return false;
            if (util.sci.SciUtil.findMemberBySignature(cls, buildFutureMethodSignature()) != null)
                return false;
            return true;
        }
        
        private string buildFutureMethodSignature()
        {
            com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciVariable> prototypes = resultSet.parmPrototypes;
            
            bool[] modifiers = resultSet.parmModifiers;
            StringBuilder buidler = new StringBuilder(ExtractParameters.Name);
            buidler.Append("(");
            for (int paramIndex = 0; paramIndex < prototypes.size(); paramIndex++)
            {
                if (paramIndex > 0)
                    buidler.Append(',');
                if (modifiers[paramIndex])
                    buidler.Append("ref@");
                SciType type = prototypes[paramIndex].Type;
                string signatureTypeName = type.GetText();
                SciElement referencedScope = type.ReferencedElement;
                if (referencedScope != null)
                    signatureTypeName = referencedScope.QualifiedName;
                buidler.Append(signatureTypeName);
            }
            buidler.Append(")");
            return buidler.ToString();
        }
        
        protected override PreviewInfoNode createPreviewRoot()
        {
            return null;
        }
        
        public override bool canPreview()
        {
            return false;
        }
        
        public override void  prepare()
        {
        }
        
        protected override void  _refactor()
        {
            // The replacement text is built first, while ContainingBody still holds the original
            // statements whose offsets it reads. Factory failures are rethrown as
            // RefactoringException with the same message.
            string newBodyText = createBodyTextToReplace();
            createMethod();
            try
            {
                SciCodeBlock codeBlock = this.cls.Project.GetGenericFactory().NewCodeBlock(newBodyText);
                ContainingBody = codeBlock;
            }
            catch (SciGenericFactoryException exception)
            {
                throw new com.elrevia.refactoring.service.RefactoringException(exception.Message);
            }
        }
        
        /// <summary>
        /// Parses the declaration text into a member of cls, then parses a generated body and
        /// attaches it. The member then goes to Changer.copyMember. For an anonymous selection,
        /// containingRoutine is passed in place of containingElement; by then it is already the
        /// outer non-anonymous routine.
        /// </summary>
        protected internal virtual void  createMethod()
        {
            try
            {
                string newMethodDeclaration = createMethodDeclarationText();
                SciGenericFactory factory = this.cls.Project.GetGenericFactory();
                SciMember newMethod = factory.NewMember(newMethodDeclaration, cls);
                SciCodeBlock newMethodBodyBlock = factory.NewCodeBlock(createMethodBodyText((SciMethod) newMethod));
                ((SciMethod) newMethod).Body = newMethodBodyBlock;
                SciElement parentOfNewMethod;
                if (isAnonymousMethodBeingExtracted)
                    parentOfNewMethod = containingRoutine;
                else
                    parentOfNewMethod = containingElement;
                Changer.copyMember(newMethod, cls, parentOfNewMethod, false);
            }
            catch (SciGenericFactoryException exception)
            {
                throw new com.elrevia.refactoring.service.RefactoringException(exception.Message);
            }
        }
        
        /// <summary>
        /// Returns the whole new body text in this order: the text before the first selected
        /// object, declarations for varsToDeclareOutside, the call text, then the text after the
        /// last selected object. A routine with no body gives an empty string.
        /// </summary>
        protected internal virtual string createBodyTextToReplace()
        {
            SciCodeBlock body = ContainingBody;
            if (body == null)
                return ("");
            SciTextPositions containingBodyTextPositions = body.Positions;
            int start = containingBodyTextPositions.StartOffset;
            
            // Offsets are made relative to the body text. With the body starting at 100, the first
            // object at 110 and the last ending at 140, the kept prefix is characters 0 to 9 and
            // the suffix starts at index 40.
            int rightBoundaryOfExtracted = objects[0].Positions.StartOffset - start;
            int rightBoundaryOfRemaining = objects[objects.size() - 1].Positions.EndOffset - start;
            
            string bodyText = body.GetText();

            StringBuilder builder = new StringBuilder();
            builder.Append(bodyText.Substring(0, rightBoundaryOfExtracted));
            
            foreach (SciVariable inBodyVar in resultSet.varsToDeclareOutside.elements())
            {
                builder.Append(MyLanguageHelper.createVariableDeclaration(inBodyVar));
            }
            builder.Append(createCallText());
            
            // A semicolon at the end offset is dropped so it is not left after the inserted call.
            // If index 40 holds ';', the suffix starts at 41.
            int skippedSemicolon = bodyText[rightBoundaryOfRemaining] == ';' ? 1 : 0;
            builder.Append(bodyText.Substring(rightBoundaryOfRemaining + skippedSemicolon));
            
            return builder.ToString();
        }
        
        private string createCallText()
        {
            return (MyLanguageHelper.createCallText(resultSet.var2ret, resultSet.declareVar2ret, ExtractParameters.Name, resultSet.parmPrototypes, resultSet.parmModifiers));
        }
        
        /// <summary>
        /// Starts with a newline and adds an optional doc comment that wraps the user's comment in
        /// summary tags. Then comes the indented declaration from the language helper. The indent
        /// comes from containingRoutine, with a tab as the fallback argument. Both the preview in
        /// init and the real member in createMethod use this text.
        /// </summary>
        private string createMethodDeclarationText()
        {
            string indent = util.sci.SciTools.getIndent(containingRoutine, "\t");
            StringBuilder result = new StringBuilder(com.elrevia.refactoring.plugins.util.TextUtils.NL);
            
            ExtractMethodParameters parameters = ExtractParameters;
            string attachedComment = parameters.Comment;
            if (attachedComment != null && !attachedComment.Equals(""))
            {
                StringBuilder wholeComment = new StringBuilder("<summary>");
                wholeComment.Append(com.elrevia.refactoring.plugins.util.TextUtils.NL);
                wholeComment.Append(attachedComment);
                wholeComment.Append(com.elrevia.refactoring.plugins.util.TextUtils.NL);
                wholeComment.Append("</summary>");
                result.Append(LanguageHelper.makeDocComment(wholeComment.ToString(), indent));
            }
            result.Append(indent);
            result.Append(MyLanguageHelper.createMethodDeclaration(parameters.Static, parameters.Visibility, resultSet.var2ret, parameters.Name, resultSet.parmPrototypes, resultSet.parmModifiers, null));
            
            return (result.ToString());
        }
        
        private string createMethodBodyText(SciMethod op)
        {
            // Lines of the new body use the new method's indent, with two tabs as the fallback
            // argument, and nested lines add four spaces.
            string indent = util.sci.SciTools.getIndent(op, "\t\t");
            
            return (MyLanguageHelper.createMethodBody(resultSet.varsToDeclareInside, resultSet.parmPrototypes, objects.elements(), resultSet.var2ret, indent, indent + "    "));
        }
        
        protected override bool _canRefactor()
        {
            return checkParameters();
        }
        
        /// <summary>
        /// Order matters here. The routine must be resolved before the investigator runs, and
        /// resultSet must exist before the static settings and the signature preview are computed.
        /// </summary>
        public override void  init()
        {
            com.elrevia.refactoring.plugins.searcher.selection.SelectedStatementsSearcher searcher = new com.elrevia.refactoring.plugins.searcher.selection.SelectedStatementsSearcher();
            searcher.advanced_search(file, selStart, selEnd);
            objects = searcher.Objects;
            selStart = searcher.SelectionStart;
            selEnd = searcher.SelectionEnd;
            cls = searcher.ContainingClass;
            containingElement = searcher.ContainingElement;
            containingRoutine = searcher.ContainingRoutine;
            containingRoutine = getContainingNonAnonymousRoutine(containingRoutine);
            // Languages that can pass parameters by reference use BaseInvestigator. Others use
            // JavaInvestigator, which accepts at most one changed variable and marks no parameter
            // by reference.
            if (MyLanguageHelper.canPassParametersByReference())
                investigator = new BaseInvestigator(cls, objects);
            else
                investigator = new JavaInvestigator(cls, objects);
            resultSet = investigator.investigate(searcher.ContainingBlock, selStart, selEnd);
            MyLanguageHelper.checkOnPreparation(searcher);
            // Static is forced off when the investigation rules it out and forced on when the
            // enclosing element is static. Otherwise it is off but left for the user to change.
            if (!resultSet.mayBeStatic)
            {
                ExtractParameters.Static = false;
                ExtractParameters.setStaticEnabled(false);
            }
            else if (containingElement.SciProperties[SciProperty.STATIC])
            {
                ExtractParameters.Static = true;
                ExtractParameters.setStaticEnabled(false);
            }
            else
            {
                ExtractParameters.Static = false;
                ExtractParameters.setStaticEnabled(true);
            }
            StringBuilder builder = new StringBuilder();

            String s;

            // Builds the preview text: each object's trimmed text on its own line. A statement not
            // already ending in } or ; gets a semicolon, so x = 1 becomes x = 1; followed by a
            // newline.
            foreach (SciObject o in objects.elements())
            {
                s = o.GetText().Trim();

                builder.Append(s);

                var c = builder[builder.Length - 1];
                if ((o is SciStatement) && ('}' != c && ';' != c))
                    builder.Append(';');

                builder.Append('\n');
            }
            ExtractParameters.setBodyText(builder.ToString());
            ExtractParameters.setNewSignature(MyLanguageHelper.makePresentableDeclaration(createMethodDeclarationText()));
        }
        /// <summary>
        /// Walks outward from an anonymous routine through the owner of each containing code block
        /// until it reaches a routine not marked anonymous, and records that an anonymous method is
        /// involved. Each containing scope on the way is cast to SciCodeBlock.
        /// </summary>
        private SciRoutine getContainingNonAnonymousRoutine(SciRoutine containingRoutine)
        {
            if (!containingRoutine.SciProperties[SciProperty.ANONYMOUSROUTINE])
                return containingRoutine;
            isAnonymousMethodBeingExtracted = true;
            SciObject codeBlockOrRoutine = ((SciCodeBlock) containingRoutine.ContainingScope).Owner;
            while (!(codeBlockOrRoutine is SciRoutine) || ((SciRoutine) codeBlockOrRoutine).SciProperties[SciProperty.ANONYMOUSROUTINE])
                codeBlockOrRoutine = ((SciCodeBlock) codeBlockOrRoutine.ContainingScope).Owner;
            return (SciRoutine) codeBlockOrRoutine;
        }
    }
}
