/*
 * Builds a host member that mirrors a foreign member and then inserts it into the host class.
 * ReplicateSignature works on HostMember before it is placed: it sets the name, visibility and
 * explicit-implementation flags, generic parameters, types, arguments and accessors, and gives
 * methods a stub body. PasteToHost must run after that, and only once. It pastes the member into
 * the host and stores the result, which SciHostMemberInHostClass exposes from then on. StubBody
 * writes a per-language body that throws "not implemented".
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.Together.DesignPatterns.Res;

namespace Elrevia.Together.DesignPatterns.Core.Pattern {
	public class MatchFMemberToMemberCreator : MatchFMemberToMemberBase {
		/// <summary>
		/// Stays null until PasteToHost succeeds. It is non-null once the member has been pasted.
		/// </summary>
		protected SciMember _sciHostMemberInHostClass;
		/// <summary>
		/// A null value means the explicit-implementation decision has not been asked for yet. Once
		/// asked, the answer is kept for every later read.
		/// </summary>
		protected bool? _bImplementExplicitly = null;

		internal MatchFMemberToMemberCreator(SciMember sciHostMember, MatchFMemberToClass ctxForeign)
			: base(sciHostMember, ctxForeign) { }

		/// <summary>
		/// Reading this before PasteToHost has stored a member throws InvalidOperationException.
		/// </summary>
		public SciMember SciHostMemberInHostClass {
			get {
				if(_sciHostMemberInHostClass == null) {
					throw new System.InvalidOperationException(SciStubRes.NewHostMemberNotYetAvail);
				}

				return _sciHostMemberInHostClass;
			}
		}

		/// <summary>
		/// MemberToClass is asked only on the first read. CopyMemberSciProperties and
		/// ImplementExplicitly therefore both see the same answer during one ReplicateSignature
		/// call.
		/// </summary>
		public bool ShouldImplementExplicitly {
			get {
				if(!_bImplementExplicitly.HasValue) {
					_bImplementExplicitly = MemberToClass.ShouldImplementExplicitly();
				}

				return _bImplementExplicitly.Value;
			}
		}

		/// <summary>
		/// Copy signature of foreign member into host member.
		/// </summary>
		/// <remarks>
		/// This will use the foreign name unless MatchingScheme is set to
		/// GetterFn or SetterFn, in which case it will prepend get_ or set_ to the
		/// name. No more complicated substitution is offered here for now.
		/// </remarks>
		public void ReplicateSignature() {
			// Properties keep whatever name the host member already has. Other kinds take the
			// foreign local name, prefixed by scheme: a foreign "Count" under GetterFunction
			// becomes "get_Count", and under SetterFunction "set_Count".
			if(HostExpectedKind != SciElementKind.CppProperty) {
				string sName = SciStub.GetMemberLocalName(ForeignMember);
				if(MatchingScheme == MatchFMemberToClass.MatchMemberScheme.GetterFunction) {
					sName = "get_" + sName;
				}
				else if(MatchingScheme == MatchFMemberToClass.MatchMemberScheme.SetterFunction) {
					sName = "set_" + sName;
				}
				HostMember.Name = sName;
			}

			// Visibility flags are set before the explicit-implementation specifier is added. Both
			// steps rely on the same cached ShouldImplementExplicitly value.
			CopyMemberSciProperties();

			ImplementExplicitly();

			// Generic parameters are copied only when a host method is built from a foreign
			// method.
			if(HostAsMethod != null && ForeignMember.Kind == SciElementKind.Method) {
				CopyGenericParameters(this);
			}

			// The compound's value type is mapped before the accessors are handled. Accessors are
			// still processed when the foreign member is not a compound.
			if(HostAsCompound != null) {
				if(ForeignAsCompound != null) {
					HostAsCompound.Type = MapForeignTypeToHost(ForeignAsCompound.Type);
				}
				CopyCompoundAccessors();
			}

			if(HostAsFunction != null && ForeignAsFunction != null) {
				CopyArguments();

				// This check runs after the arguments are copied and before any suggested return
				// value is applied. It compares the types' referenced elements, not their text.
				if(HostAsCompound != null && HostAsFunction.ReturnType.ReferencedElement != HostAsCompound.Type.ReferencedElement) {
					throw new System.InvalidOperationException(SciStubRes.CompoundValueTypeMustAgreeToFunctionReturnType);
				}
			}

			// A suggested return type overrides the function's return type, but only after the
			// compound/return agreement check has already run.
			if(SuggestedFunctionRetval != null) {
				if(HostAsFunction == null) 
					throw new System.InvalidOperationException(SciStubRes.SettingRetvalToNonFunction);
				HostAsFunction.ReturnType = MapForeignTypeToHost(SuggestedFunctionRetval);
			}

			CopyVbDefaultProperty();

			// Only methods get a body here. Property getters and setters were already stubbed in
			// CopyCompoundAccessors.
			if(HostMember.Kind == SciElementKind.Method) {
				StubBody(HostAsFunction);
			}
		}

		public SciMember PasteToHost() {
			// A second call throws rather than inserting a duplicate member.
			if(_sciHostMemberInHostClass != null) {
				throw new System.InvalidOperationException(SciStubRes.TryingToPasteTwice);
			}

			// A null Paste result, or a result that is not a SciMember, is reported as a
			// SciStubException.
			_sciHostMemberInHostClass = ClassToClass.SciStub.Host.Paste(HostMember, null, false) as SciMember;
			if(_sciHostMemberInHostClass == null) {
				throw new SciStubException(SciStubException.Errors.CannotPasteToHostClass);
			}

			//
			// Outside Delphi for .NET, the stubbed method raises Exception,
			// which needs SysUtils in the uses clause.
			//
			if(_sciHostMemberInHostClass.Project.Language == "delphi"
				&& HostMember.Kind == SciElementKind.Method) {
				SciLanguageHelper sciHelper = _sciHostMemberInHostClass.Project.GetLanguageHelper();
				SciDelphiHelper sciDelphiHelper = sciHelper as SciDelphiHelper;
				// A project with no Delphi helper is treated the same as non-.NET Delphi, so
				// SysUtils is added.
				if(sciDelphiHelper == null || !sciDelphiHelper.IsDelphiDotNet(_sciHostMemberInHostClass.Project)) {
					Elrevia.Together.ModelPerformers.Basics.SciUtils.AddUsing(_sciHostMemberInHostClass.ContainingScope, "uses SysUtils;");
				}
			}

			//
			// If we've pasted a Compound member in Delphi, remember the
			// accessors of the original and copy the references over.
			//
			if(_sciHostMemberInHostClass is SciCompoundMember
				&& _sciHostMemberInHostClass.Language == "delphi") {
				SciLanguageHelper sciHelper = _sciHostMemberInHostClass.Project.GetLanguageHelper();
				SciDelphiHelper sciHelperWithGAR = sciHelper as SciDelphiHelper;
				if(sciHelperWithGAR == null) {
					throw new System.InvalidOperationException(SciStubRes.LanguageHelperUnavailable);
				}
				// These are the foreign compound's getter and setter; either may be null. A
				// duplicate accessor kind throws.
				SciAccessor sciFSampleGetter = FindUniqueAccessor(ForeignAsCompound, SciElementKind.CppPropertyGetter);
				SciAccessor sciFSampleSetter = FindUniqueAccessor(ForeignAsCompound, SciElementKind.CppPropertySetter);
				foreach(SciAccessor sciFSampleAccessor in new SciAccessor[] { sciFSampleGetter, sciFSampleSetter }) {
					if(sciFSampleAccessor != null) {
						// Each foreign accessor's target member is translated through
						// ClassToClass's member mapping. The host accessor is repointed only when
						// a mapped host member exists; otherwise it stays as pasted.
						SciMember sciFSampleTargetMember = sciHelperWithGAR.GetAccessorMember(sciFSampleAccessor);
						SciMember sciHTargetMember = sciFSampleTargetMember != null ? ClassToClass.LookupMappedMember(sciFSampleTargetMember) : null;
						if(sciHTargetMember != null) {
							sciHelperWithGAR.SetAccessorMember((SciCompoundMember)_sciHostMemberInHostClass, sciFSampleAccessor.Kind, sciHTargetMember);
						}
					}
				}
			}

			return _sciHostMemberInHostClass;
		}

		/// <summary>
		/// Copy template parameters from Foreign to Host.
		/// </summary>
		/// <param name="context">An appropriate context which doesn't need to involve
		/// Generic Function Parameterization for us to complete correctly.</param>
		/// <remarks>
		/// Foreign looks to have had its name before it was replicated to host, so we can't
		/// determine that it's a GFP request from that kind of directly, and we don't have
		/// a much better API on the GFP context for doing that, so we let the GFP context
		/// do the copying here.
		/// </remarks>
		protected void CopyGenericParameters(MatchFMemberToMemberBase context) {
			// Nothing is copied when the foreign template text is null or empty. When text is
			// copied, the closed generic parameters are copied with it so the two stay consistent.
			string sTemplateParamListText = context.ForeignAsTemplate.TemplateParameterList.Text;
			if(sTemplateParamListText != null && sTemplateParamListText.Length > 0) {
				context.HostAsTemplate.TemplateParameterList.Text = context.ForeignAsTemplate.TemplateParameterList.Text;
				context.HostClosedGenericParams = context.ForeignClosedGenericParams;
			}
		}

		protected void CopyArguments() {
			if(ForeignAsFunction == null) {
				throw new System.InvalidOperationException(SciStubRes.ArgumentCopyingSampleIsNotFunction);
			}

			// The host's existing parameter count is recorded before any copies are added. The
			// deletion loop at the end uses this count.
			int nOldArgCount = SciStub.EnumerableToArray<object>(HostAsFunction.ParameterList.Parameters).Count;

			IList<SciParameter> colForeignArgs = SciStub.EnumerableToArray<SciParameter>(ForeignAsFunction.ParameterList.Parameters);
			// A setter function takes the value as an extra last parameter, named so it clashes
			// with no foreign name. "value" scores 1 and "valueN" scores N+1. With foreign
			// parameters "value" and "value2" the maximum is 3, so the new parameter is named
			// "value3"; with no clash it is plain "value".
			if(MatchingScheme == MatchFMemberToClass.MatchMemberScheme.SetterFunction) {
				// check to see if there is a parameter already named value
				int nMaxValX = 0;
				string sValue = "value";
				foreach(SciParameter sciCurr in colForeignArgs) {
					int nCurrX = 0;
					if(sciCurr.Name == sValue)
						nCurrX = 1;
					else if(sciCurr.Name.StartsWith(sValue) && Int32.TryParse(sciCurr.Name.Substring(sValue.Length), out nCurrX))
						++nCurrX;
					nMaxValX = (nMaxValX >= nCurrX ? nMaxValX : nCurrX);
				}

				SciParameter sciNewArg = HostMember.Project.GetFactory().NewParameter();
				sciNewArg.Name = "value" + (nMaxValX == 0 ? "" : nMaxValX.ToString());
				// The value parameter's type is the foreign function's return type element.
				sciNewArg.Type.ReferencedElement = ForeignAsFunction.ReturnType.ReferencedElement;
				colForeignArgs.Add(sciNewArg);
			}

			foreach(SciParameter sciForeignArg in colForeignArgs) {
				CopyArgument(sciForeignArg);
			}

			// Each pass deletes whatever host parameter currently comes first, once for each
			// parameter that existed before copying. Only the newly pasted copies remain, provided
			// the originals are still at the front.
			for(int i = 0; i < nOldArgCount; ++i) {
				foreach(SciParameter sciHostArg in HostAsFunction.ParameterList.Parameters) {
					sciHostArg.Delete();
					break;
				}
			}
		}

		protected void CopyCompoundAccessors() {

			switch(HostAsCompound.Kind) {
			case SciElementKind.CppProperty:
			case SciElementKind.CppFunctionProperty: {
				IList<SciAccessor> colHostAccessors = SciStub.EnumerableToArray<SciAccessor>(HostAsCompound.Accessors);
				// A property with more than two accessors is rejected before any getter or setter
				// lookup.
				if(colHostAccessors.Count > 2) {
					throw new System.InvalidOperationException(SciStubRes.TooManyAccessors);
				}

				bool bFGetter, bFSetter;

				// Which accessors the foreign property has is read from its accessor list for C#,
				// MSIL and Delphi. For VB.NET it is read from the WriteOnly and ReadOnly flags.
				// Any other language throws.
				switch(ForeignAsCompound.Language) {
				case "csharp":
				case "msil":
				case "delphi":
					bFGetter = (FindUniqueAccessor(ForeignAsCompound, SciElementKind.CppPropertyGetter) != null);
					bFSetter = (FindUniqueAccessor(ForeignAsCompound, SciElementKind.CppPropertySetter) != null);
					break;
				case "vbnet":
					bFGetter = !ForeignAsCompound.SciProperties[Elrevia.SCI.SciProperty.WriteOnly];
					bFSetter = !ForeignAsCompound.SciProperties[Elrevia.SCI.SciProperty.ReadOnly];
					break;
				default:
					throw new System.InvalidOperationException(System.String.Format(SciStubRes.ForeignLanguageUnexpected, ForeignAsCompound.Language));
				}
				// A VB.NET host function property is marked ReadOnly or WriteOnly when the foreign
				// member has exactly one side. Having both sides, or neither, sets no flag.
				if(HostMember.Project.Language == "vbnet" && HostExpectedKind == SciElementKind.CppFunctionProperty) {
					if(bFGetter && !bFSetter) {
						HostMember.SciProperties[Elrevia.SCI.SciProperty.ReadOnly] = true;
					}
					else if(!bFGetter && bFSetter) {
						HostMember.SciProperties[Elrevia.SCI.SciProperty.WriteOnly] = true;
					}
				}

				SciAccessor sciHGetter = FindUniqueAccessor(HostAsCompound, SciElementKind.CppPropertyGetter);
				SciAccessor sciHSetter = FindUniqueAccessor(HostAsCompound, SciElementKind.CppPropertySetter);

				// The host must already have a getter wherever the foreign member has one, and
				// that getter gets a stub body. A host getter with no foreign counterpart is
				// deleted. The setter follows the same rule below.
				if(bFGetter) {
					if(sciHGetter == null) {
						throw new System.InvalidOperationException(SciStubRes.NewCompoundLacksGetter);
					}
					StubBody(sciHGetter);
				}
				else if(sciHGetter != null) {
					sciHGetter.Delete();
				}

				if(bFSetter) {
					if(sciHSetter == null) {
						throw new System.InvalidOperationException(SciStubRes.NewCompoundLacksSetter);
					}
					StubBody(sciHSetter);
				}
				else if(sciHSetter != null) {
					sciHSetter.Delete();
				}
			}

			break;
			// Fields have no accessors, so nothing is done.
			case SciElementKind.CppField:
			// no accessors to be handled here for fields, do nothing.
			break;
			default:
			throw new System.InvalidOperationException(System.String.Format(SciStubRes.UnexpectedHostCompoundMemberKind, HostAsCompound.Kind));

			}
		}

		/// <summary>
		/// Returns null when the compound has no accessor of that kind. It throws when two
		/// accessors share the kind, and when the kind is neither getter nor setter.
		/// </summary>
		protected static SciAccessor FindUniqueAccessor(SciCompoundMember sciCompound, SciElementKind kind) {
			if(kind != SciElementKind.CppPropertyGetter && kind != SciElementKind.CppPropertySetter) {
				throw new System.ArgumentOutOfRangeException("kind", kind, SciStubRes.UnexpectedCompoundAccessorKind);
			}

			SciAccessor sciFound = null;
			foreach(SciAccessor sciOther in sciCompound.Accessors) {
				if(sciOther.Kind == kind) {
					if(sciFound != null) {
						throw new System.InvalidOperationException(System.String.Format(SciStubRes.DupeCompoundAccessor, kind));
					}

					sciFound = sciOther;
				}
			}

			return sciFound;
		}

		protected static void StubBody(SciRoutine sciRoutine) {
			if(sciRoutine == null) {
				throw new ArgumentNullException("sciRoutine", SciStubRes.CannotStubBodyOfNonRoutine);
			}

#region Create code for body

			string sBody;

			// The language is taken from the routine's project, not from the foreign member. An
			// unknown language throws.
			switch(sciRoutine.Project.Language) {
			case "csharp":
			sBody = System.String.Format("throw new System.NotImplementedException();\t// {0}\r\n", Elrevia.Together.DesignPatterns.Res.Stringtable.TodoImplement);
			break;
			case "vbnet":
			sBody = System.String.Format("Throw New System.NotImplementedException()\t' {0}\r\n", Elrevia.Together.DesignPatterns.Res.Stringtable.TodoImplement);
			break;
			case "delphi": {
			SciLanguageHelper sciHelper = sciRoutine.Project.GetLanguageHelper();
			SciDelphiHelper sciDelphiHelper = sciHelper as SciDelphiHelper;
			// Delphi for .NET raises the framework exception. Other Delphi needs SysUtils's
			// Exception, so the uses clause is added here for accessor bodies as well.
			if(sciDelphiHelper != null && sciDelphiHelper.IsDelphiDotNet(sciRoutine.Project)) {
				sBody = System.String.Format("begin\r\n\traise System.NotImplementedException.Create;\t{{ {0} }}\r\nend;\r\n", Elrevia.Together.DesignPatterns.Res.Stringtable.TodoImplement);
			}
			else {
				sBody = System.String.Format("begin\r\n  raise Exception.Create('Not implemented!'); {{ {0} }}\r\nend;\r\n", Elrevia.Together.DesignPatterns.Res.Stringtable.TodoImplement);
				Elrevia.Together.ModelPerformers.Basics.SciUtils.AddUsing(sciRoutine.ContainingScope, "uses SysUtils;");
			}
			break;
			}
			case "cpp": // unlikely in this context
			sBody = System.String.Format("throw \"{0}\";\r\n", Elrevia.Together.DesignPatterns.Res.Stringtable.TodoImplement);
			break;
			default:
			throw new System.InvalidOperationException(System.String.Format(SciStubRes.UnexpectedStubBodyLanguage, sciRoutine.Project.Language));
			}
#endregion

			// The body is checked with CanSetBody before it is assigned. A rejected body throws
			// and leaves the routine unchanged.
			SciCodeBlock sciBody = sciRoutine.Project.GetGenericFactory().NewCodeBlock(sBody);

			if(!sciRoutine.CanSetBody(sciBody)) {
				throw new System.InvalidOperationException(SciStubRes.CannotSetBodyText);
			}

			sciRoutine.Body = sciBody;



		}

		protected void CopyMemberSciProperties() {
			// Explicit implementations receive none of these flags. For an interface source the
			// host is marked abstract; otherwise visibility and abstract flags are copied from the
			// foreign member.
			if(!ShouldImplementExplicitly) {
				if(ClassToClass.ForeignIsInterface) {
					HostMember.SciProperties[SciProperty.Abstract] = true;
				}
				else {
					CopySciProperties(HostMember, ForeignMember,
										SciProperty.Hidden,
										SciProperty.ProtectedInt,
										SciProperty.Protected,
										SciProperty.Internal,
										SciProperty.Abstract
									);
				}
			}
			// Public is set only when the member is neither an explicit implementation nor built
			// from an interface.
			if(!ShouldImplementExplicitly && !ClassToClass.ForeignIsInterface) {
				HostMember.SciProperties[SciProperty.Public] = true;
			}

			// Each host language gets extra flags beyond those above. VB.NET function properties
			// take ReadOnly and WriteOnly, and Delphi takes CompoundReadOnly; an unknown language
			// throws.
			switch(HostMember.Language) {
			case "csharp":
			case "cpp":
			// nothing else here
			break;
			case "vbnet":
			if(HostMember.Kind == SciElementKind.CppFunctionProperty) {
				CopySciProperties(HostMember, ForeignMember, SciProperty.ReadOnly, SciProperty.WriteOnly);
			}
			break;
			case "delphi":
			CopySciProperties(HostMember, ForeignMember, SciProperty.CompoundReadOnly);
			break;
			default:
			throw new System.InvalidOperationException(System.String.Format(SciStubRes.HostLanguageUnexpected, HostMember.Language));
			}
		}

		/// <summary>
		/// Each flag's value is copied as it is, so a false value on the source clears the flag on
		/// the target. A target with no SciProperties collection is skipped without error.
		/// </summary>
		protected void CopySciProperties(SciElement sciTo, SciElement sciFrom, params SciProperty[] properties) {
			foreach(SciProperty sciProp in properties) {
				if(sciTo.SciProperties != null) {
					sciTo.SciProperties[sciProp] = sciFrom.SciProperties[sciProp];
				}
			}
		}

		/// <summary>
		/// An interface specifier naming the foreign member is pasted into the host's
		/// implementation list. A language whose helper returns no list throws.
		/// </summary>
		protected void ImplementExplicitly() {
			if(ShouldImplementExplicitly) {
				SciInterfaceMemberList sciImplementationList
					= HostMember.Project.GetLanguageHelper().GetInterfaceMemberList(HostMember);
				if(sciImplementationList != null) {
					SciInterfaceMemberSpecifier sciInterfaceSpecifier = HostMember.Project.GetFactory().NewInterfaceMemberSpecifier(ForeignMember);
					sciImplementationList.Paste(sciInterfaceSpecifier, null, false);
				}
				else {
					throw new System.InvalidOperationException(SciStubRes.ExplicitImplNotSupported);
				}
			}
		}

		/// <summary>
		/// Each copy is a new parameter with the same name and a host-mapped type. Its direction
		/// and modifier flags are copied, and then it is pasted into the host parameter list.
		/// </summary>
		protected void CopyArgument(SciParameter sciForeignArg) {
			SciParameter sciNewArg = HostAsFunction.Project.GetFactory().NewParameter();
			sciNewArg.Name = sciForeignArg.Name;
			sciNewArg.Type = MapForeignTypeToHost(sciForeignArg.Type);

			CopySciProperties(sciNewArg, sciForeignArg
							, SciProperty.InputParameter
							, SciProperty.OutputParameter
							, SciProperty.Optional
							, SciProperty.ReadOnlyParameter
							, SciProperty.ParameterArray
							, SciProperty.Keyword
							, SciProperty.OutDirection
							, SciProperty.InputOutputParameter
						);

			// This can only add InputParameter, never clear it.
			if(sciNewArg.Language == "vbnet" && sciForeignArg.Language != "vbnet") {
				// usage of Mutable property found in a foreign language
				sciNewArg.SciProperties[SciProperty.InputParameter] = sciNewArg.SciProperties[SciProperty.InputParameter] || sciForeignArg.SciProperties[SciProperty.OutDirection];
			}

			HostAsFunction.ParameterList.Paste(sciNewArg, null, false);
		}

		/// <summary>
		/// Applies only to VB.NET or Delphi host function properties; any other host returns at
		/// once.
		/// </summary>
		protected void CopyVbDefaultProperty() {
			if(!(HostMember.Language == "vbnet" || HostMember.Language == "delphi")
				|| HostMember.Kind != SciElementKind.CppFunctionProperty) {
				return;
			}
			switch(ForeignMember.Language) {
			case "csharp":
			// In C#, there's no concept of "Default", but you can create an indexer:
			if(ForeignMember.Kind != SciElementKind.CppProperty) {
				// The host has no indexers, so there's no way to do this faithfully, also
				// the user was warned that foreign indexers can't be replicated exactly.
				// So we'll just quietly leave the member non-default.
				return;
			}
			// Make host default:
			HostMember.SciProperties[SciProperty.Default] = true;
			return;
			// For MSIL, VB.NET and Delphi sources the Default flag is copied directly, whether it
			// is true or false.
			case "msil": // Foreign language is VB - MSIL doesn't support default params
			case "vbnet":
			case "delphi":
			CopySciProperties(HostMember, ForeignMember, SciProperty.Default);
			return;
			default:
			throw new System.InvalidOperationException(System.String.Format(SciStubRes.ForeignLanguageUnexpected, ForeignMember.Language));
			}
		}


	}
}
