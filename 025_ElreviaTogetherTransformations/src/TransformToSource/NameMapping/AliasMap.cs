/*
 * Maintains XML alias tables that map model names to the names used in generated code, one table
 * per package and per metaclass group. startup finds the project's map file in the model support
 * folder, creating it on request. It then registers the project's map and, for every package
 * reachable through package children, a map that reads the package's own file and falls back to
 * its enclosing map. getAlias looks up the entity's nearest package map and records the default
 * name when no alias exists. shutdown saves every modified map and drops the registry, after which
 * getAlias just returns its default.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;



using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;

using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Transformations.TransformToSource.NameMapping
{
    internal class AliasMapper
    {
        /// <summary>
        /// Keys are project and package entities, values their AliasMap; null outside a
        /// startup/shutdown span.
        /// </summary>
        private static Hashtable ourMappings;

        /// <summary>
        /// Returns true when the file was missing and forceCreate asked for it, even if creating it
        /// then failed. When no file exists afterwards, ourMappings is left as it was.
        /// </summary>
        public static bool startup(Entity projectEntity, bool forceCreate, String mapFileName)
        {
            bool createdMap = false;
            IIdeProject ideProject = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(
                projectEntity.getUniqueName().getName()
            );
            String supportPath = ideProject.ModelSupportPath;
            FileInfo aliasMapFile = new FileInfo(Path.Combine(supportPath,mapFileName));
            if (!aliasMapFile.Exists)
            {
                if (forceCreate)
                {
                    createdMap = true;
                    try
                    {
                        FileStream fileStream = aliasMapFile.Create();
                        fileStream.Close();
                        // Refresh is needed so the Exists check below sees the file just created,
                        // rather than the state cached when the FileInfo was built.
                        aliasMapFile.Refresh();
                    }
                    catch (Exception e)
                    {
                        GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, typeof(AliasMapper).FullName, e);
                    }
                }
            }
            
            // now, if file exists we should build all our inner data structures
            if (aliasMapFile.Exists)
            {
                ourMappings = new Hashtable();
                initializeMappings(projectEntity, new FileBasedAliasMap(aliasMapFile), true, mapFileName);
            }

            return createdMap;
        }

        private static bool isPackageEntity(Entity entity)
        {
            // Projects count as packages here, so a nested project starts a new map level like a
            // package does.
            return entity.getMetaInfo().TheMetaclass.Equals("Package") ||
                entity.getMetaInfo().TheMetaclass.Equals("Project");
        }

        /// <summary>
        /// name is looked up under the metaclass group of entityForMetaclass, which may differ from
        /// entity itself. For example, an Attribute named count in a class in package p is looked
        /// up as ("Attribute","count") in p's map. If absent, defaultName is stored there, so later
        /// calls return it and shutdown saves it.
        /// </summary>
        public static string getAlias(Entity entity, Entity entityForMetaclass, string name, string defaultName)
        {
            if (ourMappings == null) 
            {
                return defaultName;
            }
            string metaclass = getMetaclass(entityForMetaclass);            
            
            Entity packageEntity = entity.getParent();
            while (packageEntity != null && !isPackageEntity(packageEntity)) 
            {
                packageEntity = packageEntity.getParent();
            }
            // the project, enclosed by none, names itself in its own map
            AliasMap map = (AliasMap)ourMappings[packageEntity != null ? packageEntity : entity];
            if (map.hasAlias(metaclass, name)) 
            {
                return  map.getAlias(metaclass, name);
            }
            map.setAlias(metaclass, name, defaultName);
            return defaultName;     
        }

        private static string getMetaclass(Entity entity)
        {
            // Groups metaclasses into the three-way split used as table keys: "Project" joins
            // "Package", "Attribute" and "Operation" stay as they are, and any other metaclass
            // falls into "Class".
            switch (entity.getMetaInfo().TheMetaclass) 
            {
                case "Project" : 
                case "Package" :
                    return "Package";
                case "Attribute" :
                case "Operation" :
                    return entity.getMetaInfo().TheMetaclass;
                default :
                    return "Class";
            }
        }

        /// <summary>
        /// Only package children are followed, so packages nested inside non-package elements get
        /// no map of their own. Lookups for their contents climb to an enclosing package's map
        /// instead.
        /// </summary>
        private static void initializeMappings(Entity packageEntity, AliasMap aliasMap, bool isRoot, String mapFileName)
        {
            AliasMap map;
            if (isRoot) 
            {
                map = aliasMap;
            } 
            else 
            {
                map = new DelegatingAliasMap(packageEntity, aliasMap, mapFileName);
            }
            // Keyed by the entity object; getAlias relies on getParent returning these same
            // instances to find the map.
            ourMappings[packageEntity] = map;
            
            EntityEnumeration children = packageEntity.childEntities();
            while (children.hasMoreElements()) 
            {
                Entity childEntity = children.next();
                if (isPackageEntity(childEntity)) 
                {
                    initializeMappings(childEntity, map, false, mapFileName);
                }
            }
        }

        public static void shutdown()
        {
            if (ourMappings != null) 
            {
                // Saving is delegated to each map: file-based maps write only when modified,
                // delegating maps only when they have their own file.
                IEnumerator mappingsEnum = ourMappings.Values.GetEnumerator();
                while (mappingsEnum.MoveNext()) 
                {
                    ((AliasMap)mappingsEnum.Current).save();
                }
                // Clearing the registry sends later getAlias calls down the defaultName early exit
                // until startup runs again.
                ourMappings = null;
            }
        }
    }

    /// <summary>
    /// Per-package map layered over the enclosing package's map. The package's own file, if present
    /// and non-empty, takes precedence on reads; otherwise every call reaches the parent chain.
    /// </summary>
    internal class DelegatingAliasMap : AliasMap
    {
        private FileBasedAliasMap myMapStructure;
        private AliasMap myParent;

        public DelegatingAliasMap(Entity packageEntity, AliasMap parent, String mapFileName)
        {
            String path = packageEntity.getPropertyValue("$Path");
            FileInfo file = new FileInfo(Path.Combine(path, mapFileName));
            try 
            {
                // An empty or missing file leaves myMapStructure null, making this map a pure
                // pass-through to its parent.
                if (file.Exists && file.Length > 0)
                {
                    myMapStructure = new FileBasedAliasMap(file);
                }
            }
            catch (Exception exc) 
            {
                GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, this, exc);
            }
            myParent = parent;
        }

        public string getAlias(string metaclass, string name)
        {
            if (myMapStructure != null && myMapStructure.hasAlias(metaclass, name))
            {
               return myMapStructure.getAlias(metaclass, name); 
            }
            else 
            {
                return myParent.getAlias(metaclass, name);
            }
        }

        public void setAlias(string metaclass, string name, string value)
        {
            // New aliases go to the package file only when the package has one and the parent
            // chain does not already know the name. Otherwise they land in the parent, possibly
            // all the way up in the project's map.
            if (myMapStructure == null || myParent.hasAlias(metaclass, name))
            {
                myParent.setAlias(metaclass, name, value);
            }
            else 
            {
                myMapStructure.setAlias(metaclass, name, value);
            }
        }

        public bool hasAlias(string metaclass, string name)
        {
            if (myMapStructure == null) 
            {
                return myParent.hasAlias(metaclass, name);
            }
            else 
            {
                // Both layers are asked, matching getAlias, which falls back to the parent for
                // names missing here.
                return myMapStructure.hasAlias(metaclass, name) || myParent.hasAlias(metaclass, name); 
            }
        }

        public void save() 
        {            
            if (myMapStructure != null)
            {
                myMapStructure.save();
            }
        }
    }
    
    /// <summary>
    /// Holds one alias file in memory as ordered metaclass groups, each an ordered name-to-alias
    /// table with a generated flag per entry. The file is a mapping-table element holding metaclass
    /// elements with a name attribute, each holding map-entry elements with name, alias and
    /// optional generated attributes. The file is rewritten only when setAlias changed something.
    /// </summary>
    public class FileBasedAliasMap : AliasMap
    {
        //  XML nodes and attributes
        private const String NAMES_MAP = "mapping-table";
        private const String METACLASS = "metaclass";
        private const String MAP_ENTRY = "map-entry";
        private const String NAME = "name";
        private const String ALIAS = "alias";
        private const String GENERATED = "generated";

        private FileInfo myFile;
        /// <summary>
        /// Set by every setAlias call and cleared after a save attempt.
        /// </summary>
        private bool myModified = false;
        
        /// <summary>
        /// Metaclass name to its container, for lookup; myMetaclassesList keeps first-seen order so
        /// saving reproduces the loaded order with new groups at the end.
        /// </summary>
        private Hashtable myMetaclassMap = new Hashtable();
        private ArrayList myMetaclassesList = new ArrayList();
        
        /// <summary>
        /// Non-null only while load is between a metaclass start tag and its end tag, so map
        /// entries outside any metaclass element are ignored.
        /// </summary>
        private MetaclassContainer myCurentMetaclassContainer;

        public FileBasedAliasMap(FileInfo file)
        {
            myFile = file;
            if (myFile.Exists && myFile.Length > 0) 
            {
                load();
            }
        }

        public void save()
        {
            if (myModified) 
            {
                try 
                {
                    internalSave();
                } 
                catch(Exception exc) 
                {
                    GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, this, exc);
                }
            }
        }

        public void internalSave()
        {
            XmlTextWriter writer = null;
            try 
            {
                // FileMode.Create truncates the old file, so no old bytes remain after the new XML.
                writer = new XmlTextWriter(myFile.Open(FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
                // Four-space indented output keeps the file readable and hand-editable, since load
                // accepts any layout.
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 4;
                
                writer.WriteStartElement(NAMES_MAP);
                
                int metaclassesCount = myMetaclassesList.Count;
                for (int i = 0; i < metaclassesCount; i++)
                {
                    String metaclass = (String)myMetaclassesList[i];
                    MetaclassContainer container = (MetaclassContainer)myMetaclassMap[metaclass];
                    writer.WriteStartElement(METACLASS);
                    writer.WriteStartAttribute(NAME, "");
                    writer.WriteString(metaclass);
                    writer.WriteEndAttribute();
                    container.save(writer);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();                
            }
            catch (Exception exc) 
            {
                GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, this, exc);
            }
            finally
            {
                writer.Close();
            }
            // Cleared even when writing failed, so save will not try again until another setAlias.
            myModified = false;
        }

        private void load() 
        {
            try 
            {
                FileStream fstream = myFile.OpenRead();
                XmlTextReader treader = new XmlTextReader(fstream);
                // A null resolver stops the reader from fetching external DTDs or entities
                // referenced by the file.
                treader.XmlResolver = null;
                while (treader.Read())
                {
                    switch (treader.NodeType) 
                    {
                        case XmlNodeType.Element:
                            startElement(treader);
                            break;
                        case XmlNodeType.EndElement:
                            endElement(treader.Name);
                            break;
                    }
                }
                // On a parse error the exception is logged and whatever entries were read up to
                // that point stay in the map.
                fstream.Close();
            }
            catch (Exception exc) 
            {
                GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, this, exc);
            }
        }


        public void startElement (XmlReader reader)
        {
            if (reader.Name.Equals(METACLASS))
            {
                String metaName = reader.GetAttribute(NAME);
                // A repeated metaclass element with the same name adds to the existing container
                // instead of replacing it.
                MetaclassContainer container = (MetaclassContainer)myMetaclassMap[metaName];
                if (container == null )
                {
                    container = createContainer(metaName);
                }
                myCurentMetaclassContainer = container;
            }
            if (myCurentMetaclassContainer != null && reader.Name.Equals(MAP_ENTRY))
            {
                String name = reader.GetAttribute(NAME);
                String alias = reader.GetAttribute(ALIAS);
                String generatedAtt = reader.GetAttribute(GENERATED);
                // The generated flag is true only for a case-insensitive "true"; any other value
                // or a missing attribute means false.
                bool generated = generatedAtt != null 
                    ? "true".ToLower().Equals(generatedAtt.ToLower())
                    : false;
                // Entries lacking a name or an alias are skipped.
                if (name == null || alias == null) 
                {
                    return;
                }
                myCurentMetaclassContainer.add(name, alias,generated);
            }
        }

        private MetaclassContainer createContainer(String name)
        {
            MetaclassContainer container = new MetaclassContainer();
            myMetaclassMap[name] = container;
            myMetaclassesList.Add(name);
            return container;
        }

        public void endElement (String name)
        {
            if ((name.Equals(METACLASS)))
            {
                myCurentMetaclassContainer = null;
            }
        }

        /// <summary>
        /// Ordered alias table for one metaclass group; the list fixes the save order and the
        /// hashtable gives lookups.
        /// </summary>
        private class MetaclassContainer
        {
            private ArrayList myNamesList = new ArrayList();
            private Hashtable myNamesMap = new Hashtable();
            // names marked as generated
            private Hashtable myNewNames = new Hashtable();

            /// <summary>
            /// Used while loading: a repeated name keeps its first alias and flag, and later
            /// duplicates are ignored.
            /// </summary>
            public void add(String name, String newValue, bool generated) 
            {
                if (!myNamesMap.ContainsKey(name)) 
                {
                    myNamesList.Add(name);
                    myNamesMap[name] = newValue;
                    if (generated)
                    {
                        myNewNames.Add(name, null);
                    }
                }
            }

            public bool containsName(String name)
            {
                return myNamesMap.ContainsKey(name);
            }

            public String getAlias(String name)
            {
                return (String)myNamesMap[name];
            }

            /// <summary>
            /// Unlike add, this does not check for an existing name, so callers test hasAlias first
            /// (as AliasMapper.getAlias does); a repeated name would make Hashtable.Add throw.
            /// Entries added here are saved with generated="true".
            /// </summary>
            public void addNew(String name, String newValue) 
            {
                myNamesList.Add(name);
                myNamesMap[name] = newValue;
                myNewNames.Add(name, null);
            }

            public void save(XmlWriter writer)
            {
                int count = myNamesList.Count;
                for (int i = 0; i < count; i ++)
                {
                    writer.WriteStartElement(MAP_ENTRY);
                    String name = (String)myNamesList[i];
                    String alias = (String)myNamesMap[name];                    
                    writer.WriteStartAttribute(NAME, "");
                    writer.WriteString(name);
                    writer.WriteEndAttribute();
                    writer.WriteStartAttribute(ALIAS, "");
                    writer.WriteString(alias);
                    writer.WriteEndAttribute();
                    if (myNewNames.ContainsKey(name)) 
                    {
                        writer.WriteStartAttribute(GENERATED, "");
                        writer.WriteString("true".ToLower());
                        writer.WriteEndAttribute();
                    }
                    writer.WriteEndElement();
                }
            }
        }

        public bool hasAlias(string metaclass, string name)
        {
            MetaclassContainer container = (MetaclassContainer)myMetaclassMap[metaclass];
            if (container == null)
            {
                return false;
            }
            else 
            {
                return container.containsName(name);
            }
        }

        public string getAlias(string metaclass, string name)
        {
            MetaclassContainer container = (MetaclassContainer)myMetaclassMap[metaclass];
            if (container == null)
            {
                return null;
            }
            else 
            {
                return container.getAlias(name);
            }
        }

        /// <summary>
        /// Creates the metaclass group on first use, appended after the existing groups in save
        /// order.
        /// </summary>
        public void setAlias(string metaclass, string name, string newValue)
        {
            myModified = true;
            MetaclassContainer container = (MetaclassContainer)myMetaclassMap[metaclass];
            if (container == null)
            {
                container = createContainer(metaclass);
            }
            container.addNew(name, newValue);
        }
    }
}
