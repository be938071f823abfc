using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using Elrevia.SCI;
using Elrevia.Together.DesignPatterns.Res;


namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	/// <summary>
	///   <para>Matches class members of foreign class to members of host class. Used inside of SciStub.</para>
	/// </summary>
	/// <remarks>
	///   <para>For method calls SciMethodCall.ReferencedMethod have to reference member from host class.</para>
	///   <para>For methods this means member match, for methods this means reference match.</para>
	/// </remarks>
	public class MatchFClassToClass
	{
		/// <summary>
		/// Set once in the constructor; the Foreign property is read-only, so this is the class
		/// every matched member must belong to.
		/// </summary>
		protected SciStub _scistub;														//!< Stub allowing us to access host class.
		protected SciClass _sciForeign;													//!< Match all members to this class.
		protected bool _bForeignIsInterface;											//!< Is _sciForeign an interface.
		/// <summary>
		/// Filled lazily by ForeignClassGenericParameters; stays null until that getter is first
		/// read.
		/// </summary>
		protected IList<SciTemplateNonSpecializedParameter> _arForeignClassGenericParameters;	//!< Outer generics in no particular order.
		//! Storage of Foreign - Host member pairs.
		protected Dictionary<SciMember, SciMember> _mapForeignToCreatedHostMembers = new Dictionary<SciMember, SciMember>();

		/// <summary>
		///   <para>Match members of class to class.</para>
		/// </summary>
		/// <param name="scistub">SciStub allowing us to access host class.</param>
		/// <param name="sciForeign">Class to match members of with members of host class.</param>
		/// <exception cref="ArgumentException">If class, is not instantiable.</exception>
		/// <exception cref="SciStubException.Errors.InvalidSourceLanguage">For such including .NET.</exception>
		/// <exception cref="SciStubException.Errors.HostMustBeClassOrStruct">sciHost is not class nor struct.</exception>
		/// <exception cref="SciStubException.Errors.StructCanImplementInterfaceOnly">sciHost is struct, but sciForeign is neither interface nor abstract non-delphi class.</exception>
		/// <exception cref="SciStubException.Errors.ClassCanImplementInterfaceOrClassOnly">sciHost is class, but sciForeign is neither interface nor class.</exception>
		/// <exception cref="SciStubException.Errors.ImplementeeNonAbstractClass">sciHost is class, but sciForeign class is non-abstract.</exception>
		public MatchFClassToClass(SciStub scistub, SciClass sciForeign)
		{
			// The null checks run before the instantiation check, so a null class is reported as
			// ArgumentNullException rather than as not instantiated.
			if (scistub == null)
				throw new ArgumentNullException("scistub");
			else if (sciForeign == null)
				throw new ArgumentNullException("sciForeign");
			else if (!SciStub.IsClassInstantiated(sciForeign))
				throw new ArgumentException(SciStubRes.ForeignMustBeFullyInstantiated, "sciForeign");

			// Only these project languages are accepted; any other value fails here, before any
			// host or kind checks run.
			switch(sciForeign.Project.Language)
			{
				// The five cases fall through to one break. Adding a language means adding a case
				// here and in the language switches of MatchFMemberToClass.
				case "csharp":	// Nothing special.
				case "vbnet":	// Nothing special.
				case "delphi":	// Nothing special.
				case "cpp":	// Nothing special.
				case "msil":	// Nothing special.
					break;
				default:
					throw new SciStubException(SciStubException.Errors.InvalidSourceLanguage);
			}

			// Both fields must be assigned before CheckForeignClassKind runs, because that method
			// reads them through the SciStub and Foreign properties.
			_scistub = scistub;
			_sciForeign = sciForeign;
			// Computed once and cached. StubMembers and ShouldImplementExplicitly rely on this
			// flag instead of re-reading Foreign.Kind.
			_bForeignIsInterface = sciForeign.Kind == SciElementKind.INTERFACE;
			// The kind check runs last, so a host or foreign kind that does not fit throws only
			// after the language check has passed.
			CheckForeignClassKind();
		}		

		/// <summary>
		///   <para>Which Host do we match members to.</para>
		/// </summary>
		public SciStub SciStub
		{
			// The setter can swap the stub after construction; CheckForeignClassKind is not re-run
			// against the new host.
			get { return _scistub; } set { _scistub = value; }
		}	
		/// <summary>
		///   <para>Class to match members of with members of Host.</para>
		/// </summary>
		public SciClass Foreign
		{
			get { return _sciForeign; }
		}
		/// <summary>
		///   <para>Is Foreign an interface.</para>
		/// </summary>
		public bool ForeignIsInterface
		{
			get { return _bForeignIsInterface; }
		}

		/// <summary>
		///   <para>List of outer generics of Foreign.</para>
		/// </summary>
		public IList<SciTemplateNonSpecializedParameter> ForeignClassGenericParameters
		{
			get
			{
				// Computed on first access and reused afterwards. Foreign cannot be reassigned, so
				// the cached list cannot go stale through this class.
				if (_arForeignClassGenericParameters == null)
					_arForeignClassGenericParameters = SciStub.CollectOuterGenericParameters(Foreign);
				return _arForeignClassGenericParameters;
			}
		}
		/// <summary>
		///   <para>Engage member creating mechanism.</para>
		/// </summary>
		/// <exception cref="SciStubException.Errors.MemberCreationFailed">If member creation fails. Interrupts auto-completion cycle.</exception>
		public void StubMembers()
		{
			// Failures are collected instead of rethrown, so one bad member does not stop the
			// remaining members from being stubbed.
			StringBuilder sbExceptions = new StringBuilder();
			StringWriter swExceptions = new StringWriter(sbExceptions);
			
			// Members are visited in the order Foreign.Members yields them. A member created
			// earlier is already in the host cache when a later member is matched.
			foreach(SciMember sciForeignMember in Foreign.Members)
			{
				try
				{
					// For a class, only abstract members need a stub; for an interface, every
					// member does. Destructors are skipped in both cases.
					if ((!ForeignIsInterface && !sciForeignMember.SciProperties[SciProperty.ABSTRACT]) ||
						sciForeignMember.Kind == SciElementKind.DESTRUCTOR)
						continue;
					FindOrCreateMember(sciForeignMember);

				}
				catch(Exception ex)
				{
					// Only the message is kept, one line per failed member; the exception type and
					// stack are dropped.
					swExceptions.WriteLine(ex.Message);
				}
			}
			// The writer wraps sbExceptions, so after the flush the builder length shows whether
			// anything failed.
			swExceptions.Flush();
			
			// Thrown only when at least one member failed. Members created before or after the
			// failure stay in the host and in the mapping.
			if (sbExceptions.Length != 0)
				throw new SciStubException(SciStubException.Errors.MemberCreationFailed, Foreign.QualifiedName, swExceptions.ToString());		
		}
        
		/// <summary>
		///   <para>Try to find proper host member for given foreign member.</para>
		/// </summary>
		/// <param name="sciForeignMember">Member to match.</param>
		/// <returns>Host class member, which has signature, identical to given sciForeignMember or null if no identical is found.</returns>
		/// <exception cref="ArgumentNullException">matcher, sciForeignMember instance that is null.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		/// <remarks>
		///   <para>Here we find identical member for any foreign member. More than one
		///   identical member may be in host class and we are suppose to find the one
		///   with the same name. But if we can not match by name we choose the others in
		///   arbitrary order. Also, we could not find identical member for sciForeignMember,
		///   but we could find conflicting member. In the later case we throw exception with
		///   appropriate error message.</para>
		/// </remarks>
		public SciMember FindMember(SciMember sciForeignMember)
		{
			if (sciForeignMember == null)
				throw new ArgumentNullException("sciForeignMember");

			// A parameterized VB-style property yields two matchers, for the getter and the
			// setter; every other kind yields one. The first non-null match wins.
			IList<MatchFMemberToClass> listCreationFrames = MatchFMemberToClass.CreateInstance(this, sciForeignMember);
			foreach(MatchFMemberToClass matcherFCF in listCreationFrames)
			{
				// FindHostMember also fills FoundIdentical and registers mappings, so this lookup
				// changes state even when it returns null.
				SciMember sciHostMember = matcherFCF.FindHostMember();
				if (sciHostMember != null)
			   		return sciHostMember;
			}
			// Null means no matcher found an identical member; conflicting members alone do not
			// produce a result here.
			return null;
		}
		/// <summary>
		///   <para>Try to find proper host member for given foreign member or create.</para>
		/// </summary>
		/// <param name="sciForeignMember">Member to match.</param>
		/// <returns>List of class host members, which were created to complete sciForeignMember. Empty if no member was created.</returns>
		/// <exception cref="ArgumentNullException">matcher, sciForeignMember instance that is null.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		/// <exception cref="SciStubException.Errors.MembersDifferByRetvalOnly">Class could not find identical member, but has conflicting functions.</exception>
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
		public IList<SciMember> FindOrCreateMember(SciMember sciForeignMember)
		{//throws InvalidOperationException, SciStubException
			// Stays empty when every matcher found an identical host member. With two matchers it
			// can hold zero, one or two created members.
			IList<SciMember> listSciCreatedHostMembers = new List<SciMember>();
			IList<MatchFMemberToClass> listScrMFMsMatchers = MatchFMemberToClass.CreateInstance(this, sciForeignMember);
			foreach(MatchFMemberToClass srcMemberMatcher in listScrMFMsMatchers)
			{
				// The return value is ignored. The call is needed because it fills FoundIdentical,
				// which decides whether a member must be created.
				srcMemberMatcher.FindHostMember();
				// Only identical members prevent creation. Conflicting members do not stop it
				// here.
				if (srcMemberMatcher.FoundIdentical.Count == 0)
				{
					SciMember sciCreatedHostMember = srcMemberMatcher.CreateHostMember();
					listSciCreatedHostMembers.Add(sciCreatedHostMember);
					// The new member is cached so that later foreign members with the same local
					// name see it as an existing host member.
					this.SciStub.AddMemberToCache(sciCreatedHostMember);
				}
			}
			return listSciCreatedHostMembers;
		}
		/// <summary>
		///   <para>Stores relation in dictionary.</para>
		/// </summary>
		/// <param name="sciForeignMember">Found member.</param>
		/// <param name="sciHostMember">Relationship to foreign member.</param>
		/// <exception cref="ArgumentException">If sciHostMember instance that does not belong to Host class.</exception>
		/// <exception cref="SciStubException.Errors.NoPastingMemberToTheHost">sciHostMember instance that already exists in host.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		public void RegisterMappedMembers(SciMember sciForeignMember, SciMember sciHostMember)
		{
			// Both arguments must be non-null; the dictionary rejects a null key, and a null value
			// would make a lookup look like a miss.
			if (sciForeignMember == null)
				throw new ArgumentNullException("sciForeignMember");
			else if (sciHostMember == null)
				throw new ArgumentNullException("sciHostMember");

			// direct mapping
			_mapForeignToCreatedHostMembers[sciForeignMember] = sciHostMember;

			// if it's template child, also map its instantiated object to the host member (because it can be just referenced elsewhere as T.Prop!
			if (sciForeignMember is SciTemplateChildInstantiation)
			{
				// The instantiated child is stored as a second key for the same host member, so
				// lookups by either object resolve to it.
				SciMember sciInstantiatedChild = (sciForeignMember as SciTemplateChildInstantiation).InstantiatedObject as SciMember;
				if (sciInstantiatedChild != null)
					_mapForeignToCreatedHostMembers[sciInstantiatedChild] = sciHostMember;
			}
		}
		/// <summary>
		///   <para>Return host member, if foreign member has been already mapped to host class.</para>
		/// </summary>
		/// <param name="sciForeignMember">Foreign class member, which may be got from method calls and so forth.</param>
		/// <returns>Host class member.</returns>
		/// <exception cref="ArgumentNullException">If sciForeignMember instance that is null.</exception>
		/// <exception cref="SciStubException.Errors.ForeignMemberMustBelongToForeignClass">foreign member instance that does not belong to Foreign class.</exception>
		public SciMember LookupMappedMember(SciMember sciForeignMember)
		{
			if (sciForeignMember == null)
				throw new ArgumentNullException("sciForeignMember");
			SciMember sciMappedHostMember;
			// On a miss, TryGetValue sets the out value to null, so an unmapped member returns
			// null instead of throwing.
			_mapForeignToCreatedHostMembers.TryGetValue(sciForeignMember, out sciMappedHostMember);
			return sciMappedHostMember;
		}

		/// <summary>
		///   <para>Compares two maps for equality.</para>
		/// </summary>
		/// <param name="α">The first didctionary.</param>
		/// <param name="β">The second dictionary.</param>
		/// <returns>True if they map the same things.</returns>
		public static bool AreMappingsIdentical(IDictionary<SciTemplateNonSpecializedParameter, SciType> α, IDictionary<SciTemplateNonSpecializedParameter, SciType> β)
		{
			#region check that α and β are the same maps
			// With equal counts, a one-way scan is enough. For example, if α has keys {T, U} and β
			// has two keys that include T and U, the key sets must be equal.
			if (α.Count != β.Count)
				return false;

			// since the same keys map to the same values, we need only iterate one
			foreach(KeyValuePair<SciTemplateNonSpecializedParameter, SciType> pair in α)
			{
				SciType type;
				// A key missing from β means the key sets differ, even though the counts matched.
				if (!β.TryGetValue(pair.Key, out type))
					return false; // we found a different key
				// Values are compared with AreTypesEqual, not by reference, so two distinct
				// SciType objects for the same type count as equal.
				if (!SciStub.AreTypesEqual(pair.Value, type))
					return false; // types not equal
			}
			#endregion

			return true; // the maps have checked out well
		}

		/// <summary>
		///   <para>Adds the mapping if it's not already in there. Takes care not to add duplicates.</para>
		/// </summary>
		/// <param name="arMappings">The list of mappings.</param>
		/// <param name="mapping">New mapping to merge with existing ones in the list.</param>
		protected static void MergeMappings(IList<IDictionary<SciTemplateNonSpecializedParameter, SciType>> arMappings, IDictionary<SciTemplateNonSpecializedParameter, SciType> mapping)
		{
			// A linear scan with a full map comparison each time, so merging n mappings costs O(n)
			// comparisons per call.
			foreach(IDictionary<SciTemplateNonSpecializedParameter, SciType> map in arMappings)
				if (AreMappingsIdentical(map, mapping))
					return; // we found it!, no need to add it...
			// Appended only when no structurally equal map exists, so the list never holds two
			// equal mappings.
			arMappings.Add(mapping); // not found yet, so add it
		}
        
		/// <summary>
		///   <para>Check properness of creation members kind by class kinds.</para>
		/// </summary>
		/// <exception cref="SciStubException.Errors.MemberCreationFailed">If member creation fails. Interrupts auto-completion cycle.</exception>
		/// <exception cref="SciStubException.Errors.ClassCanImplementInterfaceOrClassOnly">sciHost is class, but sciForeign is neither interface nor class.</exception>
		/// <exception cref="SciStubException.Errors.ImplementeeNonAbstractClass">sciHost is class, but sciForeign class is non-abstract.</exception>
		/// <exception cref="SciStubException.Errors.HostMustBeClassOrStruct">sciHost is not class nor struct.</exception>
		/// <exception cref="SciStubException.Errors.StructCanImplementInterfaceOnly">sciHost is struct, but sciForeign is neither interface nor abstract non-delphi class.</exception>
		protected void CheckForeignClassKind()
		{
			// Here Foreign is always set by the constructor, so this check only matters if the
			// method is called in another context.
			if (Foreign == null)
				throw new ArgumentNullException("Foreign", SciStubRes.ForeignMustBeSpecified);

			// The host kind decides what it may implement: a class takes an interface or an
			// abstract class; a struct takes only an interface.
			switch(SciStub.Host.Kind)
			{
				case SciElementKind.CLASS:
					// A non-abstract base class is rejected, so only abstract members remain to be
					// matched later.
					if (Foreign.Kind == SciElementKind.CLASS)
					{
						if (!Foreign.SciProperties[SciProperty.ABSTRACT])
							throw new SciStubException(SciStubException.Errors.ImplementeeNonAbstractClass);
					}
					else if (Foreign.Kind != SciElementKind.INTERFACE)
						throw new SciStubException(SciStubException.Errors.ClassCanImplementInterfaceOrClassOnly); 
					break;
				case SciElementKind.STRUCT:
					if (Foreign.Kind != SciElementKind.INTERFACE)
						throw new SciStubException(SciStubException.Errors.StructCanImplementInterfaceOnly); 
					break;
				// Any host that is neither a class nor a struct is rejected, whatever the foreign
				// kind is.
				default:
					throw new SciStubException(SciStubException.Errors.HostMustBeClassOrStruct);
			}
		}
	}
}
