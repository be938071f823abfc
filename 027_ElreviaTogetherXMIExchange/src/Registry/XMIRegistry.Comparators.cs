using System;
using Elrevia.Together.InternalAPI.Registrator;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.XMIExchange.Extension;


namespace Elrevia.Together.XMIExchange.Registry {
    /// <summary>
    /// Scores category matches: 0 no match, 1 wildcard, 2 exact. A null registered value is a
    /// wildcard that accepts any input but ranks below an exact match.
    /// </summary>
    public class ICategoryComparator : IValueComparator {
        
        private static int NOT = 0;
        
        private static int NULL = 1;
        
        private static int EQUALS = 2;
        
        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.compare"/>
        /// </summary>
        public virtual  int compare(Object registeredValue, Object inputValue) {
            
            // null only if registered
            if (registeredValue == null) {
                return NULL;
            }
            // no match if null input
            if (inputValue == null) {
                // A null input scores 1 as well, so it never rules a registered category out.
                return NULL;
            }
            // object compare
            if (registeredValue.Equals(inputValue)) {
                // Equality is decided by the registered value's Equals override, so its type
                // controls matching.
                return EQUALS;
            }
            return NOT;
        }
        
        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.Type"/>
        /// </summary>
        public virtual  string Type {
            get { return "XMICategoryComparator"; }
        }
        
        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.MaxValue"/>
        /// </summary>
        public virtual  int MaxValue {
            get { return EQUALS; }
        }
        
        /// <summary>
        /// if the registered value was registered with id, then this is 
        /// the value of a perfect match
        /// </summary>
        public virtual  int getMaxValue(Object regValue) {
            
            // A wildcard entry can score at most 1, so 1 is its perfect match while a concrete
            // entry needs 2.
            if (regValue == null) {
                return NULL;
            }
            return EQUALS;
        }
        
        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.reset"/>
        /// </summary>
        public virtual  void reset(Object inputValue) {
        }
    }
    
    
    
    /// <summary>
    /// Scores type matches: 0 unrelated, 1 wildcard, 2 one type derives from the other, 3 same
    /// type. Both values must be System.Type or the casts throw.
    /// </summary>
    public class ITypeComparator : IValueComparator {
        
        
        private static int NOT = 0;
        
        
        private static int NULL = 1;
        
        
        private static int EQUALS = 3;
        // the subclass is always better than the superclass
        
        
        private static int SUBCLASS = 2;
        

        /// <summary>
        /// NOT -> no comparison
        /// 
        ///  <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.compare"/>
        /// </summary>
        public virtual int compare(Object registeredValue, Object inputValue) {

            // null only if registered
            if (registeredValue == null) {
                return NULL;
            }
            // no match if null input
            if (inputValue == null) {
                // Unlike the category comparator, a null input scores 0 here, so only wildcard
                // registrations still match it.
                return NOT;
            }

            // all input classes are subclases of registerted
            if (((System.Type)inputValue).IsAssignableFrom((System.Type)registeredValue)) {
                // all registered classes are subclases of input
                if (((System.Type)registeredValue).IsAssignableFrom((System.Type)inputValue)) {
                    // Assignable in both directions, as with identical types, gives the top score
                    // of 3.
                    return EQUALS;
                }
                // the subclass is always better than the superclass
                return SUBCLASS;
            }

            // This covers registered IList with input ArrayList. The reverse, registered ArrayList
            // with input IList, already returned 2 above, so both directions rank equally.
            if (((System.Type)registeredValue).IsAssignableFrom((System.Type)inputValue)) {
                return SUBCLASS;
            }
            return NOT;
        }

        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.Type"/>
        /// </summary>
        public virtual string Type
        {
            get { return "TypeComparator"; }
        }

        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.MaxValue"/>
        /// </summary>
        public virtual int MaxValue
        {
            get { return EQUALS; }
        }

        
        /// <summary>
        /// if the registered value was registered with id, then this is 
        /// the value of a perfect match
        /// </summary>
        public virtual  int getMaxValue(Object regValue) {
            // A wildcard entry's ceiling is 1, against the comparator's overall MaxValue of 3.
            if (regValue == null) {
                return NULL;
            }
            return EQUALS;
        }
        
        /// <summary>
        /// <seealso cref="Elrevia.Together.InternalAPI.Registrator.IValueComparator.reset"/>
        /// </summary>
        public virtual  void reset(Object inputValue) {
        }
    }
}
