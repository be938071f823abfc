using System;
using System.Collections;
using System.Collections.Specialized;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
    /// <summary>
    /// Tables necessary to compile the templet script containing:
    ///  metaclass names, property names, and requirements of operations.
    /// </summary>
    internal static class CompilerTables
    {
        /// <summary>
        /// A list of link shapetypes
        /// </summary>
        static StringDictionary m_sdcLinkShapetypes = new StringDictionary();

        /// <summary>
        /// The input names which is required for create operation
        /// </summary>
        static StringCollection m_sclInRequiredForCreate = new StringCollection();

        /// <summary>
        /// The input names which is required for modify operation
        /// </summary>
        static StringCollection m_sclInRequiredForModify = new StringCollection();

        /// <summary>
        /// The input names which is required for createLink operation
        /// </summary>
        static StringCollection m_sclInRequiredForCreateLink = new StringCollection();

        /// <summary>
        /// The input names which is required for call diagram operation
        /// </summary>
        static StringCollection m_sclInRequiredForCall = new StringCollection();

        /// <summary>
        /// Templet Property name vs. Model Element property name
        /// </summary>
        private static Hashtable m_htTempetProperty = null;
        private static Hashtable m_htElementProperty = null;

        /// <summary>
        /// Boolean templte Property
        /// </summary>
        private static Hashtable m_htBooleanTemplateProperty = null;

        /// <summary>
        /// Templet metaclass name vs. Model Element metaclass name
        /// </summary>
        private static Hashtable m_htTempetMetaclass = null;
        private static Hashtable m_htElementMetaclass = null;

        /// <summary>
        /// A list of non diagram container shapetype
        /// </summary>
        private static StringDictionary m_sdcNonDiagramContainer = new StringDictionary();

        /// <summary>
        /// A list of container nodes with no direct link and container type
        /// (crumple, singleton)
        /// </summary>
        private static StringCollection m_sclUnsupportedSet = new StringCollection();

        /// <summary>
        /// Any exception is only traced, so a failure leaves the tables partly filled and the
        /// lookup methods may later hit null tables.
        /// </summary>
        static CompilerTables()
        {
            try
            {
                // list of link shapetype
                System.Collections.IDictionary idictLinks = Elrevia.Together.DesignPatterns.MetaInfo.MetaInfoConverter.LinkMetaclasses;
                System.Collections.IDictionaryEnumerator idictEnumerator = idictLinks.GetEnumerator();
                while (idictEnumerator.MoveNext())
                {
                    // Only the keys matter; the link shapetype table works as a set for
                    // IsLinkMetaclass.
                    m_sdcLinkShapetypes[(string)idictEnumerator.Key] = (string)idictEnumerator.Key;
                }

                #region In Name check table initialization
                /** in names for create operation */
                m_sclInRequiredForCreate.Add("parent");
                m_sclInRequiredForCreate.Add("shapetype");
                /** in names for modify operation */
                m_sclInRequiredForModify.Add("parent");
                /** in names for create link operation */
                m_sclInRequiredForCreateLink.Add("client");
                m_sclInRequiredForCreateLink.Add("supplier");
                /** in names for call diagram operation */
                m_sclInRequiredForCall.Add("upid");
                m_sclInRequiredForCall.Add("parent");

                #endregion

                #region Non Diagram Container Table Initialization
                // non diagram container collection
                foreach (string strContainerNode in MetaInfo.MetaInfoConverter.ContainerNodeMetaclasses)
                {
                    // StringDictionary.Add throws on a duplicate key, which would abort the rest
                    // of the initialisation through the catch below.
                    m_sdcNonDiagramContainer.Add(strContainerNode, strContainerNode);
                }
                #endregion

                #region Tables initialization for namespace
                // Templet's property name, metaclass --> model element's property name, metaclass
                initProperyTable();
                initMetaclassTable();
                #endregion
                #region Unsupported properties and Links (unsupportedSet)
                InitUnsupportedSetProperty();
                #endregion

            }
            catch (System.Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Checks if the shapetype is a LINK instance
        /// </summary>
        /// <param name="sShapetype">The shapetype for checking</param>
        /// <returns>true if it is link type, else false</returns>
        public static bool IsLinkMetaclass(String sShapetype)
        {
            return m_sdcLinkShapetypes.ContainsKey(sShapetype);
        }


        /// <summary>
        /// Get list in names for create operation.
        /// </summary>
        /// <returns>parent, shapetype</returns>
        public static StringEnumerator GetInNamesForCreate()
        {
            return m_sclInRequiredForCreate.GetEnumerator();
        }

        /// <summary>
        /// Get list in name for modify operation.
        /// </summary>
        /// <returns>parent</returns>
        public static StringEnumerator GetInNamesForModify()
        {
            return m_sclInRequiredForModify.GetEnumerator();
        }

        /// <summary>
        /// Get list in name for create link operation.
        /// </summary>
        /// <returns>client, supplier</returns>
        public static StringEnumerator GetInNamesForCreateLink()
        {
            return m_sclInRequiredForCreateLink.GetEnumerator();
        }

        /// <summary>
        /// Get list in name for diagram operation.
        /// </summary>
        /// <returns>upid, parent</returns>
        public static StringEnumerator GetInNamesForCall()
        {
            return m_sclInRequiredForCall.GetEnumerator();
        }

        /// <summary>
        /// Get the element property name from the templet property name.
        /// </summary>
        /// <param name="name">the templet property name</param>
        /// <returns>the element property name</returns>
        public static string GetElementPropertyName(string name)
        {
            // Returns null for unknown names instead of throwing.
            if (m_htTempetProperty.ContainsKey(name))
                return m_htTempetProperty[name] as string;

            return null;
        }

        /// <summary>
        /// Get the templet property name from the element property name.
        /// </summary>
        /// <param name="name">the element property name</param>
        /// <returns>the templet property name</returns>
        public static string GetTempletPropertyName(string name)
        {
            if (m_htElementProperty.ContainsKey(name))
                return m_htElementProperty[name] as string;

            return null;
        }

        /// <summary>
        /// Check whether the templet property is boolean template property
        /// </summary>
        /// <param name="name">templet property name</param>
        /// <returns>true if boolean templet property, else false</returns>
        public static bool IsBooleanTemplateProperty(string name)
        {
            return m_htBooleanTemplateProperty.ContainsKey(name);
        }

        /// <summary>
        /// Get the element metaclass name from the templet metaclass name.
        /// </summary>
        /// <param name="name">the templet metaclass name</param>
        /// <returns>the element metaclass name</returns>
        public static string GetElementMetaclass(string name)
        {
            if (m_htTempetMetaclass.ContainsKey(name))
                return m_htTempetMetaclass[name] as string;

            return null;
        }

        /// <summary>
        /// Get the templet metaclass name from the element metaclass name.
        /// </summary>
        /// <param name="name">the element metaclass name</param>
        /// <returns>the templet metaclass name</returns>
        public static string GetTempletMetaclass(string name)
        {
            if (m_htElementMetaclass.ContainsKey(name))
                return m_htElementMetaclass[name] as string;

            return null;
        }

        /// <summary>
        /// Checks whether the given metaclass is part of non diagram container metaclasses
        /// </summary>
        /// <param name="sShapetype">The container metaclass</param>
        /// <returns>true if it is part of non diagram metaclasses else false</returns>
        public static bool IsNonDiagramContainer(String sShapetype)
        {
            return m_sdcNonDiagramContainer.ContainsKey(sShapetype);
        }

        /// <summary>
        /// Checks whether the given metaclass contains the given property in
        /// unsupported set
        /// </summary>
        /// <param name="metaclass">metaclass name</param>
        /// <param name="property">property name</param>
        /// <returns>true if it is present in the unsupportedset else false</returns>
        public static bool IsUnsupportedSetProperty(string metaclass, string property)
        {
            // as link as general
            if (IsLinkMetaclass(metaclass) == true
             && m_sclUnsupportedSet.Contains("link" + property) == true) {
                 return true;
            }
            
            // Entries are the metaclass and property concatenated with no separator, so the
            // property must carry its own prefix such as "@clientCardinality".
            return m_sclUnsupportedSet.Contains(metaclass + property);
        }

        #region Utilities
        private static void addPropertyToTable(String templetProperty, String elementProperty, Boolean isBoolean)
        {
            // Indexer assignment lets a later property with the same id overwrite an earlier one,
            // and the reverse map does the same for names.
            m_htTempetProperty[templetProperty] = elementProperty;
            m_htElementProperty[elementProperty] = templetProperty;
            if (isBoolean)
            {
                // Add throws on a repeated boolean id, which the static constructor's catch turns
                // into a partly built table.
                m_htBooleanTemplateProperty.Add(templetProperty, elementProperty);
            }
        }


        private static void initProperyTable()
        {
            m_htTempetProperty = new Hashtable();
            m_htElementProperty = new Hashtable();
            m_htBooleanTemplateProperty = new Hashtable();

            ICollection allProperties = Elrevia.Together.DesignPatterns.MetaInfo.MetaInfoConverter.AllProperties;
            IEnumerator allPropertyEnum = allProperties.GetEnumerator();

            while (allPropertyEnum.MoveNext())
            {
                Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaProperty item = allPropertyEnum.Current as Elrevia.Together.OpenAPI3.DesignPatterns.Templet.IPatternMetaProperty;
                // BooleanProperty items also go into the boolean table used by
                // IsBooleanTemplateProperty.
                if (item is Elrevia.Together.OpenAPI3.DesignPatterns.Templet.BooleanProperty)
                {
                    addPropertyToTable(item.PersistentId, item.Name, true);
                }
                else
                {
                    addPropertyToTable(item.PersistentId, item.Name, false);
                }
            }
        }

        private static void initMetaclassTable()
        {
            m_htTempetMetaclass = new Hashtable();
            m_htElementMetaclass = new Hashtable();

            IDictionary mapping = Elrevia.Together.DesignPatterns.MetaInfo.MetaInfoConverter.AllMetaclasses;
            IDictionaryEnumerator mappingEnum = mapping.GetEnumerator();

            while (mappingEnum.MoveNext())
            {
                // The source map is element metaclass to templet metaclass, so the templet table
                // is keyed by its values; a repeated value throws here.
                m_htTempetMetaclass.Add(mappingEnum.Value, mappingEnum.Key);
                m_htElementMetaclass.Add(mappingEnum.Key, mappingEnum.Value);
            }
        }

        private static void InitUnsupportedSetProperty()
        {
            // Common properties for all links
            m_sclUnsupportedSet.Add("link$name");
            //Extends Link
            m_sclUnsupportedSet.Add("Extends Link@clientCardinality");
            m_sclUnsupportedSet.Add("Extends Link@supplierCardinality");
            //design Generalization
            m_sclUnsupportedSet.Add("rc:design:GeneralizationLink@clientCardinality");
            m_sclUnsupportedSet.Add("rc:design:GeneralizationLink@supplierCardinality");
            // design Implementation
            m_sclUnsupportedSet.Add("rc:design:ImplementationLink@clientCardinality");
            m_sclUnsupportedSet.Add("rc:design:ImplementationLink@supplierCardinality");
            // sc Generalization
            m_sclUnsupportedSet.Add("rc:sc:GeneralizationLink@clientCardinality");
            m_sclUnsupportedSet.Add("rc:sc:GeneralizationLink@supplierCardinality");
            // sc Implementation
            m_sclUnsupportedSet.Add("rc:sc:ImplementationLink@clientCardinality");
            m_sclUnsupportedSet.Add("rc:sc:ImplementationLink@supplierCardinality");
            // Note Link
            m_sclUnsupportedSet.Add("Note Link@clientCardinality");
            m_sclUnsupportedSet.Add("Note Link@supplierCardinality");
        }

        #endregion
    }
}
