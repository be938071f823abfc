using Xunit;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.InternalAPI.Tests
{
	public class XmlDocCommentTests
	{
		[Fact]
		public void AListValueWithAHyphenComesBackWholeFromTheSavedComment()
		{
			XmlDocComment comment = new XmlDocComment("");
			comment.SetListProperty("requirements", "REQ-12");
			comment.SetListProperty("requirements", "REQ-13");

			XmlDocComment reloaded = new XmlDocComment(comment.GetXmlString());

			Assert.Equal(2, reloaded.GetListPropertyCount("requirements"));
			Assert.Equal("REQ-13", reloaded.GetListProperty("requirements", 1));
		}
	}
}
