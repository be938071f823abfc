using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Actions
{
    /// <summary>
    /// One of the basic classes for how to use the core action engine
    /// It stores structureControls parameters together with related logic
    /// for manipulating them.
    /// </summary>
    public class ActionContext : IActionContext
    {

        ///<summary>
        /// Returns a parameter with a given name from the data hashtable.
        ///</summary>
        ///<param name="key">parameter key</param>
        ///<returns></returns>
        public object GetParameter(string key)
        {
            // Hashtable indexer returns null for a missing key instead of throwing, so callers
            // cannot tell an absent parameter from one stored as null; use HasParameter for that.
            return myData[key];
        }

        ///<summary>
        /// Determines whether the current ActionContext has a parameter
        ///</summary>
        ///<param name="key">parameter key</param>
        ///<returns></returns>
        public bool HasParameter(string key)
        {
            return myData.ContainsKey(key);
        }

        #region Public Properties

        /// <summary>
        /// Gets a use area parameter, one of UsageAreas flags.
        /// </summary>
        /// <returns></returns>
        public ActionUseArea UseArea
        {
            get
            {
                // Diagram is the default use area when no "$usearea" parameter was set or it was
                // set to null.
                ActionUseArea result = ActionUseArea.Diagram;
                object areaValue = myData["$usearea"];
                if (areaValue != null)
                {
                    // The stored value must be an ActionUseArea (or its boxed enum); any other
                    // type makes this cast throw.
                    result = (ActionUseArea)areaValue;
                }

                return result;
            }
        }

        ///<summary>
        /// Convenience method for directly  getting the diagram registration class
        ///</summary>
        ///<returns></returns>
        public string DiagramRegistrationClass
        {
            get
            {
                // The result is cached until the next SetParameter; a null result is not cached,
                // so lookups repeat while nothing is found.
                if (myDiagramRegistrationClass == null)
                {
                    // An explicit "$diagramRegistrationClass" parameter wins over the class read
                    // from the diagram.
                    myDiagramRegistrationClass = myData["$diagramRegistrationClass"] as string;

                    if (myDiagramRegistrationClass == null && Diagram != null)
                    {
                        // Falls back to the diagram, which may itself be derived from the subject,
                        // so this can resolve the subject first.
                        myDiagramRegistrationClass = Diagram.getPropertyValue("$registrationClass");
                    }
                }
                return myDiagramRegistrationClass;
            }
        }

        /// <summary>
        /// Convenience method for directly getting the registration class of the subject
        /// </summary>
        public string SubjectRegistrationClass
        {
            get
            {
                if (mySubjectRegistrationClass == null)
                {
                    // Without a subject the value stays null and is looked up again on every call.
                    if (Subject != null)
                    {
                        // Resolves the subject to its entity and reads its "$registrationClass"
                        // property; the first subject is used when several are set.
                        mySubjectRegistrationClass = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(Subject).getPropertyValue("$registrationClass");
                    }
                }
                return mySubjectRegistrationClass;
            }
        }

        ///<summary>
        /// Gets a diagram parameter.
        ///</summary>
        ///<returns></returns>
        public ReferenceCollection Diagram
        {
            get
            {
                // An explicit "$diagram" parameter wins; otherwise the diagram is taken from the
                // subject when it is a Reference.
                ReferenceCollection diagram = myData["$diagram"] as ReferenceCollection;
                if (diagram == null)
                {
                    Reference r = Subject as Reference;
                    if (r != null)
                    {
                        diagram = r.getReferenceCollection();
                    }
                }
                return diagram;
            }
        }

        /// <summary>
        /// Gets a subject parameter.
        /// </summary>
        /// <returns></returns>
        public Element Subject
        {
            get
            {
                // Cached until SetParameter clears it; a null subject is searched again on each
                // access.
                if (mySubject == null)
                {
                    //first lets retreieve the subject directly
                    mySubject = myData["$subject"] as Element;
                    if (mySubject == null)
                    {
                        //otherwise search it in the subjects

                        IElementEnumerator iter = this.GetSubjects();

                        // Only the first element is taken; the loop exits right after it, and an
                        // empty enumerator leaves the subject null.
                        while (iter.MoveNext())
                        {
                            mySubject = iter.CurrentElement;
                            break;
                        }
                    }

                }

                return mySubject;
            }
        }

        /// <summary>
        /// Gets the template parameter.
        /// </summary>
        /// <returns></returns>
        public Entity Template
        {
            get
            {
                return myData["$template"] as Entity;
            }
        }

        /// <summary>
        /// Gets the sunbject count.
        /// </summary>
        /// <returns></returns>
        public int SubjectCount
        {
            get
            {
                // -1 marks the count as not computed; clearCache resets it to -1.
                if (mySubjectCount < 0)
                {
                    mySubjectCount = 0;
                    // "$subjects" takes priority over "$subject", matching GetSubjects.
                    IElementCollection subjects = myData["$subjects"] as IElementCollection;
                    if (subjects != null)
                    {
                        mySubjectCount = subjects.Count;
                    }
                    else
                    {
                        var subject = myData["$subject"] as Element;
                        // A single "$subject" counts as 1 and no subject as 0.
                        mySubjectCount = (subject == null) ? 0 : 1;
                    }
                }
                return mySubjectCount;
            }
        }
        #endregion

        #region "Public Methods"

        ///<summary>
        /// Returns the subjects registrations classes of the current context. The result
        /// is cached.
        ///</summary>
        ///<returns></returns>
        public StringEnumerator GetSubjectsRegistationClasses()
        {
            // Built once per cache lifetime; SetParameter drops it. Order follows GetSubjects, and
            // duplicates are kept.
            if (mySubjectRegistrationClasses == null)
            {
                mySubjectRegistrationClasses = new StringCollection();
                IElementEnumerator iter = GetSubjects();
                while (iter.MoveNext())
                {
                    mySubjectRegistrationClasses.Add(Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(iter.CurrentElement).getPropertyValue("$registrationClass"));
                }
            }
            return mySubjectRegistrationClasses.GetEnumerator();
        }

        ///<summary>
        /// Returns an enumerator of the current subjects for the given context. The result is
        /// cached.
        ///</summary>
        ///<returns></returns>
        public IElementEnumerator GetSubjects()
        {
            if (mySubjects == null)
            {
                // Order of lookup: "$subjects" collection, then a one-element collection from
                // "$subject", then the shared empty collection, so the result is never null.
                mySubjects = myData["$subjects"] as IElementCollection;

                if (mySubjects == null)
                {
                    Element subject = myData["$subject"] as Element;
                    if (subject != null)
                    {
                        mySubjects = new ElementCollection(subject);
                    }
                }

                if (mySubjects == null)
                {
                    mySubjects = ElementCollection.EMPTY_COLLECTION;
                }
            }

            // A new enumerator is returned on each call, so callers each start from the first
            // element.
            return mySubjects.ElementEnumerator;
        }

        ///<summary>
        /// Determnies whether the current context is modifiable. This is different with
        /// java modifiable. Modifiable means we can add more data in this context
        ///</summary>
        internal bool IsModifiable
        {
            get { return myIsModifiable; }
        }

        #endregion

        #region "Local Methods"

        ///<summary>
        /// Sets the object value for the parameter names by the key object.
        ///</summary>
        ///<param name="key">the key that is used to set the parameter</param>
        ///<param name="val">the object the key is mapping to</param>
        public void SetParameter(string key, object val)
        {
            // Every derived value may depend on any parameter, so the whole cache is dropped on
            // each set rather than only the affected entry.
            myData[key] = val;
            clearCache();
        }

        private void clearCache()
        {
            mySubject = null;
            mySubjectRegistrationClass = null;
            mySubjects = null;
            mySubjectRegistrationClasses = null;
            myDiagramRegistrationClass = null;
            mySubjectCount = -1;
        }

        internal ActionContext Clone(bool modifiable)
        {
            // Data.Clone copies cloneable values, so changes to the copy's parameters do not reach
            // this context; cached fields are shared as they are, and the copy takes the given
            // modifiable flag.
            return new ActionContext(modifiable)
            {
                myData = (Data)myData.Clone(),
                mySubject = mySubject,
                mySubjectRegistrationClass = mySubjectRegistrationClass,
                myDiagramRegistrationClass = myDiagramRegistrationClass,
                mySubjects = mySubjects,
                mySubjectRegistrationClasses = mySubjectRegistrationClasses,
                mySubjectCount = mySubjectCount
            };
        }
        #endregion

        #region Local Fields

        private Element mySubject;
        private string mySubjectRegistrationClass;
        private string myDiagramRegistrationClass;
        private IElementCollection mySubjects = null;
        private StringCollection mySubjectRegistrationClasses = null;
        private bool myIsModifiable = false;
        Data myData = new Data();
        /// <summary>
        /// -1 means not yet computed.
        /// </summary>
        int mySubjectCount = -1;

        private static StringCollection EMPTY_STRING_COLLECTION = new StringCollection();

        #endregion

        /// <summary>
        /// Creates new ActionContext
        /// </summary>
        /// <param name="modifiable">should be false if we need shared context</param>
        public ActionContext(bool modifiable)
        {
            myIsModifiable = modifiable;
        }

        /// <summary>
        /// Creates new modifiable action context
        /// </summary>
        public ActionContext() : this(true)
        {
        }

    }
}
