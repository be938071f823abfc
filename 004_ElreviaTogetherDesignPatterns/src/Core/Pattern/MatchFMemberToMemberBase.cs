using Elrevia.SCI;
using Elrevia.SCI.Ext;
using System;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{

	/// <summary>
	/// Holds one host member against the sample member held by the member-to-class context, and
	/// maps the sample's types onto the host side. A context carries one comparison only: MakeDirty
	/// throws on a second use.
	/// </summary>
	public abstract class MatchFMemberToMemberBase
	{
		internal MatchFMemberToMemberBase(SciMember sciHostMember, MatchFMemberToClass ctxForeign)
		{
			if (sciHostMember == null)
				throw new ArgumentNullException("sciHostMember");
			if (ctxForeign == null)
				throw new ArgumentNullException("ctxForeign");

			_sciHostMember = sciHostMember;
			_matchMemberToClass = ctxForeign;

			// Each cast is done once here. A view is null when the host member is not of that
			// kind, and callers test these views for null to decide which checks apply.
			_sciHostAsFunction = _sciHostMember as SciFunction;
			_sciHostAsMethod = _sciHostMember as SciMethod;
			_sciHostAsCompound = _sciHostMember as SciCompoundMember;
			_sciHostAsTemplate = _sciHostMember as SciTemplate;
			_sciHostAsExplicitImplStatement = _sciHostMember as SciExplicitImplStatement;
		}

		public SciMember HostMember
		{
			get { return _sciHostMember; }
		}

		public MatchFMemberToClass MemberToClass
		{
			get { return _matchMemberToClass; }
		}

		public IList<SciTemplateNonSpecializedParameter> HostClosedGenericParams
		{
			get
			{
				// Built lazily and cached. A non-template host gets an empty list, so count
				// comparisons treat it as having zero generic parameters.
				if (_arHostClosedGenericParams == null)
				{
					//  set up the generic parameter list
					//	(host can't have open or child generic params)
					if (HostAsTemplate != null)
					{
						_arHostClosedGenericParams = SciStub.EnumerableToArray<SciTemplateNonSpecializedParameter>(HostAsTemplate.TemplateParameterList.Parameters);
					}
					else
					{
						_arHostClosedGenericParams = new SciTemplateNonSpecializedParameter[0];
					}
				}

				return _arHostClosedGenericParams;
			}

			// A caller may replace the list. Positions in it must line up with
			// ForeignClosedGenericParams, since MapForeignTypeToHost_Generic indexes both by the
			// same position.
			set { _arHostClosedGenericParams = value; }
		}

		public SciFunction HostAsFunction
		{
			get { return _sciHostAsFunction; }
		}

		public SciMethod HostAsMethod
		{
			get { return _sciHostAsMethod; }
		}

		public SciCompoundMember HostAsCompound
		{
			get { return _sciHostAsCompound; }
		}

		public SciTemplate HostAsTemplate
		{
			get { return _sciHostAsTemplate; }
		}

		public SciExplicitImplStatement HostAsExplicitImplStatement
		{
			get { return _sciHostAsExplicitImplStatement; }
		}

		public SciType SuggestedFunctionRetval
		{
			get { return _sciSuggestedFunctionRetval; }
			set { _sciSuggestedFunctionRetval = value; }
		}

		public bool Dirty
		{
			get { return _bDirty; }
		}

		public SciStub SciStub
		{
			get { return ClassToClass.SciStub; }
		}

		public MatchFClassToClass ClassToClass
		{
			get { return _matchMemberToClass.ClassToClassMatcher; }
		}

		public SciMember ForeignMember
		{
			get { return _matchMemberToClass.ForeignMember; }
		}

		public SciTemplate ForeignAsTemplate
		{
			get { return _matchMemberToClass.ForeignAsTemplate; }
		}

		public SciFunction ForeignAsFunction
		{
			get { return _matchMemberToClass.ForeignAsFunction; }
		}

		public SciCompoundMember ForeignAsCompound
		{
			get { return _matchMemberToClass.ForeignAsCompound; }
		}

		public SciElementKind HostExpectedKind
		{
			get { return _matchMemberToClass.HostExpectedKind; }
		}

		public MatchFMemberToClass.MatchMemberScheme MatchingScheme
		{
			get { return _matchMemberToClass.MatchingScheme; }
		}

		public IList<SciTemplateNonSpecializedParameter> ForeignClosedGenericParams
		{
			get { return _matchMemberToClass.ForeignClosedGenericParams; }
		}

		/// <summary>maps a foreign type to a mapped host representation</summary>
		/// <param name="sciForeignType">the original, foreign type</param>
		/// <returns>the equivalent type on the host side</returns>
		public SciType MapForeignTypeToHost(SciType sciForeignType)
		{
			// The cast assumes every foreign type is a SciReference. ReferencedElement may be null
			// for unresolved text.
			SciElement sciForeignAsRef = ((SciReference)sciForeignType).ReferencedElement;
			switch (sciForeignType.Kind)
			{
				case SciTypeKind.Array:
					return HostMember.Project.GetLanguageHelper().MakeArrayType(
						MapForeignTypeToHost_Element(((SciReference)sciForeignType).ReferencedElement),
						sciForeignType.ArrayRank);

				case SciTypeKind.Ordinary:
				case SciTypeKind.Pointer:
				{
					// In a C++ host an unresolved reference that still has text is returned
					// unmapped, because there is no element to map.
					if (sciForeignAsRef == null && ((SciReference)sciForeignType).ReferenceText != null && HostMember.Project.Language == "cpp")
						return sciForeignType;

					// The foreign void is compared against the foreign project's System.Void. A match
					// is sent to the Delegate case, which builds the host's own void return type.
					SciClass sciHostVoid = ForeignMember.Project.FindKnownClass("System.Void");
					//	VBNET and C++/CLI are non-conforming in the dotNET language set. 
					//	Their type pools have separate representations of void. We need to
					//	map those onto whatever void (if any) the host represents.
					if (sciForeignAsRef == sciHostVoid)
						goto case SciTypeKind.Delegate;

					return MapForeignTypeToHost_Element(sciForeignAsRef);
				}

				case SciTypeKind.Delegate:
					// A fresh method's default return type is taken as the host's representation
					// of void. The same result is used for delegate-kind types.
					return HostMember.Project.GetFactory().NewMethod(true).ReturnType;
			}

			// Any type kind other than Array, Ordinary, Pointer or Delegate ends up here.
			throw new InvalidOperationException(string.Format(Res.SciStubRes.UnexpectedTypeKindWhenMappingTypes, sciForeignType.Kind));
		}

		public bool CompareForeignTypeToHost(SciType sciHostType, SciType sciForeignType)
		{
			SciType sciHostEquivalent = MapForeignTypeToHost(sciForeignType);
			return SciStub.AreTypesEqual(sciHostType, sciHostEquivalent);
		}

		protected void MakeDirty()
		{
			// Throws on a second call, so each context yields exactly one result and MatchResult
			// cannot change once set.
			if (_bDirty)
				throw new InvalidOperationException(Res.SciStubRes.MustNotReuseMemberMatchingContext);
			_bDirty = true;
		}

		/// <summary>maps a foreign language element to a host-side type element</summary>
		/// <param name="sciForeign">the foreign element that must be mapped</param>
		/// <returns>a type that directly or indirectly references the sci stub host class that corresponds to the foreign sample</returns>
		protected SciType MapForeignTypeToHost_Element(SciElement sciForeign)
		{
			// The order matters. Generic parameters and instantiations are tried before the plain
			// class case, since only a SciClass goes through CreateHostType unchanged.
			SciTemplateNonSpecializedParameter sciForeignAsGeneric = sciForeign as SciTemplateNonSpecializedParameter;
			if (sciForeignAsGeneric != null)
				return MapForeignTypeToHost_Generic(sciForeignAsGeneric);

			SciTemplateInstantiation sciForeignAsInstantiation = sciForeign as SciTemplateInstantiation;
			if (sciForeignAsInstantiation != null)
				return MapForeignTypeToHost_Instantiation(sciForeignAsInstantiation);

			SciTemplateChildInstantiation sciForeignAsChildInstantiation = sciForeign as SciTemplateChildInstantiation;
			if (sciForeignAsChildInstantiation != null)
				return MapForeignTypeToHost_ChildInstantiation(sciForeignAsChildInstantiation);

			SciClass sciClass = sciForeign as SciClass;
			if (sciClass == null)
				throw new InvalidOperationException(Res.SciStubRes.ForeignTypeReferencesNotClass);

			return SciStub.CreateHostType(sciClass);
		}

		/// <summary>derive the host-side type for a generic parameter</summary>
		/// <param name="sciForeignAsGeneric">the foreign-side generic parameter needing a host-side counterpart</param>
		/// <returns>the host-side type corresponding to that argument, specialized if appropriate</returns>
		protected SciType MapForeignTypeToHost_Generic(SciTemplateNonSpecializedParameter sciForeignAsGeneric)
		{
			//	we assume that foreign and host class generic parameters
			//	are (in order) interchangeable

			if (SciStub.HostClassGenericParameters.Contains(sciForeignAsGeneric))
				return SciStub.CreateHostType(sciForeignAsGeneric);

			// A function-level generic is matched by position. For example, the foreign parameter
			// at index 1 becomes the host parameter at index 1, so the host needs at least two
			// closed parameters.
			int iArgIndex = ForeignClosedGenericParams.IndexOf(sciForeignAsGeneric);
			if (iArgIndex < 0)
				throw new InvalidOperationException(Res.SciStubRes.GenericParameterNeitherClassNorFunctionLevel);
			if (iArgIndex >= HostClosedGenericParams.Count)
				throw new InvalidOperationException(Res.SciStubRes.TooFewHostSideClosedGenericParams);

			return SciStub.CreateHostType(HostClosedGenericParams[iArgIndex]);
		}

		/// <summary>derives the equivalent host-side type for a foreign side instantiation</summary>
		/// <param name="sciInstantiationAtForeign">the source side instantiation</param>
		/// <returns>a sci object describing the equivalent host side type from the foreign side</returns>
		protected SciType MapForeignTypeToHost_Instantiation(SciTemplateInstantiation sciInstantiationAtForeign)
		{
			//	We don't know what objects are acceptable at the source side to be passed
			//	as specializations at the target, but we assume that the corresponding 
			//	position in the target's closed generic list is acceptable: that is,
			//	
			//	T<A,B,C>.foo(A, B<C,D> x)
			//
			//	will map to a sample target function like
			//
			//	class T<A, B, C> { void foo(A, T<C, D> x); }
			//
			//	which is exactly as we expect. Assuming the classes T have closed
			//	generic nested declarations in identical (positional) order is reasonable.

			//	Figure out what on the foreign side is instantiated:
			SciType sciTargetType = MapForeignTypeToHost_Element(sciInstantiationAtForeign.InstantiatedTemplate);
			// Only an ordinary reference can point at a template that can be instantiated. Arrays
			// and pointers are rejected here.
			if (sciTargetType.Kind != SciTypeKind.Ordinary)
				throw new InvalidOperationException(Res.SciStubRes.TypeMustBeOrdinaryType);

			SciTemplate sciTargetTemplate = ((SciReference)sciTargetType).ReferencedElement as SciTemplate;
			SciTemplateEx sciTargetTemplateExt = ((SciReference)sciTargetType).ReferencedElement as SciTemplateEx;
			if (sciTargetTemplate == null || sciTargetTemplateExt == null)
				throw new InvalidOperationException(Res.SciStubRes.HostSideInstantiationSourceNotTemplate);

			//	On the foreign side, the destination of each specialization is some
			//	kind of type (ordinary, array, delegate, or instantiation). We need
			//	to figure out the appropriate corresponding type on the chosen host
			//	side object.


			//	Map specialization parameters:
			//	foreign source side offers types (possibly logically unspecialized generics or other instantiations)
			IList<SciType> sciSpecializationOrder = new List<SciType>();
			// Each type argument is mapped recursively through MapForeignTypeToHost, so nested
			// generics and arrays inside arguments are converted too. The argument order is kept.
			foreach (SciTemplateSpecializedParameter sciSpecializeParam in sciInstantiationAtForeign.SpecializedParameters)
			{
				//	source parameter: types allowed only!
				SciType sciSpecializeAsType = sciSpecializeParam.Value as SciType;
				if (sciSpecializeAsType == null)
					throw new InvalidOperationException(Res.SciStubRes.ForeignSideInstantiationTargetsNonType);

				sciSpecializationOrder.Add(MapForeignTypeToHost(sciSpecializeAsType));
			}

			//	instantiate the host as per new foreign types:
			SciTemplateInstantiation sciSpecializedType = sciTargetTemplateExt.getInstantiation(null, sciSpecializationOrder);

			//	task: get a type at the host's side for that instantiation
			return SciStub.CreateHostType(sciSpecializedType);
		}

		protected SciType MapForeignTypeToHost_ChildInstantiation(SciTemplateChildInstantiation instantiation)
		{
			//	this is a child instantiation (nested specialization)
			throw new NotImplementedException(Res.SciStubRes.ChildInstantiationsUnsupported);
		}

		protected readonly SciMember _sciHostMember;
		protected readonly MatchFMemberToClass _matchMemberToClass;

		protected SciFunction _sciHostAsFunction;
		protected SciMethod _sciHostAsMethod;
		protected SciCompoundMember _sciHostAsCompound;
		protected SciTemplate _sciHostAsTemplate;
		protected SciExplicitImplStatement _sciHostAsExplicitImplStatement;

		protected IList<SciTemplateNonSpecializedParameter> _arHostClosedGenericParams;
		protected SciType _sciSuggestedFunctionRetval;

		protected bool _bDirty;
	}
}
