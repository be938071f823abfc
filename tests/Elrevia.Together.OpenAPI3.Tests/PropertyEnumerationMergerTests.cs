using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Xunit;

namespace Elrevia.Together.OpenAPI3.Tests
{
    public class PropertyEnumerationMergerTests
    {
        private static PropertyEnumeration Props(params string[] nameValues)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < nameValues.Length; i += 2)
                list.Add(new PropertyAdapter(nameValues[i], nameValues[i + 1]));
            return EnumerationConverter.CreatePropertyEnumeration(list);
        }

        private static List<string> Read(PropertyEnumeration e)
        {
            List<string> result = new List<string>();
            while (e.hasMoreElements())
            {
                Property p = e.next();
                result.Add(p.getName() + "=" + p.getValue());
            }
            return result;
        }

        [Fact]
        public void MergedByOrder_PreScreensSameNamesInMainAndPost()
        {
            PropertyEnumeration merged = PropertyEnumerationMerger.createMergedByOrder(
                Props("$name", "pre"), Props("$name", "main", "@visibility", "public"), Props("$name", "post", "stereotype", "x"));

            Assert.Equal(new[] { "$name=pre", "@visibility=public", "stereotype=x" }, Read(merged));
        }

        [Fact]
        public void Merged_SkipsEmptyEnumerationsAndKeepsOrder()
        {
            PropertyEnumeration merged = PropertyEnumerationMerger.createMerged(new[] {
                Props(), Props("a", "1"), Props(), Props("b", "2", "c", "3"), Props() });

            Assert.Equal(new[] { "a=1", "b=2", "c=3" }, Read(merged));
        }
    }
}
