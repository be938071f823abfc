/*
 * Declares the text-editing operations a language back end performs on syntax nodes: naming,
 * pasting inheritances, directives and parameters, generating namespace declarations, and updating
 * type references. Edits receive an IFileUpdater or an IUpdaterProvider that supplies the session.
 */
using System.Collections.Generic;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public interface Write
	{
		int GetDefaultPositionToPasteTo(INode ncontainer);
		void PasteInheritance(INode inheritor, string referenceTtext, bool isImplement, IFileUpdater fu);
		int PasteDirective(INode file, string text, SciObject anchor, bool before, IFileUpdater fu);
		void SetName(INode obj, string newName, IFileUpdater fu);
		void PasteParameter(INode owner, string text, INode anchor, bool before, IFileUpdater fu);
		string GenerateNamespaseDeclaration(string namespaceName);
		void SetNDNeme(INode obj, string newName, int pos, IFileUpdater fu);
		void SetTypeName(SciElement typedElement, string newName, IUpdaterProvider up);
		void SetReferenceName(SciElement typedElement, INode obj, string newName, IUpdaterProvider up);
		void EnsureUses(SciElement value, SourceObject owner);
		IEnumerable<SciReference> GetReferenceLinkedTo(SciElement sciElement, SourceAbstractType sourceAbstractType);
	}
}
