/*
 * Holds a name/value string pair and tracks whether either has been changed since construction.
 * The constructor never sets the flag, and the setters only ever raise it. Only a subclass calling
 * the protected SetChanged can clear it.
 */
namespace Elrevia.Together.InternalAPI.UI.Properties
{
    public class ElementPropertyData
    {
        public ElementPropertyData(string name, string val)
        {
            myName = name;
            myValue = val;
        }

        private string myName;
        private string myValue;
        private bool myIsChanged = false;

        public string Name
        {
            get { return this.myName; }
            set
            {
                // Assigning a string equal by content, such as "a" over "a", leaves the changed
                // flag untouched.
                if (this.myName != value)
                {
                    this.myName = value;
                    this.myIsChanged = true;
                }
            }
        }

        public string Value
        {
            get { return this.myValue; }
            set
            {
                if (this.myValue != value)
                {
                    this.myValue = value;
                    this.myIsChanged = true;
                }
            }
        }

        public bool Changed
        {
            get { return this.myIsChanged; }
        }

        protected void SetChanged(bool changed)
        {
            this.myIsChanged = changed;
        }
    }
}
