namespace Elrevia.Together.OpenAPI3.Actions.Utils
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;

    /// <summary>
    /// An abstract implementation of the IAction interface. This class holds basic
    /// information such as identifier and supported UI descriptor for a particular action.
    /// The class also handles UI descriptors. Subclasses should override Apply(), CanApply(),
    /// IsApplicable() methods.
    /// </summary>
    public abstract class AbstractAction : IAction
    {
        #region public services

        /// <summary>
        /// The default constructor.
        /// </summary>
        public AbstractAction()
        {
        }

        /// <summary>
        /// Create and initialize an action using ActionInitializer object.
        /// </summary>
        /// <param name="initializer">the initializer data object</param>
        public AbstractAction(ActionInitializer initializer)
        {
            // A null initializer throws here, because Initialize dereferences it without a check.
            Initialize(initializer);
        }

        /// <summary>
        /// Indicates the unique identifier of the action.
        /// </summary>
        public string Id
        {
            get { return myId;}
        }

        /// <summary>
        /// Retrieves a list of supported UI descriptors.
        /// </summary>
        /// <returns>
        /// An array of IActionUIDescriptor objects. This method should return an array
        /// of unique UI descriptors. No UI descriptors belonging to the same action may be repeated.
        /// </returns>
        public IActionUIDescriptor[] GetUIDescriptors()
        {
            // A Hashtable keyed by descriptor removes duplicates. The same instance can be the
            // default, a use-area entry and a metaclass entry all at once, and it must be returned
            // only once.
            Hashtable descriptors = new Hashtable();

            // The default descriptor goes in first. Later entries use the indexer, so a
            // descriptor that is already a key is kept once.
            if(myUIDescriptor != null)
                descriptors.Add(myUIDescriptor, myUIDescriptor);

            IDictionaryEnumerator iter = myUseArea2Descriptors.GetEnumerator();
            while(iter.MoveNext())
            {
                // The indexer, so if the same descriptor is registered for two use areas, or is
                // also the default, it is kept once.
                descriptors[iter.Value] = iter.Value;
            }

            iter = myMetaclass2Map.GetEnumerator();
            while(iter.MoveNext())
            {
                // Each value is a per-use-area table mapping a metaclass to its descriptor, as
                // built by AddActionInfo.
                Hashtable m2d = iter.Value as Hashtable;
                IDictionaryEnumerator iter2 = m2d.GetEnumerator();
                while(iter2.MoveNext())
                {
                    // AddActionInfo stores each descriptor both here and in myUseArea2Descriptors,
                    // so the indexer keeps any descriptor placed through AddActionInfo only
                    // once.
                    descriptors[iter2.Value] = iter2.Value;
                }
            }

            // The order of the returned array follows Hashtable hashing, not registration order.
            IActionUIDescriptor[] keys = new IActionUIDescriptor[descriptors.Keys.Count];
            descriptors.Keys.CopyTo(keys, 0);
            
            return keys;
        }

        /// <summary>
        /// Retrieves a descriptor for the given context.
        /// </summary>
        /// <param name="context"> an IActionContext object </param>
        /// <returns> an IActionUIDescriptor object for the current context </returns>
        public virtual IActionUIDescriptor GetUIDescriptor(IActionContext context)
        {
            // The lookup runs from most to least specific: use area plus diagram metaclass, then
            // use area alone, then the action-wide default.
            IActionUIDescriptorEx descriptor = null;
            
            if(context.DiagramRegistrationClass != null)
            {
                // The metaclass map is consulted only when the context names a diagram class.
                // Without one, only the per-area and default descriptors can match.
                Hashtable mDesc = myMetaclass2Map[context.UseArea] as Hashtable;
                descriptor = (mDesc != null) ? mDesc[context.DiagramRegistrationClass] as IActionUIDescriptorEx : null;
            }
            if (descriptor == null)
            {
                descriptor = myUseArea2Descriptors[context.UseArea] as IActionUIDescriptorEx;
            }
            if (descriptor == null && myUIDescriptor != null)
            {
                descriptor = myUIDescriptor;
            }

            if (descriptor != null)
            {
                // The checked and visible state is refreshed on every request. A descriptor
                // instance shared by several contexts therefore reflects the most recent call.
                descriptor.SetChecked(IsCheckedState(context));
                descriptor.SetVisibility(IsVisible(context));
                // InitDescriptor runs once per descriptor instance for the life of the action, not
                // once per request.
                if (!myInitializedDescriptors.Contains(descriptor))
                {
                    InitDescriptor(descriptor);
                    myInitializedDescriptors.Add(descriptor, descriptor);
                }
            }
            // This is null when the action has no descriptor at all for the context.
            return descriptor;
        }

        /// <summary>
        /// Provides a bit mask which indicates the current areas in the IDE the action is supposed to work with.
        /// </summary>
        public int UseAreas
        {
            get 
            {
                // This ORs together the keys of myUseAreas. Example: areas 1 and 4 registered give
                // a mask of 5. With no areas the mask is 0, and StandardIsApplicable then always
                // fails.
                int useAreas = 0;
                IDictionaryEnumerator iter = myUseAreas.GetEnumerator();
                while (iter.MoveNext())
                {
                    
                    // The unboxing cast to int requires keys whose runtime type is int. Boxed
                    // ActionUseArea enum values from initializer.UseAreas would make this cast
                    // throw InvalidCastException.
                    int area = (int) iter.Key;
                    useAreas |= area;

                }
                return useAreas;
            }
            
        }

        /// <summary>
        /// Retrieves a list of diagram metaclasses the action supports in the toolbox. If the toolbox does not
        /// contain any elements with metaclasses that correspond to the entries in this list, the UI descriptor
        /// for the toolbox is not requested.
        /// </summary>
        /// <returns> a list of strings </returns>
        public StringEnumerator GetDiagramMetaclasses()
        {
            // A fresh collection is built on each call, so callers cannot change the action's own
            // set.
            StringCollection strings = new StringCollection();
            IDictionaryEnumerator iter = myDiagramMetaclasses.GetEnumerator();
            while(iter.MoveNext())
            {
                string diagram = iter.Key as string;
                strings.Add(diagram);
            }
            return strings.GetEnumerator();
        }
        
        /// <summary>
        /// Retrieves an enumerator of subject metaclasses the action works with.
        /// </summary>
        /// <returns> a list of metaclasses
        /// </returns>
        public StringEnumerator GetSubjectMetaclasses()
        {
            StringCollection strings = new StringCollection();
            IEnumerator iter = mySubjects.GetEnumerator();
            while(iter.MoveNext())
            {
                strings.Add(iter.Current as string);
            }
            return strings.GetEnumerator();   
        }
        
        /// <summary>
        /// Indicates supported languages. This method is a convenience method for clients,
        /// which are interested in the distribution of the action over languages. Clients
        /// should avoid analyzing metaclasses which belong to a particular language.
        /// </summary>
        /// <returns>
        /// An enumerator of strings indicating supported languages. An enumerator and
        /// its contents should never be null. 
        /// </returns>
        public StringCollection GetLanguages()
        {
            // This returns a new collection of language keys. Subjects added with a null language
            // appear in no language.
            return mySubjects.Languages;
        }

        /// <summary>
        /// Indicates if the action is applicable for the current action context. If this methods returns true,
        /// the client should invoke the CanApply() method for complete check.
        /// </summary>
        public virtual bool IsApplicable(IActionContext objContext)
        {
            return StandardIsApplicable(objContext);
        }
        
        /// <summary> 
        /// Indicates if the action is applicable for the current action context. This method must ensure
        /// that it is legal to invoke the action before invoking. The check for applicability is done
        /// at the level of metaclasses, not the level of model elements. Most actions do not require
        /// additional checks; however, some actions may have applicability conditions, which go beyond
        /// the scope of the metaclass scheme.
        /// </summary>
        public virtual bool CanApply(IActionContext objContext)
        {
            return true;
        }

        /// <summary>
        /// The post action cleanup.
        /// </summary>
        /// <param name="objContext">an IActionContext object</param>
        public virtual void PostApply(IActionContext objContext)
        {
            
        }
        
        /// <summary> 
        /// Invokes the action on the given action context. This method can be used to perform some validation.
        /// </summary>
        public abstract bool Apply(IActionContext objContext);
        
        /// <summary>
        /// Indicates the kind of an action. The action kind provides information about the preferred
        /// way an action should be executed. Some actions can be executed only through menus
        /// or only via drag and drop. Also, some actions can be "passive", if they were assigned
        /// the ActionKind.Fake kind.
        /// </summary>
        public ActionKind Kind
        {
            get {return myKind;}
        }

        /// <summary>
        /// Indicates if the current action associated with some action context can accept a source
        /// to be a source for some relationship-type element. This method should be checked by
        /// a client if the kind of the action is ActionKind.Dragndrop.
        /// </summary>
        /// <param name="objContext"> an IActionContext object </param>
        /// <param name="objParticipant"> a participant of a relationship-type element </param>
        /// <returns> true if the action can accept a source to be a source for some relationship-type element </returns>
        public virtual bool CanAcceptSource(IActionContext objContext, Element objParticipant)
        {
            return false;
        }
        
        /// <summary>
        /// Indicates if the current action associated with some action context can accept a destination
        /// to be a target for some relationship-type element. This method should be checked by
        /// a client if the kind of the action is ActionKind.Dragndrop.
        /// </summary>
        /// <param name="objContext"> an IActionContext object </param>
        /// <param name="objParticipant"> a destination to be for some participant of a relationship-type element </param>
        /// <returns> true if the action can accept a target to be a target for some relationship-type element </returns>
        public virtual bool CanAcceptDestination(IActionContext objContext, Element objParticipant)
        {
            return false;
        }
        
        /// <summary>
        /// Accepts the ActionInfo data to initialize some members of the action. If an action does not have actions info,
        /// it can be registered for a diagram and create model elements. For example, if you need to
        /// create a model element without an action, but you need a context menu item for this typical action,
        /// use this method. This method can be called only once for every ActionInfo-action pair.
        /// </summary>
        /// <param name="actionInfo"> data holder for additional action information </param>
        /// <returns> true if the action info was accepted </returns>
        public bool AddActionInfo(IActionInfo actionInfo)
        {
            // ActionInfo meant for another action id is rejected and nothing is changed.
            if (actionInfo == null || !Id.Equals(actionInfo.ActionId)) return false;

            int i;
            // Metaclasses are stored as both key and value, so adding the same diagram twice keeps
            // one entry.
            for(int j = 0; j < actionInfo.Diagrams.Length; j++) 
                myDiagramMetaclasses[actionInfo.Diagrams[j]] = actionInfo.Diagrams[j];

            // Subjects are registered under actionInfo.Language. A null language makes them match
            // any language in HashContainer.Contains.
            for(i = 0; i < actionInfo.Subjects.Length; i++) 
                mySubjects.Add(actionInfo.Language, actionInfo.Subjects[i]);

            //Create or initialize UI descriptors
            IUIDescriptorInfo info = actionInfo.UIDescriptorInfo;
            if(info != null)
            {
                IActionUIDescriptorEx uiDescriptor = null;
                // The UIDescriptor variant uses the given instance as it is. PriorityOnly instead
                // clones this action's descriptor for the area with the new priority. Any other
                // InfoType adds no descriptor.
                if(info.InfoType == DescriptorInfoType.UIDescriptor)
                    uiDescriptor = info.UIDescriptor;
                else if(info.InfoType == DescriptorInfoType.PriorityOnly)
                {
                    // This is null when the action has neither an area descriptor nor a default,
                    // and in that case nothing is registered.
                    uiDescriptor = CreateDescriptor(info.UseArea, info.Priority);
                }
                if (uiDescriptor != null)
                {
                    // A per-area table is created lazily, on the first metaclass-specific
                    // descriptor for that area.
                    Hashtable mDescriptors = myMetaclass2Map[info.UseArea] as Hashtable;
                    if(mDescriptors == null)
                    {
                        mDescriptors = new Hashtable();
                        myMetaclass2Map[info.UseArea] = mDescriptors;
                    }
                    mDescriptors[info.Metaclass] = uiDescriptor;
                    // This also replaces the area-wide descriptor, so the most recently added info
                    // becomes the fallback for every metaclass in that area.
                    myUseArea2Descriptors[info.UseArea] = uiDescriptor;
                }
            }            
            // This returns true even when info was null or produced no descriptor; the return
            // value only reports the id match.
            return true;
        }

        /// <summary>
        /// Override this method to perform additional initialization of the prepared UI descriptor.
        /// </summary>
        /// <param name="descriptor">an instance of IActionUIDescriptorEx</param>
        protected virtual void InitDescriptor(IActionUIDescriptorEx descriptor)
        {            
        }

        /// <summary>
        /// Indicates if the action is able to process several subjects simultaneously.
        /// </summary>
        public virtual bool CanProcessSeveralSubjects
        {
            get { return false; }
        }

        /// <summary>
        /// Override this behaviour to support a checkbox behaviour in menu item.
        /// </summary>
        /// <param name="context">an IActionContext object</param>
        /// <returns>true for checked item, false for unchecked</returns>
        protected virtual bool IsCheckedState(IActionContext context)
        {
            return false;
        }

        /// <summary>
        /// Override this behaviour to support a visibility behaviour in menu item.
        /// </summary>
        /// <param name="context">an IActionContext object</param>
        /// <returns>true for a visible item, false for a hidden one</returns>
        protected virtual bool IsVisible(IActionContext context)
        {
            return true;
        }

        #endregion public services

        #region private services

        private string myId;
        private IActionUIDescriptorEx myUIDescriptor;
        private Hashtable myUseAreas = new Hashtable();
        private Hashtable myDiagramMetaclasses = new Hashtable();
        private HashContainer mySubjects = new HashContainer();
        private ActionKind myKind;
        private Hashtable myInitializedDescriptors = new Hashtable();
        private Hashtable myUseArea2Descriptors = new Hashtable();
        
        //Maps UseArea x Diagram -> Descriptor
        //Maps UseArea x SubjectMetaclass -> Descriptor
        private Hashtable myMetaclass2Map = new Hashtable();
        

        /// <summary>
        /// Compares actions with the given context. It is assumed that the context area
        /// is among the ones in the useAreas bit mask of the action.
        /// </summary>
        protected bool StandardIsApplicable(IActionContext context)
        {
            // This remains false unless the subject loop runs and every subject matches. A subject
            // count of 0, or several subjects without CanProcessSeveralSubjects, therefore yields
            // false.
            bool result = false;

            //1
            if ((UseAreas & (int) context.UseArea) == 0)
                return false;

            //2
            if ((context.UseArea & Actions.ActionUseArea.InDiagramToolbox) != 0)
            {
                // The toolbox demands a diagram class that was explicitly registered. An empty
                // diagram set never matches here, unlike in the handle menu.
                if(context.DiagramRegistrationClass == null ||
                    !myDiagramMetaclasses.ContainsKey(context.DiagramRegistrationClass))
                    return false;
            }
                //If DiagramMetaclasses is not empty, process only actions whose diagram metaclasses are null
                //or correspond to the metaclass of the given context.
                //If diagram metaclasses is empty, the actions is treated as the one for all metaclasses.
            else if ((context.UseArea & Actions.ActionUseArea.InDiagramHandleMenu) != 0)
            {
                if (context.DiagramRegistrationClass != null 
                    && myDiagramMetaclasses.Count > 0 
                    && !myDiagramMetaclasses.ContainsKey(context.DiagramRegistrationClass))
                    return false;
            }
            //3
            if (context.SubjectCount == 1 || (context.SubjectCount > 1 && CanProcessSeveralSubjects))
            {
                IElementEnumerator e = context.GetSubjects();
                while(e.MoveNext())
                {
                    // A subject that does not resolve to an Entity makes the whole check fail.
                    Entity ee = OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(e.CurrentElement);
                    if (ee != null)
                    {
                        // The subject is matched on its registration class and language
                        // properties, which HashContainer compares by exact string.
                        string metaclass = ee.getPropertyValue("$registrationClass");
                        string language = ee.getPropertyValue("$language");
                        result = mySubjects.Contains(language, metaclass);
                    }
                    else
                        result = false;
                    // One mismatch is enough to stop the loop, because all subjects must be
                    // supported.
                    if (!result)
                        break;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Returns a string representation of the action. this string can be used as a menu caption.
        /// </summary>
        public override string ToString()
        {
            // This is null until Initialize runs, for example after the default constructor.
            return Id;
        }

        /// <summary>
        /// Initialize the action using ActionInitializer object.
        /// </summary>
        protected void Initialize(ActionInitializer initializer)
        {
            // Initialize merges into the existing tables rather than clearing them, so a second
            // call adds to the first and overwrites the id, default descriptor and kind.
            myId = initializer.Id;
            myUIDescriptor = initializer.UIDescriptor;
            IDictionaryEnumerator iter = initializer.Descriptors;
            while(iter.MoveNext())
                myUseArea2Descriptors[iter.Key] = iter.Value;

            int i, j;
            for(i = 0; i < initializer.UseAreas.Count; ++i)
                myUseAreas[initializer.UseAreas[i]] = initializer.UseAreas[i];
            for(j = 0; j < initializer.Diagrams.Count; ++j)
                myDiagramMetaclasses[initializer.Diagrams[j]] = initializer.Diagrams[j];
            for(int k = 0; k < initializer.Subjects.Count; ++k)
                mySubjects.Add(initializer.Language, initializer.Subjects[k] as string);

            myKind = initializer.Kind;
        }

        /// <summary>
        /// Creates a descriptor using the default descriptor of this action plus the given priority.
        /// </summary>
        /// <param name="area">the use area whose descriptor is taken as a template</param>
        /// <param name="priority">the priority to be used for the created descriptor</param>
        /// <returns>new instance of the descriptor with the priority specified</returns>
        private IActionUIDescriptorEx CreateDescriptor(ActionUseArea area, int priority)
        {
            IActionUIDescriptorEx result = null;
            // The template is the area's descriptor, falling back to the action default. Cloning
            // keeps the template's own priority unchanged.
            IActionUIDescriptorEx uiDescriptor = myUseArea2Descriptors[area] as IActionUIDescriptorEx;
            if(uiDescriptor == null)
                uiDescriptor = DefaultUIDescriptor;
            if(uiDescriptor != null)
            {
                result = uiDescriptor.Clone();
                result.SetPriority(priority);
            }
            return result;
        }

        /// <summary>
        /// Returna a default UI descriptor for this action
        /// </summary>
        /// <value>may be null</value>
        protected IActionUIDescriptorEx DefaultUIDescriptor
        {
            get { return myUIDescriptor; }
        }

        /// <summary>
        /// A helper method to determine whether the action subject is library element.
        /// </summary>
        /// <param name="context">the current action context</param>
        /// <param name="subject">the subject to analyse or null to analyse current action subject</param>
        /// <returns>true if the action subject is in library project</returns>
        protected bool IsLibraryElement(IActionContext context, Elrevia.Together.OpenAPI3.Model.Elements.Entity subject)
        {
            // A null subject means the context subject is used instead.
            Entity entity = subject == null? OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(context.Subject) : subject;
            if (entity != null)
            {
                // The entity itself counts when it is a Project; otherwise the search looks upward
                // for an enclosing Project.
                Entity projectEntity = ("Project".Equals(entity.getUniqueName().getMetaclass())) ? entity :
                    OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(entity, new string[] { "Project" });
                // A null here, when no Project ancestor is found, throws NullReferenceException.
                return projectEntity.hasProperty("$libraryImport");
            }
            return false;
        }

        /// <summary>
        /// A simple helper class which allows you to encapsulate inner data needed for action creation.
        /// </summary>
        public class ActionInitializer
        {
            /// <summary>
            /// Creates the instance.
            /// </summary>
            /// <param name="id">action identifier</param>
            /// <param name="kind">action kind</param>
            /// <param name="descriptor">UI descriptor for the action</param>
            public ActionInitializer(string id, ActionKind kind, IActionUIDescriptorEx descriptor)
            {
                myId = id;
                myKind = kind;
                myDescriptor = descriptor;
            }

            /// <summary>
            /// Creates the instance.
            /// </summary>
            /// <param name="id">action identifier</param>
            /// <param name="descriptor">UI descriptor for the action</param>
            public ActionInitializer(string id, IActionUIDescriptorEx descriptor)
                : this(id, ActionKind.Universal, descriptor) { }

            /// <summary>
            /// Creates the instance.
            /// </summary>
            public ActionInitializer()
                : this(null, ActionKind.Universal, new ActionUIDescriptor()) { }

            /// <summary>
            /// Gets or sets an action kind.
            /// </summary>
            public ActionKind Kind
            {
                get { return myKind; }
                set { myKind = value; }
            }

            /// <summary>
            /// Gets or sets an action UI descriptor.
            /// </summary>
            public IActionUIDescriptorEx UIDescriptor
            {
                get { return myDescriptor; }
                set { myDescriptor = value; }
            }

            /// <summary>
            /// Gets or sets an action identifier.
            /// </summary>
            public string Id
            {
                get { return myId; }
                set { myId = value; }
            }

            /// <summary>
            /// A list of use areas. Should be ActionUseArea values.
            /// </summary>
            public IList UseAreas
            {
                get { return myUseAreas; }
            }

            /// <summary>
            /// A list of applicable diagrams. Should be String instances.
            /// </summary>
            public IList Diagrams
            {
                get { return myDiagrams; }
            }

            /// <summary>
            /// A list of subject metaclasses the action works with. Should be String instances.
            /// </summary>
            public IList Subjects
            {
                get { return mySubjects; }
            }

            /// <summary>
            /// Gets or sets a language all metaclasses belong to.
            /// This property does not have to be set, if all subject metaclasses
            /// are qualified, e.g. 'Java:Class'.
            /// </summary>
            public string Language
            {
                get { return myLanguage; }
                set { myLanguage = value; }
            }

            /// <summary>
            /// Gets a descriptor for the given use area.
            /// </summary>
            /// <param name="area">it supposed that here is a non-zero use area</param>
            /// <returns>the descriptor for the area or the default UI descriptor</returns>
            public IActionUIDescriptorEx GetUIDescriptor(ActionUseArea area)
            {
                // Per-area descriptors override the default. Areas with none, or with null stored,
                // fall back to UIDescriptor.
                IActionUIDescriptorEx descriptor = myUseArea2Descriptors[area] as IActionUIDescriptorEx;
                if(descriptor == null)
                    descriptor = UIDescriptor;
                return descriptor;
            }

            /// <summary>
            /// Sets a descriptor for the given use area.
            /// </summary>
            /// <param name="area">the use area</param>
            /// <param name="descriptor">the descriptor to be used for the area</param>
            public void SetUIDescriptor(ActionUseArea area, IActionUIDescriptorEx descriptor)
            {
                myUseArea2Descriptors[area] = descriptor;
            }

            internal IDictionaryEnumerator Descriptors
            {
                // A live enumerator over the table. Changing descriptors while Initialize iterates
                // would throw.
                get { return myUseArea2Descriptors.GetEnumerator(); }
            }

            private string myId;
            private ActionKind myKind;
            private IActionUIDescriptorEx myDescriptor;
            private string myLanguage;
            private ArrayList myUseAreas = new ArrayList();
            private ArrayList myDiagrams = new ArrayList();
            private ArrayList mySubjects = new ArrayList();
            private Hashtable myUseArea2Descriptors = new Hashtable();
        }

        /// <summary>
        /// Stores subject metaclasses either as language-free entries that match any language, or
        /// per language. myAllMeta unions both for enumeration.
        /// </summary>
        private class HashContainer
        {
            public void Add(string lang, string metaclass)
            {
                // Null metaclasses are dropped silently.
                if (metaclass == null) return;
                if (lang == null)
                    myMeta[metaclass] = metaclass;
                else
                {
                    Hashtable metaclasses = myLanguages[lang] as Hashtable;
                    if (metaclasses == null)
                    {
                        metaclasses = new Hashtable();
                        myLanguages[lang] = metaclasses;
                    }
                    metaclasses[metaclass] = metaclass;
                }
                myAllMeta[metaclass] = metaclass;
            }

            public IEnumerator GetEnumerator()
            {
                return myAllMeta.Keys.GetEnumerator();
            }

            /// <summary>
            /// Example: one language-free entry, plus "Java" holding 2, gives 3. A metaclass stored
            /// both language-free and under a language counts twice, unlike myAllMeta.
            /// </summary>
            public int Count
            {
                get
                {
                    int res = 0;
                    IEnumerator iter = myLanguages.Values.GetEnumerator();
                    while (iter.MoveNext())
                        res += (iter.Current as Hashtable).Count;
                    res += myMeta.Count;
                    return res;
                }
            }
            
            public bool Contains(string language, string metaclass)
            {
                bool res = false;
                if(metaclass == null)
                    return res;
                // Language-free entries win first, so a null-language registration accepts the
                // metaclass whatever the subject's language.
                if(myMeta.ContainsKey(metaclass))
                    res = true;
                else if (language != null)
                {
                    Hashtable acceptableMeta = myLanguages[language] as Hashtable;
                    if(acceptableMeta != null)
                        res = acceptableMeta.ContainsKey(metaclass);
                }
                return res;
            }
            
            public StringCollection Languages
            {
                get
                {
                    StringCollection res = new StringCollection();
                    foreach(string lang in myLanguages.Keys)
                        res.Add(lang);
                    return res;
                }
            }
            
            private Hashtable myLanguages = new Hashtable();
            private Hashtable myMeta = new Hashtable();
            private Hashtable myAllMeta = new Hashtable();
        }

        #endregion private services
    }//End public abstract class AbstractAction
}
