using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DesignPatterns.Core.Pattern
{
    /// <summary>
    /// Base class of UML patterns.
    /// </summary>
    public abstract class PatternBase : IPattern
    {
        /// <summary>
        /// Additional property values.
        /// </summary>
        private Hashtable m_htProperties;
        /// <summary>
        /// Owner of pattern, it can be any OpenAPI model element.
        /// </summary>
        private Entity m_objContainer;
        /// <summary>
        /// Errors during the whole process of creating the pattern.
        /// </summary>
        private IList<TempletError> m_arErrors;
        /// <summary>
        /// Input parameters.
        /// </summary>
        private Dictionary<string, ITempletInputParameter> m_mapParameters;

        /// <summary>
        /// Pattern header as meta-data, which are set from file at loader stage.
        /// </summary>
        internal abstract IPatternHeader Header { get; }
        /// <summary>
        /// Unique id of pattern, which is set from file at loader stage.
        /// </summary>
        public abstract string UPID { get; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PatternBase()
        {
            Init();
        }

        /// <summary>
        /// Initialize pattern data member.
        /// </summary>
        internal void Init()
        {
            m_htProperties = new Hashtable();

            m_objContainer = null;							
			m_mapParameters = new Dictionary<string, ITempletInputParameter>();            
            // This must follow the table's creation, since ClearErrors writes "$out_errors" into
            // it. Calling Init again keeps the same error list, cleared.
            ClearErrors();
        }

        /// <summary>
        /// Input parameters. By default, it is empty except when it inherits by advanced design patterns.
        /// </summary>
        internal Dictionary<string, ITempletInputParameter> InputParameters { get { return m_mapParameters; } }

        public Hashtable GetProperties()
        {
            return m_htProperties;
        }

        /// <summary>
        /// Prepare process before create pattern instance.
        /// </summary>
        /// <returns>
        /// prepare ready or not.
        /// </returns>
        public virtual bool Prepare()
        {
            return true;
        }

        /// <summary>
        /// True if code can be applied for pattern.
        /// </summary>
        public virtual bool CanApply()
        {
            // This must run first, because the language check and GetEntity read Container.
            if (!this.InitContainer())
                return false;
            string strContainerLanguage;

            if (!String.IsNullOrEmpty(Header.GetProperty("language")))
            {
                // The container language is wrapped in commas so it matches only a whole entry of
                // the header list, not part of one. The container must support PropertyMap, or the
                // cast throws.
                strContainerLanguage = "," + ((PropertyMap)Container).getPropertyValue("$language").ToLower() + ",";
                // Semicolons become commas, so either may separate languages. For example,
                // "Java;C#" gives ",java,c#," and contains ",c#," but not ",c,".
                String headerLanguages = ("," + Header.GetProperty("language").ToLower().Replace(';', ',')) + ",";
                if (!headerLanguages.Contains(strContainerLanguage))
                {
                    AddError(TempletErrorType.Compiler, DPResources.GetString("LanguageNotSupported", ((PropertyMap)Container).getPropertyValue("$language")), "");                    
                    return false;
                }
            }

            // Parameter values are copied into the property table only after the language check
            // passes. A parameter whose name equals an existing key replaces that value.
            if (!this.SetInputParameters())
                return false;

            return true;
        }
        /// <summary>
        /// add reference in diagram
        /// </summary>
        protected void addReference(Entity result)
        {
            // Only top source nodes are placed on a diagram. Any other element is left alone.
            if (result == null || !SourceMetaclasses.IsSourceTopNode(result))
                return;
            // If "$class_diagram" is missing or is not a reference collection, the container's
            // default class diagram is used.
            ReferenceCollection rc = ClassDiagram as ReferenceCollection;
            if (rc == null)
                rc = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindDefaultClassDiagram(Container);
            if (rc != null)
            {
                //find reference for existing element on diagram
                Reference reference = findReferenceOnDiagram(rc, result);
                if (reference != null)
                {
                    // Without "$invocation_rectangle" this is Rectangle.Empty, which writes
                    // "0,0,0,0". A rectangle at (10,20) sized 100x50 writes "10,20,100,50": width
                    // and height, not right and bottom.
                    Rectangle rect = Bounds;
                    string value = string.Format("{0},{1},{2},{3}", rect.Left, rect.Top, rect.Width, rect.Height);
                    try
                    {
                        // A vetoed change leaves the reference with its previous bounds.
                        reference.setPropertyValue("bounds", value);
                    }
                    catch (VetoException)
                    {
                        //do nothing
                    }
                }
            }
        }
        /// <summary>
        /// find reference for given element
        /// </summary>
        private Reference findReferenceOnDiagram(ReferenceCollection rc, Entity result)
        {
            ReferenceEnumeration references = rc.references();
            while (references.hasMoreElements())
            {
                Reference reference = references.next();
                if (reference != null)
                {
                    Entity entity = reference.getEntity();
                    // Elements are matched by the ID of their unique name, not by object identity.
                    if (entity != null && entity.getUniqueName().getID() == result.getUniqueName().getID())
                    {
                        return reference;
                    }
                }
            }
            //create new reference on diagram
            Reference template = ModelAccess.getInstance().createReferenceTemplate();
            Hashtable properties = new Hashtable();
            template.setObjectPropertyValue("ElementProperties", properties);
            properties["$imported"] = bool.TrueString;
            Reference newReference = null;
            try
            {
                newReference = rc.addReference(result, template);
            }
            catch (VetoException)
            {
                //newReference stays null
            }
            // Null when the diagram vetoes the addition. The caller then sets no bounds.
            return newReference;
        }
        /// <summary>
        /// Bounds or invocation rectangle.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                object rect = m_htProperties["$invocation_rectangle"];
                if (rect is Rectangle)
                    return (Rectangle)rect;
                else
                    return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Unique ID of container, if the container property is none exist, it will return 0.
        /// </summary>
        public int SafeContainerID
        {
            get
            {
                object objContainerID = m_htProperties["$container"];
                // Returns 0 when "$container" is missing or not a boxed int.
                if (objContainerID == null || !(objContainerID is int))
                    return 0;
                else
                    return (int)objContainerID;
            }
        }
        /// <summary>
        /// Owner of pattern, it can be any OpenAPI model element.
        /// </summary>
        public Entity Container
        {
            get { return m_objContainer; }
        }

        public Entity Client
        {
            get { return GetEntity("$in_linkclient"); }
        }

        public Entity Supplier
        {
            get { return GetEntity("$in_linksupplier"); }
        }

        public Entity ClassDiagram
        {
            get { return GetEntity("$class_diagram"); }
        }

        /// <summary>
        /// Initialize the container by the container ID specified by pattern root node.
        /// </summary>
        protected bool InitContainer()
        {
            // Get the value of the container property (set by designer)
            Object objContainerID = m_htProperties["$container"];
            // Only a boxed int is accepted. A long or a string ID fails here with a loader error.
            if (objContainerID == null || !(objContainerID is int))
            {
                AddError(TempletErrorType.Loader, DPResources.GetString("$error_pattern_container_is_null"), "");
                return false;
            }
            int intContainerID = (int)objContainerID;
            // Try and find the container with the ID we have been given
            m_objContainer = ModelAccess.getInstance().findElement(intContainerID) as Entity;
            // Did we manage to find an element with that ID
            if (m_objContainer == null)
            {
                AddError(TempletErrorType.Loader, DPResources.GetString("$error_pattern_find_container", intContainerID + ""), "");
                return false;
            }

            return true;
        }
        
        protected void AddInputParameter(ITempletInputParameter param)
        {              
             // A parameter with the same name replaces the earlier one. A null parameter throws.
             m_mapParameters[param.Name] = param;            
        }
        /// <summary>
        /// Add error
        /// </summary>
        /// <param name="stage">
        /// Error stage.
        /// </param>
        /// <param name="mesasage">
        /// Error message.
        /// </param>
        /// <param name="details">
        /// Error details.
        /// </param>
        internal void AddError(TempletErrorType stage, string mesasage, String details)
        {
            m_arErrors.Add(new TempletError(stage, UPID, mesasage, GetType().FullName, details));
        }

        /// <summary>
        /// Clear the whole process errors.
        /// </summary>
        internal void ClearErrors()
        {
            if(m_arErrors == null)
                m_arErrors = new List<TempletError>();
            else
                m_arErrors.Clear();
            // The table holds the same list instance, so clearing it in place keeps "$out_errors"
            // in step with later AddError calls.
            m_htProperties["$out_errors"] = m_arErrors;
        }

        /// <summary>
        /// Add pattern input parameters to Pattern 
        /// </summary>     
        private bool SetInputParameters()
        {   
            foreach (ITempletInputParameter inputParam in InputParameters.Values)
            {
                m_htProperties[inputParam.Name] = inputParam.Value;
            }
            return true;
        }
        /// <summary>
        /// Returns an entity using the supplied unique ID to find it.
        /// </summary>
        /// <param name="id">
        /// Unique ID of entity.
        /// </param>
        protected Entity GetEntity(string id)
        {
            object ownerId = m_htProperties[id];
            // Tracing runs only in debug builds at INFO level or finer.
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
                Tracer.Trace(Tracer.INFO, "Pattern parameter", id + "=" + ownerId);
            if (ownerId == null)
                return null;

            //by name
            if (ownerId is string)
            {
                string ownerName = ownerId as string;
                // Name lookup searches the container's siblings, so InitContainer must have set
                // the container, and it must have a parent.
                Entity parent = ((Entity)m_objContainer).getParent();
                EntityEnumeration children = parent.childEntities();
                while (children.hasMoreElements())
                {
                    Entity child = children.next();

                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
                        Tracer.Trace(Tracer.INFO, "Child entity", child.getPropertyValue("$name"));

                    // The first child whose "$name" matches wins. If none matches, the method
                    // returns null.
                    if (ownerName.Equals(child.getPropertyValue("$name")))
                        return child;
                }
            }
            //by id
            else
            {
                // Any value that is not a string must be a boxed int, or this cast throws.
                int ownerID = (int)ownerId;
                Entity entity = ModelAccess.getInstance().findElement(ownerID) as Entity;
                return entity;
            }

            return null;
        }

        protected enum PatternState
        {
            Initial,
            Prepared,
            CanApplied,
            Applied,
        }

        /// <summary>
        /// Error count.
        /// </summary>
        public int ErrorCount 
        {
            // The list is never null once the constructor has run, so this needs no guard.
            get { return (m_arErrors).Count; }
        }
        
        /// <summary>
        /// Errors during the whole process of creating the pattern.
        /// </summary>
        internal IEnumerable<TempletError> Errors
        {
            get { return m_arErrors; }
        }

        /// <summary>
        /// Apply the pattern to a target element.
        /// </summary>
        public abstract bool Apply();
    }
}
