using Elrevia.SCI;
using System;
using Elrevia.Together.DesignPatterns.Res;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	/// <summary>
	/// Decides whether a host member is Identical to, Different from, or Conflicting with the
	/// sample member. Identical and Conflicting may be combined, but Different always ends the
	/// comparison.
	/// </summary>
	public class MatchFMemberToMemberComparer : MatchFMemberToMemberBase
	{
		public enum CompareMembersResult
		{
			Identical,		//	the two members exhibited the same trait at the sample and candidate level
			Different,		//	the two members exhibited traits identifiably different at the respective levels
			Conflicting,	//	the two members exhibited traits identifiably conflicting at the respective levels
		}

		internal MatchFMemberToMemberComparer(SciMember sciHostMember, MatchFMemberToClass ctxForeign)
			: base(sciHostMember, ctxForeign)
		{
		}

		/// <summary>
		/// Only valid after CompareMembers has run. It keeps its default of Different if
		/// CompareMembers returned early.
		/// </summary>
		public CompareMembersResult MatchResult
		{
			get
			{
				//	after a comparison is performed, this property may be used to extract the sum result of the comparison
				if (!Dirty)
					throw new InvalidOperationException(SciStubRes.MatchResultNotYetAvail);

				return _matchresult;
			}
		}

		/// <summary>
		/// The side checks come before MakeDirty, so a context that is rejected there is not used
		/// up.
		/// </summary>
		public CompareMembersResult CompareMembers()
		{
			//	first check that the candidate is valid (that it is on the host side of the class to class matching)
			if (HostMember.ContainingClass != ClassToClass.SciStub.Host)
				throw new InvalidOperationException(SciStubRes.CandidateNotHostSide);
			if (ForeignMember.ContainingClass != ClassToClass.Foreign)
				throw new InvalidOperationException(SciStubRes.SampleNotForeignSide);

			//	this context can be used for one comparison only:
			MakeDirty();

			//	Start off:
			if (HostMember.Kind != HostExpectedKind && HostMember.Kind != SciElementKind.explicitImplStmt)
			{
				// An explicit implementation statement is let through even when its kind differs
				// from the expected kind, because it is judged by its mapping alone.
				return CompareMembersResult.Different;
			}

			//	next, if the target is an explicit implementation statement member list,
			//	we need to assume that explicit match to be correct and not bother with
			//	the remainder: the 'match' is explicit and cannot be compared. 
			CompareMembersResult res = CheckExplicitAndLocalName();

			if (res == CompareMembersResult.Different)
				return res;	// not the same name or explicitly not implemented
			// Only an explicit statement that was not rejected above reaches this line, and it is
			// accepted without any further type checks.
			if (HostMember.Kind == SciElementKind.explicitImplStmt)
				return CompareMembersResult.Identical;

			//	the next step is to ensure that the foreign and host templates bear similarity (same number of parameters):
			if (HostClosedGenericParams.Count != ForeignClosedGenericParams.Count)
				return CompareMembersResult.Different;

			//	now that we've not abandoned the comparison, let's factor the result from the foreign and host into
			//	the sum result
			CompareMembersResult resFunctions = CompareFunctions();
			// Different from the function comparison wins outright. Otherwise a Conflicting result
			// from the name check overrides an Identical result.
			if (resFunctions == CompareMembersResult.Different)
				return CompareMembersResult.Different;
			else if (res == CompareMembersResult.Conflicting)
				resFunctions = CompareMembersResult.Conflicting;


			//	Next compare return types etc:
			if (MatchingScheme == MatchFMemberToClass.MatchMemberScheme.OneToOne || MatchingScheme == MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer)
			{
				//	do compare the compound types
				if (HostAsCompound != null && ForeignAsCompound != null)
				{
					//	both compounds: need to compare their types:
					if (!CompareForeignTypeToHost(HostAsCompound.Type, ForeignAsCompound.Type))
						resFunctions = CompareMembersResult.Conflicting;
				}
				else if (HostAsCompound != null || ForeignAsCompound != null)
				{
					//	only one compound: can't be a match!
					throw new InvalidOperationException(SciStubRes.MatchingCompoundToNonCompound);
				}
			}


			//	store our result to the class for subsequent convenient access
			_matchresult = resFunctions;

			return resFunctions;
		}

		private bool IsProcedureOrSubroutine(SciFunction function)
		{
			// Unboxes the IsProcedure property. This assumes the property is always set to a bool
			// on every function.
			return (bool) function.SciProperties[SciProperty.IsProcedure];
		}

		protected CompareMembersResult CompareFunctions()
		{
			if (HostAsFunction != null && ForeignAsFunction != null)
			{
				//	compare

				//	identical results requires:
				//	- same number of parameters
				//	- same erasure parameter types for each of them
				//	- same erasure result type 

				IList<SciParameter> sciHostParams = SciStub.EnumerableToArray<SciParameter>(HostAsFunction.ParameterList.Parameters);
				IList<SciParameter> sciForeignParams = SciStub.EnumerableToArray<SciParameter>(ForeignAsFunction.ParameterList.Parameters);
				SciType sciHostReturn = HostAsFunction.ReturnType;
				SciType sciForeignReturn = ForeignAsFunction.ReturnType;


				switch (MatchingScheme)
				{
					// A setter is compared as a one-to-one match. The property type becomes an
					// extra trailing parameter and the return type becomes void, mirroring
					// set_X(value).
					case MatchFMemberToClass.MatchMemberScheme.SetterFunction:
						//	suggest the foreign side ought to have an extra param (synthesize accordingly!)
						SciParameter sciForeignInputForPropertyWise = ForeignMember.Project.GetFactory().NewParameter();
						sciForeignInputForPropertyWise.Type = sciForeignReturn;
						// The parameter list is a fresh array from EnumerableToArray, so adding to
						// it changes only this local copy and leaves the model alone.
						sciForeignParams.Add(sciForeignInputForPropertyWise);

						SciFunction sciForeignObliviateReturn = ForeignMember.Project.GetFactory().NewMethod(true);
						sciForeignReturn = sciForeignObliviateReturn.ReturnType;
						goto case MatchFMemberToClass.MatchMemberScheme.OneToOne;

					default:
						throw new InvalidOperationException(string.Format(SciStubRes.UnexpectedMatchingScheme, MatchingScheme));

					case MatchFMemberToClass.MatchMemberScheme.OneToOne:
					case MatchFMemberToClass.MatchMemberScheme.GetterFunction:
					case MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer:
						// Parameter counts or types that differ make the result Different. A
						// return type that differs only makes it Conflicting, so the pair still
						// counts as the same member.
						if (sciHostParams.Count != sciForeignParams.Count)
							return CompareMembersResult.Different;
	
						//	check the parameter sets:
						for (int x = 0; x < sciHostParams.Count; x++)
						{
							if (!CompareForeignTypeToHost(sciHostParams[x].Type, sciForeignParams[x].Type))
								return CompareMembersResult.Different;
						}
	
						// A procedure paired with a non-procedure is Conflicting. Two procedures
						// skip the return-type check entirely.
						if (IsProcedureOrSubroutine(HostAsFunction) && IsProcedureOrSubroutine(ForeignAsFunction))
						{
							//	both are procedures, not checking return type...
						}
						else if (!IsProcedureOrSubroutine(HostAsFunction) && !IsProcedureOrSubroutine(ForeignAsFunction))
						{
							if (!CompareForeignTypeToHost(sciHostReturn, sciForeignReturn))
								return CompareMembersResult.Conflicting;
						}
						else
						{
							//	possible conflict here?
							return CompareMembersResult.Conflicting;
						}
	
						return CompareMembersResult.Identical;
				}
										
			}
			else if (HostAsFunction != null || ForeignAsFunction != null)
			{
				//	one is specified, but not both. this is still a different element
				//	unless the function in question *is* a parameterless delegate like "void foo()" or "Function foho:void" in Meta
				SciFunction sciSpecified = HostAsFunction != null ? HostAsFunction : ForeignAsFunction;

				// When only one side is a function, it is accepted only if it takes no parameters.
				if (SciStub.EnumerableToArray<SciParameter>(sciSpecified.ParameterList.Parameters).Count != 0)
				{
					return CompareMembersResult.Different;
				}

				//	only one function was specified: assume identical:
				return CompareMembersResult.Identical;
			}
			else if (HostClosedGenericParams.Count != 0)
			{
				//	not a function: a property or class:
				throw new InvalidOperationException(SciStubRes.GenericParameterOnNonFunction);
			}
			else
			{
				//	neither host nor foreign are functional, and we're OK to continue:
				return CompareMembersResult.Identical;
			}
		}

		protected CompareMembersResult CheckExplicitAndLocalName()
		{
			//	the problem we need to handle with member comparison is to determine that two
			//	members are or are not explicit 

			//	First check any explicit interface mappings: a foreign/host member pair is no
			//	good if the foreign member is explicitly implemented by the host and the host
			//	does not have the corresponding member
			bool bExplicitlyMapped = false;
			int iExplicitMemberCount = 0;
			// A non-null list means the host member is an explicit interface implementation. Every
			// specifier must be resolved, or the member is treated as malformed.
			SciInterfaceMemberList sciHostMemberList = HostMember.Project.GetLanguageHelper().GetInterfaceMemberList(HostMember);
			if (sciHostMemberList != null)
			{
				//	This member is an explicit interface implmentation
				foreach (SciInterfaceMemberSpecifier sciMemberSpecifer in sciHostMemberList.InterfaceMemeberSpecifiers)
				{
					if (sciMemberSpecifer.Member.ReferencedElement == null)
						throw new SciStubException(SciStubException.Errors.BadExplicitImplementation, HostMember.QualifiedName);

					//	during a comparison, the specifier member may well have yet to be resolved to a member,
					//	but since explicit interfaces *must* be demanded, we already know that the specifier
					//	must refer to an interface type (possibly one delivered during a match stub-out).
					if (sciMemberSpecifer.Member.ReferencedElement == ForeignMember || ForeignMember.Equals(sciMemberSpecifer.Member.ReferencedElement))
						bExplicitlyMapped = true;

					iExplicitMemberCount++;
				}
			}

			//	each host language treats explicit implementations differently:
			switch (HostMember.Project.Language)
			{
				// In VB.NET an explicit mapping decides the match on its own. Without one, the
				// member is rejected only when the sample is an interface.
				case "vbnet":
					//	for VB.net, all members of a generated stub are explicitly implemented only if there IS an explicit implementation
					if (bExplicitlyMapped)
					{
						//	this host member is explicitly mapped to match the generic interface: any subsequent comparisons are unwarranted
						return CompareMembersResult.Identical;
					}

					if (ClassToClass.ForeignIsInterface && !bExplicitlyMapped)
					{
						//	only abandon the match if the generated stub is on an interface:
						//	only an interface will declare members as explicit implementations or as non-visible if applicable
						return CompareMembersResult.Different;
					}
					break;

				case "csharp":
					// In C#, an explicit implementer can only match a member of an interface that
					// it names. Members with no explicit specifiers fall through to the name
					// checks.
					if (iExplicitMemberCount > 0)
					{
						//	the member is explicitly implementing one or more interface methods: it can only
						//	match a member of an interface that it explicitly maps
						if (!ClassToClass.ForeignIsInterface || !bExplicitlyMapped)
						{
							return CompareMembersResult.Different;
						}
					}

					break;

				case "delphi":
				case "cpp":
					//	if the host (not sample) member is explicitly marked, we should respect that:
					if (bExplicitlyMapped)
					{
						//	the host is explicitly mapped: any comparisons need not continue
						return CompareMembersResult.Identical;
					}

					break;

				default:
					// Only these four languages are handled. Any other project language throws
					// here.
					throw new InvalidOperationException(string.Format(SciStubRes.HostLanguageUnexpected, HostMember.Project.Language));
			}



			//	In the case of some matching schemes (getter and setter), we need to adjust the local name to
			//	properly match the modelled names (ie "get_Foo"). This way, we compare "Property Bar" against
			//	this result when we want to model and compare "Function get_Bar()"
			switch(MatchingScheme)
			{
				// Names are compared as local names. For a getter, a foreign property Bar requires
				// the host function to be named exactly get_Bar, and for a setter set_Bar.
				case MatchFMemberToClass.MatchMemberScheme.OneToOne:
					//	no adjustment required:
					if (SciStub.GetMemberLocalName(HostMember) != SciStub.GetMemberLocalName(ForeignMember))
					{
						return CompareMembersResult.Different;
					}

					goto case MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer;
				case MatchFMemberToClass.MatchMemberScheme.GetterFunction:
					//	any matching of a property to a function requires the property's case demands that the function come from
					//	a port of the Accessor in the property (which will be of the form "get_" + property-name; if the function
					//	names don't equal that, it is the wrong function!
					if (SciStub.GetMemberLocalName(HostMember) != "get_" + SciStub.GetMemberLocalName(ForeignMember))
					{
						return CompareMembersResult.Different;
					}

					goto case MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer;
				case MatchFMemberToClass.MatchMemberScheme.SetterFunction:
					//	any matching of a property to a procedure requires the property's case requires that the procedure name
					//	match the property's accessor
					if (SciStub.GetMemberLocalName(HostMember) != "set_" + SciStub.GetMemberLocalName(ForeignMember))
					{
						return CompareMembersResult.Different;
					}

					goto case MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer;
				default:
					throw new InvalidOperationException(string.Format(SciStubRes.UnexpectedMatchingScheme, MatchingScheme));

				// Indexers are not matched by name, so every scheme ends up here with Identical.
				case MatchFMemberToClass.MatchMemberScheme.PropertyToIndexer:
					break;			//	no checks here...
			}

			return CompareMembersResult.Identical;
		}

		protected CompareMembersResult _matchresult = CompareMembersResult.Different;
	}
}
