/*
 * Decides whether an association link may be created and adds extra rules for aggregation links.
 * The constructor fills a table that maps each client metaclass to the supplier metaclasses it may
 * aggregate. CanCreate first takes the base result. For "aggregation" and "aggregationByValue"
 * templates it then checks the two ends against that table and the component interface rule, and
 * finally checks the parent and destination by metaclass and stereotype. Other link kinds keep the
 * base result.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 

    public class AssociationLinkCreatePerformer : DMCreateLinkPerformer
    {
        /// <summary>
        /// Maps a client metaclass to an array of allowed supplier metaclasses; filled only through
        /// AddAggregationLinkInfo.
        /// </summary>
        private Hashtable aggrLinkInfo = new Hashtable();

        public AssociationLinkCreatePerformer()
        {
            // Object may aggregate Object; Component may aggregate Component or Object.
            AddAggregationLinkInfo("Object", new string[] {"Object"}); 
            AddAggregationLinkInfo("Component", new string[] {"Component",  		//formal
                                                                                  "Object"}); //actual
        }

        protected override bool CanCreate(Entity parent,
                                          string childMetaclass,
                                          Entity template,
                                          Entity source,
                                          Entity destination)
        {
            bool canCreate = base.CanCreate(parent, childMetaclass, template, source, destination);
            if (!canCreate)
            {
                return false;
            }

            // Only templates whose @link is "aggregation" or "aggregationByValue" get the checks
            // below; any other value returns the base result unchanged.
            String link = getTemplateElementProperty(template, "@link");
            if (link == "aggregation" || link == "aggregationByValue")
            {
                // With both ends known, the ends must match the table and neither may be a
                // component interface. With an end missing, only the parent is checked, so a null
                // parent or an interface parent refuses.
                if ((null != destination) && (null != source))
                {
                    canCreate = CheckParticipants((Element)source, (Element)destination);
                }
                else
                {
                    canCreate = CheckForComponentInterface( parent );
                }
            }
            if (!canCreate)
            {
                return false;
            }

            // Second stage: the client is taken from the parent, not from the source argument, and
            // is checked against the destination's metaclass and stereotype. Examples: a plain
            // Component to a Node is refused, a plain Component to an Object passes, and an Object
            // to a Component or Node is refused.
            if (("aggregationByValue".Equals(link)) || ("aggregation".Equals(link)))
            {
                //now validate the destination/source in context of the link type
                Element srcEntity = ModelSearchHelper.GetEntity((Element)parent);
                Element dstEntity = ModelSearchHelper.GetEntity((Element)destination);

                //third pre-condition : actual OK, apply check rules 
                if (null != dstEntity)
                { 
                    String srcMetaclass = srcEntity.getUniqueName().getMetaclass();
                    String srcStereotype = ((PropertyMap)srcEntity).getPropertyValue(
                                                                        "@stereotype" );
                    String dstMetaclass = dstEntity.getUniqueName().getMetaclass();
                    String dstStereotype = ((PropertyMap)dstEntity).getPropertyValue(
                                                                        "@stereotype" );
                    // When parent and destination resolve to the same entity, none of the
                    // metaclass rules below apply.
                    if( srcEntity != dstEntity )
                    {
                        if( "Component".Equals( srcMetaclass ) )
                        {
                            if( "interface".Equals( srcStereotype )
                             && ( !"Component".Equals( dstMetaclass )
                               || !"interface".Equals( dstStereotype ) ) )
                                canCreate = false;
                            else if( "Node".Equals( dstMetaclass ) )
                                canCreate = false;
                            else
                                if( "Component".Equals( dstMetaclass ) )
                                    if( "interface".Equals( dstStereotype ) )
                                        canCreate = false;
                        }
                        else if ("Object".Equals( srcMetaclass ))
                        {
                            if( "Component".Equals( dstMetaclass )
                            || "Node".Equals( dstMetaclass ) )
                                canCreate = false;
                        }
                    }
                }
            }

            return canCreate;
        }

        /// <summary>
        /// A second call for the same client replaces its supplier list rather than adding to it.
        /// </summary>
        protected void AddAggregationLinkInfo(String client, String[] suppliers)
        {
            aggrLinkInfo[client] = suppliers;
        }

        /// <summary>
        /// Linear search of the client's supplier list; a client with no entry gives false.
        /// </summary>
        protected bool CheckParticipants(String client, String supplier)
        {
            bool canCreate = false;
            String[] suppliers = aggrLinkInfo[client] as String[];
            if (null != suppliers)
            {
                // found a match for tail  -> find the corresponding head
                for (int i = 0; i < suppliers.Length; i++)
                {
                    if (suppliers[i] == supplier)
                    {
                        canCreate = true;
                        break;
                    }
                }
            }
            return canCreate;
        }

        /// <summary>
        /// Example: Component to Object passes, because Component's list holds Object; Object to
        /// Component fails, because Object's list holds only Object.
        /// </summary>
        protected bool CheckParticipants(Element client,  Element supplier)
        {
            bool canCreate = false;
            // the link relationship should be between same kind of elements
            if (CheckForComponentInterface(supplier) && CheckForComponentInterface(client))
            {
                canCreate = CheckParticipants(client.getUniqueName().getMetaclass(),
                                              supplier.getUniqueName().getMetaclass());
            }
            return canCreate;
        }

        /// <summary>
        /// False for a null element or a Component stereotyped "interface"; true for everything
        /// else.
        /// </summary>
        protected bool CheckForComponentInterface(Element element)
        {
            bool canCreate = false;
            if ( element != null )
            {
                String metaclass = element.getUniqueName().getMetaclass();
                String stereotype = ((PropertyMap)element).getPropertyValue(
                                                        "@stereotype" );
                canCreate = !( "Component" == metaclass 
                             && "interface" == stereotype );
            }

            return canCreate;
        }
    }
}
