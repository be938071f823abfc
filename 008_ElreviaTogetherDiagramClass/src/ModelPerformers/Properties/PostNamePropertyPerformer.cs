/*
 * After an element is renamed, updates dependency participants that still refer to the element's
 * old UIN. The old UIN is rebuilt from the current UIN by putting the old name back in place of
 * the new one. It is then passed with the element to the two DMPerformerUtil reset calls. One
 * shared instance is created lazily through Instance.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Text.RegularExpressions;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Properties
{
    public class PostNamePropertyPerformer : BasicPostPropertyPerformer
    {
        private static PostNamePropertyPerformer ourInstance;

        public static PostNamePropertyPerformer Instance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new PostNamePropertyPerformer();
                }
                return ourInstance;
            }
        }

        private PostNamePropertyPerformer()
        {
        }

        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            // The as cast turns any non-entity element into null, which
            // ResetDependencyParticipants ignores.
            ResetDependencyParticipants(element as Entity, oldValue, newValue);
        }

        private void ResetDependencyParticipants(Entity destination, string oldname, string newname)
        {
            if (destination == null)
            {
                return;
            }
            else
            {
                // The old UIN must be rebuilt, since the element's unique name already carries the
                // new name.
                string oldUin = getOldUin(destination, oldname, newname);
                DMPerformerUtil.ResetDependencyParticipants(destination, oldUin);
                DMPerformerUtil.ResetDependencyLinkParticipantsTwo(destination.getUniqueName().getUin(), oldUin);
            }
        }

        private string getOldUin(Element element, string oldname, string newname)
        {
            string uin = element.getUniqueName().getUin();
            // The new name is escaped so regex metacharacters in it match literally. Because "pre"
            // is greedy and needs at least one character, the last occurrence of the name is the
            // one replaced. Example: UIN "a.Foo.Foo", new name "Foo", old name "Bar" gives
            // "a.Foo.Bar".
            string pattern = "^(?<pre>.+)" + Regex.Escape(newname ?? string.Empty) + "(?<post>.*)";
            try
            {
                Regex regex = new Regex(pattern);
                Match match = regex.Match(uin);
                if (match.Success)
                {
                    uin = match.Result("${pre}") + oldname + match.Result("${post}");
                }
            }
            catch (System.Exception)
            {
                // do nothing
            }
            // Returns the current UIN unchanged when the new name is not found in it or when
            // building or matching the regex throws.
            return uin;
        }
    }
}
