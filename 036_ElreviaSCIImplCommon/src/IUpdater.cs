/*
 * Declares the contracts between the common source model and a language back end. IParseResult
 * carries one parse. Identification, ChildPerformer and Characteristics inspect syntax nodes.
 * IFileUpdater edits one file's text, and IElementFactory turns nodes into model objects.
 * SourceTagList shows the usual pattern: it opens an updater in a using block, maps a model object
 * to its node with Get, then rewrites a character range with Replace.
 */
using Elrevia.SCI.Impl.Common.Source;
using System.Collections;
using System.Collections.Generic;

using VFS;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common
{

	/// <summary>
	/// Result of one parse. The comment, error and directive lists are untyped, so callers cast
	/// their items to whatever the back end put in them.
	/// </summary>
	public interface IParseResult
	{
		INode RootNode 
		{
			get;
		}
		IList Coments
		{
			get;
		}
		IList Errors
		{
			get;
		}
		IList Directives
		{
			get;
		}		
	}

	/// <summary>
	/// Classifies syntax nodes so the model knows which kind of element to create for each one.
	/// </summary>
	public interface Identification
	{
		bool isExtends(SourceInheritance inh, SciElementKind kind);
		bool isMember(INode o);
		bool isClass(INode o);
		bool isFileOrNamespace(INode o);
		SciElementKind GetKind(INode o);
	}
	
	/// <summary>
	/// Enumerates a node's child nodes by role: members, inheritances, parameters, generic and type
	/// parameters, and property accessors.
	/// </summary>
	public interface ChildPerformer
	{
		IList FileOrNamespaceElements(INode o);
		IList Class(INode o);
		IEnumerable Objects(INode o);
		IEnumerable Inheritances(INode o);
		IEnumerable Parameters(INode o);
		IEnumerable GenericParameters(INode o);
		INode AcessorGet(INode o);
		INode AcessorSet(INode o);
		IEnumerable TypeParameters(INode o);
	}

	/// <summary>
	/// Reads names, flags, text positions and type details from nodes. Errors and directives are
	/// passed as plain objects taken from IParseResult.
	/// </summary>
	public interface Characteristics
	{
		string GetName(INode o);
		SciPropertiesAsFlags GetProperties(INode o);
		SciTextPositions GetPositions(INode o);
		INode GetTypeNode(INode o);
		string GetTypeNameEx(INode node);
		SourceTypeKind GetTypeKind(INode node);
		int GetTypeArrayRank(INode node);
		INode GetTypeBase(INode node);
		INode GetTypeMemberAcess(INode node);
		string GetTypeNaqName(INode node);
		SciTextPositions GetParameterListPositions(INode o);
		string GetInheritanceName(INode o);
		INode GetInheritanceTypeNode(INode o);
		int GetErrorStart(object o);
		string GetErrorText(object o);
		SciTextPositions GetDirectivePositions(object o);
		/// <summary>
		/// Returns the comment's character range in the updater's text. The tag list passes its two
		/// values straight to IFileUpdater.Replace.
		/// </summary>
		Tuples.T<int, int> GetComentPos(INode n, IFileUpdater fu);
		string GetComentInnerText(string rawText);
		string GetComentRawText(string innerText);
		bool DoesCommentExist(INode o, IFileUpdater fu, string text);
		bool PasteClassInNewFile { get; }
		string GetNameOfNewFile(SciElement pasting_obj, SciNamespace new_ns);
		SciProperty GetDefaultVisibility(SourceElement sourceElement);
	}
	
	public delegate void SpecialAjust(INode node);
	/// <summary>
	/// Disposable editing session over one source file. The tag list always opens it in a using
	/// block so that disposal follows every edit.
	/// </summary>
	public interface IFileUpdater : System.IDisposable
	{
		/// <summary>
		/// Maps a model object to its current syntax node in this session's parse.
		/// </summary>
		INode Get(SciObject obj);
		/// <summary>
		/// Replaces the text between start and end with the given text.
		/// </summary>
		void Replace(int start, int end, string text);

		void AddRef();
		/// <summary>
		/// Queues an object for adjustment. The overload with a SpecialAjust delegate supplies a
		/// callback that takes a node.
		/// </summary>
		void AddToAdjustList(SciObject o);
		void AddToAdjustList(SciObject o, SpecialAjust d);

		IList Coments { get; }	
		IList Defines { get; }
		INode CompilationUnitNode { get; }	
		int References { get; }
		string FileText { get; }
		SourceFile File { get; }
	}
	public interface IUpdaterProvider
	{
		IFileUpdater GetUpdater();
	}

	/// <summary>
	/// Builds source-model objects from syntax nodes, each bound to its file and owner.
	/// </summary>
	public interface IElementFactory
	{
		SourceAccessor CreateAccessor(INode node, SourceFile file, SourceCompoundMember compoundMember, SciElementKind kind); 
		SourceObject CreateElement(INode node, SourceFile file, SourceObject owner);
		SourceInheritance CreateInheritance(SourceFile file, SourceObject owner);
		SourceParameter CreateParameter(INode node, SourceFile file, SourceObject owner);
		SourceGenericParameter CreateGenericParam(INode node, SourceFile file, SourceObject owner);
		SourceNamespaceDeclaration CreateNamespaceDeclaration(string name, SourceFile file, SourceObject owner);
		SourceClass CreateClass(string name, VirtualElement parent, SourceProject project);
		SourceFile CreateSourceFile(VFS.PlatformFile file, SourceProject sourceProject);
	}
	
	public interface ICanResolveNode
	{
		INode Node { get; }
	}
	
	/// <summary>
	/// Implemented by objects that can be stamped or marked deleted.
	/// </summary>
	public interface IStampable
	{
		void Stamp();
		void MarkDeleted();
	}
}
