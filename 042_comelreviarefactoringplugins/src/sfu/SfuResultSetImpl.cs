using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service.sfu;

namespace com.elrevia.refactoring.plugins.sfu
{
	/// <summary>
	/// The results of a search for usages, made from what the reference searcher found:
	/// references, overriding members and derived classes, each as a SfuResult.
	/// </summary>
	public class SfuResultSetImpl : SfuResultSet
	{
		private SfuParameters parameters;
		private ArrayList references = new ArrayList();
		private ArrayList overrides = new ArrayList();
		private ArrayList derived = new ArrayList();
		private bool cancelled;

		public SfuResultSetImpl(SfuParameters parameters, ReferenceSearchResults results, bool cancelled)
		{
			this.parameters = parameters;
			this.cancelled = cancelled;
			foreach (SciReference refer in results.getReferences())
				references.Add(new Result(ResultKind.REFERENCE, refer, results.getReferencedElement(refer)));
			foreach (SciMember member in results.Overrides)
				overrides.Add(new Result(ResultKind.OVERRIDEN, member, results.getOverriddenMember(member)));
			foreach (SciClass cls in results.Derived)
			{
				SciObject part = cls.Parts != null && cls.Parts.Count > 0 ? (SciObject)cls.Parts[0] : cls;
				derived.Add(new Result(ResultKind.DERIVED, part, results.getBaseClass(cls)));
			}
		}

		public SfuParameters Parameters
		{
			get
			{
				return parameters;
			}
		}

		public IEnumerable ReferenceSearchResults
		{
			get
			{
				return references;
			}
		}

		public IEnumerable OverridesSearchResults
		{
			get
			{
				return overrides;
			}
		}

		public IEnumerable DerivedSearchResults
		{
			get
			{
				return derived;
			}
		}

		public bool Cancelled
		{
			get
			{
				return cancelled;
			}
		}

		public void Clear()
		{
			references.Clear();
			overrides.Clear();
			derived.Clear();
		}

		/// <summary>
		/// One hit: the object found and the searched element it stands for. Its text is the
		/// trimmed source line the object starts on; file, positions and the file's timestamp
		/// are taken when the search ends.
		/// </summary>
		private class Result : SfuResult
		{
			private ResultKind kind;
			private SciObject obj;
			private SciElement referenced;
			private SciFile file;
			private long timeStamp;
			private SciTextPositions positions;
			private string text;

			internal Result(ResultKind kind, SciObject obj, SciElement referenced)
			{
				this.kind = kind;
				this.obj = obj;
				this.referenced = referenced;
				file = obj.ContainingFile;
				timeStamp = file == null ? -1 : file.TimeStamp;
				positions = obj.Positions;
				text = lineText(file, positions);
			}

			private static string lineText(SciFile file, SciTextPositions pos)
			{
				string source = file == null ? null : file.GetText();
				if (source == null || pos.StartOffset < 0 || pos.StartOffset > source.Length)
					return "";
				int start = source.LastIndexOf('\n', System.Math.Max(pos.StartOffset - 1, 0)) + 1;
				if (pos.StartOffset == 0)
					start = 0;
				int end = source.IndexOf('\n', pos.StartOffset);
				if (end < 0)
					end = source.Length;
				return source.Substring(start, end - start).Trim();
			}

			public ResultKind Kind
			{
				get
				{
					return kind;
				}
			}

			public SciFile File
			{
				get
				{
					return file;
				}
			}

			public long TimeStamp
			{
				get
				{
					return timeStamp;
				}
			}

			public string Text
			{
				get
				{
					return text;
				}
			}

			public SciNamespace Namespace
			{
				get
				{
					SciNamespaceDeclaration decl = SciTools.getContainingNamespaceDeclaration(obj);
					return decl == null ? null : decl.Namespace;
				}
			}

			public SciTextPositions TextPositions
			{
				get
				{
					return positions;
				}
			}

			public SciElement ReferencedElement
			{
				get
				{
					return referenced;
				}
			}

			public SciObject SciObject
			{
				get
				{
					return obj;
				}
			}

			public SciTextPositions Positions
			{
				get
				{
					return positions;
				}
			}
		}
	}
}
