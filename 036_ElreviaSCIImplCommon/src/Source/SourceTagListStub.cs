/*
 * Tag list for objects that have no tags. It enumerates nothing, finds nothing and refuses every
 * paste. SetTagValue does nothing, and the text is an empty string, so callers can use it without
 * null checks.
 */
namespace Elrevia.SCI.Impl.Common.Source
{
	using System.Collections;
	using System.Collections.Generic;

	internal class SourceTagListStub : SciTagList, SciContainer
	{
		IEnumerable SciTagList.Tags(string name)
		{
			return StubEmptyEnumerable.Instance;
		}
		IEnumerable SciTagList.Tags()
		{
			return StubEmptyEnumerable.Instance;
		}
		bool SciTagList.CanSetTagValue(string name, string value)
		{
			return false;
		}
		void SciTagList.SetTagValue(string name, string value)
		{
		}
		string SciTagList.GetTagValue(string name)
		{
			return null;
		}
		string SciTagList.Text
		{
			get
			{
				return string.Empty;
			}
		}
		SciTag SciTagList.GetTag(string name)
		{
			return null;
		}
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}
		IEnumerable SciContainer.Objects
		{
			get
			{
				return StubEmptyEnumerable.Instance;
			}
		}
		SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
		SciTagList AsSciTagList
		{
			get
			{
				return this;
			}
		}
	}
}
