/*
 * Produces a name not found in a list of taken names by counting upward from a default name, the
 * way spreadsheet column labels count. The list comes either from the caller or from the
 * connectableElementName values of an interaction's lifelines. getName reads the list but never
 * adds the name it returns, so repeated calls give the same name until the list changes.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    /**
      * Class used for generate names of the connectable elements.
      * Main purposes are:
      * - generate names for the new elements maintaining a uniqueness of the existed elements
      * - exclude duplication.  
     */
    internal class ConnectableElementNameGenerator
    {
        private readonly IList existNames = new ArrayList();
        private readonly string DefaultName;

        internal ConnectableElementNameGenerator(IList eNames, string defName)
        {
            // Keeps the caller's list itself, not a copy, so later changes by the caller affect
            // lookups.
            this.existNames = eNames;
            DefaultName = defName;
        }
     
        internal ConnectableElementNameGenerator(Elrevia.Together.OpenAPI3.Model.Elements.Entity interaction) : 
            this(interaction, "a")
        {
        }
        
        /**
     * Collects name of the lifelines from the interaction and compose them to the list
     */
        internal ConnectableElementNameGenerator(Entity interaction , string defName){
            DefaultName = defName;
            IList lifelines = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Lifeline", false);
            foreach (Entity lifeline in lifelines)
            {
                string cName = lifeline.getPropertyValue("connectableElementName");
                // Lifelines without the property are skipped and block no name.
                if(cName!=null)
                    existNames.Add(cName);
            }
        }
  
        internal string getName()
        {
            string name = DefaultName;
            // Example: with "a" and "b" taken and default "a", this yields "c".
            while (existNames.Contains(name))
            {
                name = nextName(name);
            }
            return name;
        }

        private string nextName(string name)
        {
            char[] letters = name.ToCharArray();
            letters = incLetter(letters, letters.Length-1);
            return new string(letters);
        }

        /// <summary>
        /// Counts over 'a'..'z' from the right: a 'z' wraps to 'a' and carries left, and carrying
        /// past the first letter prepends 'a'. Example: "az" becomes "ba", "zz" becomes "aaa".
        /// </summary>
        private char[] incLetter(char[] letters, int index)
        {
            if (index == -1)
            {
                char[] result = new char[letters.Length+1];
                System.Array.Copy(letters,0,result,1,letters.Length);
                result[0] = 'a';
                return result;
            }
            if (letters[index] == 'z')
            {
                letters[index]='a';
                return incLetter(letters, index-1);
            }
            // Letters below 'z' step to the next character code with no carry.
            letters[index]++;
            return letters;
        }
    }

}
