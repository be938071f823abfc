using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignPatterns.MetaInfo;
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Core.Code;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Utils
{
    public class PatternHelper
    {
        /// <summary>
        /// Returns the "$registrationClass" property of an entity or of the entity behind a
        /// reference; any other element or null gives an empty string.
        /// </summary>
        public static string GetContainerShapetype(Element objElement)
        {
            string sShapetype = "";   
            if (objElement != null)
            {
                if (objElement is Entity)
                {
                    sShapetype = ((Entity)objElement).getPropertyValue("$registrationClass");
                }
                else if (objElement is Reference)
                {
                    sShapetype = GetContainerShapetype(((Reference)objElement).getEntity());
                }
            }
            return sShapetype;
        }

        /// <summary>
        /// Returns an empty string when the element is null or no enclosing diagram is found.
        /// </summary>
        public static string GetContainerDiagram(Element objElement)
        {
            string sShapetype = "";
            if (objElement != null)
            {
                ReferenceCollection objDiagramReference = FindDiagramForElement(objElement);
                if (objDiagramReference != null)
                {
                    sShapetype = objDiagramReference.getPropertyValue("$registrationClass");
                }
            }
            return sShapetype;
        }

        /// <summary>
        /// Finds the enclosing diagram reference collection for the given element.
        /// </summary>
        /// <param name="objElement">The element to be searched for.</param>
        /// <returns>The first enclosing diagram reference collection, according to the 
        /// load path order, or null if not found.</returns>
        public static ReferenceCollection FindDiagramForElement(Element objElement)
        {
            return FindDiagramForElement(objElement, true);
        }

        /// <summary>
        /// Finds the enclosing diagram reference collection for the given element.
        /// </summary>
        /// <param name="objElement">The element to be searched for.</param>
        /// <param name="blnFirstCall">Hint for first call.</param>
        /// <returns>The first enclosing diagram reference collection, according to the 
        /// load path order, or null if not found.</returns>
        protected static ReferenceCollection FindDiagramForElement(Element objElement, bool blnFirstCall)
        {
            ReferenceCollection objDiagram = null;

            // A reference collection is taken to be the diagram itself and is returned unchanged.
            if (objElement is ReferenceCollection) // if already a reference collection, return it
                return objElement as ReferenceCollection;

            if (objElement is Entity)
            {
                Entity entity = objElement as Entity;
                // On the first call the search starts at the parent, so the element's own
                // reference collections are not searched.
                if (blnFirstCall)
                {
                    // if first call and the element is an entity, start with its parent.
                    Entity parent = objElement.getParent();
                    if (parent == null)
                    {
                        // if entity itself is the first project or namespace entity then
                        // take the entity instead of its parent, because if there is 
                        // no parent in the model. However, due to the blnFirstCall flag
                        // the parent call will return itself once
                        parent = entity;
                    }                    
                    objDiagram = FindDiagramForElement(parent, false);
                }
                else
                {
                    // use model search helper to find contained entity, in cases
                    // where we have a polymorphous invocation.
                	Entity containedEntity = ModelSearchHelper.GetEntity(objElement);
                    string sContainerShapetype = ((PropertyMap)containedEntity).getPropertyValue("$registrationClass");
                    // Only project and namespace containers are searched for a default class
                    // diagram; other entities pass the search up to their parent.
                    if ("Project".Equals(sContainerShapetype) 
                     || "rc:Namespace".Equals(sContainerShapetype)
                     || "rc:design:Namespace".Equals(sContainerShapetype)
                     || "rc:design:Namespace20".Equals(sContainerShapetype))
                    {
                        // evaluate this entity
                        Entity objEntity = objElement as Entity;
                        // iterate over child reference collections
                        ReferenceCollectionEnumeration objRefEnum = objEntity.childReferenceCollections();
                        // If a namespace has no default class diagram, the result is null and the
                        // search does not go further up.
                        while (objRefEnum.hasMoreElements())
                        {
                            // retrieve next reference collection element
                            ReferenceCollection objRefCoul = objRefEnum.next();
                            // get its shapetype
                            string sShapetype = ((PropertyMap)objRefCoul).getPropertyValue("$registrationClass");
                            // test if it's a default diagram
                            if (SourceMetaclasses.IsDefaultClassDiagram(sShapetype))
                            {
                                objDiagram = objRefCoul;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // try the element's parent instead
                        Entity objParent = objElement.getParent();
                        // At the top the parent is null, which matches no branch and returns null.
                        objDiagram = FindDiagramForElement(objParent, false);
                    }
                }
            } 
            else if (objElement is Reference)
            {
                // A reference is resolved to its entity and keeps the first-call flag.
                objDiagram = FindDiagramForElement(((Reference)objElement).getEntity(), blnFirstCall);
            }
            return objDiagram;
        }
    }


}
