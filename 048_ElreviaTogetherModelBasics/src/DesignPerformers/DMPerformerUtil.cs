/*
 * Helpers for design-model performers that copy, place and move diagram elements and keep links
 * and their design-store counterparts in step. Elements are matched to the design store by numeric
 * ID first and by a UID derived from their UIN second, and moves and link rewrites go through that
 * store. Templates carry an "ElementProperties" hashtable that the Get…Template methods fill and
 * setPropertiesFromTemplate applies, plus "Location" and "anchorBefore"/"anchorAfter" values read
 * by the placement and move methods. Clipboard buffers map old IDs to created IDs, so copy and
 * link resolution assume the copies already exist. Most property writes swallow VetoException one
 * property at a time, so a partial copy does not abort the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.IO;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	public class DMPerformerUtil
	{
        /// <summary>
        /// Characters that isValidNamespaceName rejects anywhere in a name; a leading digit is
        /// rejected separately through DIGITS.
        /// </summary>
        private static readonly char[] INVALID_NAMESPACENAME_CHARS = (".;,#$%^&*()-+=`~!][}{\\|\"/:").ToCharArray();
        private const string DIGITS = "0123456789";

        public static bool IsShortcut(Reference reference)
        {
            // AddShortcut sets this property on every reference it creates, so its mere presence
            // marks a shortcut, whatever its value.
            return reference.hasProperty("$imported");
        }

        public static bool IsTrueValue(string propValue)
        {
            // Matching is exact and case-sensitive, so null, "false", "False" and "0" give false
            // while any other text, including "FALSE" or "no", gives true.
            return propValue != null
                && !propValue.Equals("false")
                && !propValue.Equals("False")
                && !propValue.Equals("0");
        }

        public static void CopyShortcutProperies(Reference newRef, Reference oldRef, bool bRecursively)
        {
            // Recursive calls pass the matched old child, which is null when no old child shares
            // the ID, so this guard also ends recursion for unmatched children.
            if (newRef == null || oldRef == null) return;

            // The "location_set_by_user" flag is never carried over from the old reference.
            CopyDesignProperies(newRef, oldRef, "location_set_by_user");
            if (!bRecursively) return;

            // Old children are indexed by their entity ID so that each new child can find its
            // counterpart; the two references are expected to show the same entities.
            Hashtable hash = new Hashtable(); 

            ReferenceEnumeration e1 = oldRef.references();
            Reference r1;
            while (e1.hasMoreElements())
            {
                r1 = e1.next();
                hash[r1.getEntity().getUniqueName().getID()] = r1;
            }

            ReferenceEnumeration e2 = newRef.references();
            while (e2.hasMoreElements())
            {
                Reference r2 = e2.next();
                // The lookup uses the new child's own entity ID, so a match only happens when both
                // trees refer to the same entity.
                Reference r = hash[r2.getEntity().getUniqueName().getID()] as Reference;
                CopyShortcutProperies(r2, r, true);
            }
        }
        
        /// <summary>
        /// Reads the "ElementProperties" hashtable that GetAssociationLinkTemplate,
        /// GetDependencyLinkTemplate and GetTemplateForStereotype store on a template, and writes
        /// each pair onto the element.
        /// </summary>
        public static void setPropertiesFromTemplate(Element element, Element template)
        {
            if (template == null) return;
            Hashtable elementProperties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
            if (elementProperties == null) return;

            System.Collections.IDictionaryEnumerator epEnum = elementProperties.GetEnumerator();
            while (epEnum.MoveNext())
            {
                string key = epEnum.Key as string;
                string propValue = epEnum.Value as string;
                // Entries whose key or value is not a string are skipped, as are keys that are
                // empty or only whitespace.
                if ((key != null) && (propValue != null))
                {
                    if (key.Trim().Length > 0)
                    {
                        {
                            try
                            {
                                element.setPropertyValue(key, propValue);
                            }
                            catch (VetoException)
                            {
                                // one property was unsuccessful doesn't mean all fail
                            }
                        }
                    }
                }
            }
        }

        public static void BindWithModel(Element element)
        {
            // The design-store element is found by the UID derived from the UIN, then stamped with
            // the model element's current numeric ID so that later FindById lookups succeed.
            IDSElement dsel = DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(element.getUniqueName().getUin()));
            if (dsel != null)
                dsel.Id = element.getUniqueName().getID();
        }

        public static IDSElement FindDSElement(Element element)
        {
            IDSElement ds = null;
            if (element != null)
            {
                IDSModel model = DesignModelAccess.Model;
                // The ID lookup comes first; the UID lookup covers design elements whose Id has
                // not been bound yet.
                ds = model.FindById(element.getUniqueName().getID());
                if (ds == null)
                {
                    string uin = element.getUniqueName().getUin();
                    ds = model.FindByUid(DSUtils.UinHelper.getUid(uin));
                }
            }

            return ds;
        }

        /// <summary>
        /// Joins the names of the enclosing package and project entities with the directory
        /// separator, which 003's relativeSolutionPathToAbsoluteModelPath splits it by. For project
        /// P containing package a with package b, the result is "P\a\b" on Windows, "P/a/b" on Linux. Any
        /// other metaclass yields null and ends the chain.
        /// </summary>
        public static string GetProjectPackagePath(Entity entity)
        {
            string result = null;
            if (entity == null)
                return null;

            string metaclass = entity.getUniqueName().getMetaclass();
            if (("Package".Equals(metaclass)) || ("Project".Equals(metaclass)))
            {
                result = entity.getUniqueName().getName();
                if (result != null)
                {
                    string parentPackagePath = GetProjectPackagePath(entity.getParent());
                    if (parentPackagePath != null)
                        result = parentPackagePath + Path.DirectorySeparatorChar + result;
                }
            }
            return result;
        }


        #region set location

        /// <summary>
        /// invoke this function after added to diagram
        /// </summary>
        public static void SetElementLocation(Entity entity, ReferenceCollection rc, Entity template)
        {
            if (entity != null)
            {
                // When no collection is passed, the diagram found for the entity is used; without
                // either, or without a top-level reference to the entity, nothing is moved.
                ReferenceCollection refColl = rc != null ? rc : ModelSearchHelper.FindDiagramForEntity(entity, true) as ReferenceCollection;
                if (refColl != null)
                {
                    Reference reff = FindReference(entity, refColl);
                    if (reff != null)
                    {
                        SetElementLocation(reff, template);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first reference to the entity that sits directly in the collection, so
        /// references nested inside other nodes are ignored; null when none exists.
        /// </summary>
        private static Reference FindReference(Entity entity, ReferenceCollection rc)
        {
            Reference reference = null;
            ReferenceEnumeration refEnum = rc.FindReferencesForOrigin(entity, rc.AcceptEntityReferences);
            while (refEnum.hasMoreElements())
            {
                Reference elem = refEnum.next();
                if (elem.getParentReference() == rc)
                {
                    reference = elem;
                    break;
                }
            }
            return reference;
        }

        public static Reference AddShortcut(ReferenceCollection objRc, Entity objNewElement)
        {
            Reference objRef = null;
            if ((objRc != null) && (objNewElement != null))
            {
                Reference objNewRef = ModelAccess.getInstance().createReferenceTemplate();
                // true.ToString() gives "True", and the property's presence is what IsShortcut
                // checks.
                objNewRef.setPropertyValue("$imported", true.ToString());

                try
                {
                    // Returns null when the collection refuses the reference or vetoes the add.
                    if (objRc.canAddReference(objNewElement, objNewRef))
                    {
                        objRef = objRc.addReference((Entity)objNewElement, objNewRef);
                    }
                }
                catch (VetoException)
                {
                }
            }
            return objRef;
        }

        public static void SetElementLocation(Reference reff, Entity template)
        {
            // The base point is ignored on this path because relativeBasePoint is false, so the
            // template location is taken as the element's absolute position.
            SetElementLocation(reff, template, new Point(0), false);
        }

        /// <summary>
        /// Shifts every stored link point by the template location minus the base point; without a
        /// Point-valued "Location" on the template the link is left untouched.
        /// </summary>
        public static void AdjustLinkPoints(Reference link, Entity template, Point basePoint)
        {
            Point p = new Point(0, 0);
            bool hasLocation = false;
            int offsetX = 0;
            int offsetY = 0;
            if (template != null)
            {
                object locationValue = template.getObjectPropertyValue("Location");
                if (locationValue is Point)
                {
                    p = (Point)locationValue;
                    hasLocation = true;

                    offsetX = p.X - basePoint.X;
                    offsetY = p.Y - basePoint.Y;
                }
            }

            if (hasLocation)
            {
                try
                {
                    ArrayList points = new ArrayList();
                    string refPoints = link.getPropertyValue("LinkPoints");
                    if (refPoints == null)
                    {
                        return;
                    }
                    string[] strPoints = refPoints.Split(",".ToCharArray());
                    // At least three points and an even count are needed; "0,0,5,5" or an
                    // odd-length list leaves the link unchanged.
                    if (strPoints.Length < 6 || (strPoints.Length % 2) != 0)
                    {
                        return;
                    }

                    // With template location (50,40) and base (10,10) the offset is (40,30), so
                    // "0,0,5,5,10,10" becomes (40,30),(45,35),(50,40).
                    for (int i = 0; i < strPoints.Length - 1; i += 2)
                    {
                        points.Add(new Point(int.Parse(strPoints[i]) + offsetX, int.Parse(strPoints[i + 1]) + offsetY));
                    }

                    DesignPropUtil.SaveReferencePoints(link, points);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// setPropertyValue("bounds", bounds)
        /// </summary>
        public static void SetElementLocation(Reference reff, Entity template, Point basePoint)
        {
            SetElementLocation(reff, template, basePoint, true);
        }
        /// <summary>
        /// Without a template location, an element with no parent reference or directly on the
        /// diagram is moved to (0,0) with its size kept; nested elements keep their bounds.
        /// </summary>
        private static void SetElementLocation(Reference reff, Entity template, Point basePoint, bool relativeBasePoint)
        {
            // A reference collection is a diagram itself and has no bounds to move.
            if (reff is ReferenceCollection)
            {
                return;
            }

            Point location = new Point(0, 0);
            bool hasLocation = false;
            if (template != null)
            {
                object locationValue = template.getObjectPropertyValue("Location");
                if (locationValue is Point)
                {
                    location = (Point)locationValue;
                    hasLocation = true;
                }
            }

            if (hasLocation)
            {
                Reference parentr = reff.getParentReference();
                Rectangle parentr_bounds = BoundsUtil.createPositionsFromBounds(parentr.getPropertyValue("bounds"));
                Rectangle bounds = BoundsUtil.createPositionsFromBounds(reff.getPropertyValue("bounds"));
                reff.getReferenceCollection().getUniqueName().getID();

                // When the parent is drawn as a node, its child offset replaces the parent's
                // stored bounds as the origin that the new position is measured from.
                IDiagramDrawing diag = DiagramDrawingManagerAccess.Manager.getDiagram(reff.getReferenceCollection());
                if (diag != null)
                {
                    IDiagramNode node = diag.getDiagramElement(parentr.getUniqueName().getID()) as IDiagramNode;
                    if (node != null)
                    {
                        Point p = node.getChildOffset(reff);
                        parentr_bounds = new Rectangle(p, new Size(0, 0));
                    }
                }

                int offsetX = 0; //new location
                int offsetY = 0; //new location
                // In relative mode the element keeps its distance from the base point: bounds
                // (100,100), location (300,200), base (50,50) and parent origin (20,10) give
                // offset (230,140) and a new position of (330,240).
                if (relativeBasePoint)
                {
                    offsetX = location.X - basePoint.X - parentr_bounds.X;
                    offsetY = location.Y - basePoint.Y - parentr_bounds.Y;
                }
                else
                {
                    // Here bounds cancel out, so the new position is the location minus the parent
                    // origin: location (300,200) with parent origin (20,10) lands at (280,190).
                    offsetX = location.X - bounds.X - parentr_bounds.X;
                    offsetY = location.Y - bounds.Y - parentr_bounds.Y;
                }

                Rectangle newbounds = new Rectangle(bounds.X + offsetX, bounds.Y + offsetY, bounds.Width, bounds.Height);
                {
                    try
                    {
                        reff.setPropertyValue("bounds", BoundsUtil.createBoundsFromPositions(newbounds));
                    }
                    catch (VetoException)
                    {
                    }
                }
            }
            else
            {
                Reference parentr = reff.getParentReference();
                if (parentr == null || parentr is ReferenceCollection)
                {
                    Rectangle bounds = BoundsUtil.createPositionsFromBounds(reff.getPropertyValue("bounds"));
                    bounds.Location = Point.Empty;
                    {
                        try
                        {
                            reff.setPropertyValue("bounds", BoundsUtil.createBoundsFromPositions(bounds));
                        }
                        catch (VetoException)
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the top-left corner of the area covered by all Reference elements in the array;
        /// other element kinds are skipped, and with no references the result is (0,0).
        /// </summary>
        public static Point CalculateBasePoint(Element[] elements)
        {
            int minTop = 0, minLeft = 0, maxBottom = 0, maxRight = 0;
            // Despite its name, this flag is true while no bounds have been seen yet, so the first
            // reference seeds all four extremes.
            bool minMaxInitialized = true;
            foreach (Element element in elements)
            {
                if (element is Reference)
                {
                    Rectangle r = BoundsUtil.createPositionsFromBounds(element.getPropertyValue("bounds"));

                    if (minMaxInitialized)
                    {
                        minTop = r.Top;
                        minLeft = r.Left;
                        maxBottom = r.Bottom;
                        maxRight = r.Right;
                        minMaxInitialized = false;
                    }
                    else
                    {
                        if (r.Top < minTop)
                        {
                            minTop = r.Top;
                        }
                        if (r.Left < minLeft)
                        {
                            minLeft = r.Left;
                        }
                        if (r.Bottom > maxBottom)
                        {
                            maxBottom = r.Bottom;
                        }
                        if (r.Right > maxRight)
                        {
                            maxRight = r.Right;
                        }
                    }
                }
            }
            // Rectangles at (10,20) and (5,30) give the base point (5,20).
            return new Point(minLeft, minTop);
        }
        #endregion

        #region copy properties
        public static void CopyMainProperies(Entity newEntity, Entity oldEntity)
        {
            CopyMainProperies(newEntity, oldEntity, false, null);
        }

        public static void CopyMainProperies(Entity newEntity, Entity oldEntity, bool skipName)
        {
            CopyMainProperies(newEntity, oldEntity, skipName, null);
        }

        public static void CopyMainProperies(Entity newEntity, Entity oldEntity, string[] propertyNamesToSkip)
        {
            CopyMainProperies(newEntity, oldEntity, false, propertyNamesToSkip);
        }

        /// <summary>
        /// Copies every non-empty property of the old entity onto the new one, apart from those
        /// named in propertyNamesToSkip and, when skipName is set, "$name".
        /// </summary>
        public static void CopyMainProperies(Entity newEntity, Entity oldEntity, bool skipName, string[] propertyNamesToSkip)
        {
            Hashtable copiedMultiNames = new Hashtable();
            PropertyEnumeration propEnum = oldEntity.properties();
            while (propEnum.hasMoreElements())
            {
                Property prop = propEnum.next();
                string name = prop.getName();
                if (propertyNamesToSkip != null && Array.IndexOf(propertyNamesToSkip, name) >= 0) continue;

                string value = prop.getValue();
                if (value == null || value.Length == 0) continue;

                try
                {
                    switch (name)
                    {
                        case "$name":
                            if (skipName) break;
                            newEntity.setPropertyValue(name, value);
                            break;
                        // Supertypes that the old entity already reaches through an owned
                        // generalization or implementation link are removed, so only those written
                        // as text alone are copied.
                        case "$ExtendsText":
                            newEntity.setPropertyValue(name, GetNotExistedInheritedElementsList(oldEntity, value, new string[] { "Generalization Link", "Generalization20" }));
                            break;
                        case "$ImplementsText":
                            newEntity.setPropertyValue(name, GetNotExistedInheritedElementsList(oldEntity, value, new string[] { "Implementation Link", "Implementation20" }));
                            break;
                        // These properties can occur several times, so all their values are added
                        // the first time the name comes up and later occurrences of the same name
                        // are skipped.
                        case "@url":
                        case "@stereotype":
                            if (copiedMultiNames.ContainsKey(name)) break;
                            copiedMultiNames[name] = true;
                            PropertyEnumeration pEnum = oldEntity.properties(name);
                            while (pEnum.hasMoreElements())
                            {
                                Property p = pEnum.next();
                                newEntity.addProperty(name, p.getValue());
                            }
                            break;
                        // Link ends, behavior and interface references are not copied.
                        case "$Client":
                        case "$Supplier":
                        case "$behavior":
                        case "provided_interface":
                        case "required_interface":
                            break;
                        default:
                            if (value != null) newEntity.setPropertyValue(name, value);
                            break;
                    }
                }
                catch (VetoException)
                {
                    // one property was unsuccessful doesn't mean all fail
                }
            }
        }

        // Gets the not existed inherited elements list as string, e.g. "Foo,Bar"
        private static string GetNotExistedInheritedElementsList(Entity parent, string inheritList, string[] metaclasses)
        {
            if (inheritList == null || inheritList.Trim().Length == 0) return null;

            Hashtable hashFullName = new Hashtable();
            Hashtable hashShortName = new Hashtable();

            EntityEnumeration enumer = parent.childEntities();
            while (enumer.hasMoreElements())
            {
                Entity entity = enumer.next();
                foreach (string metaclass in metaclasses)
                {
                    // Every child entity of a listed metaclass must be a Link, or the cast throws.
                    if (entity.getUniqueName().getMetaclass() == metaclass
                        && ((Link)entity).Destination != null)
                    {
                        string dest = ((Link)entity).Destination.getPropertyValue("$qualified_name");
                        if (dest != null)
                        {
                            hashFullName[dest] = entity ;
                            string sname = dest;
                            // A null namespace turns this prefix into ".", which a qualified name
                            // seldom starts with, so the short name then stays equal to the full
                            // name.
                            string prefix = ((Link)entity).Destination.getPropertyValue("$Namespace") + ".";  
                            if (dest.StartsWith(prefix))
                            {
                                sname = dest.Substring(prefix.Length);
                            }
                            hashShortName[sname] = entity ;
                        }
                        break;
                    }
                }
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // With a link to "A.Foo" in namespace "A", the list "A.Foo, Bar" and the list
            // "Foo,Bar" both give "Bar".
            foreach (string tempBuf in inheritList.Split(",".ToCharArray()))
            {
                string s = tempBuf.Trim();

                Entity entity = hashFullName[s] as Entity;
                if (entity == null)
                    entity = hashShortName[s] as Entity;
                if (entity == null)
                {
                    sb.Append(s);
                    sb.Append(",");
                }
            }
            if (sb.Length > 0)
            {
                // Drops the trailing comma left by the last appended name.
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public static void CopyDesignProperies(Reference newRef, Reference oldRef)
        {
            // A null params array means no names are skipped.
            CopyDesignProperies(newRef, oldRef, null);
        }

        public static void CopyDesignProperies(Reference newRef, Reference oldRef, params string[] propertyNamesToSkip)
        {
            if (newRef != null && oldRef != null)
            {
                PropertyEnumeration propEnum = oldRef.properties();
                while (propEnum.hasMoreElements())
                {
                    Property prop = (Property)propEnum.next();
                    string name = prop.getName();
                    if (propertyNamesToSkip == null || Array.IndexOf(propertyNamesToSkip, name) < 0)
                    {
                        try
                        {
                            newRef.setPropertyValue(prop.getName(), prop.getValue());
                        }
                        catch (VetoException)
                        {
                            // one property was unsuccessful doesn't mean all fail
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies design properties to newRef and then to each of its children that the buffer's
        /// created IDs link to the old tree.
        /// </summary>
        public static void CopyDesignProperiesRecursively(Reference newRef, Reference oldRef, IClipboardBuffer buffer)
        {
            if (newRef == null || oldRef == null) return;

            CopyDesignProperies(newRef, oldRef);
            if (buffer == null) return;

            Hashtable hash = new Hashtable();
            ReferenceEnumeration e1 = oldRef.references();
            while (e1.hasMoreElements())
            {
                Reference r1 = e1.next();
                // Old children are keyed by the ID of the copy that the buffer made from their
                // entity; a result of zero or below means no copy was made, and that child is
                // skipped.
                int id = buffer.getCreatedId(r1.getEntity().getUniqueName().getID());
                if (id > 0)
                {
                    hash[id] = r1;
                }
            }

            ReferenceEnumeration e2 = newRef.references();
            while (e2.hasMoreElements())
            {
                Reference r2 = e2.next();
                // New children whose ID is not a created copy get null here, and the recursive
                // call then returns at once.
                Reference r = hash[r2.getEntity().getUniqueName().getID()] as Reference;
                CopyDesignProperiesRecursively(r2, r, buffer);
            }
        }

        public static void CopyDesignProperies(Entity newEntity, Element oldElement)
        {
            // The new entity's reference is looked up on its own diagram; the old element must be
            // a Reference or nothing is copied.
            ReferenceCollection refColl = ModelSearchHelper.FindDiagramForEntity(newEntity, true) as ReferenceCollection;
            Reference oldRef = oldElement as Reference;
            if (refColl != null && oldRef != null)
            {
                Reference newRef = refColl.FindReferenceForOrigin(newEntity);
                CopyDesignProperies(newRef, oldRef);
            }
        }
        #endregion

        /// <summary>
        /// Works out which IDs the copied link's ends should use: -1 for both when the old link has
        /// no owner, source or destination, otherwise a copied ID, the new owner's ID or the
        /// original ID.
        /// </summary>
        public static void ResolveLinkParticipants(Entity oldChild, int newParentId, ref int newClientId, ref int newSupplierId, IClipboardBuffer buffer)
        {
            // oldChild must be a Link, or these casts throw.
            if (oldChild.getParent() == null
                || ((Link)oldChild).Source == null
                || ((Link)oldChild).Destination == null)
            {
                newSupplierId = -1;
                newClientId = -1;
                return ;
            }
            int oldParentId = oldChild.getParent().getUniqueName().getID();
            int oldClientId = ((Link)oldChild).Source.getUniqueName().getID();
            int oldSupplierId = ((Link)oldChild).Destination.getUniqueName().getID();
            // For a self link the client falls back to the new owner even when it was not the old
            // owner, and the supplier falls back to the new owner as well.
            if (IsSelfLink(oldChild))
            {
                newClientId = buffer.getCreatedId(oldClientId);
                if (!(newClientId > 0))
                    newClientId = newParentId;
                newSupplierId = buffer.getCreatedId(oldSupplierId);
                if (!(newSupplierId > 0))
                    newSupplierId = newParentId;
            }
            else
            {
                newClientId = buffer.getCreatedId(oldClientId);
                if (!(newClientId > 0))
                {
                    // Outside self links, an end that pointed at the old owner moves to the new
                    // owner, and any other end without a copy keeps its original ID; old owner 5,
                    // client 5 and supplier 9 with only 9 copied to 12 give client newParentId and
                    // supplier 12.
                    if (oldClientId == oldParentId)
                        newClientId = newParentId;
                    else
                        newClientId = oldClientId;
                }

                newSupplierId = buffer.getCreatedId(oldSupplierId);
                if (!(newSupplierId > 0))
                {
                    if (oldSupplierId == oldParentId)
                        newSupplierId = newParentId;
                    else
                        newSupplierId = oldSupplierId;
                }
            }
        }

        /// <summary>
        /// A link is a self link when its owner is both source and destination, or when the
        /// destination is the owner and the source is a direct child of the owner.
        /// </summary>
        private static bool IsSelfLink(Entity link)
        {
            bool isSelfLink = false;

            int parentId = link.getParent().getUniqueName().getID();
            int sourceId = ((Link)link).Source.getUniqueName().getID();
            int destId = ((Link)link).Destination.getUniqueName().getID();

            if (parentId == sourceId && parentId == destId)
            {
                isSelfLink = true;
            }
            else
            {
                // The source element is looked up again by ID to read its parent; a source that
                // cannot be found leaves destParentId at -1, so this second test fails.
                Element elem = ModelAccess.getInstance().findElement(sourceId);
                int destParentId = -1;
                if (elem != null)
                {
                    Element parent = elem.getParent();
                    if (parent != null)
                    {
                        destParentId = parent.getUniqueName().getID();
                    }
                }

                if (destId == parentId && destParentId == parentId)
                {
                    isSelfLink = true;
                }
            }
            
            return isSelfLink;
        }

        /// <summary>
        /// "anchorBefore" takes precedence over "anchorAfter", and before is true only when the
        /// before anchor is found; with neither the anchor is null.
        /// </summary>
        public static void RetrieveAnchor(Entity template, out Entity anchor, out bool before)
        {
            before = false;
            if (template == null)
            {
                anchor = null;
                return;
            }
            anchor = template.getObjectPropertyValue("anchorBefore") as Entity;
            if (anchor != null)
            {
                before = true;
                return;
            }
            anchor = template.getObjectPropertyValue("anchorAfter") as Entity;
        }

        public static UniqueNameDescriptor MoveElement(Element element, Element container, Entity template)
        {
            Entity anchorEntity;
            bool before;
            RetrieveAnchor(template, out anchorEntity, out before);

            return MoveElement(element, container, anchorEntity, before);
        }

        /// <summary>
        /// Returns a descriptor for the element's design-store counterpart when it is already in
        /// the container or the move succeeds, otherwise null.
        /// </summary>
        public static UniqueNameDescriptor MoveElement(Element element, Element container, Entity anchorEntity, bool anchorBefore)
        {
            UniqueNameDescriptor uin = null;
            IDSElement el = FindDSElement(element);
            if (container.Equals(element.getParent()))
            {
                // No move is made when the container is already the parent.
                uin = new DesignUniqueNameDescriptorAdapter(el);
            }
            else
            {
                IDSElement parent = FindDSElement(container);
                // The anchor is optional: a null anchorEntity gives a null anchor from
                // FindDSElement.
                IDSElement anchor = FindDSElement(anchorEntity);
                if (parent != null
                    && el != null
                    )
                {
                    string entityUin = null;
                    // For a reference, the UIN of the entity it shows is passed along with the
                    // move.
                    if (element is Reference)
                    {
                        entityUin = ((Reference)element).getEntity().getUniqueName().getUin();
                    }
                    if (DSUtils.Move.MoveElement(el, parent, entityUin, anchor, anchorBefore))
                    {
                        uin = new DesignUniqueNameDescriptorAdapter(el);
                    }
                }
            }
            return uin;
        }

        /// <summary>
        /// Returns a descriptor whenever both the design diagram and the container's entity are
        /// found, moving the diagram only when its parent differs.
        /// </summary>
        public static UniqueNameDescriptor MoveDiagram(Element element, Element container)
        {
            UniqueNameDescriptor uin = null;
            Entity parentEntity = ModelSearchHelper.GetEntity(container);
            {
                IDSDiagram el = FindDSElement(element) as IDSDiagram;
                if (el != null
                    && parentEntity != null
                   )
                {
                    if (!parentEntity.Equals(element.getParent()))
                        DSUtils.Move.MoveDiagram(el, parentEntity);
                    uin = new DesignUniqueNameDescriptorAdapter((IDSElement)el);
                }

            }
            return uin;
        }

        /// <summary>
        /// Points the dependency links that have oldUin as a participant at the destination's UID,
        /// then clears the cached properties of each link and its source so they are read again.
        /// </summary>
        public static void ResetDependencyParticipants(Entity destination, string oldUin)
        {
            if (destination == null)
                return;

            EntityEnumeration e = LinkHelper.FindLinksWithParticipant(ModelAccess.getInstance(), oldUin, "Dependency Link");
            while (e.hasMoreElements())
            {
                Entity element = e.next();
                IDSDiagramElement dsElement = DesignModelAccess.Model.FindById(element.getUniqueName().getID()) as IDSDiagramElement;
                if (dsElement != null)
                {
                    // When the stored source equals oldUin the source end is rewritten; in every
                    // other case the destination end is.
                    if (dsElement.getSource() == oldUin)
                        dsElement.setSource(DSUtils.UinHelper.getUid(destination.getUniqueName().getUin()));
                    else
                        dsElement.setDestination(DSUtils.UinHelper.getUid(destination.getUniqueName().getUin()));
                }
                ((PropertyCache)element).ClearPropertyCache(null, true);
                ((PropertyCache)((Link)element).Source).ClearPropertyCache(null, true);
            }
        }

        /// <summary>
        /// Rewrites the ends of dependency links whose qualified names are the old name or lie
        /// beneath it, for source-code and UML package UINs only; other UINs leave every link as it
        /// is.
        /// </summary>
        public static IEnumerable ResetDependencyLinkParticipantsTwo(string newUin, string oldUin)
        {
            ArrayList elements2Update = new ArrayList();
            if (UniqueNameUtil.isSourceCodePUIN(newUin) || UniqueNameUtil.isUmlPackagePUIN(newUin))
            {
                string contextStereotype;
                string newName = UniqueNameUtil.convertUin2Qualified(newUin, out contextStereotype);
                // This second call overwrites contextStereotype, so the prefix compared against
                // below comes from the old UIN.
                string oldName = UniqueNameUtil.convertUin2Qualified(oldUin, out contextStereotype);
                string oldPrefix = oldName + '.';
                string newPrefix = newName + '.';

                System.Collections.IEnumerable links = DSUtils.findDSLinksWithParticipant(oldName, true);
                foreach (IDSDiagramElement elem in links)
                {
                    string metaclass;
                    if ((metaclass = elem.getProperty("$metaclass")) != null)
                    {
                        if (metaclass == "Dependency Link" || metaclass == "Dependency20")
                        {
                            string prefix;
                            string metatype;
                            string projectName;
                            string modelPath;
                            string participant; 
                            participant = UniqueNameUtil.convertUin2Qualified(elem.getSource(), out prefix, out metatype, out projectName, out modelPath);
                            if (participant != null && participant != newName)
                            {
                                //2239620 when moving package to a model folder, the thisName2uin is not changed
                                if (participant.Equals(oldName) && contextStereotype == prefix)
                                {
                                    string tt = newName;
                                    string newUim = UniqueNameUtil.buildNodePUIN(metatype, modelPath, prefix, projectName, tt);
                                    elem.setSource(newUim);
                                }
                                else
                                {
                                    // Ends beneath the old name keep their tail: with old name
                                    // "a.b" and new name "c.b", the participant "a.b.X" becomes
                                    // "c.b.X", rebuilt with its own metatype, model path, prefix
                                    // and project.
                                    if (participant.StartsWith(oldPrefix) && participant != newPrefix && contextStereotype == prefix)
                                    {
                                        string tt = newPrefix + participant.Substring(oldPrefix.Length);
                                        string newUim = UniqueNameUtil.buildNodePUIN(metatype, modelPath, prefix, projectName, tt);
                                        elem.setSource(newUim);
                                    }
                                }
                            }
                            participant = UniqueNameUtil.convertUin2Qualified(elem.getDestination(), out prefix, out metatype, out projectName, out modelPath);
                            if (participant != null && participant != newName)
                            {
                                //2239620 when moving package to a model folder, the thisName2uin is not changed
                                if (participant.Equals(oldName) && contextStereotype == prefix)
                                {
                                    string tt = newName;
                                    string newUim = UniqueNameUtil.buildNodePUIN(metatype, modelPath, prefix, projectName, tt);
                                    elem.setDestination(newUim);
                                }
                                else
                                {
                                    if (participant.StartsWith(oldPrefix) && contextStereotype == prefix)
                                    {
                                        string tt = newPrefix + participant.Substring(oldPrefix.Length);
                                        string newUim = UniqueNameUtil.buildNodePUIN(metatype, modelPath, prefix, projectName, tt);
                                        elem.setDestination(newUim);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return elements2Update;
        }

        #region association link
        /// <summary>
        /// Only "aggregation" and "aggregationByValue" links get a template, which carries the link
        /// kind through "ElementProperties"; every other value gives null.
        /// </summary>
        public static Entity GetAssociationLinkTemplate(Element element)
        {
            Entity template = null;
            string link = element.getPropertyValue("@link");
            if (link == "aggregation" || link == "aggregationByValue")
            {
                template = ModelAccess.getInstance().createEntityTemplate();

                //add entity properties to template for add the entity correctly.
                //template properies can't be applied to new entity. It has Element and Entity seperately.
                Hashtable ht = new Hashtable();
                ht["@link"] = link;
                template.setObjectPropertyValue("ElementProperties", ht);
            }
            return template;
        }
        #endregion

        #region dependency link
        public static Entity GetDependencyLinkTemplate(Element element)
        {
            Entity template = null;
            //Parent is top level element except for ports.
            string stereotype = ModelSearchHelper.GetEntity(element).getPropertyValue("@stereotype");
            if (stereotype != null)
            {
                template = ModelAccess.getInstance().createEntityTemplate();

                //add entity properties to template for add the entity correctly.
                //template properies can't be applied to new entity. It has Element and Entity seperately.
                Hashtable ht = new Hashtable();
                ht["@stereotype"] = stereotype;
                template.setObjectPropertyValue("ElementProperties", ht);
            }

            return template;
        }
        #endregion
        #region stereotype template
        /// <summary>
        /// Returns null for a null stereotype; an empty string still produces a template.
        /// </summary>
        public static Entity GetTemplateForStereotype(string stereotype)
        {
            Entity template = null;
            if (stereotype != null)
            {
                template = ModelAccess.getInstance().createEntityTemplate();

                //add entity properties to template for add the entity correctly.
                //template properies can't be applied to new entity. It has Element and Entity seperately.
                Hashtable ht = new Hashtable();
                ht["@stereotype"] = stereotype;
                template.setObjectPropertyValue("ElementProperties", ht);
            }

            return template;
        }
        #endregion

        /// <summary>
        /// Returns diagramName or, when a file of that name already exists and cannot be created,
        /// the first free name made by counting up its trailing number.
        /// </summary>
        public static string GetDiagramName(Entity parent, string metaclass, string diagramName)
        {
            string namePrefix = diagramName;
            int nameSuffix = 0;
            try
                {
                    // The greedy prefix must end with a non-digit, so "Diagram12" splits into
                    // "Diagram" and 12, while "Diagram" has an empty suffix and keeps a counter of
                    // 0, making "Diagram1" its first alternative.
                    Regex regex = new Regex(@"(?<prefix>(.*\D))(?<suffix>(\d*))");  
                    Match match = regex.Match(diagramName);  
                    
                    if(match.Success)  
                    {  
                        string suffix = match.Groups["suffix"].Value;
                        if (suffix.Length > 0)
                        {
                            // A suffix too large for int makes Parse throw before the prefix is
                            // set, so the whole name is used as prefix with a counter of 0.
                            nameSuffix = int.Parse(match.Groups["suffix"].Value);
                            namePrefix = match.Groups["prefix"].Value;
                        }
                    }  
            }
            catch
            {}


            string parentPackagePath = DSUtils.PathConversion.relativeSolutionPathToAbsoluteModelPath(DMPerformerUtil.GetProjectPackagePath(parent));

            string diagramPath = parentPackagePath + "\\" + diagramName + DSUtils.FilesAndDiagrams.GetDiagramFileExtension(metaclass);

            // The loop goes on only while the path is valid, cannot be created and exists on disk,
            // so an invalid path returns the current name at once.
            while (DSUtils.FilesAndDiagrams.validatePathname(diagramPath))
            {
                if (!DSUtils.FilesAndDiagrams.checkCanCreateNewFile(diagramPath) && File.Exists(diagramPath))
                {
                    // The counter is increased before use: a taken "Diagram12" is tried next as
                    // "Diagram13".
                    diagramName = namePrefix + (++ nameSuffix);
                    diagramPath = parentPackagePath + "\\" + diagramName + DSUtils.FilesAndDiagrams.GetDiagramFileExtension(metaclass);
                }
                else
                {
                    break;
                }
            }
            return diagramName;
        }

        /// <summary>
        /// A name is valid when it is non-blank, does not start with a digit and contains none of
        /// INVALID_NAMESPACENAME_CHARS; a name with a leading space passes the digit test.
        /// </summary>
        internal static bool isValidNamespaceName(string propValue)
        {
            return
                propValue != null
                && propValue.Trim().Length > 0
                && DIGITS.IndexOf(propValue[0]) == -1
                && propValue.IndexOfAny(INVALID_NAMESPACENAME_CHARS) == -1;
        }
    }
}
