/*
 * Represents a GUID member of a Delphi source element whose only editable action is deletion. Its
 * signature is its name, cloning builds a fresh instance for the target file and owner, and no
 * property can be set or cleared.
 */
using System;

using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	[Serializable()]
	public class DelphiGuid : SourceMember
	{
		#region Constructors
		public DelphiGuid(SourceFile file, SourceObject owner)
			: base(SciElementKind.GUID, file, owner)
		{
		}
		#endregion
		public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
		{
			DelphiGuid ret = new DelphiGuid(file, owner);
			// The base CloneTo copies this object's state into the new instance.
			this.CloneTo(ret);
			return ret;
		}

		protected override string GetSignature()
		{
			return GetName();
		}

		public override void resolveColision(SciScope container)
		{
		}
		public override string GuessNameAfterPaste(SciContainer container)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Do property actions
		protected override void doDelete()
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				// The node is found and deleted through one updater, which is disposed at the end
				// of the using block.
				Node node = NewParserHelper.Convert(updater.Get(this));
				NewNodeHelper.DeleteNode(node, updater);
			}
		}
		protected override void doSetProperty(SciProperty p) { }
		public override void doClearProperty(SciProperty p) { }
		protected override bool doCanSetProperty(SciProperty p) { return false; }
		protected override bool doCanClearProperty(SciProperty p) { return false; }
		#endregion

		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

}
