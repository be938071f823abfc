/*
 * Resolves Delphi parser symbols and dotted qualified names to SCI model elements, and works out
 * the static type of Delphi expressions. Name lookup runs through FindInProject. It searches the
 * current project's root namespace first, then each dependency, then the DCU project, and the
 * first hit wins. Find and FindInsideClass walk containers one dotted segment at a time, and
 * GetMethodBody reaches locals inside method bodies. ElementFromDelphiSymbol builds on that lookup
 * with special cases for ordinal system functions, parameters, locals and inherited calls. The
 * type side turns the lookups into types through DelphiDeepTypeFactory; EvaluateExpressionType
 * picks a rule per expression kind, using the typedef, pointer, string and array dereferencing
 * helpers. The only shared state is the static tables, which are filled once when the type is
 * initialized.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Elrevia.Globalization;
using Elrevia.Studio.Delphi.STAPI;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using Elrevia.SCI.Impl.Delphi.ParserImpl;
using Elrevia.SCI.Impl.Delphi.resolver;


namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver
{
	/// <summary>
	/// Summary description for DelphiDeepResolver.
	/// </summary>
	internal class DelphiDeepResolver
	{
		/// <summary>
		/// IsDefaultNamedConstructor compares a member's signature to this exact, case-sensitive
		/// string.
		/// </summary>
		const string DEFAULT_NAMED_CTOR_SCI_SIGNATURE = "Create()";
		/// <summary>
		/// Used to look up the root class in non-.NET projects and the default named constructor.
		/// </summary>
		const string TOBJECT_CLASS_QN = "System.TObject";
		/// <summary>
		/// Only the parameter part matters: FindMemberBySignature cuts constructor signatures at
		/// "(", so this matches any parameterless constructor of TObject.
		/// </summary>
		const string DEFAULT_NAMED_CTOR_SCI_SIGNATURE_TOBJECT = "TObject()";

		/// <summary>
		/// Caps the number of steps in isArrayType, so a typedef chain that loops back on itself
		/// still ends and yields false after 100 steps.
		/// </summary>
		const int maxTypedefChainLength = 100;
        /// <summary>
        /// Holds lowercase canonical type names. DerefStringIndexer compares them to a lowercased
        /// canonical text, and a match makes s[i] a Char.
        /// </summary>
        private static ArrayList stdStringTypes = new ArrayList();

		//Name. Primeiro argumento da função nos casos necessários.
		static Hashtable function_returns_type_of_first_arg = fillFuncList();

		//Maps the qualified name of a standard class to the name of its indexer property
		static Hashtable stdIndexers = new Hashtable();

		/// <summary>
		/// Static field initializers run before this body, so both tables already exist here. Keys
		/// are lowercase because every lookup lowercases first. Hashtable.Add throws on a duplicate
		/// key, so adding a second entry for the same class fails type initialization.
		/// </summary>
		static DelphiDeepResolver()
		{
			stdStringTypes.Add("system.pansichar");
			stdStringTypes.Add("elrevia.delphi.system.pansichar");
			stdStringTypes.Add("elrevia.delphi.system.pwidechar");
			stdStringTypes.Add("system.string");
			stdStringTypes.Add("elrevia.delphi.system.ansistring");

			// Each value is a property name that FindStdIndexer matches case-insensitively against
			// the members of that class.
			stdIndexers.Add("classes.tlist", "items");
			stdIndexers.Add("classes.iinterfacelist", "items");
			stdIndexers.Add("classes.tinterfacelist", "items");
			stdIndexers.Add("classes.tbits", "bits");
			stdIndexers.Add("classes.tstrings", "strings");
			stdIndexers.Add("contnrs.tobjectlist", "items");
			stdIndexers.Add("contnrs.tcomponentlist", "items");
			stdIndexers.Add("contnrs.tclasslist", "items");
			stdIndexers.Add("contnrs.tcustombucketlist", "data");
			stdIndexers.Add("contnrs.tobjectbucketlist", "data");
			stdIndexers.Add("contnrs.tintegerbucketlist", "data");
			stdIndexers.Add("comctrls.tstatuspanels", "items");
			stdIndexers.Add("comctrls.theadersections", "items");
			stdIndexers.Add("comctrls.ttreenode", "item");
			stdIndexers.Add("comctrls.ttreenodes", "item");
			stdIndexers.Add("comctrls.tlistcolumns", "items");
			stdIndexers.Add("comctrls.tlistitems", "item");
			stdIndexers.Add("comctrls.tworkareas", "items");
			stdIndexers.Add("comctrls.tcoolbands", "items");
			stdIndexers.Add("comctrls.tlistview", "items");
			stdIndexers.Add("comctrls.ttreeview", "items");
			stdIndexers.Add("twidestrings.ttreeview", "strings");
		}

		//---------------------Get Functions------------------

		//Funções de acesso que retornam sempre certos Intens
		#region Funcoes de Acesso

		public static SciClass GetContainingClass(SciExpression e)
		{
			// Follows expression → body block → owning member → containing class. Any missing link
			// gives null, for example a block whose owner is not a member.
			if (e == null)
				return null;

			// Only DelphiExpressionBase carries the BodyBlock link that the chain needs.
			DelphiExpressionBase de = e as DelphiExpressionBase;
			if (de == null)
				return null;

			SciCodeBlock bodyBlock = de.BodyBlock;
			if (bodyBlock == null)
				return null;

			SciObject owner = bodyBlock.Owner;
			if (owner == null)
				return null;

			// Owners that are not members have no ContainingClass, so the chain ends here.
			if (! (owner is SciMember))
				return null;

			return ((SciMember) owner).ContainingClass;
		}

//pega a base class da containing class da expression ou retorna null para nulo

		public static SciElement GetBaseClassOfContainingClass(SciExpression e)
		{
			// Returns the referenced element itself, not only classes, unlike GetBaseClass.
			SciClass containingClass = GetContainingClass(e);
			if (containingClass == null)
				return null;

			SciInheritanceList extList = containingClass.ExtendsList;
			if (extList == null)
				return null;

			// Only the first entry of the extends list is used. An empty list falls through to
			// null.
			foreach (SciInheritance inh in extList.Inheritences)
			{
				return inh.ReferencedElement;
			}
			return null;
		}

		//Pega uma classe base de uma dada classe
		static SciClass GetBaseClass(SciClass c)
		{
			if (c == null)
				return null;

			SciInheritanceList iList = c.ExtendsList;
			if (iList == null)
				return null;

			foreach (SciInheritance inh in iList.Inheritences)
			{
				// The `as` cast gives null when the first entry is not a class, which ends the
				// ancestor walk in GetInheritedMember.
				return inh.ReferencedElement as SciClass;
			}
			return null;
		}

		//Pega uma classe que é pai da classe c tendo um membro com a assinatura signature
		static SciMember FindMemberBySignature(SciClass c, string signature, SciElementKind kind)
		{
			// Precondition: constructor signatures must contain "(", because Substring(-1) throws.
			// "Create(Integer)" becomes "(Integer)".
			if (kind == SciElementKind.afConstructor)
			{
				int pPos = signature.IndexOf("(");
				signature = signature.Substring(pPos);
			}
			// The first member of the right kind that matches wins, in the order of the member
			// list.
			foreach (SciMember m in c.Members)
			{
				if (m.Kind != kind)
					continue;
				switch (kind)
				{
					// The first destructor in the class is returned, whatever the name or
					// signature passed in.
					case SciElementKind.afDestructor:
					{
						//
						// For destructors the name and the signature are ignored.
						//
						return m;
					}
					case SciElementKind.afConstructor:
					{
						//
						// For constructors only the parameter part of the signature is compared.
						// This handles default named constructors that are inherited from TObject
						//
						string mName = m.Signature;
						int pPos = mName.IndexOf("(");
						mName = mName.Substring(pPos);
						// Example: "TObject()" and "Create()" both reduce to "()" and match
						// case-insensitively, so differently named parameterless constructors
						// resolve to each other.
						if (mName.Equals(signature, StringComparison.InvariantCultureIgnoreCase))
							return m;
						break;
					}
					default:
					{
						//
						// Normal member (not a constructor). We do a full signature comparison
						//
						if (m.Signature.Equals(signature, StringComparison.InvariantCultureIgnoreCase))
							return m;
						break;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Returns the owner of the expression's body block when that owner is a function, and null
		/// for non-Delphi expressions or blocks owned by something else.
		/// </summary>
		public static SciFunction GetContainingFunction(SciObject expr)
		{
			if (!(expr is DelphiExpressionBase))
				return null;

			SciCodeBlock block = ((DelphiExpressionBase) expr).BodyBlock;

			return block!= null ? block.Owner as SciFunction : null;
		}

		//Testa se o membro é named constructor default
		public static bool IsDefaultNamedConstructor(SciMember member)
		{
			if (member == null)
				return false;
			// Ordinal equality, so "create()" in other casing is not treated as the default named
			// constructor.
			return DEFAULT_NAMED_CTOR_SCI_SIGNATURE == member.Signature;
		}

		//Devolve o named constructor default do Tobject
		public static SciMember GetTObjectDefaultNamedConstructor(SciProject project)
		{
			if (project == null)
				return null;

			// Looks TObject up by qualified name among the project's known classes, then takes its
			// parameterless constructor.
			SciClass tobject_cls = project.FindKnownClass(TOBJECT_CLASS_QN);
			if (tobject_cls == null) return null;
			return FindMemberBySignature(tobject_cls, DEFAULT_NAMED_CTOR_SCI_SIGNATURE_TOBJECT, SciElementKind.afConstructor);
		}

		//Pega o membro inerdado de um membro, se não tem retorna null
		public static SciMember GetInheritedMember(SciMember member)
		{
			// Gives the member that this member overrides or hides, searching ancestors nearest
			// first and then the root class.
			if (member == null)
				return null;

            string szSign = member.Signature;

			// Walks the chain of first bases from the containing class upward. Example: TB extends
			// TA; for TB.Foo, the first ancestor checked is TA, and TA.Foo is returned if it has
			// the same signature.
			for (SciClass c = GetBaseClass(member.ContainingClass); c != null; c = GetBaseClass(c))
			{
				SciMember mBase = FindMemberBySignature(c, szSign, member.Kind);
				if (mBase != null)
					return mBase;
			}

			SciClass baseTypeClass = null;
			// Precondition: the member's project is a DelphiProject; the cast throws otherwise.
			DelphiProject dcu_project = (DelphiProject) member.Project;
			// The root class is searched even when the ancestor walk never reached it, such as for
			// a class with no extends list.
			if (dcu_project.IsDelphiDotNet)
			{
				baseTypeClass = member.Project.FindKnownClass("System.Object");
			}
			else
			{
				baseTypeClass = member.Project.FindKnownClass(TOBJECT_CLASS_QN);
			}
			if (baseTypeClass != null)
			{
				SciMember inh;
				// Destructors map to Finalize() on .NET and to Destroy() otherwise. Because the
				// destructor branch ignores the signature, any destructor of TObject matches.
				if (member.Kind == SciElementKind.afDestructor)
				{
					if (dcu_project.IsDelphiDotNet)
						inh =  FindMemberBySignature(baseTypeClass, "Finalize()", SciElementKind.afFunction);
					else
						inh =  FindMemberBySignature(baseTypeClass, "Destroy()", SciElementKind.afDestructor);
				}
				else
				{
					inh =  FindMemberBySignature(baseTypeClass, szSign, member.Kind);
				}
				if (inh != null)
					return inh;
			}
 
			//Is it an default named contructor?
			if (IsDefaultNamedConstructor(member))
				return GetTObjectDefaultNamedConstructor(member.Project);

			return null;
		}

		#endregion

		//---------------------- Element from Delphi Symbol --------------------

		static SciCodeBlock GetMethodBody(SciFunction meth, SciObject deep_context)
		{
			// Finds the body block of meth that encloses deep_context. Without a context, or when
			// meth's body is not on the context's scope chain, the result is null.
			if (deep_context != null)
			{
				//
				// Find the body block where the context is defined
				//
				MethodBodyBlock context_body = null;
				// Expressions and foreach parameters point straight at their body block. The casts
				// throw if that block is not a MethodBodyBlock.
				if (deep_context is DelphiExpressionBase)
				{
					context_body = (MethodBodyBlock)((DelphiExpressionBase)deep_context).BodyBlock;
				}
				else if (deep_context is DelphiStatementForeach.DelphiForeachParameter)
				{
					context_body = (MethodBodyBlock)((DelphiStatementForeach.DelphiForeachParameter)deep_context).foreach_block.BodyBlock;
				}
				if (context_body == null)
				{
					// Otherwise climbs the owners of deep objects, types and local elements until
					// a MethodBodyBlock appears. An unknown owner kind stops the climb with no
					// body.
					for (SciObject o = deep_context; o != null;)
					{
						if (o is DelphiDeepObject)
							o = ((DelphiDeepObject) o).Owner;
						else if (o is DelphiType)
							o = ((DelphiType) o).Owner;
						else if (o is DelphiLocalElement)
							o = ((DelphiLocalElement) o).Owner;
						else // I don't know what the owner is going to be; try to break out ...
							break;
						context_body = o as MethodBodyBlock;
						if (context_body != null)
							break;
					}
				}
				// Climbs nested routines. Example: the context is in Inner, nested in Outer, and
				// meth is Outer. The first body is owned by Inner, and Inner.ContainingScope is
				// Outer's body, which is returned.
				while (context_body != null)
				{
					if (context_body.Owner == meth)  // body found
						return context_body;
					// Assumes every MethodBodyBlock is owned by a SciFunction; the cast throws
					// otherwise.
					SciFunction in_function =  (SciFunction) context_body.Owner;
					//
					// We didn't find it on this level - is it on an enclosing level?
					//
					context_body = in_function.ContainingScope as MethodBodyBlock;
				}
			}
			return null;

		}
		/// <summary>
		/// Matches a name that is relative to the container. Recursion peels one leading segment
		/// per level, and the first match in container order wins.
		/// </summary>
		static SciElement FindInsideClass(string name, SciContainer container, SciObject deep_context)
		{
			foreach(SciObject o in container.Objects)
			{
				SciElement e = o as SciElement;

				if (e != null)
				{
					SciMember m = o as SciMember;
					string sname = e.Name;
					if (m != null)
					{
						// Members are compared by signature. Properties get "[]" appended, so
						// "Items" is matched as "Items[]". Constructors become "#ctor(...)", so
						// "Create(Integer)" becomes "#ctor(Integer)".
						sname = m.Signature;
						switch(m.Kind)
						{
							case SciElementKind.afProperty:
							{
								if (!sname.EndsWith("]"))
									sname += "[]";
								break; 
							}
							case SciElementKind.afConstructor:
							{
								sname = "#ctor" + sname.Substring(sname.IndexOf('('));
								break;
							}
						}
					}
					if (String.Compare(sname, name, true) == 0)
						return e;

					// The name is already lowercase (FindInProject lowercases it), so only sname
					// is lowered. Example: name "tfoo.bar" with sname "TFoo" continues with "bar".
					if (name.StartsWith(  sname.ToLower() + "."))
					{
						string new_name = name.Substring(sname.Length + 1);

						SciContainer cont = e as SciContainer;
						if (cont != null)
						{
							// Once a container matches the prefix, its result is returned even
							// when it is null, and later siblings are not tried.
							return FindInsideClass(new_name, cont, deep_context);
						}

						// Function segments carry the signature, for example "foo(integer).i".
						// Parameters are searched first, then the locals of the body that encloses
						// the deep context.
						if (e is SciFunction)
						{
							//
							// Find the function body (if one exists) and parameters
							//
							SciElement parm = FindInsideClass(new_name, ((SciFunction)e).ParameterList, deep_context);
							if (parm != null) return parm;

							cont = GetMethodBody((SciFunction) e, deep_context);
							return cont == null ? null : FindInsideClass(new_name, cont, deep_context);
						}

						// A variable is searched only when its type refers to a DelphiInlineClass.
						// Other variables give null. Elements of any other kind let the loop
						// continue.
						if (e is SciVariable)
						{
							SciType t = ((SciVariable) e).Type;
							if (t != null)
								cont = t.ReferencedElement as DelphiInlineClass;
							return cont == null ? null : FindInsideClass(new_name, cont, deep_context);
						}
					}
				}
			}
			return null;
		}

		//Monta o objeto de acordo com o id
		static SciElement Find(string name, SciContainer container, SciObject deep_context)
		{
			// Compares against full qualified names, not simple names, so the name passed in stays
			// whole when it goes down into namespaces.
			foreach(SciObject o in container.Objects)
			{
				SciElement e = o as SciElement;

				if (e != null)
				{
					string p_nome = e.QualifiedName;

					if (String.Compare(p_nome, name, true) == 0)
						//Retorna este objeto caso forem iguais
						return e;

					// Example: for "unit1.tfoo.bar", the namespace "unit1" recurses through Find
					// with the whole name, and the class "unit1.tfoo" switches to FindInsideClass
					// with "bar".
					if (name.StartsWith(p_nome.ToLower() + "."))
					{
						//
						// Found the namespace mentioned in the name; look inside
						//
						SciContainer cont = e as SciContainer;
						// A match on a non-container, or a failed nested search, breaks out of the
						// scan and goes on to the unit-name pass instead of trying other siblings.
						if (cont == null)
							break;
						if (cont is SciClass)
						{
							//Instanciar um new retorno
							e = FindInsideClass(name.Substring(p_nome.Length + 1),  cont , deep_context);
						}
						else
						{
							//Caso não for class procura dentro do container
							e = Find(name, cont, deep_context);
						}

						if (e == null) break;
						//
						// Found the name we were looking for
						//
						return e;
					}
				}
			}

			//
			// Check unit names
			//
			if (container is SciNamespace)
			{
				// A second pass through the namespace's unit classes. It strips the unit name and
				// searches inside. Unlike the first pass, a miss moves on to the next unit.
				foreach (SciObject o in container.Objects)
				{
					IUnitClass iname = o as IUnitClass;

					if (iname == null)
						continue;

					if (!name.StartsWith(iname.GetUnitName().ToLower() + "."))
						continue;

					SciElement e = FindInsideClass(name.Substring(iname.GetUnitName().Length + 1), (SciContainer) iname, deep_context);

					if (e == null)
						continue;

					return e;
				}
			}

			return null;
		}

		/// <summary>
		/// Procura por classe e namespace no projeto, nas suas dependências e no DCU Project.
		/// </summary>
		static SciElement FindInProject(string qualifiedName, SciProject proj, SciObject deep_context)
		{
			// Lowercasing once lets Find and FindInsideClass use StartsWith with lowercased
			// prefixes. The search order means the current project shadows its dependencies.
			qualifiedName = qualifiedName.ToLower();

			//O nome é em lowercase da pesquisa;
			//Procura o no Projeto Atual
			SciElement e = Find(qualifiedName, proj.RootNamespace, deep_context);
			if (e != null)
			{
				return e;
			}

			//Procura nas dependencias
			foreach (SciProject dependency in SciModelAccess.Model.GetDependencies(proj))
			{
				//Procura no Rootnamespace do projeto dependente passando o nome da pesquisa
				e = Find(qualifiedName, dependency.RootNamespace, deep_context);
				if (e != null)
					return e;
			}
			//Caso contrário procura em um DCU Project
			DelphiProject delphi_proj = proj as DelphiProject;
			if (delphi_proj == null)
				return null;

			bool is_dotnet = delphi_proj.IsDelphiDotNet;

			// The DCU file is parsed on demand only when there is a context. TypeFromQn passes
			// null, so its lookups neither parse nor reach method bodies.
			if (deep_context != null)
			{
                delphi_proj.DCU_PROJECT.EnsureParsed(deep_context.ContainingFile);
			}

            return Find(qualifiedName, delphi_proj.DCU_PROJECT.RootNamespace, deep_context);
		}

		public static SciElement ElementFromDelphiSymbol(
			INodeHelper nodeHelper,
			IDelphiSymbol symbol,
			SciObject sciObjectOwner, bool inheritedSymbol)
		{
			// Every exception inside, such as a failed cast, is swallowed, and the method returns
			// null.
			try
			{
				if (nodeHelper == null || symbol == null || sciObjectOwner == null) return null;
            
				String name = nodeHelper.GetSymbolFullName(symbol);
				DelphiSymbolKind symKind = nodeHelper.GetSymbolKind(symbol);
				SciProject sciProject = sciObjectOwner.Project;

				// Type converter symbols are never resolved to elements.
				if(symKind == DelphiSymbolKind.TypeConverter) return null;

				// Ordinal symbols resolve to functions of the project's System class, matched by
				// name. The argument count comes from the enclosing call, or is 0 outside a call.
				if (symKind == DelphiSymbolKind.Ordinal)
				{
					SciFunctionCallExpression functionCallExp = 
						((SciExpression) sciObjectOwner).Owner as SciFunctionCallExpression;
					int nParameters = functionCallExp == null ? 0 : Elrevia.SCI.Impl.Common.AlgUtil.Count(functionCallExp.ParameterList.Expressions);
					SciClass sysMainClass = (sciProject as DelphiProject).SystemClass;
					foreach (SciMember member in sysMainClass.Methods)
					{
						if (member.Kind == SciElementKind.afFunction
							&& String.Compare(name, member.Name, true) == 0)
						{
							int nParameterCount = Elrevia.SCI.Impl.Common.AlgUtil.Count((member as SciMethod).ParameterList.Parameters);
							//Test for ....(params...)
               
							SciParameter lastParam = Elrevia.SCI.Impl.Common.AlgUtil.Last((member as SciMethod).ParameterList.Parameters) as SciParameter;
							// && binds tighter than ||. An overload matches when its last
							// parameter is a param array, or when its parameter count equals the
							// argument count; for example, Inc(x) matches a 1-parameter Inc.
							if (lastParam != null && lastParam.SciProperties[SciProperty.ParamArray] 
								|| nParameterCount == nParameters)
								return member;
						}  
					}
					return null;
				}

				// Walks outward from the use site through blocks, expressions and statements,
				// checking the parameters declared in each scope.
				if (symKind == DelphiSymbolKind.LocalParameter)
				{
					SciObject sciObject = sciObjectOwner;
					//O algortimo não pode parar na primeira function. Pode haver closures
					do
					{
						if (sciObject is SciScope)
						{
							SciScope scope = sciObject as SciScope;
							foreach (SciObject dElement in scope.DeclaredElements)
							{
								if (dElement is SciParameter)
								{
									if (String.Compare(name, ((SciElement) dElement).Name, true) == 0)
										return dElement as SciElement;
								}
							}
						}
						if (sciObject is SciCodeBlock)
						{
							sciObject = (sciObject as SciCodeBlock).Owner;
						}
						else if (sciObject is SciExpression)
						{
							sciObject = (sciObject as SciExpression).Owner;
						}
						else if (sciObject is SciStatement)
						{
							sciObject = (sciObject as SciStatement).Owner;
						}
						else
						{
							sciObject = null;
						}
						// Stop at the enclosing method
						if (sciObject is SciMethod)
							sciObject = null;
					} while (sciObject != null);
					return null;
				}

				SciElement sciElement = null;

				// This synthetic name is mapped to the implicit constructor of the class
				// containing the expression, but only for source classes. Otherwise sciElement
				// stays null and the local search below runs.
				if (symKind == DelphiSymbolKind.Type && name.ToLower().Equals("system.object.create()"))
				{
					SciElement ce = GetContainingClass(sciObjectOwner as SciExpression);
					if (ce == null)
						return null;
					if (ce is SourceClass)
					{
						sciElement = ce.Project.GetLanguageHelper().GetImplicitConstructor(ce as SciClass);
					}
				}
				else
				{
					sciElement = FindInProject(name, sciProject, sciObjectOwner);
					if (sciElement != null && sciElement is SciMember)
					{
						// For inherited calls, a member found in the same class as the calling
						// code is swapped for its ancestor member. Example: `inherited Foo` inside
						// TB.Foo resolves to TA.Foo. When no ancestor has it, the member stays.
						if (inheritedSymbol)
						{
							SciClass refClass = (sciElement as SciMember).ContainingClass;
							SciClass refClassTypeClass = GetContainingClass(sciObjectOwner as SciExpression);
							if (refClass.QualifiedName == refClassTypeClass.QualifiedName)
							{
								SciElement elem = GetInheritedMember(sciElement as SciMember);
								if (elem != null)
									sciElement = elem;
							}
						}
					}
				}

				//trecho para identificar elemento locais
				if (sciElement == null)
				{
					// The fallback matches only the last identifier, case-insensitively. Variables
					// are looked up in the body block's declared elements, and parameters in the
					// containing function's parameter list.
					string id = ParserImpl.NodeHelper.GetLastId(name);

					if(symKind == DelphiSymbolKind.Variable)
					{
						SciScope bodyBlock = (sciObjectOwner is DelphiExpressionBase) ? (sciObjectOwner as DelphiExpressionBase).BodyBlock : null;
						if (bodyBlock == null)
							return null;
						foreach(SciElement elem in bodyBlock.DeclaredElements)
							if(string.Compare(elem.Name, id, true) == 0)
								return elem;
					}
					else if(symKind == DelphiSymbolKind.Parameter)
					{
						SciFunction meth = GetContainingFunction(sciObjectOwner);
						if (meth == null)
							return null;
						SciParameterList paramList = meth.ParameterList;
						if (paramList == null)
							return null;
						foreach(SciParameter param in paramList.Parameters)
							if(string.Compare(param.Name, id, true) == 0)
								return param;
					}
				}

				return sciElement;
			}
			catch
			{
			}
			return null;
		}


		//---------------------- Types from Delphi Symbol --------------------

		//Retorna o SCI type dependendo do símbolo
		public static SciType TypeFromDelphiSymbol(INodeHelper nodeHelper, IDelphiSymbol symbol, SciExpression typeOwner)
		{
			if(nodeHelper == null || symbol == null || typeOwner == null)
				return null;

			// The full symbol name goes through the same qualified-name lookup as TypeFromQn.
			String name = nodeHelper.GetSymbolFullName(symbol);
			SciType type = TypeFromQn(typeOwner, name);

			return type;
		}

		public static SciType TypeFromQn(SciExpression typeOwner, string qn)
		{
			if (qn == null)
				return null;

			if (typeOwner == null)
				return null;

			// No deep context is passed, so neither DCU parsing nor the method-body search
			// happens, and a failed lookup reaches the factory as a null element.
			SciProject p = typeOwner.Project;
			SciElement sciElement = FindInProject(qn, p, null);
			SciType type = DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(new DelphiDeepTypeCreationContext(typeOwner), sciElement);

			return type;

		}

		//Retorna um create type from referenced element
		public static SciType TypeFromRefNode(SourceObjectBase typeOwner, IDelphiNode node, INodeHelper nodeHelper)
		{
			if(nodeHelper == null || typeOwner == null || node == null)
				return null;

			// The node's type name, not its own name, is what gets looked up. The context keeps
			// the node and the helper for the factory.
			string node_type = nodeHelper.GetNodeType(node);
			if (node_type == null)
				return null;

			// get root scope
			SciProject project = typeOwner.Project;
			// find in project
			SciElement sciElement = FindInProject(node_type, project, null);
			// create type from result
			SciType type = DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(new DelphiDeepTypeOnVarDeclContext(typeOwner, node, nodeHelper), sciElement);

			return type;
		}

		static bool isArrayType(SciType type)
		{
			// At each step it checks for an array, then follows BaseType, then a typedef's
			// original type. Example: TMy = TArr and TArr = array of Integer gives true on the
			// second step. Exceptions yield false.
			try
			{
				int typedefCount = 0;
				while (type != null && typedefCount < maxTypedefChainLength)
				{
					typedefCount++;
					if (type.isArray())
						return true;
					if (type.BaseType != null)
					{
						type = type.BaseType;
					}
					else if (type.ReferencedElement is SciTypeDef)
					{
						type = ((SciTypeDef) type.ReferencedElement).OriginalType;
					}
					else
					{
						type = null;
					}
				}
				return false;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Only the keys are used, through ContainsKey. The default Hashtable comparer is
		/// case-sensitive, so "abs" would not match "Abs".
		/// </summary>
		static Hashtable fillFuncList()
		{

			Hashtable hl = new Hashtable();

			hl.Add("Abs",null);
			hl.Add("Inc",null);
			hl.Add("Dec",null);

			return hl;
		}

		public static SciType GetTypeOfReferenceExpression(ITypeCreationContext context, SciElement refElement)
		{
            // A variable yields its declared type, rebuilt in the caller's context. A variable
            // without a type yields null.
            if (refElement is SciVariable)
			{
				SciType variableType = ((SciVariable)refElement).Type;
				if (variableType == null)
					return null;
				return DelphiDeepTypeFactory.Instance.CreateTypeFromType(context, ((SciVariable)refElement).Type);
			}
			else if (refElement is SciFunction)
			{
				DelphiProject p = ((SciFunction)refElement).Project as DelphiProject;
				// Calls to System class functions get return types that depend on the first
				// argument. This only applies when the reference is the function part of a call.
				if (p != null && p.SystemClass == refElement.ContainingScope
					&& context.Owner is SciReferenceExpression)
				{
					SciReference r = (SciReferenceExpression)context.Owner;
					if (r.Owner is SciFunctionCallExpression)
					{
						string name = refElement.Name;
						SciFunctionCallExpression callexp = (SciFunctionCallExpression)r.Owner;
						SciExpression parm = AlgUtil.Nth(callexp.ParameterList.Expressions, 0) as SciExpression;
                        // Ordinal, case-sensitive name match. High or Low of an array gives
                        // Integer, and of any other argument gives that argument's type; for
                        // example, High(b) with b: Byte gives Byte.
                        if ("High" == name || "Low" == name)  // match either a high or a low
                        {
                            if (parm != null)
                            {
                                if (isArrayType(parm.Type))
                                    return DelphiDeepTypeFactory.Instance.CreateIntType(context);
                                return parm.Type;
                            }
                        }
                        // Abs, Inc and Dec take the first argument's type, so Abs(x) with x:
                        // Double is Double. Without arguments, the normal return type rules below
                        // apply.
                        if (function_returns_type_of_first_arg.ContainsKey(name) && parm != null)
						{
							return parm.Type;
						}
					}
				}
				// A constructor call yields its class, so TFoo.Create has type TFoo.
				if (SciElementKind.afConstructor == refElement.Kind)
				{
                    SciClass containing_class = (refElement as SciMethod).ContainingClass;
					return DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(context, containing_class);
				}
				else
				{
                    // Other functions yield their declared return type. Routines without one give
                    // null.
                    SciType retType = ((SciFunction)refElement).ReturnType;
					if (retType == null)
						return null;
					return DelphiDeepTypeFactory.Instance.CreateTypeFromType(context, retType);
				}
			}
			else if (refElement is SciClass || refElement is SciTypeDef)
			{
				// A class or typedef name used in an expression has the type it names.
				return DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(context, refElement);
			}
			else if (refElement is SciCompoundMember) // deals with record nodes
			{
				// Record members, handled as compound members, yield their declared type.
				SciType t = ((SciCompoundMember)refElement).Type;
				if (t == null)
					return null;
				return DelphiDeepTypeFactory.Instance.CreateTypeFromType(context, t);
			}
			else
				return null;
		}

		/// <summary>
		/// Arrays, null and void types are excluded from the simple-type checks below.
		/// </summary>
		static bool IsSimpleType(SciType t)
		{
			if (t == null)
				return false;
			if (t.isArray())
				return false;
			if (t.isNull())
				return false;
			if (t.isVoid())
				return false;
			return true;
		}


		public static bool IsBooleanType(SciType t)
		{
			if (t == null)
				return false;
			if (!IsSimpleType(t))
				return false;
			SciElement rel = t.ReferencedElement;
			if (rel == null)
				return false;
			// The check uses the canonical name from DelphiLanguage, so aliases of Boolean also
			// match. The comparison is exact and case-sensitive.
			String canonicalName = Elrevia.SCI.Impl.Delphi.resolver.DelphiLanguage.TransformQN2Canonical(rel.QualifiedName, rel);
			if (canonicalName.Equals("System.Boolean"))
				return true;
			return false;
		}

		static bool IsRealType(SciType t)
		{
			if (t == null)
				return false;
			if (!IsSimpleType(t))
				return false;
			SciElement rel = t.ReferencedElement;
			if (rel == null)
				return false;
			String canonicalName = Elrevia.SCI.Impl.Delphi.resolver.DelphiLanguage.TransformQN2Canonical(rel.QualifiedName, rel);
			// These three count as real. Any of them on either side of +, - or * makes the result
			// Extended.
			if (canonicalName.Equals("System.Decimal") || canonicalName.Equals("System.Double") || canonicalName.Equals("System.Single"))
				return true;
			return false;
		}

		static bool IsInt64Type(SciType t)
		{
			if (t == null)
				return false;
			if (!IsSimpleType(t))
				return false;
			SciElement rel = t.ReferencedElement;
			if (rel == null)
				return false;
			// The same canonical-name test, for Int64 only.
			String canonicalName = Elrevia.SCI.Impl.Delphi.resolver.DelphiLanguage.TransformQN2Canonical(rel.QualifiedName, rel);
			if (canonicalName.Equals("System.Int64"))
				return true;
			return false;
		}

		static SciType DerefTypedef(SciType typedefType)
		{
			if (typedefType == null)
				return null;
			SciElement typedefElement = typedefType.ReferencedElement;
			//typedefType might have been created by something else before
			//as DelphiDeepTypeFactory reduces creation of NewDeepTypes
			//this is why we have to check if the element really is a typedef
			if (!(typedefElement is SciTypeDef))
				return typedefType;

			// dereference typedef chain
			SciType typeFromTypeDef = typedefType;
			// Follows typedef links while each original type is class-kind and refers to another
			// typedef. It stops at a non-class original type, at an element that refers to itself,
			// or at a non-typedef element. Example: TMyList = TList ends on the TList type.
			while (typeFromTypeDef != null && typedefElement != null && typedefElement is SciTypeDef)
			{
				typeFromTypeDef = ((SciTypeDef)typedefElement).OriginalType;
				if (typeFromTypeDef.Kind == SciTypeKind.stClass)
				{
					SciElement prevTypdefElement = typedefElement;
					typedefElement = typeFromTypeDef.ReferencedElement;
					if (prevTypdefElement == typedefElement)
						break;
				}
				else
				{
					typedefElement = null;
				}
			}

			return typeFromTypeDef;
		}

		static SciType DerefPointerType(SciType pointerType)
		{
			if (pointerType == null)
				return null;

			// dereference typedef if needed
			SciType nonTypedefType = DerefTypedef(pointerType);
			if (nonTypedefType == null)
				return null;

			// dereference pointer
			SciTypeKind typeKind = nonTypedefType.Kind;
			if (SciTypeKind.stPointer != typeKind)
				return nonTypedefType;

			// Only one level is stripped: ^Integer becomes Integer. Non-pointers are returned
			// after typedef removal only.
			nonTypedefType = nonTypedefType.BaseType;

			return nonTypedefType;
		}

		static SciType MakePointerType(ITypeCreationContext context, SciType t)
		{
			if (t == null)
				return null;
			// A null input gives null, so a failed operand type stays null for @x.
			return DelphiDeepTypeFactory.Instance.CreatePointerType(context, t);
		}

		static SciCompoundMember FindStdIndexer(SciClass c)
		{
			if (c == null)
				return null;
			// The table is looked up by lowercased qualified name, and the member by
			// case-insensitive name. A member that is not a compound member gives null.
			String sqn = c.QualifiedName;
			String sindexer = stdIndexers[sqn.ToLower()] as String;
			if (sindexer == null)
				return null;
			foreach(SciMember m in c.Members)
				if (string.Compare(m.Name, sindexer, true) == 0)
					return m as SciCompoundMember;
			return null;
		}

		static SciCompoundMember FindIndexerProperty(SciClass c)
		{
			// For each class, the standard table is tried first, then any indexer property that is
			// a function with at least one parameter, and then the search moves to the first base.
			// So a class derived from TStrings with no own indexer finds Strings.
			while (c != null)
			{
				SciCompoundMember sci = FindStdIndexer(c);
				//First we check if c is something like TList, or TStrings
				if (sci != null)
					return sci;

				foreach(SciMember m in c.Members)
				{
					string name = m.Signature;
					if (SciElementKind.afProperty == m.Kind
						&& m.SciProperties[SciProperty.Indexer]
						&& m is SciFunction)
					{
						int pc = ImplUtils.CountEnumerable(((SciFunction)m).ParameterList.Parameters);
						if (pc > 0)
							return m as SciCompoundMember;
					}
				}
				// The search goes up only the first base class. A class with a null extends list
				// ends the search.
				c = c.ExtendsList == null ? null : ImplUtils.GetNthObject(c.ExtendsList.Inheritences, 0) as SciClass;
			};

			return null;
		}
		//gets the type of the default indexed property
		static SciType GetDefaultIndexedPropertyType(SciElement element)
		{

			if (element == null)
				return null;

            // Only classes have indexer properties, so other referenced elements give null.
            if (!(element is SciClass))
                return null;

			SciClass refClass = element as SciClass;

			SciCompoundMember mem = FindIndexerProperty(refClass);
			if (mem == null)
				return null;
			return mem.Type;
		}

		static SciType DerefStringIndexer(ITypeCreationContext context, SciType stringType)
		{
			if (stringType == null)
				return null;

			//derference stirng if it a string
			String canonicalText = stringType.GetCanonicalText().ToLower();
			foreach (string stringTypeName in stdStringTypes)
				if (stringTypeName == canonicalText)
					return DelphiDeepTypeFactory.Instance.CreateCharType(context);

			return null;
		}

		/// <summary>
		/// levelOfDeref is the number of index dimensions applied. 0 returns the type unchanged,
		/// and a negative value gives null.
		/// </summary>
		static SciType DerefArrayType(ITypeCreationContext context, SciType arrayType, int levelOfDeref)
		{
			if (arrayType == null)
				return null;

			//error
			if (levelOfDeref < 0)
				return null;

			//zero return the type unchanged
			if (levelOfDeref == 0)
				return arrayType;

			// create array type from array pointer
			// escape primitive, class, pointer and other types
			SciType createdArrayType = arrayType;
			// For class-kind types, strings are tried first (s[i] is Char), then typedefs are
			// removed, then a pointer is stripped once.
			if (createdArrayType.Kind == SciTypeKind.stClass)
			{
				SciElement pGlobalScope = createdArrayType.ReferencedElement;
				if (pGlobalScope == null)
					return null;

				//try if its a string: if yes return chartype
				SciType cType = DerefStringIndexer(context, createdArrayType);
				if (cType != null)
					return cType;

				// try to dereference typedef
				createdArrayType = DerefTypedef(createdArrayType);
				if (createdArrayType == null)
					return null;

				if (SciTypeKind.stPointer == createdArrayType.Kind)
				{
                    createdArrayType = DerefPointerType(createdArrayType);
				}
			}

			SciElement rr;
            // A non-array target is indexed through its default indexer property, for example
            // list[i] on TList giving the type of Items. Any remaining dimensions are not applied.
            if (createdArrayType.Kind != SciTypeKind.stArray)
            {
                rr = createdArrayType.ReferencedElement;
				if(rr == null)
					return null;
			
				// when identifier a[i] indexer is referenced
                return GetDefaultIndexedPropertyType(rr);
            }

            SciType elementType = createdArrayType.BaseType;

            // Each level peels one BaseType. Example: a: array of array of Integer with a[i,j] is
            // level 2, giving array of Integer, then Integer.
            if (levelOfDeref == 1)
                return elementType;

            // try next dimension
            return DerefArrayType(context, elementType, levelOfDeref - 1);
		}

		/// <summary>
		/// Chooses a rule per expression kind. Operand types come from each operand's own Type
		/// property, so evaluation recurses on demand. Unknown kinds give null.
		/// </summary>
		public static SciType EvaluateExpressionType(SciExpression exp)
		{
			if (exp == null)
				return null;

			// delphi
			switch(exp.Kind)
			{
					//delphi.net member access
				case SciExpressionKind.akMemberAccess:
				{
					// Member access inside an operation takes the type of the operation's first
					// operand. Directly under a variable, it takes the variable's type.
					SciExpression owner = exp.Owner as SciExpression;
					if (owner != null && owner.Kind == SciExpressionKind.akOperation)
					{
						SciExpression firstOperand = ImplUtils.GetNthExpression(owner.Operands, 0);
						if (firstOperand == null)
							return null;
						return firstOperand.Type;
					}
					if (exp.Owner is SciVariable)
						return (exp.Owner as SciVariable).Type;
					return null;
				}
					//
					// expr is xxxx
					//
				case SciExpressionKind.akIs:
				{
					// Handles only the shape (x as T) is ..., where x is an identifier naming a
					// field. The result is the type of the field's containing class. Any other
					// shape gives null.
					SciExpression asExpression = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (asExpression.Kind != SciExpressionKind.akAs)
						return null;
					SciExpression target = ImplUtils.GetNthExpression(asExpression.Operands, 0);
					if (target.Kind != SciExpressionKind.akIdent
                        && target.Kind != SciExpressionKind.akSimpleName)
						return null;
					SciElement p = ((SciReference)target).ReferencedElement;
					if (p == null)
						return null;
					if (!(p is SciField))
						return null;
					p = ((SciField)p).ContainingClass;
					if (p == null)
						return null;

					return DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(new DelphiDeepTypeCreationContext(exp), p);
				}
					//
					// expression as xxxx
					//
				case SciExpressionKind.akAs:
				{
					// The result is the declared type of the variable being cast, not the cast
					// target. Only identifier operands that name variables are handled.
					SciExpression target = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (target.Kind != SciExpressionKind.akIdent
                        && target.Kind != SciExpressionKind.akSimpleName)
						return null ;
					SciElement p = ((SciReference)target).ReferencedElement;
					if (p == null)
						return null;
					if (!(p is SciVariable))
						return null;
					return DelphiDeepTypeFactory.Instance.CreateTypeFromType(new DelphiDeepTypeCreationContext(exp), ( p as SciVariable).Type);
				}

					//Delphi
				case SciExpressionKind.akDereference:
				{
					// Operands are the array followed by its indices, so a[i,j] has 3 operands and
					// dereference level 2.
					SciExpression operand = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (operand == null)
						return null;
					SciType operandType = operand.Type;
					if (operandType == null)
						return null;

					// Indexed property access keeps the operand's type without dereferencing.
					if (exp is DelphiExpressionArrayAccess && (exp as DelphiExpressionArrayAccess).IsPropertyAccess)
                        // property access is not dereferenced
						return operandType;

					int level = ImplUtils.CountEnumerable(exp.Operands);
					if (level < 2)
						return null;

					return DerefArrayType(new DelphiDeepTypeCreationContext(exp), operandType, level - 1);
				}

				case SciExpressionKind.akCast:
				case SciExpressionKind.akDynamicCast:
				case SciExpressionKind.akStaticCast:
				{
					// Every cast kind takes the type of its target type expression.
					SciTypeCastExpression typeCast = (SciTypeCastExpression) exp;
					SciTypeExpression typeExpr = typeCast.CastTo;
					if (typeExpr == null)
						return null;
					return typeExpr.Type;
				}

				case SciExpressionKind.akNot:
				{
					// not keeps its operand's type, so an Integer stays Integer and a Boolean
					// stays Boolean.
					SciExpression operand = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (operand == null)
						return null;
					return operand.Type;
				}

				case SciExpressionKind.akAddr:
				{
					SciExpression operand = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (operand == null)
						return null;
					// @x gives a pointer to x's type, or null when x has no type.
					return MakePointerType(new DelphiDeepTypeCreationContext(exp), operand.Type);
				}

				case SciExpressionKind.akOperation:
				case SciExpressionKind.akBitNot:
				case SciExpressionKind.akBitAnd:
				case SciExpressionKind.akBitOr:
				case SciExpressionKind.akBitXor:
				case SciExpressionKind.akAssign:
				case SciExpressionKind.akLShift:
				case SciExpressionKind.akRShift:
				case SciExpressionKind.akUnaryPlus:
				case SciExpressionKind.akUnaryMinus:
				case SciExpressionKind.akPreIncrement:
				case SciExpressionKind.akPreDecrement:
				case SciExpressionKind.akPostIncrement:
				case SciExpressionKind.akPostDecrement:
				{
					// These kinds take the first operand's type. For example, x shl 2 has x's
					// type, and an assignment has its left side's type.
					SciExpression operand = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (operand == null)
						return null;
					return operand.Type;
				}

				case SciExpressionKind.akAdd:
				case SciExpressionKind.akSub:
				case SciExpressionKind.akMultiply:
				{
					SciExpression left = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (left == null)
						return null;
					SciType leftType = left.Type;
					SciExpression right = ImplUtils.GetNthExpression(exp.Operands, 1);
					if (right == null)
						return null;
					SciType rightType = right.Type;
					// If either side is real the result is Extended; otherwise the left type wins.
					// Example: Integer * Double gives Extended, while Integer + Int64 gives
					// Integer.
					if (IsRealType(leftType) || IsRealType(rightType))
						return DelphiDeepTypeFactory.Instance.CreateExtendedType(new DelphiDeepTypeCreationContext(exp));
					return left.Type;

				}

				case SciExpressionKind.akModulus:
				case SciExpressionKind.akIntDivide:
				{
					// mod and div are always Integer, whatever the operand types.
					return DelphiDeepTypeFactory.Instance.CreateIntType(new DelphiDeepTypeCreationContext(exp));
				}

				case SciExpressionKind.akFDivide:
				{
					// / is always Extended, even for Integer / Integer.
					return DelphiDeepTypeFactory.Instance.CreateExtendedType(new DelphiDeepTypeCreationContext(exp));
				}

				case SciExpressionKind.akLesser:
				case SciExpressionKind.akGreater:
				case SciExpressionKind.akLesserOrEqual:
				case SciExpressionKind.akGreaterOrEqual:
				case SciExpressionKind.akEqual:
				case SciExpressionKind.akNotEqual:
				case SciExpressionKind.akLogicAnd:
				case SciExpressionKind.akLogicOr:
				case SciExpressionKind.akLogicXor:
				case SciExpressionKind.akLogicNot:
				case SciExpressionKind.akInstanceOf:
				case SciExpressionKind.akIn:
				{
					// Comparisons, logical operators, instance tests and set membership all give
					// Boolean.
					return DelphiDeepTypeFactory.Instance.CreateBooleanType(new DelphiDeepTypeCreationContext(exp));
				}

				case SciExpressionKind.akArrayInitializer:
				case SciExpressionKind.akSetConstructor:
				{
					// An array or set literal passed as an argument takes the type of the matching
					// parameter when that parameter is an array. For example, [x] passed to an
					// open-array parameter gets that parameter's type.
					if (exp.Owner as SciFunctionCallExpression != null)
					{ 

                        // is this an argument of a function call expecting an array?
						SciFunctionCallExpression callExp = exp.Owner as SciFunctionCallExpression;

						SciReference func = null;
						if (callExp.Function is SciReference)
							func = callExp.Function as SciReference;
						else if (callExp.Function is SciMemberAccessExpression)
							func = (callExp.Function as SciMemberAccessExpression).MemberExpression as SciReference;

						if (func != null)
						{
							// The argument's position is found by reference identity in the call's
							// argument list.
							int i = 0;
							foreach (SciExpression e in callExp.ParameterList.Expressions)
							{
								if (e == exp)
									break;
								i++;
							}

							SciFunction function = func.ReferencedElement as SciFunction;
							if (function != null)
							{
								SciParameter param = AlgUtil.Nth(function.ParameterList.Parameters, i) as SciParameter;
								if (param != null && isArrayType(param.Type))
									return param.Type;
							}
						}
					}

					// Otherwise the literal is a set of its first element's type. An empty literal
					// gives null.
					SciExpression firstElement = ImplUtils.GetNthExpression(exp.Operands, 0);
					if (firstElement == null)
						return null;
					SciType elementType = firstElement.Type;
					return DelphiDeepTypeFactory.Instance.CreateSetOfType(new DelphiDeepTypeCreationContext(exp), elementType);
				}

				default:
				{					
					return null;
				}

			}
		}

		/// <summary>
		/// Every member is static, so instances carry no state.
		/// </summary>
		public DelphiDeepResolver()
		{
		}
	}
}
