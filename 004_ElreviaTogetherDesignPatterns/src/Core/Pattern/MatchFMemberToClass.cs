using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.DesignPatterns.Res;


namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	/// <summary>
	///   <para>Matches given member of foreign class with members of host class.</para>
	/// </summary>
	/// <remarks>
	///   <para>Here we find identical member for any foreign member. More than one
	///   identical member may be in host class and we are suppose to find the one
	///   with the same name. But if we can not match by name we choose the others in
	///   arbitrary order. Also, we could not find identical member for sciForeignMember,
	///   but we could find conflicting member. In the later case we throw exception with
	///   appropriate error message.</para> 
	/// 
	///   <para>If we did not find identical function but we could find any (!) functions
	///   we then chose create messages.</para>
	///   <para>On VB, add them to Host as is.</para>
	///   <para>On C# 1.2, or older implement then explicitly.</para>
	///   <para>On C# 1.3, 1.4 add new keyword before member's name.</para>
	/// 
	///   <para>If non of abovementioned options available, create new member using
	///   signature of instance, which we judge to have proper name and throw
	///   SciStubException.Errors.MembersDifferByRetvalOnly.</para>
	///   
	///   <para>In all the cases consult setting configurations.</para>
	/// </remarks>
	public class MatchFMemberToClass
	{
		/// <summary>
		///   <para>Which military scheme of mathcing should we use when matching member to class.</para>
		/// </summary>
		public enum MatchMemberScheme 
		{
			OneToOne,			//!< Match foreign class member to host one to one.
			GetterFunction,		//!< Match VB property getter to C# property getter function.
			SetterFunction,		//!< Match VB property getter to C# property setter function.
			PropertyToIndexer	//!< Match VB property to C# indexer property.
		};

		protected readonly MatchFClassToClass _matcherClassToClass;				//!< Creation frame.
		protected readonly SciMember _sciForeignMember;								//!< Member we wish to match(Foreign member).
		protected IList<SciTemplateNonSpecializedParameter> _arForeignClosedGenericParams;		//!< Template arguments(same as of non-specialized params) in no particular order.
		protected SciTemplate _sciForeignAsTemplate;					//!< Member being template.
		protected SciFunction _sciForeignAsFunction;					//!< Member being function.
		protected SciCompoundMember _sciForeignAsCompound;				//!< Member being compound.
		protected SciElementKind _sciHostExpectedKind;					//!< Array of kinds of elements to search for.
		protected MatchMemberScheme _matchingscheme;			//!< Military scheme of mathcing.
		protected IList<SciMember> _FoundIdentical = new List<SciMember>();//!< Array of sciHost members found identical to sciForeign member.
		protected IList<SciMember> _FoundConflicting = new List<SciMember>();//!< Array of sciHost members found conflicting to sciForeign member.

		/// <summary>
		///   <para>Match member of foreign class with members of host class.</para>
		/// </summary>
		/// <param name="matcher">Context Matcher componets from which to take data (SciStub, named template arguments, etc. Everything you need to construct members).</param>
		/// <param name="foreign">Member to match to matcher.Class.</param>
		/// <exception cref="ArgumentNullException">matcher, sciForeignMember instance that is null.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		protected MatchFMemberToClass(MatchFClassToClass matcher, SciMember foreign)
		{
			// These are the same checks as in CreateInstance. They are repeated because
			// CreateGetterSetterInstances calls this constructor directly.
			if (matcher == null)
				throw new ArgumentNullException("matcher");
			else if (foreign == null)
				throw new ArgumentNullException("foreign");
			else if (foreign.ContainingClass != matcher.Foreign)
				throw new SciStubException(SciStubException.Errors.ForeignMemberMustBelongToForeignClass);

			_matcherClassToClass = matcher;
			_sciForeignMember = foreign;
			// Each cast is null when the member is not of that type. Later code tests these fields
			// instead of casting again.
			_sciForeignAsTemplate = ForeignMember as SciTemplate;
			_sciForeignAsFunction = ForeignMember as SciFunction;
			_sciForeignAsCompound = ForeignMember as SciCompoundMember;
			// By default the host member is of the same kind and is matched one-to-one;
			// CreateInstance may override both after construction.
			_sciHostExpectedKind = ForeignMember.Kind;
			_matchingscheme = MatchMemberScheme.OneToOne;
		}
        /// <summary>
		///   <para>Factory method, which takes care of pecularities of matching foreign member to host class.</para>
		/// </summary>
		/// <seealso cref="Elrevia.Together.DesignPatterns.Core.Pattern.MatchFMemberToClass" />
		/// <param name="matcher">Context Matcher components from which to take data (SciStub, named template arguments, etc. Everything you need to construct members).</param>
		/// <param name="sciForeignMember">Member to match to matcher.Class.</param>
		/// <returns>List of MatchFMemberToClass instances to search and create.</returns>
		/// <exception cref="ArgumentNullException">matcher, sciForeignMember instance that is null.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		/// <exception cref="InvalidOperationException">If could not create member of such kind.</exception>
		public static IList<MatchFMemberToClass> CreateInstance(MatchFClassToClass matcher, SciMember sciForeignMember)
		{
			if (matcher == null)
				throw new ArgumentNullException("matcher");
			else if (sciForeignMember == null)
				throw new ArgumentNullException("foreign");
			else if (sciForeignMember.ContainingClass != matcher.Foreign)
				throw new SciStubException(SciStubException.Errors.ForeignMemberMustBelongToForeignClass);

			// The default result is a single one-to-one matcher; only some property and indexer
			// paths change it.
			MatchFMemberToClass continuousSpecificationsFrame = new MatchFMemberToClass(matcher, sciForeignMember);
			IList<MatchFMemberToClass> result = new MatchFMemberToClass[] { continuousSpecificationsFrame };

			// The property and indexer rules depend on both languages, the foreign member's
			// and the host's.
			string foreignLanguage = continuousSpecificationsFrame.ForeignMember.Project.Language;
			string hostLanguage = continuousSpecificationsFrame.ClassToClassMatcher.SciStub.Host.Project.Language;
			switch(continuousSpecificationsFrame.ForeignMember.Kind)
			{
				case SciElementKind.FUNCTION:
					return result;
				case SciElementKind.PROPERTY:
					switch(foreignLanguage)
					{
						case "csharp":	// Nothing special, do normal member mapping.
							return result;
						case "vbnet":
						case "delphi":
						case "msil":
							// A property from a non-C# model must also be a function, because its
							// parameters and indexer flag are read through ForeignAsFunction.
							if (continuousSpecificationsFrame.ForeignAsFunction == null)
								throw new InvalidOperationException(SciStubRes.VbPropertyNotFunction);

							switch(hostLanguage)
							{
								case "csharp":
									// A VB, Delphi or MSIL default indexed property becomes a C#
									// indexer, which FindHostMember looks up under the name
									// "this".
									if (	continuousSpecificationsFrame.ForeignAsFunction.SciProperties[SciProperty.INDEXER])
									{
										continuousSpecificationsFrame.HostExpectedKind = SciElementKind.INDEXER;
										continuousSpecificationsFrame.MatchingScheme = MatchMemberScheme.PropertyToIndexer;
										return result;
									}
									else if (SciStub.EnumerableToArray<object>(continuousSpecificationsFrame.ForeignAsFunction.ParameterList.Parameters).Count > 0)
										return MatchFMemberToClass.CreateGetterSetterInstances(continuousSpecificationsFrame);
									else
										return result;
								case "vbnet":
								case "delphi":
									return result;
								default:
									throw new InvalidOperationException(string.Format(SciStubRes.HostLanguageUnexpected, hostLanguage));
							}
						default:
							throw new InvalidOperationException(string.Format(SciStubRes.ForeignLanguageUnexpected, foreignLanguage));
					}
				case SciElementKind.INDEXER:
					switch(foreignLanguage)
					{
						case "csharp":
							if (continuousSpecificationsFrame.ForeignAsFunction == null)
								throw new InvalidOperationException(SciStubRes.CSharpIndexerNotFunction);
							// A C# indexer keeps its kind in a C# host and becomes a property in a
							// VB host.
							switch(hostLanguage)
							{
								case "csharp":
									return result;
								case "vbnet":
								   continuousSpecificationsFrame.HostExpectedKind = SciElementKind.PROPERTY;
								   return result;
							}
							// Reached for any other host language, including delphi, msil and cpp.
							throw new InvalidOperationException(string.Format(SciStubRes.HostLanguageUnexpected, hostLanguage));
						case "vbnet":
						case "msil":
						case "delphi":
							// Non-C# models express indexers as indexed properties, so an INDEXER
							// kind from them is rejected.
							throw new InvalidOperationException(SciStubRes.IndexerUnexpectedInMsilVb);
						default:
							throw new InvalidOperationException(string.Format(SciStubRes.ForeignLanguageUnexpected, foreignLanguage));
					}
				case SciElementKind.METHOD:
					return result;
				default:
					// Kinds other than function, property, indexer and method are rejected, so for
					// example fields are never stubbed.
					throw new InvalidOperationException(string.Format(SciStubRes.UnsupportedMemberKind, continuousSpecificationsFrame.ForeignMember.Kind));
			}
		}

		/// <summary>
		///   <para>Matcher stores matching context.</para>
		/// </summary>
		public MatchFClassToClass ClassToClassMatcher
		{ 
			get { return _matcherClassToClass; }
		}	
		/// <summary>
		///   <para>Foreign member to match to host class.</para>
		/// </summary>
		public SciMember ForeignMember
		{ 
			get { return _sciForeignMember; }
		}	
		/// <summary>
		///   <para>Foreign member' template closed arguments(not specializations) and no particular order.</para>
		/// </summary>
		public IList<SciTemplateNonSpecializedParameter> ForeignClosedGenericParams
		{ 
			get
			{
				// Built once. A non-template member gets an empty array instead of null, so
				// callers can iterate without a null check.
				if (_arForeignClosedGenericParams == null)
				{
					if (ForeignAsTemplate != null)
						_arForeignClosedGenericParams = SciStub.EnumerableToArray<SciTemplateNonSpecializedParameter>(ForeignAsTemplate.TemplateParameterList.Parameters);
					else
						_arForeignClosedGenericParams = new SciTemplateNonSpecializedParameter[0];
				}
				return _arForeignClosedGenericParams;
			}
		}
		/// <summary>
		///   <para>ForeignMember cast to proper polymorphism type.</para>
		/// </summary>
		/// <remarks>
		///   <para>Null, if ForeignMember is not template.</para>
		/// </remarks>
		public SciTemplate ForeignAsTemplate
		{ 
			get{ return _sciForeignAsTemplate; }
		}
		/// <summary>
		///   <para>ForeignMember cast to proper polymorphism type.</para>
		/// </summary>
		/// <remarks>
		///   <para>Null, if ForeignMember is not function.</para>
		/// </remarks>
		public SciFunction ForeignAsFunction
		{ 
			get { return _sciForeignAsFunction; }
		}
		/// <summary>
		///   <para>ForeignMember cast to proper polymorphism type.</para>
		/// </summary>
		/// <remarks>
		///   <para>Null, if ForeignMember is not compound.</para>
		/// </remarks>
		public SciCompoundMember ForeignAsCompound
		{ 
			get { return _sciForeignAsCompound; }
		}
		/// <summary>
		///   <para>Kind of host element, to which we match foreign element.</para>
		/// </summary>
		public SciElementKind HostExpectedKind
		{ 
			// The setter is used only by the factory methods in this class, before any search or
			// creation runs.
			get { return _sciHostExpectedKind; } set { _sciHostExpectedKind = value; }
		}
		/// <summary>
		///   <para>Military scheme of matching member to host class.</para>
		/// </summary>
		public MatchMemberScheme MatchingScheme
		{ 
			get { return _matchingscheme; } set { _matchingscheme = value; }
		}
		//! Array of sciHost members found identical to sciForeign member.
		public IList<SciMember> FoundIdentical
		{ 
			get { return _FoundIdentical; }
		}
		//! Array of sciHost members found conflicting to sciForeign member.
		public IList<SciMember> FoundConflicting
		{ 
			get { return _FoundConflicting; }
		}

		/// <summary>
		///   <para>Create host member completed with all parameters of member specified by foreign member.</para>
		/// </summary>
		/// <returns>Completed member.</returns>
		public SciMember CreateHostMember()
		{
			MatchFMemberToMemberCreator creatorm2m = CreateMemberToMemberMatcher();
			creatorm2m.ReplicateSignature();

			SciMember newMember = creatorm2m.PasteToHost();
			this.ClassToClassMatcher.RegisterMappedMembers(this.ForeignMember, newMember);
			return newMember;
		}

		/// <summary>
		///	 <para>Depending on language specification and ConflictsAsNewOrImplItIff/VbMapsMembersAutomagically, stubs out member as new/explicit-impl/etc.</para>
		/// </summary>
		/// <returns>Whether to violate SOP by adding members to foreign class.</returns>
		public bool ShouldImplementExplicitly()
		{
			// The decision depends on the host language, not the foreign one.
			switch(ClassToClassMatcher.SciStub.Host.Language)
			{
				case "csharp":
					// Conflicts are filled by FindHostMember, so this result is only meaningful
					// after that method has run.
					if (FoundConflicting.Count > 0)	// The function differs by retval only.
					{
						int iMemberInstancesWithSameName = 0;
						foreach (SciMember member in FoundConflicting)
						{
							// Counts conflicting members whose name is already in local form.
							if (member.Name == SciStub.GetMemberLocalName(member))
							{
								iMemberInstancesWithSameName++;
							}
						}

						if (iMemberInstancesWithSameName > 0/*In C# we can not implement two functions with same name*/)
						{
							// An abstract class member cannot be implemented explicitly, so the
							// clash is reported with the qualified names of all conflicting
							// members, for example "[A.M, B.M]".
							if (!ClassToClassMatcher.ForeignIsInterface)
							{
								StringBuilder sb = new StringBuilder();
								foreach (SciMember member in FoundConflicting)
								{
									if (sb.Length > 0) sb.Append(", ");
									sb.Append(member.QualifiedName);
								}
								throw new SciStubException(SciStubException.Errors.MembersDifferByRetvalOnly, "[" + sb.ToString() + "]");
							}
							else
								return true; // implement explicit to avoid member clash
						}
					}
					return false;
				case "vbnet":
					// VB implements interface members through explicit Implements clauses, so
					// every member of an interface is treated as explicit.
					return ClassToClassMatcher.ForeignIsInterface;
				case "delphi":
				// These languages never use explicit implementation here.
				case "cpp":
					return false;
				default:
					throw new InvalidOperationException(string.Format(SciStubRes.HostLanguageUnexpected, ClassToClassMatcher.SciStub.Host.Language));
			}
		}

		/// <summary>
		///   <para>Try to find proper host member for given foreign member.</para>
		/// </summary>
		/// <returns>
		///   <para>Host member identical to the foreign member, preferring one with the same name; null if none is found.</para>
		/// </returns>
		/// <exception cref="InvalidOperationException">If could not create member of such kind.</exception>
		/// <exception cref="InvalidOperationException">should not even happen, it indicates failure at some place.</exception>
		public SciMember FindHostMember()
		{//throws SciException
			SciMember result = null;
			SciMember suggested = null;
			// The local name is the key into the host member cache. For example, property Name
			// becomes get_Name or set_Name under the getter and setter schemes.
			string sciMemberLocalName = SciStub.GetMemberLocalName(ForeignMember);
			switch(MatchingScheme)
			{
				case MatchMemberScheme.GetterFunction:
					sciMemberLocalName = "get_" + sciMemberLocalName;
					goto case MatchMemberScheme.OneToOne;
				case MatchMemberScheme.SetterFunction:
					sciMemberLocalName = "set_" + sciMemberLocalName;
					goto case MatchMemberScheme.OneToOne;
				case MatchMemberScheme.PropertyToIndexer :
					sciMemberLocalName = "this";
					goto case MatchMemberScheme.OneToOne;
				// The default case sits before OneToOne but only catches undefined scheme values.
				// The three renaming cases jump to OneToOne with goto.
				default:
					throw new InvalidOperationException(string.Format(SciStubRes.UnexpectedMatchingScheme, MatchingScheme));
				case MatchMemberScheme.OneToOne:
					SciInterfaceMemberList sciMembersAbstracted = this.ForeignMember.Project.GetLanguageHelper().GetInterfaceMemberList(this.ForeignMember);
					// A foreign member that already carries explicit interface specifiers cannot
					// be matched, so it is rejected before the cache is searched.
					if (sciMembersAbstracted != null && SciStub.EnumerableToArray<object>(sciMembersAbstracted.InterfaceMemeberSpecifiers).Count > 0)
						throw new SciStubException(SciStubException.Errors.IllegalAbstractAndExplicit);
					// When no cached member has this name, an empty list is used, so the loop runs
					// zero times and null is returned.
					using(List<SciMember>.Enumerator cachedHostMemberEnumerator = (ClassToClassMatcher.SciStub.MemberCache.ContainsKey(sciMemberLocalName) ? ClassToClassMatcher.SciStub.MemberCache[sciMemberLocalName] : new List<SciMember>()).GetEnumerator())
					{
						while (cachedHostMemberEnumerator.MoveNext())
						{
							SciMember hostMember = cachedHostMemberEnumerator.Current;
							switch(new MatchFMemberToMemberComparer(hostMember, this).CompareMembers())
							{
								case MatchFMemberToMemberComparer.CompareMembersResult.Identical:
							// An exact name match becomes the result; any other identical member
							// becomes the suggestion.
							if (hostMember.Name == sciMemberLocalName)
								result = hostMember;
									else suggested = hostMember;
							FoundIdentical.Add(hostMember);
							// Every identical member is registered in turn, so the mapping ends on
							// the last one visited, not necessarily on the returned one.
							ClassToClassMatcher.RegisterMappedMembers(this.ForeignMember, hostMember);
									break;
								case MatchFMemberToMemberComparer.CompareMembersResult.Conflicting:
							FoundConflicting.Add(hostMember);
									break;
								case MatchFMemberToMemberComparer.CompareMembersResult.Different:
									break;
								default:
									throw new InvalidOperationException(SciStubRes.UnexpectedMatchResult);
							}
						}
					}
				// An exact-name result wins over a suggestion, as the returns documentation
				// states; null only if no identical member was found.
				return result==null? suggested: result;
			}
		}

		/// <summary>
		///   <para>Create instances suitable to complete C#2.0 getter/setter for host class.</para> 
		/// </summary>
		/// <param name="contextSample">The matcher that manages the properties of static method XX.CreateGetterSetterInstances(MatchFMemberToClass contextSample)</param>
		/// <returns>Getter/Setter Matchers.</returns>
		/// <remarks>
		///	 <para><code>Foreign Class: Person</code></para>
		///	 <para><code>public void setName(String name){...}</code></para>
		///	 <para><code>public String getName(){...}</code></para>
		///	 <para><code>Corespondening Host Member:</code></para>
		///	 <para><code>public String Name</code></para>
		///	 <para><code>{</code></para>
		///	 <para><code>   get{...}</code></para>
		///	 <para><code>   set{...}</code></para>
		///	 <para><code>}</code></para>
		/// </remarks>
		protected static IList<MatchFMemberToClass> CreateGetterSetterInstances(MatchFMemberToClass contextSample)
		{
			// Two new matchers are built for the same foreign member, so each keeps its own
			// FoundIdentical and FoundConflicting lists.
			MatchFMemberToClass continuousSpecificationsFrame1 = new MatchFMemberToClass(contextSample.ClassToClassMatcher, contextSample.ForeignMember);
			MatchFMemberToClass continuousSpecificationsFrame2 = new MatchFMemberToClass(contextSample.ClassToClassMatcher, contextSample.ForeignMember);
			// Both become methods: the getter is searched as get_Name and the setter as set_Name.
			continuousSpecificationsFrame1.HostExpectedKind = SciElementKind.METHOD;
			continuousSpecificationsFrame2.HostExpectedKind = SciElementKind.METHOD;
			continuousSpecificationsFrame1.MatchingScheme = MatchMemberScheme.GetterFunction;
			continuousSpecificationsFrame2.MatchingScheme = MatchMemberScheme.SetterFunction;
			return new MatchFMemberToClass[] {continuousSpecificationsFrame1, continuousSpecificationsFrame2,};
		}

		/// <summary>
		///   <para>Create conforming pair of matchers.</para>
		/// </summary>
		/// <returns>Matcher to created members.</returns>
		/// <exception cref="InvalidOperationException">If could not create member of such kind.</exception>
		protected MatchFMemberToMemberCreator CreateMemberToMemberMatcher()
		{
			switch(HostExpectedKind)
			{
				case SciElementKind.FUNCTION:
				case SciElementKind.PROPERTY:
				case SciElementKind.INDEXER:
					// Functions, properties and indexers are created through the generic factory
					// in the kind the host expects.
					SciMember member = ClassToClassMatcher.SciStub.Host.Project.GetFactory().NewMember(HostExpectedKind);
					SciDelphiHelper delphiHelper = ClassToClassMatcher.SciStub.Host.Project.GetLanguageHelper() as SciDelphiHelper;
					if (delphiHelper != null && member is SciCompoundMember) delphiHelper.SetAccessorsPastePolicy((SciCompoundMember)member, "policyCopyAccessors", false);
					return new MatchFMemberToMemberCreator(member, this);
				case SciElementKind.METHOD:
					if (this.ForeignAsFunction == null)
						throw new InvalidOperationException(SciStubRes.MethodNotMethod);
					SciType retval = null;
					// A setter keeps retval null, so it is always created through NewMethod(true).
					if (MatchingScheme != MatchMemberScheme.SetterFunction)
					{
						// Built-in return types, System.Void and return types whose element does
						// not resolve all leave retval null.
						retval =(ForeignAsFunction.ReturnType.Kind != SciTypeKind.BUILT_IN) && (ForeignAsFunction.ReturnType.ReferencedElement != null && ForeignAsFunction.ReturnType.ReferencedElement.QualifiedName != "System.Void")
								  ? ForeignAsFunction.ReturnType
								  : null;
						// For cpp, the return type is always kept, even when it is void or
						// built-in.
						if (ForeignAsFunction.Project.Language == "cpp") retval = ForeignAsFunction.ReturnType; //"return -void" in Cpp must maintain the parameter retval
					}
					// The argument is true exactly when no return type was kept, so the factory
					// receives the same decision that is stored in SuggestedFunctionRetval.
					MatchFMemberToMemberCreator result = new MatchFMemberToMemberCreator(ClassToClassMatcher.SciStub.Host.Project.GetFactory().NewMethod((retval==null)), this);
					result.SuggestedFunctionRetval = retval;
					return result;
				default:
					throw new InvalidOperationException(string.Format(SciStubRes.CannotCreateMemberOfSuchKind, HostExpectedKind));
			}
		}
	}
}
