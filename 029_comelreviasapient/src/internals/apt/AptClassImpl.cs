/*
 * Models a class-like declaration (class, class template, interface or struct) in an analysis
 * tree, holding its members, inheritance links, template data and parts. Members come either from
 * an array set directly or from member references that getMembers consumes the first time it is
 * called; every kind-filtered view is then built by scanning that array and cached until
 * setMembers calls clearArrays. The "All" views go through getAllMembers1, which merges local
 * members with accessible inherited ones and shares one hash set across the recursion to stop
 * cycles in the inheritance graph. When Language equals CPP_LANGUAGE the merge follows the
 * inheritance records in superclasses; otherwise it follows getAncestors, which resolves myBases.
 */
using static com.elrevia.sapient.apt.AptDeclaration_Fields;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt
{
    public class AptClassImpl:AptDeclarationImpl, AptClass
    {
        /// <summary>
        /// Shared empty array so getMembers returns an empty array, not null, before any members
        /// are set.
        /// </summary>
        private static readonly AptDeclaration[] NO_MEMBERS = new AptDeclaration[0];

        private bool isLib = false;
        private AptTemplateParameter[] templateParameters;
        private AptClassReference myTemplate;
        /// <summary>
        /// Stays null until setClassParts is called, and getClassParts returns it as is.
        /// </summary>
        private AptClassPart[] parts = null;
        /// <summary>
        /// Pending source of members; getMembers appends its declarations once and then sets this
        /// to null.
        /// </summary>
        private AptMembersReference membersReference;
        /// <summary>
        /// Pending extra members; getMembers appends them after the main reference, makes this
        /// class their parent, and then sets this to null.
        /// </summary>
        private AptMembersReference helperMembersReference;

        /// <summary>
        /// Per-kind views of the local members; null means not built yet, and clearArrays resets
        /// them all.
        /// </summary>
        private AptDeclaration[] myMembers = NO_MEMBERS;
        private AptVariable[] components = null;
        private AptMethod[] myMethods = null;
        private AptMethod[] myConstructors = null;
        private AptMethod[] executables = null;
        private AptVariable[] fields = null;
        private AptProperty[] properties = null;
        private AptEnum[] myEnums = null;
        private AptClass[] innerClasses = null;

        /// <summary>
        /// Views that also include inherited members, built from getAllMembers1 and reset by
        /// clearArrays.
        /// </summary>
        private AptDeclaration[] allMembers = null;
        private AptMethod[] allMethods = null;
        private AptVariable[] allFields = null;
        private AptProperty[] allProperties = null;
        private AptEnum[] allEnums = null;
        private AptClass[] allInnerClasses = null;

        /// <summary>
        /// Base references resolved anew on each getAncestors call; used by isDerivedFrom1,
        /// findMember and the non-C++ branch of getAllMembers1, and kept apart from superclasses.
        /// </summary>
        private AptClassReference[] myBases = null;
        /// <summary>
        /// Null means no friends were set, and getFriends then returns null rather than an empty
        /// array.
        /// </summary>
        private AptClassReference[] friends = null;
        /// <summary>
        /// Inheritance records filled by the constructors or setSuperClass; read by getSuperClass,
        /// BaseInheritance and the C++ branch of getAllMembers1.
        /// </summary>
        private AptInheritance[] superclasses;

        /// <summary>
        /// Three-state caches: 0 means not asked yet, 1 true, -1 false, so SourceAccessor is asked
        /// only once per class.
        /// </summary>
        private int isStringFlag = 0;
        private int isObjectFlag = 0;

        public bool IsLibrary
        {
            get => isLib;
            internal set => isLib = value;
        }

        /// <summary>
        /// Write-only; the declarations are appended on the next getMembers call. Setting it does
        /// not clear the cached views, so the new members appear only in views built after that
        /// call.
        /// </summary>
        public AptMembersReference HelperMembers { set => helperMembersReference = value; }
        /// <summary>
        /// Returns a new empty array on every call.
        /// </summary>
        public AptExpression[] Invariants => new AptExpression[0];
        public AptDeclaration[] AllMembers
        {
            get
            {
                // A fresh cycle guard is made per call, but getAllMembers1 caches its result, so
                // the set and the starting value 1 only affect the first build.
                Elrevia.Together.InternalAPI.Util.Hashset antiLoop = new Elrevia.Together.InternalAPI.Util.Hashset();
                return getAllMembers1(antiLoop, 1);
            }
        }

        public AptVariable[] Fields
        {
            get
            {
                // Built once from local members of kind VARIABLE, then reused until clearArrays
                // sets the field back to null.
                if (fields == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.VARIABLE, list);
                    fields = (AptVariable[])list.toArray(new AptVariable[list.size()]);
                }
                return fields;
            }
        }

        public AptVariable[] AllFields
        {
            get
            {
                if (allFields == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    // filterAllMembers reads AllMembers, so this view includes accessible
                    // inherited variables as well as local ones.
                    filterAllMembers(AptDeclaration_Fields.VARIABLE, list);
                    allFields = (AptVariable[])list.toArray(new AptVariable[list.size()]);
                }
                return allFields;
            }
        }

        public AptProperty[] Properties
        {
            get
            {
                if (properties == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.PROPERTY, list);
                    properties = (AptProperty[])list.toArray(new AptProperty[list.size()]);
                }
                return properties;
            }
        }

        public AptProperty[] AllProperties
        {
            get
            {
                if (allProperties == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterAllMembers(AptDeclaration_Fields.PROPERTY, list);
                    allProperties = (AptProperty[])list.toArray(new AptProperty[list.size()]);
                }
                return allProperties;
            }
        }

        public AptEnum[] Enums
        {
            get
            {
                if (myEnums == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.ENUM, list);
                    myEnums = (AptEnum[])list.toArray(new AptEnum[list.size()]);
                }
                return myEnums;
            }
        }

        public AptEnum[] AllEnums
        {
            get
            {
                if (allEnums == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterAllMembers(AptDeclaration_Fields.ENUM, list);
                    allEnums = (AptEnum[])list.toArray(new AptEnum[list.size()]);
                }
                return allEnums;
            }
        }

        public AptClass[] InnerClasses
        {
            get
            {
                if (innerClasses == null)
                {
                    // All four kinds land in one list, grouped by kind in this order, so
                    // declaration order is kept only within each kind.
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.CLASS, list);
                    filterMembers(AptDeclaration_Fields.CLASS_TEMPLATE, list);
                    filterMembers(AptDeclaration_Fields.INTERFACE, list);
                    filterMembers(AptDeclaration_Fields.STRUCT, list);
                    innerClasses = (AptClass[])list.toArray(new AptClass[list.size()]);
                }
                return innerClasses;
            }
        }

        public AptClass[] AllInnerClasses
        {
            get
            {
                if (allInnerClasses == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterAllMembers(AptDeclaration_Fields.CLASS, list);
                    filterAllMembers(AptDeclaration_Fields.CLASS_TEMPLATE, list);
                    filterAllMembers(AptDeclaration_Fields.INTERFACE, list);
                    filterAllMembers(AptDeclaration_Fields.STRUCT, list);
                    allInnerClasses = (AptClass[])list.toArray(new AptClass[list.size()]);
                }
                return allInnerClasses;
            }
        }

        public AptMethod[] Initializers
        {
            get
            {
                // Not cached, so each call scans the members again and, when no initializer
                // exists, builds a new synthesized one.
                SafeArrayList list = new SafeArrayList();
                filterMembers(AptDeclaration_Fields.INITIALIZER, list);
                if (list.size() == 0) // this can happen if there are only initialized Variables, but no initializers exist.
                {
                    // generateInitializer returns null when no local variable has an initializer;
                    // the result is then an empty array.
                    AptMethod novo = generateInitializer();
                    if (novo != null)
                    {
                        list.add(novo);
                    }
                }
                return (AptMethod[])list.toArray(new AptMethod[list.size()]);
            }
        }

        public AptMethod[] Methods
        {
            get
            {
                if (myMethods == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.METHOD, list);
                    myMethods = (AptMethod[])list.toArray(new AptMethod[list.size()]);
                }
                return myMethods;
            }
        }

        public AptMethod[] AllMethods
        {
            get
            {
                if (allMethods == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterAllMembers(AptDeclaration_Fields.METHOD, list);
                    allMethods = (AptMethod[])list.toArray(new AptMethod[list.size()]);
                }
                return allMethods;
            }
        }

        public AptMethod[] Constructors
        {
            get
            {
                if (myConstructors == null)
                {
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.CONSTRUCTOR, list);
                    myConstructors = (AptMethod[])list.toArray(new AptMethod[list.size()]);
                }
                return myConstructors;
            }
        }

        public AptMethod Destructor
        {
            get
            {
                // Returns the first member of kind DESTRUCTOR, or null if none exists.
                AptDeclaration[] members = getMembers();
                for (int i = 0; i < members.Length; i++)
                {
                    if (members[i].Kind == AptDeclaration_Fields.DESTRUCTOR)
                    {
                        return (AptMethod)members[i];
                    }
                }
                return null;
            }
        }

        public AptMethod[] Delegates
        {
            get
            {
                // Delegates and AllDelegates are not cached and are rebuilt on every call.
                SafeArrayList list = new SafeArrayList();
                filterMembers(AptDeclaration_Fields.DELEGATE, list);
                return (AptMethod[])list.toArray(new AptMethod[list.size()]);
            }
        }

        public AptMethod[] AllDelegates
        {
            get
            {
                SafeArrayList list = new SafeArrayList();
                filterAllMembers(AptDeclaration_Fields.DELEGATE, list);
                return (AptMethod[])list.toArray(new AptMethod[list.size()]);
            }
        }

        public AptMethod[] ExecutableFragments
        {
            get
            {
                if (executables == null)
                {

                    // Groups methods, constructors, destructors and initializers in that order; a
                    // synthesized initializer from Initializers is never included here.
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.METHOD, list);
                    filterMembers(AptDeclaration_Fields.CONSTRUCTOR, list);
                    filterMembers(AptDeclaration_Fields.DESTRUCTOR, list);
                    filterMembers(AptDeclaration_Fields.INITIALIZER, list);
                    executables = (AptMethod[])list.toArray(new AptMethod[list.size()]);
                }
                return executables;
            }
        }

        public AptVariable[] Components
        {
            get
            {
                if (components == null)
                {
                    // Variables come first and properties after them in the same array.
                    SafeArrayList list = new SafeArrayList();
                    filterMembers(AptDeclaration_Fields.VARIABLE, list);
                    filterMembers(AptDeclaration_Fields.PROPERTY, list);
                    components = (AptVariable[])list.toArray(new AptVariable[list.size()]);
                }
                return components;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so changes to its elements reach this class.
        /// </summary>
        public AptInheritance[] BaseInheritance => superclasses;

        /// <summary>
        /// Not cached; each call asks SourceAccessor again.
        /// </summary>
        public AptClass[] Descendants => SourceAccessor.getSubclasses(this);

        /// <summary>
        /// True for both CLASS and CLASS_TEMPLATE kinds.
        /// </summary>
        public bool Class => (kind == CLASS || kind == CLASS_TEMPLATE);

        public bool Interface => (kind == INTERFACE);

        public bool Struct => (kind == STRUCT);

        /// <summary>
        /// An empty parameter array counts as not a template, the same as no parameters set.
        /// </summary>
        public bool Template => (templateParameters != null && templateParameters.Length > 0);

        public bool String
        {
            get
            {
                if (isStringFlag == 0)
                {
                    if(SourceAccessor.isStringType(this))
                    {
                        isStringFlag = 1;
                    }
                    else
                    {
                        isStringFlag = -1;
                    }
                }
                return (isStringFlag == 1);
            }
        }

        public bool Object
        {
            get
            {
                if (isObjectFlag == 0)
                {
                    if(SourceAccessor.isObjectType(this))
                    {
                        isObjectFlag = 1;
                    }
                    else
                    {
                        isObjectFlag = -1;
                    }
                }
                return (isObjectFlag == 1);
            }
        }

        public bool Local => areBitsSet(LOCAL_CLASS);

        public bool Anonymous => areBitsSet(ANONYMOUS_CLASS);

        /// <summary>
        /// Marker stored in a compilation unit's audit data; its presence, looked up by type, makes
        /// visitChildren skip visiting that unit again.
        /// </summary>
        internal class Visited:AptAuditData {}
        /// <summary>
        /// A non-null superclass becomes a single KIND_EXTENDS inheritance record using the same
        /// ast; null leaves an empty record array. The bases are kept apart from the superclass and
        /// drive getAncestors.
        /// </summary>
        public AptClassImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptClassReference superclass,
                            AptClassReference[] bases)
            :base(kind, ast, attributes, modifiers) 
        {
            if (superclass != null)
            {
                superclasses = new AptInheritance[] { new AptInheritanceImpl(ast, AptInheritance_Fields.KIND_EXTENDS, superclass) };
            }
            else
            {
                superclasses = new AptInheritance[0];
            }
            myBases = bases;
        }

        /// <summary>
        /// Stores the given inheritance records and bases directly, with no wrapping.
        /// </summary>
        public AptClassImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptInheritance[] superclasses,
                            AptClassReference[] bases)
            :base(kind, ast, attributes, modifiers) 
        {
            this.superclasses = superclasses;
            myBases = bases;
        }
        
        /// <summary>
        /// Clears every cached view and replaces the member array. A member reference set earlier
        /// and not yet consumed is not discarded, so its declarations are still appended on the
        /// next getMembers.
        /// </summary>
        public void setMembers(AptDeclaration[] members)
        {
            clearArrays();
            myMembers = members;
        }

        /// <summary>
        /// Clears every cached view and defers loading. myMembers is not reset here, so on the next
        /// getMembers the reference's declarations are appended to the current array rather than
        /// replacing it.
        /// </summary>
        public void setMembers(AptMembersReference members)
        {
            clearArrays();
            membersReference = members;
        }

        /// <summary>
        /// Concatenates the current members and the new ones into a new array. For example 3
        /// existing and 2 new members give a 5-slot array with the new ones at indexes 3 and 4.
        /// When the current array is null, the passed array is taken as is and setThisAsParent has
        /// no effect.
        /// </summary>
        private void appendMembers(AptDeclaration[] members, bool setThisAsParent)
        {
            if (myMembers == null)
            {
                myMembers = members;
            }
            else
            {
                AptDeclaration[] astuff = new AptDeclaration[myMembers.Length + members.Length];
                for (int i = 0; i < myMembers.Length; i++)
                {
                    astuff[i] = myMembers[i];
                }
                for (int i = 0; i < members.Length; i++)
                {
                    astuff[myMembers.Length + i] = members[i];
                    // Only helper members are reparented; members from the main reference keep
                    // their parent.
                    if (setThisAsParent)
                    {
                        ((AptObjectImpl)astuff[myMembers.Length + i]).setParent(this);
                    }
                }
                myMembers = astuff;
            }

        }

        /// <summary>
        /// Resolves pending references in a fixed order: the main reference first, which also
        /// clears the cached views, then the helper reference. Each is set to null after use, so
        /// its declarations are appended only once.
        /// </summary>
        public AptDeclaration[] getMembers()
        {
            if (membersReference != null)
            {
                // Views built before the reference was loaded would miss its members, so they are
                // dropped here.
                clearArrays();
                appendMembers(membersReference.Declarations, false);
                membersReference = null;
            }
            if (helperMembersReference != null)
            {
                appendMembers(helperMembersReference.Declarations, true);
                helperMembersReference = null;
            }
            return myMembers;
        }

        /// <summary>
        /// Resets only this class's caches; myMembers, the references and the cached views of other
        /// classes stay as they are.
        /// </summary>
        private void clearArrays()
        {
            components = null;
            myMethods = null;
            myConstructors = null;
            executables = null;
            fields = null;
            properties = null;
            myEnums = null;
            innerClasses = null;

            allMembers = null;
            allMethods = null;
            allFields = null;
            allProperties = null;
            allEnums = null;
            allInnerClasses = null;
        }

        /// <summary>
        /// Builds and caches every member visible in this class. Local members are keyed by their
        /// name relative to this class; inherited ones are keyed by the member object in the C++
        /// branch and by relative name otherwise. After the first build the arguments are ignored
        /// and the cached array is returned.
        /// </summary>
        public AptDeclaration[] getAllMembers1(Elrevia.Together.InternalAPI.Util.Hashset antiLoop, int prevInheritance)
        {
            if (allMembers == null)
            {
                System.Collections.Generic.Dictionary<object, AptDeclaration> al =
                    new System.Collections.Generic.Dictionary<object, AptDeclaration>();
                string parentName = this.QualifiedName;
                AptDeclaration[] localmembers = getMembers();
                for (int i = 0; i < localmembers.Length; i++)
                {
                    AptDeclaration member = localmembers[i];
                    // The key drops the parent's qualified name and one separator character, e.g.
                    // parent "a.B" and member "a.B.f" give "f". If two local members share a
                    // relative name, the later one replaces the earlier.
                    al[member.QualifiedName.Substring(parentName.Length + 1)] = member;
                }
                if (Language == AptObject_Fields.CPP_LANGUAGE)
                {
                    AptInheritance[] superclasses = BaseInheritance;
                    for (int i = 0; i < superclasses.Length; i++)
                    {
                        // prevInheritance holds the modifiers of the inheritance edge by which
                        // this class was reached; each base is recursed with its own edge
                        // modifiers.
                        AptClass superccls = superclasses[i].InheritedClass;
                        int modifs = superclasses[i].Modifiers;
                        // This thing happens in the case where a superclass directly or indirectly inherits this class.
                        if (!antiLoop.Contains(superccls))
                        {
                            // The base is added before recursing, so a base reached a second time,
                            // through a cycle or a diamond, is merged only once.
                            antiLoop.Add(superccls);
                            // When the edge into this class has the MOD_FINAL bit set, no base
                            // members are merged; the base is still marked in antiLoop.
                            if ((prevInheritance & AptInheritance_Fields.MOD_FINAL) == AptInheritance_Fields.MOD_FINAL)
                            {
                                continue;//We can skip all methods anyway
                            }
                            // Assumes each inherited class is an AptClassImpl; the cast throws
                            // otherwise.
                            AptDeclaration[] mems = ((AptClassImpl)superccls).getAllMembers1(antiLoop, modifs);
                            for (int memidx = 0; memidx < mems.Length; memidx++)
                            {
                                AptDeclaration member = mems[memidx];
                                if (isSuperclassMemberAccessible(member))
                                {
                                    // Keyed by the object, so inherited members never replace
                                    // local ones of the same name and every accessible one is
                                    // kept.
                                    al[member] = member;
                                }
                            }
                        }
                    }
                }
                else
                {
                    AptClass[] ancestors = getAncestors();
                    for (int i = 0; i < ancestors.Length; i++)
                    {
                        AptClass ancestor = ancestors[i];
                        if (!antiLoop.Contains(ancestor))
                        {
                            antiLoop.Add(ancestor);
                            // The incoming prevInheritance is passed on unchanged, so MOD_FINAL
                            // only matters in the C++ branch.
                            AptDeclaration[] ancestorMembers = ((AptClassImpl)ancestor).getAllMembers1(antiLoop, prevInheritance);
                            for (int memidx = 0; memidx < ancestorMembers.Length; memidx++)
                            {
                                AptDeclaration member = ancestorMembers[memidx];
                                // Due to private member access we must separate normal access to superclass members 
                                if (isSuperclassMemberAccessible(member))
                                {
                                    string realQName = member.QualifiedName;
                                    string ancestorQName = member.DeclaringClass.QualifiedName;
                                    // Inherited members whose qualified name does not start with
                                    // their declaring class's name are left out.
                                    if (realQName.StartsWith(ancestorQName))
                                    {
                                        string relName = realQName.Substring(ancestorQName.Length + 1);
                                        // Local members are added first, so they hide inherited
                                        // members with the same relative name; among ancestors the
                                        // first one found wins.
                                        if (!al.ContainsKey(relName))
                                        {
                                            al[relName] = member;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The result holds the dictionary's values, one per key.
                allMembers = new AptDeclaration[al.Count];
                al.Values.CopyTo(allMembers, 0);
            }
            return allMembers;
        }

        /// <summary>
        /// Matches on simple Name with no access check: local members first, then each ancestor
        /// depth-first in getAncestors order, and the first hit is returned.
        /// </summary>
        public AptDeclaration findMember(string name, bool searchInherited)
        {
            AptDeclaration[] localMembers = getMembers();
            for (int i = 0; i < localMembers.Length; i++)
            {
                if (name.Equals(localMembers[i].Name))
                {
                    return localMembers[i];
                }
            }
            if (searchInherited)
            {
                AptClass[] ancestors = getAncestors();
                for (int i = 0; i < ancestors.Length; i++)
                {
                    AptDeclaration found = ancestors[i].findMember(name, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Local members match regardless of access; inherited ones must pass the access test in
        /// the private overload, with this class as the viewpoint.
        /// </summary>
        public AptDeclaration findVisibleMember(string name)
        {
            AptDeclaration[] localMembers = getMembers();
            for (int i = 0; i < localMembers.Length; i++)
            {
                if (name.Equals(localMembers[i].Name))
                {
                    return localMembers[i];
                }
            }
            AptClass[] ancestors = getAncestors();
            for (int i = 0; i < ancestors.Length; i++)
            {
                AptDeclaration found = ((AptClassImpl)ancestors[i]).findVisibleMember(this, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A member passes if it is not private and, when internal, shares fromClass's package by
        /// reference equality. fromClass stays the original class all the way up the hierarchy.
        /// </summary>
        private AptDeclaration findVisibleMember(AptClass fromClass, string name)
        {
            AptDeclaration[] localMembers = getMembers();
            for (int i = 0; i < localMembers.Length; i++)
            {
                if (name.Equals(localMembers[i].Name))
                {
                    if (!localMembers[i].Private &&
                        (!localMembers[i].Internal || localMembers[i].getPackage() == fromClass.getPackage()))
                    {
                        return localMembers[i];
                    }
                }
            }
            AptClass[] ancestors = getAncestors();
            for (int i = 0; i < ancestors.Length; i++)
            {
                AptDeclaration found = ((AptClassImpl)ancestors[i]).findVisibleMember(fromClass, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends in declaration order without clearing the list, so callers can group several
        /// kinds by calling it several times.
        /// </summary>
        private void filterMembers(int kind, SafeArrayList list)
        {
            AptDeclaration[] localMembers = getMembers();
            for (int i = 0; i < localMembers.Length; i++)
            {
                if (localMembers[i].Kind == kind)
                {
                    list.add(localMembers[i]);
                }
            }
        }

        private void filterAllMembers(int kind, SafeArrayList list)
        {
            // This local shadows the allMembers field and reads the property, which builds the
            // merged members if needed.
            AptDeclaration[] allMembers = AllMembers;
            for (int i = 0; i < allMembers.Length; i++)
            {
                if (allMembers[i].Kind == kind)
                {
                    list.add(allMembers[i]);
                }
            }
        }

        public AptVariable findField(string name, bool searchInherited)
        {
            // Returns the first match by simple name; with searchInherited the order follows the
            // merged AllFields array.
            AptVariable[] members = searchInherited ? AllFields : Fields;
            for (int i = 0; i < members.Length; i++)
            {
                if (name.Equals(members[i].Name))
                {
                    return members[i];
                }
            }
            return null;
        }

        public AptProperty findProperty(string name, bool searchInherited)
        {
            AptProperty[] members = searchInherited ? AllProperties : Properties;
            for (int i = 0; i < members.Length; i++)
            {
                // Asking for "this" matches any property whose modifiers have the MOD_PARAMETER
                // bit set. That test runs before the name test for each element, so an earlier
                // flagged property wins.
                if ("this".Equals(name) && (0 != (members[i].Modifiers & AptAnalyzer_Fields.MOD_PARAMETER)))
                {
                    return members[i];
                }
                if (name.Equals(members[i].Name))
                {
                    return members[i];
                }
            }
            return null;
        }

        public AptEnum findEnum(string name, bool searchInherited)
        {
            AptEnum[] members = searchInherited ? AllEnums : Enums;
            for (int i = 0; i < members.Length; i++)
            {
                if (name.Equals(members[i].Name))
                {
                    return members[i];
                }
            }
            return null;
        }

        public AptClass findInnerClass(string name, bool searchInherited)
        {
            AptClass[] members = searchInherited ? AllInnerClasses : InnerClasses;
            for (int i = 0; i < members.Length; i++)
            {
                if (name.Equals(members[i].Name))
                {
                    return members[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a synthetic initializer from local variables that have initializer expressions,
        /// one expression statement each in member order. Returns null when there are none.
        /// </summary>
        private AptInitializerImpl generateInitializer()
        {
            SafeArrayList exprstats = new SafeArrayList();
            AptDeclaration[] localmembers = getMembers();
            for (int i = 0; i < localmembers.Length; i++)
            {
                if (localmembers[i] is AptVariable)
                {
                    AptVariable var = (AptVariable)localmembers[i];
                    AptExpression initializer = var.getInitializer();
                    if (initializer != null)
                    {
                        exprstats.add(new AptExpressionStatementImpl(null, initializer));
                    }
                }
            }
            if (exprstats.size() == 0)
            {
                return null;
            }
            else
            {
                AptStatementImpl[] exprs = (AptStatementImpl[])exprstats.toArray(new AptStatementImpl[exprstats.size()]);
                AptCompoundStatementImpl bstat = new AptCompoundStatementImpl(null, exprs);
                // Each statement is given the compound block as parent so that walking up from a
                // statement reaches the block.
                for (int i = 0; i < exprs.Length; i++)
                {
                    exprs[i].parent = bstat;
                }
                return new AptInitializerImpl(this, bstat);
            }
        }

        public AptMethod findMethod(string signature, bool searchInherited)
        {
            // A null signature returns null without asking SourceAccessor.
            if (signature == null) return null;
            return SourceAccessor.findMethod(this, signature, searchInherited);
        }

        public AptMethod[] findMethodByName(string name, bool searchInherited)
        {
            // Never returns null: a null name or no match gives an empty array, and every overload
            // with the name is collected.
            SafeArrayList sal = new SafeArrayList();
            if (name != null)
            {
                AptMethod[] members = searchInherited ? AllMethods : Methods;
                for (int i = 0; i < members.Length; i++)
                {
                    if (name.Equals(members[i].Name))
                    {
                        sal.add(members[i]);
                    }
                }
            }
            return (AptMethod[])sal.toArray(new AptMethod[sal.size()]);
        }

        /// <summary>
        /// Searches local constructors only and needs the Signature string to match exactly; null
        /// gives null.
        /// </summary>
        public AptMethod findConstructor(string signature)
        {
            if (signature != null)
            {
                AptMethod[] members = Constructors;
                for (int i = 0; i < members.Length; i++)
                {
                    if (signature.Equals(members[i].Signature))
                    {
                        return members[i];
                    }
                }
            }
            return null;
        }

        public AptMethod findDelegate(string name, bool searchInherited)
        {
            AptMethod[] members = searchInherited ? AllDelegates : Delegates;
            for (int i = 0; i < members.Length; i++)
            {
                if (name.Equals(members[i].Name))
                {
                    return members[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new array on each call with each record's InheritedClass, in record order; no
        /// records give an empty array.
        /// </summary>
        public AptClass[] getSuperClass()
        {
            if (superclasses.Length > 0)
            {
                AptClass[] solo = new AptClass[superclasses.Length];
                for (int i = 0; i < superclasses.Length; i++)
                {
                    solo[i] = superclasses[i].InheritedClass;
                }
                return solo;
            } 
            else
            {
                return new AptClass[0];
            }
        }

        /// <summary>
        /// Replaces all inheritance records with at most one KIND_EXTENDS record without an ast. It
        /// clears no caches and does not change myBases, so getAncestors is unaffected.
        /// </summary>
        public void setSuperClass(AptClassReference clsRef)
        {
            if (clsRef != null)
            {
                superclasses = new AptInheritance[] {new AptInheritanceImpl(null, AptInheritance_Fields.KIND_EXTENDS, clsRef)};
            }
            else
            {
                superclasses = new AptInheritance[0];
            }
        }

        /// <summary>
        /// Resolved on every call from myBases, not from the superclasses records.
        /// </summary>
        public AptClass[] getAncestors()
        {
            return resolveClassReferences(myBases);
        }

        public void setAncestors(AptClassReference[] baseRefs)
        {
            myBases = baseRefs;
        }
        
        public AptClass[] getFriends()
        {
            if (friends == null)
            {
                return null;
            }
            return resolveClassReferences(friends);
        }

        public void setFriends(AptClassReference[] myFriends)
        {
            friends = myFriends;
        }


        /// <summary>
        /// Uses a fresh cycle guard per query.
        /// </summary>
        public bool isDerivedFrom(AptClass cls)
        {
            Elrevia.Together.InternalAPI.Util.Hashset antiLoop = new Elrevia.Together.InternalAPI.Util.Hashset();
            return isDerivedFrom1(cls, antiLoop);
        }

        /// <summary>
        /// True when cls is this class or is the Object type, or when any resolved base, followed
        /// recursively, derives from it. Null cls gives false, unresolved bases are skipped, and
        /// bases already in antiLoop are not visited again.
        /// </summary>
        internal bool isDerivedFrom1(AptClass cls, Elrevia.Together.InternalAPI.Util.Hashset antiLoop)
        {
            if (cls == null)
            {
                return false;
            }
            if (this == cls || cls.Object)
            {
                return true;
            }
            for (int i = 0; i < myBases.Length; i++)
            {
                AptClass ccls = myBases[i].ClassDeclaration;
                if (cls.getTemplateParameters().Length > 0 && cls.getReferencedTemplate() == null) // cls is real instance
                {
                    if (ccls != null && ccls.getReferencedTemplate() is AptClass) // ccls is real instance with a reference to a template
                    {
                        // Swapping in the base's template lets the identity check match, e.g. a
                        // base instantiated from template T leads to true when cls is T.
                        ccls = (AptClass)ccls.getReferencedTemplate();
                    }
                }
                if (ccls != null)
                {
                    if (antiLoop.Contains(ccls))
                    {
                        continue;
                    }
                    antiLoop.Add(ccls);
                    if (((AptClassImpl)ccls).isDerivedFrom1(cls, antiLoop))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitClass(this);
        }
    
        public override void analyze(AptAnalyzer analyzer)
        {
            analyzer.analyzeClass(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            // Before its own children, visits the enclosing compilation unit, but only when that
            // unit's visitClasses flag is false and no Visited marker is stored yet. The marker is
            // stored before the visit, so classes reached from the unit do not trigger it again.
            AptCompilationUnit cunit = CompilationUnit;
            if (cunit != null && 
                !((AptCompilationUnitImpl)cunit).visitClasses &&
                cunit.getAuditData(typeof(Visited)) == null)
            {
                cunit.setAuditData(new Visited());
                visitor.visitDeclaration(cunit);
            }
            base.visitChildren(visitor);
            // getMembers resolves pending references, so visitors see every member.
            visitor.visitDeclarations(getMembers());
        }

        /// <summary>
        /// Public and protected members pass, internal ones need the same package as this class,
        /// and for LANG_JAVA only constructors in the same top-level type pass. Anything else, e.g.
        /// a private field, gives false.
        /// </summary>
        public bool isSuperclassMemberAccessible(AptDeclaration member)
        {
            if (member.Public || member.Protected)
            {
                return true;
            }
            else if (member.Internal)
            {
                return member.getPackage() == getPackage();
            }
            else if (member.Language == AptDeclaration_Fields.LANG_JAVA)
            {
                return member is AptMethod && ((AptMethod)member).Constructor && getTopLevelType(member) == getTopLevelType(this);
            }
            return false;
        }

        /// <summary>
        /// Walks DeclaringClass upward until it is null, e.g. C nested in B nested in A gives A.
        /// For a non-class declaration the walk starts at its declaring class.
        /// </summary>
        private static AptClass getTopLevelType(AptDeclaration decl)
        {
            AptClass klass = decl is AptClass ? (AptClass)decl : decl.DeclaringClass;
            while (true)
            {
                if (klass.DeclaringClass == null)
                {
                    return klass;
                }
                klass = klass.DeclaringClass;
            }
        }
    
        public void setTemplateParameters(AptTemplateParameter[] templateParameters)
        {
            this.templateParameters = templateParameters;
        }
        
        /// <summary>
        /// Never returns null: unset parameters give a new empty array.
        /// </summary>
        public AptTemplateParameter[] getTemplateParameters()
        {
            return (templateParameters == null) ? new AptTemplateParameter[0] : templateParameters;
        }

        /// <summary>
        /// Returns null when no template reference was set.
        /// </summary>
        public AptTemplate getReferencedTemplate()
        {
            if (myTemplate != null)
            {
                return myTemplate.ClassDeclaration;
            }
            return null;
        }

        public void setReferencedTemplate(AptClassReference template)
        {
            myTemplate = template;
        }

        public AptClassPart[] getClassParts()
        {
            return parts;
        }

        public void setClassParts(AptClassPart[] parts)
        {
            this.parts = parts;
        }
    }
}
