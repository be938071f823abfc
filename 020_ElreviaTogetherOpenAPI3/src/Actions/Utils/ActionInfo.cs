namespace Elrevia.Together.OpenAPI3.Actions.Utils
{
    using System;
    using System.Collections;

    /// <summary>
    /// The simple class for IActionInfo object. It initializes the ActionId and the
    /// Subjects members.
    /// </summary>
    public class ActionInfo : IActionInfo
    {
        #region public services

        /// <summary>
        /// Default public constructor, which creates a new instance.
        /// </summary>
        /// <param name="actionId">the action id to inform about</param>
        public ActionInfo(string actionId)
        {
            myActionId = actionId;
            mySubjects = new ArrayList();
            myDiagrams = new ArrayList();
        }

        /// <summary>
        /// Creates the new instance.
        /// </summary>
        /// <param name="actionId">the action id to inform about</param>
        /// <param name="subjects">a list of subject metaclasses an action can be applied to</param>
        /// <param name="diagrams">a list of diagrams an action can be applied to</param>
        /// <param name="language">language of subject metaclasses</param>
        public ActionInfo(string actionId, string[] subjects, string[] diagrams, string language)
            : this(actionId)
        {
            if (subjects != null)
                for(int i = 0; i < subjects.Length; i++)
                    if (subjects[i] != null) mySubjects.Add(subjects[i]);
            if (diagrams != null)
                for (int i = 0; i < diagrams.Length; i++)
                    if (diagrams[i] != null)myDiagrams.Add(diagrams[i]);
            myLanguage = language;
        }

        /// <summary>
        /// Creates the new instance.
        /// </summary>
        /// <param name="actionId">the action id to inform about</param>
        /// <param name="subjects">a list of subject metaclasses an action can be applied to</param>
        public ActionInfo(string actionId, string[] subjects)
            : this(actionId, subjects, null, null)
        {
            
        }

        /// <summary>
        /// Creates an instance for a single subject and no diagrams.
        /// </summary>
        /// <param name="actionId">the action id to inform about</param>
        /// <param name="subject">a subject metaclass an action can be applied to</param>
        public ActionInfo(string actionId, string subject)
            : this(actionId, new string[] { subject }, null)
        {
        }

        /// <summary>
        /// Creates an instance for a single subject and diagram of the given language.
        /// </summary>
        public ActionInfo(string actionId, string subject, string diagram, string language)
            : this(actionId, new string[] { subject }, new string[] { diagram }, language)
        {
        }

        /// <summary>
        /// Creates an instance for a subject list and no diagrams.
        /// </summary>
        public ActionInfo(string actionId, ICollection subjects)
            : this(actionId, subjects, null)
        {
        }

        /// <summary>
        /// Creates an instance for a single subject on a single diagram.
        /// </summary>
        public ActionInfo(string actionId, string subject, string diagram)
            : this(actionId, new string[] { subject }, new string[] { diagram })
        {
        }
        
        /// <summary>
        /// Creates the new instance.
        /// </summary>
        /// <param name="actionId">the action id to inform about</param>
        /// <param name="subjects">a list of subject metaclasses an action can be applied to</param>
        /// <param name="diagrams">a list of diagrams an action can be applied to</param>
        public ActionInfo(string actionId, ICollection subjects, ICollection diagrams)
            : this(actionId)
        {
            if(subjects != null)
                mySubjects.AddRange(subjects);
            if(diagrams != null)
                myDiagrams.AddRange(diagrams);
        }

        /// <summary>
        /// Creates a new ActionInfo instance with an action UI descriptor for an action.
        /// </summary>
        /// <param name="actionId">the action id</param>
        /// <param name="descriptorInfo">an action UI descriptor info</param>
        public ActionInfo(string actionId, IUIDescriptorInfo descriptorInfo)
            : this(actionId, null, descriptorInfo)
        {
        }

        /// <summary>
        /// Creates a new ActionInfo instance with an action UI descriptor for an action.
        /// </summary>
        /// <param name="actionId">the action id</param>
        /// <param name="language">the language of the subject metaclass</param>
        /// <param name="descriptorInfo">an action UI descriptor info</param>
        public ActionInfo(string actionId, string language, IUIDescriptorInfo descriptorInfo)
            : this(actionId)
        {
            // This throws if descriptorInfo is null. A toolbox metaclass is a diagram class; any
            // other area treats it as a subject metaclass.
            if(descriptorInfo.Metaclass != null)
            {
                if(descriptorInfo.UseArea == ActionUseArea.InDiagramToolbox)
                    myDiagrams.Add(descriptorInfo.Metaclass);
                else
                    mySubjects.Add(descriptorInfo.Metaclass);
            }
            myInfo = descriptorInfo;
            myLanguage = language;
        }
        
        /// <summary>
        /// Retrieves a list of subject metaclasses.
        /// </summary>
        public string[] Subjects
        {
          get 
          {
            // A copy is returned, so changes to the array do not affect this info.
            string [] result = new String[mySubjects.Count];
            mySubjects.CopyTo(result, 0);
            return result;
          }
        }

        /// <summary>
        /// Returns a list of diagram metaclasses.
        /// </summary>
        public string[] Diagrams
        {
          get
          {
            string [] result = new String[myDiagrams.Count];
            myDiagrams.CopyTo(result, 0);
            return result;
          }
        }
        
        /// <summary>
        /// Returns the language of the subjects of associated diagrams.
        /// </summary>
        /// <returns> the language of the subject metaclasses or null (if this is a language independent action) </returns>
        public string Language
        {
            get { return myLanguage; }
        }
        
        /// <summary>
        /// Returns the action identifier to which this information object belongs.
        /// </summary>
        /// <returns> the action id </returns>
        public string ActionId
        {
            get { return myActionId; }
        }

        /// <summary>
        /// Adds a subject metaclass to the action info.
        /// </summary>
        /// <param name="regClass">a subject metaclass to add</param>
        public void AddSubject(string regClass)
        {
            // Unlike AddSubjects, this does not check for duplicates.
            mySubjects.Add(regClass);
        }

        /// <summary>
        /// Adds a subject metaclasses to the action info.
        /// </summary>
        /// <param name="regClasses">subject metaclasses to add</param>
        public void AddSubjects(params string[] regClasses)
        {
            // A null array from an explicit null argument throws here.
            foreach(string regClass in regClasses)
                if (!mySubjects.Contains(regClass))
                    mySubjects.Add(regClass);
        }
        
        /// <summary>
        /// Adds a diagram to this action info.
        /// </summary>
        /// <param name="metaclass">a diagram metaclass to add</param>
        public void AddDiagram(string metaclass)
        {
            myDiagrams.Add(metaclass);
        }

        /// <summary>
        /// Gets an action UI descriptor information.
        /// </summary>
        public IUIDescriptorInfo UIDescriptorInfo
        {
            get { return myInfo; }
        }

        #endregion public services

        #region private services

        /// <summary> 
        /// Holds list of subject metaclasses
        /// </summary>
        private ArrayList mySubjects;
        
        /// <summary> 
        /// Holds list of diagram metaclasses
        /// </summary>
        private ArrayList myDiagrams;

        /// <summary> 
        /// Holds language for subject metaclasses list.
        /// </summary>
        private string myLanguage;
        
        /// <summary> 
        /// Holds action id
        /// </summary>
        private string myActionId;
        
        private IUIDescriptorInfo myInfo;
        
        #endregion    
    }//End public class ActionInfo
}
