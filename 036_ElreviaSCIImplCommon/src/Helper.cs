/*
 * Collects the language-specific services that the common source model is built on: node
 * identification, child walking, node characteristics, decoration, writing, element creation,
 * validation and language formatting. It also offers parsing entry points and type and reference
 * resolution.
 */
using VFS;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public interface Helper
	{
		ChildPerformer ChildPerformer { get; }
		Identification Identification { get; }
		Characteristics Characteristics { get; }
		CodeDecorator CodeDecorator { get; }
		Write Write { get; }
		Deep Deep { get; }
		IElementFactory IElementFactory { get; }
		Validation Validation { get; }
		LanguageType LanguageType { get; }

		ISourceUpdater SourceUpdater { get; }

		/// <summary>
		/// Each parse pair differs only by the needsConversion flag. Every variant returns an
		/// IParseResult with the root node, comments, errors and directives.
		/// </summary>
		IParseResult ParseWithoutBody(string filename, string text, string[] defines);
		IParseResult ParseWithoutBody(string filename, bool needsConversion, string text, string[] defines);
		IParseResult ParseWithBody(string filename, string text, string[] defines);
		IParseResult ParseWithBody(string filename, bool needsConversion, string text, string[] defines);

		IEnumerable ParseParameterListText(string text);

		SciElement Resolve(string typeName, SciScope scope);
		SciElement Resolve(SciType type, SciScope scope, SciObject owner);
		SciElement ResolveInheritance(string typeName, SciScope scope);
		SciElement ResolveInheritance(SciReference typeName, SciScope scope);
		SciElement ResolveInline(SciType type, SciObject owner);

		SciElement DeriveReferenceElement(SourceObjectBase Owner);
	}
}
