namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Meta information about model element creation. 
    /// The informtion is needed, for example, to show "all" properties 
    /// or to perform automatic diagram location placement.
    /// </summary>
    public class PatternMetaMetaclass : IPatternMetaMetaclass, ICollection<IPatternMetaProperty>
    {
        string metaclass;
        string display;
        string id;
        bool diagram;
        bool container;
        bool link;
        /// <summary>
        /// Instances may be saved as patterns unless the seven-argument constructor says otherwise.
        /// </summary>
        bool mayBeSavedAsPattern = true;
        List<IPatternMetaProperty> properties = new List<IPatternMetaProperty> ();
        
        /// <param name="metaclass">the Together internal metaclass</param>
        /// <param name="display">the Together internal display</param>
        /// <param name="id">the persisten XMI Together GUID</param>
        public PatternMetaMetaclass(string metaclass, string display, string id, bool diagram, bool container, bool link)
        {
            this.metaclass = metaclass;
            this.display = display;
            this.id = id;
            this.diagram = diagram;
            this.container = container;
            this.link = link;
        }

        /// <param name="metaclass">the Together internal metaclass</param>
        /// <param name="display">the Together internal display</param>
        /// <param name="id">the persisten XMI Together GUID</param>
        /// <param name="mayBeSavedAsPattern">if false, this pattern cannot be saved</param>
        public PatternMetaMetaclass(string metaclass, string display, string id, bool diagram, bool container, bool link, bool mayBeSavedAsPattern)
            : this (metaclass, display, id, diagram, container, link)
        {
            this.mayBeSavedAsPattern = mayBeSavedAsPattern;
        }

        /// <summary>
        /// The internal metaclass identifying the type of this metaclass.
        /// </summary>
        public string Metaclass
        {
            get { return metaclass; }
        }

        /// <summary>
        /// The display string from the plugin file.
        /// </summary>
        public string Display
        {
            get { return display; }
        }

        /// <summary>
        /// The persistent XMI ID as definied in the plugin file.
        /// </summary>
        public string PersistentId
        {
            get { return id; }
        }

        /// <summary>
        /// True if this pattern is a diagram.
        /// </summary>
        public bool IsDiagram
        {
            get { return diagram; }
        }

        /// <summary>
        /// True if this metaclass may contain other metaclasses.
        /// </summary>
        public bool IsContainer
        {
            get { return container; }
        }

        /// <summary>
        /// True if this metaclass is a link.
        /// </summary>
        public bool IsLink
        {
            get { return link; }
        }

        #region ICollection<IPatternMetaProperty> Members

        public int Count
        {
            get { return properties.Count; }
        }

        public void Add(IPatternMetaProperty property)
        {
            // The collection only grows: Clear and Remove throw NotSupportedException even though
            // IsReadOnly reports false.
            properties.Add(property);
        }

        public void Clear()
        {
            // Properties cannot be removed once added.
            throw new System.NotSupportedException();
        }

        public bool Contains(IPatternMetaProperty item)
        {
            return properties.Contains(item);
        }

        public void CopyTo(IPatternMetaProperty[] array, int arrayIndex)
        {
            properties.CopyTo(array, arrayIndex);
        }

        public bool Remove(IPatternMetaProperty item)
        {
            throw new System.NotSupportedException();
        }

        public bool IsReadOnly
        {
            // This reports false because Add works, even though removal is refused.
            get { return false; }
        }

        #endregion

        #region IEnumerable<IPatternMetaProperty> Members

        IEnumerator<IPatternMetaProperty> IEnumerable<IPatternMetaProperty>.GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Determines if the instances of this meta metaclass can be saved as (share) pattern
        /// </summary>
        public bool MayBeSavedAsPattern
        {
            get { return mayBeSavedAsPattern; }
        }
    }
}
