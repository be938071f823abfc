/*
 * Resolves design model elements into UniqueNameDescriptor objects for the generic find logic.
 * FindElement maps a uin to a design element, loading its diagram branch when the first lookup
 * fails, and works out the model element that scopes it. It builds a
 * DesignUniqueNameDescriptorAdapter only when that scope is an Entity. FindElementByFqn searches
 * the given scopes, or all root packages, for an element whose qualified name matches.
 * bindModelElement binds a new entity to the model and adds a folder watcher when the entity maps
 * to a design package.
 */
using System.Collections.Generic;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using UinHelper = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.Package;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class FindDesignElementPerformer : BasicFindElementPerformer
    {
        /// <summary>
        /// Returns null when the element is still missing after its branch is loaded, when no scope
        /// is found or the scope is not an Entity, and when a package fails validatePackage.
        /// </summary>
        protected override UniqueNameDescriptor FindElement(string uin)
        {
            string uid = UinHelper.getUid(uin);
            DesignUniqueNameDescriptorAdapter result = null;
            IDSElement dsElem = null;
            IDSElement parent = null;
            Element scope = null;

            // Only a failed lookup triggers loadDiagramBranch; the second lookup then sees the
            // loaded elements.
            if ((dsElem = DesignModelAccess.Model.FindByUid(uid))==null)
            {
                loadDiagramBranch(uin);
                // try to search it in new space
                dsElem = DesignModelAccess.Model.FindByUid(uid);
            }

            if ( dsElem != null )
            {
                if ( dsElem is IDSDiagram )
                {
                    // A diagram's scope is the model element found from its parent's Uid.
                    scope = ModelAccess.getInstance().findElement(dsElem.Parent.Uid);
                }
                else if ( dsElem is IDSPackage )
                {
                    // Packages without a parent are roots and take the whole model as their scope.
                    parent = dsElem.Parent;
                    if ( parent != null )
                    {
                        scope = ModelAccess.getInstance().findElement( parent.Uid );
                    }
                    else
                    {
                        scope = ModelAccess.getInstance();
                    }

                }
                else
                {
                    // Every other element is treated as a diagram element, and the cast throws for
                    // any other IDSElement kind. Elements without a Parent fall back to their
                    // Storage.
                    var dsDiagramElem = (IDSDiagramElement)dsElem;
                    parent = dsDiagramElem.Parent;
                    if ( parent == null )
                    {
                        parent = dsDiagramElem.Storage;
                    }
                    string metaclass = null;
                    if((metaclass = dsElem.getProperty("$metaclass")) != null)
                    {
                        // A dependency link placed directly on a default diagram is scoped by its
                        // source element instead of its container. If that lookup finds nothing,
                        // the general lookup below still runs.
                        if(metaclass == "Dependency Link" || metaclass == "Dependency20")
                        {
                            if ( parent is IDSDiagram && parent.getProperty("$defaultDiagram") != null )
                            {
                                scope = ModelAccess.getInstance().findElement( dsDiagramElem.getSource() );
                            }
                        }
                    }
                    if(scope == null)
                    {
                        scope = ModelAccess.getInstance().findElement( UinHelper.getUin( parent.Uid ) );
                    }
                }

                if ( scope != null && scope is Entity )
                {
                    string metaclass = getMetaclass( dsElem );

                    if ( dsElem is IDSDiagram )
                    {
                        result = new DesignUniqueNameDescriptorAdapter(dsElem,  metaclass, dsElem.getProperty("$name"), scope.getUniqueName().getUin() );

                        // notify the element that it is default diagram and thus default source element can be used in source-only diagrams
                        if(dsElem.getProperty("$defaultDiagram") != null)
                        {
                            result.setAutoSourceId( scope.getUniqueName().getID() );
                        }
                    }
                    else if ( dsElem is IDSPackage )
                    {
                        if(validatePackage((IDSPackage)dsElem, (Entity)scope)) // folder and package in model should have the same name
                            result = new DesignUniqueNameDescriptorAdapter(dsElem, metaclass, dsElem.getProperty("$name"), scope.getUniqueName().getUin()); 
                        else
                            result = null; // folder and package names are mismatch or folder should not be modeled
                    }
                    else
                    {
                        result = new DesignUniqueNameDescriptorAdapter(dsElem, metaclass, dsElem.getProperty("$name"), scope.getUniqueName().getUin() );
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Non-library packages always pass. A library package passes only when its $name equals
        /// the name of a namespace directly under the parent's SCI namespace; if the parent has no
        /// SciNamespace, the package fails.
        /// </summary>
        private bool validatePackage(IDSPackage package, Entity parent)
        {
            bool result = false;
            if(package.IsLibrary)
            {
                var parentAsSciElement = SciHelperAccess.SciHelper.FindSciElement( parent ) as SciNamespace;

                if ( parentAsSciElement != null)
                {
                    foreach(SciNamespace sciElement in parentAsSciElement.Namespaces)
                    {
                        if(sciElement.Name == package.getProperty("$name"))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Adds every root package of the design model, in GetRoots order.
        /// </summary>
        private void fillInAllProjects(List<IDSElement> list)
        {
            foreach ( IDSPackage pckg in DesignModelAccess.Model.GetRoots() )
            {
                list.Add( pckg );
            }
        }

        /// <summary>
        /// Scopes are searched in the order given, and the first match wins. A null or empty array
        /// expands to all root packages, and so does each null or Model entry, so several such
        /// entries add the roots more than once. Returns null when nothing matches.
        /// </summary>
        protected override UniqueNameDescriptor FindElementByFqn( string fqn, Element[] scopes )
        {
            List<IDSElement> sourceList = new List<IDSElement>();

            if ( scopes == null || scopes.Length == 0 )
            {
                fillInAllProjects( sourceList );
            }
            else
            {
                IDSElement dsElement;

                foreach ( Element element in scopes )
                {
                    if ( element != null && !(element is Model))
                    {
                        dsElement = DMPerformerUtil.FindDSElement( element );
                        sourceList.Add( dsElement );
                    }
                    else
                    {
                        fillInAllProjects( sourceList );
                    }
                }
            }
            {
                IDSElement result = null; 
                foreach ( IDSElement element in sourceList )
                {
                    if ( ( result = findInScope( element, fqn ) ) != null )
                    {
                        break;
                    }
                }

                if ( result == null )
                    return null;

                return new DesignUniqueNameDescriptorAdapter( result );
            }
        }

        /// <summary>
        /// Delegates to DSUtils.Find with a predicate that compares fqn to each candidate's
        /// qualified name from UinHelper.
        /// </summary>
        private IDSElement findInScope( IDSElement parent, string fqn )
        {
            
                return DSUtils.Find( parent, element => fqn == UinHelper.getQualifiedName( element ) );
                
        }

        /// <summary>
        /// A package without a parent is reported as "Project"; every other element uses its
        /// $metaclass property.
        /// </summary>
        protected string getMetaclass( IDSElement dsElement )
        {
            string metaclass = null;
            if ( dsElement is IDSPackage && dsElement.Parent == null )
            {
                metaclass = "Project";
            }
            else
            {
                metaclass = dsElement.getProperty( "$metaclass" );
                // A package read from its folder holds no metaclass until its parent's children
                // are listed (ChildPackagesPerformer names it "Package"), as after a Redo of New.
                if ( metaclass == null && dsElement is IDSPackage )
                {
                    metaclass = "Package";
                }
            }
            return metaclass;
        }

        /// <summary>
        /// The entity's uin is passed as is to FindByUid. Only when it resolves to a design package
        /// is that package's folder path watched for this entity.
        /// </summary>
        protected override void bindModelElement(Entity newEntity)
        {
            DMPerformerUtil.BindWithModel( newEntity );

            // add file system folder watcher
            IDSPackage dsPackage = DesignModelAccess.Model.FindByUid( newEntity.getUniqueName().getUin() ) as IDSPackage;
            if ( dsPackage != null )
            {
                FolderWatcher.Instance.addFolder( dsPackage.Path, newEntity );
            }
        }

        // template entity cannot exist without parent but if we use reference collection we have no such check
        // so try to handle the case
        private Entity createEntityTemplate( IDSElement wrappee, string metaclass, ref Entity parent )
        {

            Entity template = parent.getModel().createEntityTemplate();
            template.setObjectPropertyValue("DSElement", wrappee);

            if ( wrappee is IDSDiagramElement )
            {
                IDSDiagramElement dsDiagramElem = (IDSDiagramElement)wrappee;
                string sourceId = dsDiagramElem.getSource();
                string destId = dsDiagramElem.getDestination();

                if ( sourceId != null && destId != null )
                {
                    Element source = ModelAccess.getInstance().findElement(UinHelper.getUin(sourceId));
                    Element dest = ModelAccess.getInstance().findElement(UinHelper.getUin(destId));
                    if(source != null && dest != null)
                    {
                        if ( parent is ReferenceCollection && metaclass == "Dependency Link" )
                        {
                            parent = source as Entity;
                        }

                        template.setPropertyValue("Source", source.getUniqueName().getID().ToString());
                        template.setPropertyValue("Destination", dest.getUniqueName().getID().ToString());
                    }
                }
            }
            return template;
        }

        private void loadDiagramBranch(string puin)
        {
            DesignModelAccess.Model.LoadDiagramBranch( puin, false );
        }
    }
}
