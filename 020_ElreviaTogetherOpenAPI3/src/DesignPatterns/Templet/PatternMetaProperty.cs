/*
 * Abstract base for one pattern property. It stores a name, display text, persistent id and
 * template flag, all set once in the constructor, plus an overwrite flag that can be changed
 * later. Subclasses decide how a value converts between its internal and persisted string forms,
 * and which internal value counts as the default.
 */
namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
    public abstract class PatternMetaProperty : IPatternMetaProperty
    {
        public PatternMetaProperty(string name, string display, string id, bool template)
        {
            this.name = name;
            this.display = display;
            this.id = id;
            this.template = template;
        }
        public string Name
        {
            get { return name; }
        }
        public string Display
        {
            get { return display; }

        }
        public string PersistentId
        {
            get { return id; }

        }

        public bool IsTemplateProperty
        {
            get { return template; }

        }

        /// <summary>
        /// Not passed to the constructor, so it stays false until the setter is called.
        /// </summary>
        public bool CanOverwrite
        {
            get { return overwrite; }
            set { overwrite = value; }
        }

        public abstract bool IsSourceCodeProperty
        {
            get;
        }

        public abstract  string GetPersistentValue(string internalValue);

        public abstract bool IsDefaultValue(string internalValue);

        public abstract string GetInternalValue(string persistentValue);

        private string name;
        private string display;
        private string id;
        private bool template;
        private bool overwrite;
    }
}
