using System;
using System.Collections.Generic;
using SCI = Elrevia.SCI;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.DesignPatterns.Res;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
	#region SciStub

	public class SciStub
	{
		#region Fields

		protected SCI.SciClass _sciHost;
		protected IList<SCI.SciTemplateNonSpecializedParameter> _arHostClassGenericParameters;
		protected Dictionary<string, List<SCI.SciMember>> _mapMemberCache;
		protected IDictionary<SCI.SciClass, IList<IList<SCI.SciClass>>> _mapInheritances;

		#endregion

		#region Constructor

		/// <summary>
		/// Only classes and structs in C#, VB.NET, Delphi or C++ projects are accepted. The member
		/// cache is filled before the inheritance paths are traced, and both are fixed for this
		/// instance's lifetime.
		/// </summary>
		public SciStub(SCI.SciClass sciHost)
		{
			if (sciHost == null) {
				throw(new ArgumentNullException("sciHost"));
			}

			if (!(sciHost.Kind == SCI.SciElementKind.sciekCLASS || sciHost.Kind == SCI.SciElementKind.sciekSTRUCT)) {
				throw(new SciStubException(SciStubException.Errors.HostMustBeClassOrStruct));
			}

			string sSciLangID = sciHost.Project.Language;
			if (!(sSciLangID == "csharp" || sSciLangID == "vbnet" || sSciLangID == "delphi" || sSciLangID == "cpp")) {
				throw(new SciStubException(SciStubException.Errors.InvalidTargetLanguage));
			}

			_sciHost = sciHost;
			InitMemberCache();
			// The paths are traced with bUseInstantiatedPaths = true, so template instantiations
			// are not unfolded into the templates behind them.
			_mapInheritances = TraceInheritancePaths(Host, null, true);
		}

		#endregion

		#region Public Static Methods

		public static SciStub FromEntity(OpenAPI3.Model.Elements.Entity entity)
		{
			if (entity == null) {
				throw(new ArgumentNullException("entity"));
			}

			SCI.SciClass sciClass = SciModelBridge.FindSciElement(entity) as SCI.SciClass;
			if (sciClass == null) {
				throw new ArgumentException(
					String.Format(SciStubRes.NoSciElementForEntity, entity), "entity");
			}

			return new SciStub(sciClass);
		}

		#endregion

		#region Public Properties

		public SCI.SciClass Host
		{
			get { return _sciHost; }
		}

		public Dictionary<string, List<SCI.SciMember>> MemberCache
		{
			get { return _mapMemberCache; }
		}

		public IDictionary<SCI.SciClass, IList<IList<SCI.SciClass>>> Inheritances
		{
			get { return _mapInheritances; }
		}

		public IList<SCI.SciTemplateNonSpecializedParameter> HostClassGenericParameters
		{
			get {
				if (_arHostClassGenericParameters == null) {
					_arHostClassGenericParameters = CollectOuterGenericParameters(Host);
				}
				return _arHostClassGenericParameters;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// A non-instantiated foreign type must itself be a traced key. Otherwise, every traced key
		/// that de-instantiates to it is stubbed. In C++ an empty match is tolerated and stubs
		/// nothing.
		/// </summary>
		public void CreateStubsForType(SCI.SciClass sciForeign)
		{
			List<SCI.SciClass> arForeignsToStub = new List<SCI.SciClass>();

			if (!IsClassNonInstantiated(sciForeign))
			{
				if (!Inheritances.ContainsKey(sciForeign)) {
					throw(new SciStubException(SciStubException.Errors.NoInheritancePathFound));
				}
				arForeignsToStub.Add(sciForeign);
			}
			else
			{
				foreach (SCI.SciClass sciPotential in Inheritances.Keys)
				{
					SCI.SciClass sciDeinstantiated = DeinstantiateClass(sciPotential);

					// Both the reference test and Equals are used, so two distinct model objects
					// that compare equal still match.
					if (object.ReferenceEquals(sciDeinstantiated, sciForeign) || 
						sciDeinstantiated.Equals(sciForeign))
					{
						arForeignsToStub.Add(sciPotential);
					}
				}

				if (arForeignsToStub.Count == 0 &&
					sciForeign.Language != "cpp") {
					throw(new SciStubException(SciStubException.Errors.NoInheritancePathFound));
				}
			}

			CreateStubsForTypeImpl(arForeignsToStub);
		}

		public void CreateStubsForType(OpenAPI3.Model.Elements.Entity entityForeign)
		{
			if (entityForeign == null) {
				throw(new ArgumentNullException("entityForeign"));
			}

			SCI.SciClass sciClassForeign = SciModelBridge.FindSciElement(entityForeign) as SCI.SciClass;
			if (sciClassForeign == null) {
				throw new ArgumentException(
					String.Format(SciStubRes.NoSciElementForEntity, entityForeign), "entityForeign");
			}

			CreateStubsForType(sciClassForeign);
		}

		public void CreateStubs()
		{
			List<SCI.SciClass> arPreliminarilySrtedForeigns = new List<SCI.SciClass>();
			foreach (SCI.SciClass sciForeign in Inheritances.Keys)
			{
				// Classes are stubbed first (using Insert),
				// all other kinds of foreign types get stubbed later.
				if (sciForeign.Kind == SCI.SciElementKind.sciekCLASS) {
					// Insert(0) puts classes first, in reverse of the key order. The remaining
					// kinds keep their key order after them.
					arPreliminarilySrtedForeigns.Insert(0, sciForeign);
				} else {
					arPreliminarilySrtedForeigns.Add(sciForeign);
				}
			}

			CreateStubsForTypeImpl(arPreliminarilySrtedForeigns);
		}

		/// <summary>
		/// Members are keyed by the name after the last dot, so an explicit name like "IFoo.Bar" is
		/// filed under "Bar" alongside plain "Bar" members.
		/// </summary>
		public void AddMemberToCache(SCI.SciMember sciHostMember)
		{
			AddMemberToCacheRaw(GetMemberLocalName(sciHostMember), sciHostMember);

			// Special case, a VBDOTNET semi-synthetic member container can also be found as an interface member:
			if (Host.Language == "vbnet")
			{
				SCI.SciInterfaceMemberList sciInterfaceList = Host.Project.GetLanguageHelper().GetInterfaceMemberList(sciHostMember);
				if (sciInterfaceList != null)
				{
					foreach (SCI.SciInterfaceMemberSpecifier sciSpecifier in sciInterfaceList.InterfaceMemeberSpecifiers)
					{
						// These semi-synthetics don't refer back, we need to correct this:
						if (sciSpecifier.Member.ReferencedElement != null) {
							// In VB.NET a host member is also filed under the local name of each
							// interface member it lists. Specifiers with no referenced element are
							// skipped.
							AddMemberToCacheRaw(GetMemberLocalName((SCI.SciMember)(object)sciSpecifier.Member.ReferencedElement), sciHostMember);
						}
					}
				}
			}
		}

		public SCI.SciType CreateHostType(SCI.SciElement sciElement)
		{
			if (!(sciElement is SCI.SciClass) && !(sciElement is SCI.SciTemplateNonSpecializedParameter)) {
				throw(new ArgumentException(String.Format(SciStubRes.IllegalTypeWannabeElement, sciElement), "sciElement"));
			}

			SCI.SciType sciType = Host.Project.GetFactory().NewType(sciElement);
			if (sciType == null) {
				throw(new InvalidOperationException(SciStubRes.FailedToCreateHostType));
			}
			return sciType;
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// "A.B.Bar" gives "Bar", and a name with no dot is returned unchanged. A null member or
		/// name throws.
		/// </summary>
		public static string GetMemberLocalName(SCI.SciMember member)
		{
			string sCandidateName = member.Name;
			int nDotIndex = sCandidateName.LastIndexOf('.');
			if (nDotIndex >= 0) {
				sCandidateName = sCandidateName.Substring(nDotIndex + 1);
			}
			return sCandidateName;
		}

		/// <summary>
		/// This collects type parameters from the class out through each containing class. Every
		/// level must be a template, otherwise it throws. A parameter seen twice also throws.
		/// </summary>
		public static IList<SCI.SciTemplateNonSpecializedParameter> CollectOuterGenericParameters(SCI.SciClass inner)
		{
			if (inner == null) {
				throw(new ArgumentNullException("inner"));
			}

			Dictionary<SCI.SciTemplateNonSpecializedParameter, bool> mapGenericParameters = new Dictionary<SCI.SciTemplateNonSpecializedParameter, bool>();

			SCI.SciClass sciClass = inner;
			do
			{
				SCI.SciTemplate sciTemplateClass = sciClass as SCI.SciTemplate;
				if (sciTemplateClass == null) {
					throw(new InvalidOperationException(SciStubRes.ClassNotTemplate));
				}

				foreach (SCI.SciTemplateNonSpecializedParameter sciParameter in sciTemplateClass.TemplateParameterList.Parameters)
				{
					if (mapGenericParameters.ContainsKey(sciParameter)) {
						throw(new InvalidOperationException(SciStubRes.ClassGenericParametersConflict));
					} else {
						mapGenericParameters.Add(sciParameter, true);
					}
				}

				sciClass = sciClass.ContainingClass;
			} while (sciClass != null);

			return new List<SCI.SciTemplateNonSpecializedParameter>(mapGenericParameters.Keys);
		}

		#endregion

		#region Non-Public

		/// <summary>
		/// Every foreign type is attempted even if earlier ones fail. Failure messages are
		/// collected one per line and thrown together afterwards, so stubs already made for other
		/// types stay in place.
		/// </summary>
		protected void CreateStubsForTypeImpl(ICollection<SCI.SciClass> arForeigns)
		{
			System.Text.StringBuilder sbExceptionSummary = new System.Text.StringBuilder();
			System.IO.StringWriter writerExceptionSummary = new System.IO.StringWriter(sbExceptionSummary);

			foreach (SCI.SciClass sciForeign in arForeigns)
			{
				try {
					new MatchFClassToClass(this, sciForeign).StubMembers();
				}
				catch (Exception x)
				{
					writerExceptionSummary.WriteLine(x.Message);
				}
			}

			writerExceptionSummary.Flush();
			if (sbExceptionSummary.Length != 0) {
				throw(
					new SciStubException(
						SciStubException.Errors.ClassStubbingFailed,
						this.Host.QualifiedName,
						writerExceptionSummary.ToString())
					);
			}
		}

		protected void InitMemberCache()
		{
			_mapMemberCache = new Dictionary<string, List<SCI.SciMember>>();
			foreach (SCI.SciMember sciMember in _sciHost.Members)
			{
				AddMemberToCache(sciMember);
			}
		}

		protected void AddMemberToCacheRaw(string sName, SCI.SciMember sciMember)
		{
			List<SCI.SciMember> listSameNameMembers;
			if (!_mapMemberCache.TryGetValue(sName, out listSameNameMembers))
			{
				listSameNameMembers = new List<SCI.SciMember>();
				_mapMemberCache.Add(sName, listSameNameMembers);
			}

			listSameNameMembers.Add(sciMember);
		}

		#endregion

		#region Non-Public Static Methods

		/// <summary>
		/// Walks from the host along inheritance edges and records every path to each reached type,
		/// as a list running host-first. A null sciForeign collects paths to all reachable types; a
		/// non-null one must not be a template instantiation and limits recording to that type. The
		/// host itself is never a key of the result.
		/// </summary>
		public static IDictionary<SCI.SciClass, IList<IList<SCI.SciClass>>> TraceInheritancePaths(SCI.SciClass sciHost, SCI.SciClass sciForeign, bool bUseInstantiatedPaths)
		{
			if (sciHost == null) {
				throw(new ArgumentNullException("sciHost"));
			}

			if (sciForeign != null && !IsClassNonInstantiated(sciForeign)) {
				throw(new SciStubException(SciStubException.Errors.ClassMustBeNonInstantiated));
			}

			// The result set, we return this as our work product:
			IDictionary<SCI.SciClass, IList<IList<SCI.SciClass>>> mapAllFoundInheritancePaths = new Dictionary<SCI.SciClass, IList<IList<SCI.SciClass>>>();

			// We need to crawl down the inheritance tree.
			// The scm2sci preprocessor was supposed to
			// destroy all template instantiations,
			// leaving behind an inheritance tree that should
			// be traversable via a plain Breadth First Search.
			// In case this proves to be untrue, we turn
			// on the (currently dead now) template
			// instantiation unfolding functionality
			// by setting bool bUseInstantiatedPaths to false.

			// To kick-start and continue our BFS traversal
			// we need a FIFO queue.
			LinkedList<SCI.SciClass> lsqBfsQ = new LinkedList<SCI.SciClass>();
			lsqBfsQ.AddLast(sciHost);
			// Each pushed class is followed by a null marker. When the marker is reached, that
			// class is popped off the path stack, so the stack always holds the current path from
			// the host.
			lsqBfsQ.AddLast((SCI.SciClass)null); // path marker

			// For easy cycle detection we'll also need a marker pattern.
			// The implementation of choice is a Depth First Search.
			// What better for it than a stack?
			// Actually, we can fold this inside the BFS loop (below),
			// but we keep this one for visual clarity.
			Stack<SCI.SciClass> stackDfsCurrentPath = new Stack<SCI.SciClass>();

			// If there is a cycle in our inheritance tree we might never hit a childless leaf
			// anwhere, forcing us to limit the length of the paths we examine. We would like
			// to avoid tracing the very same path twice along the same cycle, so we do visit
			// stamping. Since we treat our "tree" as an acyclic graph, we can stamp by applying
			// the marker pattern. This is, we cannot add an artibrary value to the elements
			// to be stamped (model elements stored in model!), so we keep an external record.
			// By using the IDictionary interface we keep (most) implementations available for
			// users of this library, a dictionary for stamping with dynamically grown buckets.
			IDictionary<SCI.SciClass, bool> mapPathsMarkedForVisit = new Dictionary<SCI.SciClass, bool>();

			// Main BFS loop begins:
			SCI.SciClass sciCurClass;
			LinkedListNode<SCI.SciClass> nodeBfsQCur;
			// Children are inserted directly after the current node, so they are processed before
			// its own marker. That turns the queue into a depth-first walk. Removing the first
			// node each step keeps the current node at the head.
			for (nodeBfsQCur = lsqBfsQ.First; nodeBfsQCur != null; nodeBfsQCur = nodeBfsQCur.Next, lsqBfsQ.RemoveFirst())
			{
				sciCurClass = nodeBfsQCur.Value;

				// The old initial element should have been
				// destroyed, except that the first element
				// could be ourPath marker (null).
				if (nodeBfsQCur.Previous != null) {
					throw(new InvalidOperationException(SciStubRes.QueueNotFirst));
				}

				if (sciCurClass == null)
				{
					if (stackDfsCurrentPath.Count == 0) {
						throw(new InvalidOperationException(SciStubRes.MorePopsThanPushes));
					}

					// That was a signal that we are done
					// exploring all paths beyond this node.
					SCI.SciClass sciExitedChild = stackDfsCurrentPath.Pop();

					// Sanity check: the exited element must have been marked as visited.
					if (!mapPathsMarkedForVisit.ContainsKey(sciExitedChild)) {
						throw(new InvalidOperationException(SciStubRes.ExitNonVisitedElement));
					}

					mapPathsMarkedForVisit.Remove(sciExitedChild);
				}
				else
				{
					// bool bUseInstantiatedPaths is redundant ever since scm2sci
					// has been modified so that template instantiations are gone.
					SCI.SciTemplateInstantiation sciIfNotFolded =
						!bUseInstantiatedPaths ? sciCurClass as SCI.SciTemplateInstantiation : null;

					// If we're a child of a template instantiation this will help us,
					// but bUseInstantiatedPaths is equally likely to stop the processing
					// and (as if) prevent us from gaining access to the inner foreign class:
					SCI.SciTemplateChildInstantiation sciIfNotFoldedCh =
						!bUseInstantiatedPaths ? sciCurClass as SCI.SciTemplateChildInstantiation : null;
						
					stackDfsCurrentPath.Push(sciCurClass); // notes that sciCurClass is being looked at

					if (sciCurClass != sciHost)
					{
						if (sciForeign == null || sciCurClass == sciForeign)
						{
							if (sciIfNotFolded == null && sciIfNotFoldedCh == null)
							{
								IList<IList<SCI.SciClass>> arsciInheritancePaths;

								mapAllFoundInheritancePaths.TryGetValue(sciCurClass, out arsciInheritancePaths);

								if (arsciInheritancePaths == null)
								{
									arsciInheritancePaths = new List<IList<SCI.SciClass>>();
									mapAllFoundInheritancePaths.Add(sciCurClass, arsciInheritancePaths);
								}

								// Copying a Stack enumerates it top first, so the copy runs from
								// this class back to the host. For host H → B → I, the stack
								// yields [I, B, H] and the reverse gives [H, B, I].
								List<SCI.SciClass> arsciInheritancePath = new List<SCI.SciClass>(stackDfsCurrentPath);

								// Reverse it so that it goes from the host to the foreign one (instead of being backwards):
								arsciInheritancePath.Reverse();
								arsciInheritancePaths.Add(arsciInheritancePath);
							}
						}
					}

					// If we scanned this node in the past, don't do it again.
					// The following slip of the design would have us loop back
					// until stack exhaustion, which is a perfectly lousy scenario:
					if (!mapPathsMarkedForVisit.ContainsKey(sciCurClass))
					{
						// Mark as visited now:
						mapPathsMarkedForVisit.Add(sciCurClass, true);

						// Plant a path capping sentinel, that we'll know when
						// we are done inspecting that path:
						if (sciIfNotFolded != null &&
							sciIfNotFolded.InstantiatedTemplate is SCI.SciClass)
						{
							// AddAfter puts each item right after the current node, so the class
							// is added last and lands ahead of its marker: [current, class, null].
							lsqBfsQ.AddAfter(nodeBfsQCur, (SCI.SciClass)null);
							lsqBfsQ.AddAfter(nodeBfsQCur, (SCI.SciClass)sciIfNotFolded.InstantiatedTemplate);
						}
						else if (sciIfNotFoldedCh != null &&
							sciIfNotFoldedCh.InstantiatedObject is SCI.SciClass)
						{
							lsqBfsQ.AddAfter(nodeBfsQCur, (SCI.SciClass)null);
							lsqBfsQ.AddAfter(nodeBfsQCur, (SCI.SciClass)sciIfNotFoldedCh.InstantiatedObject);
						}
						else
						{
							// Inheritance pass enqueues superclasses and interfaces:
							bool bWeMayInspectElementsLikeStructsAndInts =
								sciCurClass == sciHost || sciCurClass.Kind == SCI.SciElementKind.sciekINTERFACE;

							foreach (SCI.SciInheritance sciInheritance in sciCurClass.Inheritances)
							{
								SCI.SciClass sciInheritanceTarget = sciInheritance.ReferencedElement as SCI.SciClass;
								if (sciInheritanceTarget == null) {
									continue;
								}

								if ((sciInheritanceTarget.Kind == SCI.SciElementKind.sciekCLASS &&
									sciInheritanceTarget.SciProperties[SCI.SciProperty.trsciphIS_USER]) ||
									(sciInheritanceTarget.Kind == SCI.SciElementKind.sciekINTERFACE &&
									bWeMayInspectElementsLikeStructsAndInts))
								{
									// The same ordering trick as above applies. Each target is
									// queued immediately followed by its own null marker, and
									// siblings end up in reverse declaration order.
									lsqBfsQ.AddAfter(nodeBfsQCur, (SCI.SciClass)null);
									lsqBfsQ.AddAfter(nodeBfsQCur, sciInheritanceTarget);
								}
							}
						}
					}
					else
					{
						// Throwing here leaves the queue and stack partly filled. The emptiness
						// checks below are only reached on a completed walk.
						throw(new SciStubException(SciStubException.Errors.InheritanceRecursionDetected, sciCurClass));
					}
				}
			} // Main BFS loop ends

			// Each step removes exactly one node and each push has one marker, so a finished walk
			// must leave both the queue and the stack empty.
			if (lsqBfsQ.Count != 0) {
				throw(new InvalidOperationException(SciStubRes.QueueNotEmpty));
			}

			if (stackDfsCurrentPath.Count != 0) {
				// Either half-learned PUSH-POP marker visit rule, or cycle in the inheritance tree was found.
				throw(new InvalidOperationException(SciStubRes.StackNotEmpty));
			}

			return mapAllFoundInheritancePaths;
		}

		/// <summary>
		/// This unwraps nested instantiations until a plain class is reached. It assumes every
		/// instantiated target is a SciClass, since the cast throws otherwise.
		/// </summary>
		public static SCI.SciClass DeinstantiateClass(SCI.SciClass sciClass)
		{
			for(;;)
			{
				SCI.SciTemplateInstantiation sciTemplateInstatiation;
				SCI.SciTemplateChildInstantiation sciTempChildInstantiation;
				if ((sciTemplateInstatiation = sciClass as SCI.SciTemplateInstantiation) != null) {
					sciClass = (SCI.SciClass)sciTemplateInstatiation.InstantiatedTemplate;
				} else if ((sciTempChildInstantiation = sciClass as SCI.SciTemplateChildInstantiation) != null) {
					sciClass = (SCI.SciClass)sciTempChildInstantiation.InstantiatedObject;
				} else {
					break;
				}
			}

			return sciClass;
		}

		/// <summary>
		/// A class counts as instantiated only if neither it nor any containing class declares
		/// template parameters.
		/// </summary>
		public static bool IsClassInstantiated(SCI.SciClass sciClass)
		{
			if (sciClass == null) {
				throw(new ArgumentNullException("sciClass"));
			}

			while (sciClass != null)
			{
				SCI.SciTemplate sciTemplate = sciClass as SCI.SciTemplate;
				if (sciTemplate != null && EnumerableToArray<SCI.SciTemplateNonSpecializedParameter>(sciTemplate.TemplateParameterList.Parameters).Count > 0) {
					return false;
				}

				sciClass = sciClass.ContainingClass;
			}

			return true;
		}

		public static bool IsClassNonInstantiated(SCI.SciClass sciClass)
		{
			if (sciClass is SCI.SciTemplateInstantiation || sciClass is SCI.SciTemplateChildInstantiation) {
				return false;
			}
			return true;
		}

		public static IList<T> EnumerableToArray<T>(System.Collections.IEnumerable list)
		{
			if (list == null) {
				throw(new ArgumentNullException("list"));
			}

			List<T> arlist = new List<T>();
			foreach (T item in list)
			{
				arlist.Add(item);
			}

			return arlist;
		}

		public static void Xchg<T>(ref T α, ref T β)
		{
			T temp = α;
			α = β;
			β = temp;
		}

		public static SCI.SciType CreateType(SCI.SciElement sciElement)
		{
			if (!(sciElement is SCI.SciClass) && !(sciElement is SCI.SciTemplateNonSpecializedParameter)) {
				throw(new ArgumentException(String.Format(SciStubRes.IllegalTypeWannabeElement, sciElement), "sciElement"));
			}

			SCI.SciType sciType = sciElement.Project.GetFactory().NewType(sciElement);
			if (sciType == null) {
				throw(new InvalidOperationException(SciStubRes.FailedToCreateType));
			}
			return sciType;
		}

		/// <summary>
		/// Types are equal when their canonical text matches. When both refer to template
		/// parameters, the parameter objects must be the same as well, so equal names from
		/// different generics do not match.
		/// </summary>
		public static bool AreTypesEqual(SCI.SciType α, SCI.SciType β)
		{
			bool bSame = α.GetCanonicalText() == β.GetCanonicalText();

			SCI.SciTemplateNonSpecializedParameter sciNonSpecMatched2Host;
			SCI.SciTemplateNonSpecializedParameter sciNonSpecForeign;

			sciNonSpecMatched2Host = α.ReferencedElement as SCI.SciTemplateNonSpecializedParameter;
			sciNonSpecForeign = β.ReferencedElement as SCI.SciTemplateNonSpecializedParameter;
			if (sciNonSpecMatched2Host != null && sciNonSpecForeign != null) {
				return bSame && (sciNonSpecMatched2Host == sciNonSpecForeign || sciNonSpecMatched2Host.Equals(sciNonSpecForeign));
			}

			return bSame;
		}

		#endregion
	} // SciStub

	#endregion

	#region SciStubException

	public class SciStubException : ApplicationException
	{
		public enum Errors
		{
			ImplementeeNonAbstractClass,
			HostAlreadyExtendsAnotherClass,
			ClassCanImplementInterfaceOrClassOnly,
			StructCanImplementInterfaceOnly,
			HostMustBeClassOrStruct,
			MembersDifferByRetvalOnly,
			NoInheritancePathFound,
			GenericSpecializationDiffersAlongDifferentInheritancePaths,
			IllegalAbstractAndExplicit,
			ClassContainsDuplicateMembers,
			InvalidTargetLanguage,
			InvalidSourceLanguage,
			ForeignMemberMustBelongToForeignClass,
			MemberCreationFailed,
			CannotPasteToHostClass,
			InheritanceRecursionDetected,
			ClassMustBeNonInstantiated,
			ClassStubbingFailed,
			BadExplicitImplementation,
		};

		protected string _sMessage = string.Empty;
		protected Errors _error;

		public SciStubException(Errors error)
			: this(error, null)
		{
		}

		/// <summary>
		/// If the resource lookup throws, the message falls back to the enum name, plus the
		/// arguments in braces, for example "NoInheritancePathFound{A, B}". A null argument would
		/// throw inside this fallback.
		/// </summary>
		public SciStubException(Errors error, params object[] args)
		{
			if (args == null) {
				args = new object[0];
			}
			_error = error;

			try {
				_sMessage = DPResources.GetString(typeof(SciStubException).Name + "." + _error, args);
			} catch (Exception) {
				if (args.Length == 0) {
					_sMessage = _error.ToString();
				} else {
					System.Text.StringBuilder sbMessage = new System.Text.StringBuilder();
					foreach (object argument in args)
					{
						if (sbMessage.Length > 0) {
							sbMessage.Append(", ");
						}
						sbMessage.Append(argument.ToString());
					}
					_sMessage = _error + (sbMessage.Length > 0 ? "{" + sbMessage.ToString() + "}" : "");
				}
			}

			// Each value is stored under both a string key and a Type key, so callers can look it
			// up either way.
			Data.Add("ErrorCode", error);
			Data.Add(typeof(Errors), error);

			Data.Add("Args", args);
			Data.Add(typeof(object[]), args);

			Data.Add("Message", _sMessage);
			Data.Add(typeof(string), _sMessage);
		}

		public Errors Error { get { return _error; } }

		public override string Message { get { return _sMessage; } }
	} // SciStubException

	#endregion // SciStubException
}
