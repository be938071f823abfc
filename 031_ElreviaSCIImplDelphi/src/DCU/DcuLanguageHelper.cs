/*
 * Gives the Delphi language services a DCU-backed file or project needs, through one lazily
 * created object that implements both SciLanguageHelper and SciDelphiHelper. Callers get the
 * object from Instance and call it through either interface. Most members answer with a fixed
 * value (null, false, zero, an empty string or a default enum member) without reading their
 * arguments. A few do real work: the unit name comes from a DcuFile's name field, name equality
 * uses the comparer that DelphiProject supplies, short class names are cut after the last dot, and
 * the default type is a TObject built by the project's generic factory. The object holds no state
 * beyond its own cached instance, so calls can come in any order.
 */
using System;
using System.Collections;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
    /// <summary>
    /// Many members are explicit interface implementations, so they can only be reached through a
    /// SciLanguageHelper or SciDelphiHelper reference, not through a DcuLanguageHelper variable.
    /// </summary>
    internal class DcuLanguageHelper : SciDelphiHelper, SciLanguageHelper
    {
        /// <summary>
        /// Holds the one shared instance; it stays null until Instance is first read.
        /// </summary>
        private static DcuLanguageHelper instance;
        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object of this class.
        /// </summary>
        private DcuLanguageHelper()
        {
        }
    #region SciLanguageHelper
        public static DcuLanguageHelper Instance
        {
            get
            {
                // The object is created on the first read, and later reads return that same
                // object.
                if(instance == null)
                    instance = new DcuLanguageHelper();
                return instance;
            }
        }

        /// <summary>
        /// These are the deletion lines if you have a var section that holds multiple local vars
        /// </summary>
        public IEnumerable GetDeletePositionsForLocalVars(IEnumerable localvars, bool keep_first_varsect)
        {
            return null;
        }
        //for unit declarations in program files
        public IEnumerable GetNamespacesClauseList(SciFile file)
        {
            return null;
        }
        public SciFile GetMainSourceFile(SciProject proj)
        {
            return null;
        }
        public DelphiFileKind GetFileKind(SciFile file)
        {
            // Every file is reported as the Interface kind; the file argument is not inspected.
            return DelphiFileKind.Interface;
        }

        /// <summary>
        /// This explicit implementation does nothing, so the paste policy passed in is not recorded
        /// anywhere.
        /// </summary>
        void SciDelphiHelper.SetAccessorsPastePolicy(SciCompoundMember property, string propName, bool val)
        {
        }

        public string GetFileNamespace(SciFile f)
        {
            return null;
        }

        public Elrevia.SCI.SciMember GetAccessorMember(Elrevia.SCI.SciAccessor acc)
        {
            return null;
        }

        Elrevia.SCI.SciAccessor Elrevia.SCI.SciDelphiHelper.SetAccessorMember(Elrevia.SCI.SciCompoundMember property, Elrevia.SCI.SciElementKind accessorKind, Elrevia.SCI.SciMember accessorMember)
        {
            return null;
        }

        Elrevia.SCI.SciExpression Elrevia.SCI.SciDelphiHelper.GetExpressionFromType(Elrevia.SCI.SciType sciType)
        {
            return null;
        }

        public bool IsFromInterface(SciElement cl)
        {
            // The answer is true for any element passed in, including null, since the argument is
            // never read.
            return true;
        }
        public int GetVarPastePosition(Elrevia.SCI.SciCodeBlock blk)
        {
            return 0;
        }

        public string GetUnitName(SciFile file)
        {
            // Only a DcuFile yields a name, read straight from its name field. Any other SciFile
            // kind, or null (for which the is test is false), gets null.
            if (file is DcuFile)
                return ((DcuFile)file).name;
            return null;
        }

        public bool IsDelphiDotNet(SciProject proj)
        {
            return false;
        }
        /// <summary>
        /// Only gets qualified name if this is necessary, i.e. the type is in another unit
        /// </summary>
        /// <param name="type">Type to qual name</param>
        /// <param name="replace_element">Text to use to replace element in string if an unqualified type was found,
        /// pass null, if you want the element name itself.</param>
        public string GetQualifiedTypeText(SciType type, string replace_element)
        {
            return null;
        }
        /// <summary>
        /// Looks for a type as string in the SciScope.
        /// </summary>
        /// <param name="name">Name of the type</param>
        /// <param name="scope">The scope of the resolving</param>
        public SciElement ResolveType(string name, SciScope scope)
        {
            return null;
        }
        public bool IsOfObject(SciDelegate deleg)
        {
            return false;
        }

        public string GetNewUnitPostfix(SciProject proj)
        {
            return null;
        }

        /// <summary>
        /// Makes sure needed class has forward declaration
        /// </summary>
        /// <param name="anchor">The code position to ensure forward at</param>
        public void EnsureForward(SciObject anchor, SciClass needed)
        {
        }
        /// <summary>
        /// Returns a true value if the reference is pointing to some selector.
        /// </summary>
        /// <param name="sciRef">SciReference object.</param>
        public bool IsInlineType(SciReference sciRef)
        {
            return false;
        }
        void Elrevia.SCI.SciDelphiHelper.EnsureImport(Elrevia.SCI.SciElement refElement, Elrevia.SCI.SciElement element)
        {
        }

        void Elrevia.SCI.SciDelphiHelper.EnsureForward(Elrevia.SCI.SciObject anchor, Elrevia.SCI.SciElement needed)
        {
        }

        bool Elrevia.SCI.SciDelphiHelper.NameEqual(string n1, string n2)
        {
            // Equality is whatever the delegate from DelphiProject.GetNameComparer decides. It is
            // fetched on every call, and its result is returned unchanged, so any case rules come
            // from that comparer and not from this class.
            return Elrevia.SCI.Impl.Delphi.DelphiProject.GetNameComparer().Invoke(n1, n2);
        }

        Elrevia.SCI.SciClass Elrevia.SCI.SciDelphiHelper.GetBaseClassForHelper(Elrevia.SCI.SciClass classHelper)
        {
            return null;
        }

        void Elrevia.SCI.SciDelphiHelper.EnsureDeclarationBeneath(Elrevia.SCI.SciClass usedClass, Elrevia.SCI.SciClassPart userClassPart, Elrevia.SCI.SciObject fromObject)
        {
        }

        #region SciLanguageHelperMembers
        /// <summary>
        /// Returns this typed as SciLanguageHelper, so code inside the class can call the explicit
        /// interface members below, which a plain this reference cannot reach.
        /// </summary>
        private SciLanguageHelper AsSciLanguageHelper { get { return this; } }
        string SciLanguageHelper.GetProperty(SciElement element, string key)
        {
            return null;
        }

        SciType SciLanguageHelper.MakePointerType(SciType type)
        {
            return null;
        }

        SciExpressionList SciLanguageHelper.GetConstructorInitializerList(SciMethod constructor)
        {
            return null;
        }

        void SciLanguageHelper.PackageContextChanged(SciNamespace Package, string oldName)
        {
        }

        bool SciLanguageHelper.IsPrimitiveType(string type)
        {
            return false;
        }

        bool SciLanguageHelper.IsPrimitiveType (SciType type)
        {
            return false;
        }

        string SciLanguageHelper.ConvertMemberQualifiedNameToPresentableForm (string qualifiedName)
        {
            // Qualified names are passed back unchanged, with no reformatting for display.
            return qualifiedName;
        }

        SciAttributeSection SciLanguageHelper.GetAttributeSection(SciObject anchor, bool before)
        {
            return null;
        }

        void SciLanguageHelper.ProcessPackageRename(SciNamespace Package, string oldName)
        {
        }

        string SciLanguageHelper.InqurePasteName(SciClass sciClass, SciMember sciMember)
        {
            return null;
        }

        IEnumerable SciLanguageHelper.GetDirectiveList(SciScope scope)
        {
            return null;
        }

        string SciLanguageHelper.GetShortClassName (string qualifiedName)
        {
            // A null name gives null rather than throwing, because LastIndexOf would fail on null.
            if (qualifiedName == null)
                return null;

            // The last dot marks where the short name begins. For "A.B.TFoo" the index is 3, so
            // the result is "TFoo".
            int i = qualifiedName.LastIndexOf ('.');
            // With no dot the name is already short and is returned whole.
            if (i == -1)
                return qualifiedName;

            // Everything after the last dot is kept. A trailing dot, as in "Unit.", gives an empty
            // string, not null.
            return (qualifiedName.Substring (i + 1));
        }

        SciComment SciLanguageHelper.GetComment(SciObject obj, bool before)
        {
            return null;
        }

        SciComment SciLanguageHelper.GetLineComment(SciObject obj)
        {
            return null;
        }

        IEnumerable SciLanguageHelper.GetAllComent(SciFile file)
        {
            return null;
        }

        SciType SciLanguageHelper.MakeReferenceType(SciType type)
        {
            return null;
        }

        string SciLanguageHelper.GetDefaultConstantOfType(string type)
        {
            return null;
        }

        bool SciLanguageHelper.IsVoidType(string type)
        {
            return false;
        }

        string SciLanguageHelper.ConvertMemberSignatureToPresentableForm (string signature, SciClass containingClass)
        {
            return null;
        }

        bool SciLanguageHelper.CanAddAttributeSection(SciObject anchor, bool before)
        {
            return false;
        }

        string SciLanguageHelper.GetDefaultObjectText(string key)
        {
            return null;
        }

        string SciLanguageHelper.SetProperty(SciElement element, string key, string value)
        {
            return null;
        }

        SciAttributeSection SciLanguageHelper.AddAttributeSection(SciObject anchor, bool before)
        {
            return null;
        }

        bool SciLanguageHelper.IsValidIdentifier(string name)
        {
            return false;
        }

        IEnumerable SciLanguageHelper.AllFiles(SciMember sciMember)
        {
            return null;
        }

        IEnumerable SciLanguageHelper.AllFiles(SciClass sciClass)
        {
            return null;
        }

        string SciLanguageHelper.GetPresentableLangaugeName()
        {
            return null;
        }

        SciParameterPassingMode SciLanguageHelper.GetParameterPassingMode(SciExpression argument)
        {
            // Every argument is reported as passed by value; the argument expression is not
            // examined.
            return SciParameterPassingMode.Value;
        }


        SciMethod SciLanguageHelper.GetImplicitConstructor(SciClass clazz)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        SciTextPositions SciLanguageHelper.GetAllAttributeSectionsPositions(SciObject element)
        {
            // A new, empty positions object is built on each call, so callers get an empty result
            // instead of null and can use it without a null check.
            return new SciTextPositions();
        }

        bool SciLanguageHelper.CanSetAllAttributeSectionsText(SciObject element, string newText)
        {
            return false;
        }

        void SciLanguageHelper.SetAllAttributeSectionsText(SciObject element, string newText)
        {
        }
        public string GetNamespaceDeclPostfix(Elrevia.SCI.SciNamespaceDeclaration nsd)
        {
            // An empty string is returned, not null, so callers can append it directly.
            return String.Empty;
        }

        SciMember SciLanguageHelper.PasteNewMember(SciElementKind kind, SciClass dest, Hashtable options)
        {
            return null;
        }

        SciElement SciLanguageHelper.PasteNewClass(SciElementKind kind, SciContainer dest, Hashtable options)
        {
            return null;
        }

        System.Collections.IEnumerable SciLanguageHelper.GetClassPartConstraints(SciClassPart classPart)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciLanguageHelper.hasClassParts
        {
            get
            {
                // Reports that class parts are not used, so classes are not treated as made of
                // separate parts.
                return false;
            }
        }

        SciType SciLanguageHelper.MakeArrayType(SciType type, int rank)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        IEnumerable SciLanguageHelper.GetParametrizedReferenceParamets(SciReference type)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        SciReference SciLanguageHelper.GetParametrizedReferenceName(SciReference reference)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        SciReference SciLanguageHelper.GetReferenceLeftPartOfMemeberAccess(SciReference sciReference)
        {
            return null;
        }

        string SciLanguageHelper.GetReferenceNamespaceAliaseQualifier(SciReference sciReference)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        System.Collections.IEnumerable SciLanguageHelper.GetInheritances(SciClassPart cp)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        string SciLanguageHelper.GetQNByAlias(string alias)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        string SciLanguageHelper.GetAliasByQN(string qn)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        Elrevia.SCI.SciInterfaceMemberList SciLanguageHelper.GetInterfaceMemberList(Elrevia.SCI.SciMember method)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        string SciLanguageHelper.ConvertToLanguageForm(SciType type, SciScope scope)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        string SciLanguageHelper.ConvertToLanguageForm(SciElement element, SciScope scope)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// The interface separates virtual elements from the real objects behind them; here each
        /// element stands for itself.
        /// </summary>
        IEnumerable SciLanguageHelper.EnumerateRealObjects(SciElement virtualElement)
        {
            // The element is wrapped in a one-element array. A null argument yields an array
            // holding a single null, not an empty sequence.
            return new SciElement[] { virtualElement };
        }

        #region SciDelphiHelper Members

        /// <summary>
        /// This pairs with setDispid, which keeps nothing, so a value written there is never read
        /// back here; the result is null for every member.
        /// </summary>
        public string getDispid(SciMember sciMember)
        {
            return null;
        }

        /// <summary>
        /// The value is discarded; no field or member state is changed.
        /// </summary>
        public void setDispid(SciMember sciMember, string value)
        {
        }

        #endregion

        public void AddComment(SciElement sciElement, string text)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool DoesCommentExist(SciElement sciElement, string text)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// The default type is built fresh on each call, so callers do not share one type object.
        /// </summary>
        public SciType GetDefaultType(SciProject project)
        {
            // Requires a non-null project, since GetGenericFactory is called on it directly. The
            // new type is named "TObject", the root class in Delphi.
            return project.GetGenericFactory().NewType("TObject");
        }
        #endregion
    #endregion
        /// <summary>
        /// This overload takes a SciType instead of a name string, and it differs from the
        /// string-based ResolveType above.
        /// </summary>
        public SciElement ResolveType(SciType t, SciScope s)
        {
            // The type-based form is rejected with NotSupportedException, so callers must resolve
            // Delphi types through the name-and-scope overload.
            throw new System.NotSupportedException("shouldn't be used for Delphi");
        }
    }
}
