/*
 * Stores diagram layout as text properties on model references and reads it back onto shapes. Node
 * bounds are kept as "x,y,w,h" under "bounds", relative to an offset that depends on the node's
 * ShapePosition. Link bend points are kept as a flat "x,y,x,y…" list under "LinkPoints", and flags
 * such as UserSize, location_set_by_user, $hidden and member order numbers sit beside them.
 * SaveNode subtracts the offset from GetNodeOffset and LoadNode adds it back, so a round trip
 * holds only while that offset is unchanged. Many writes swallow VetoException, which leaves the
 * old stored value in place without telling the caller.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Diagram.Basics.Util
{
    /// <summary>
    /// All members are static and keep no state, so every value lives in the PropertyMap of the
    /// reference passed in.
    /// </summary>
    public class DesignPropUtil
    {
        // methods to save/load
        /// <param name="reference"> on not null
        /// </param>
        public static void SaveReferenceHiddenProperty(Reference reference,  bool hidden)
        {
            // A VetoException from setPropertyValue is swallowed, so a refused change silently
            // keeps the previous "$hidden" value.
            try
            {
                ((PropertyMap)reference).setPropertyValue("$hidden", Convert.ToString(hidden));
            }
            catch (VetoException)
            {
            }
        }

        /// <param name="reference"> on not null
        /// </param>
        public static bool IsReferenceHidden(Reference reference)
        {
            // A missing "$hidden" gives null, which Convert.ToBoolean turns into false; any text
            // other than a boolean literal throws FormatException to the caller.
            return Convert.ToBoolean(((PropertyMap)reference).getPropertyValue("$hidden"));
        }

        /// <summary>
        /// Writes the four values without spaces, e.g. a rectangle at (10,20) sized 100x50 becomes
        /// "10,20,100,50", the format createPositionsFromBounds parses.
        /// </summary>
        public static string createBoundsFromPositions(Rectangle bounds)
        {
            StringBuilder buf = new StringBuilder();
            buf.Append(bounds.X + ",");
            buf.Append(bounds.Y + ",");
            buf.Append(bounds.Width + ",");
            buf.Append(bounds.Height);
            return buf.ToString();
        }

        /// <summary>
        /// A null string gives Rectangle.Empty, and fewer than four fields give all zeros. Within
        /// four fields an empty one reads as 0 and an unparsable one as -1, and extra fields are
        /// ignored, so "5,,x,7,9" yields (5,0,-1,7).
        /// </summary>
        public static Rectangle createPositionsFromBounds(string bounds)
        {
            if (bounds == null)
            {
                return Rectangle.Empty;
            }
            int[] r = new int[4];
            System.String[] t = bounds.Split(',');
            if (t.Length >= 4)
            {
                for (int i = 0; i < 4; ++i)
                {
                    try
                    {
                        r[i] = t[i].Length == 0 ? 0 : System.Convert.ToInt32(t[i]);
                    }
                    catch (System.Exception)
                    {
                        r[i] = -1;
                    }
                }
            }
            return new Rectangle(r[0], r[1], r[2], r[3]);
        }

        // save/load node's position

        /// <param name="node"> can be null
        /// </param>
        public static void SaveNode(IDiagramNode node)
        {
            // Null nodes, nodes not on the diagram and nodes whose bounds are not persistent are
            // skipped without writing anything.
            if (node == null || !DEUtil.IsElementOnDiagram(node))
                return;
            if (!node.IsBoundsPersistent)
                return;
            Rectangle bounds = node.DisplayBox;
            Point offset = GetNodeOffset(node);
            // Stores bounds relative to the offset: a display box at (150,80) with offset (100,50)
            // is saved as "50,30,w,h".
            if (!offset.IsEmpty)
            {
                bounds.X -= offset.X;
                bounds.Y -= offset.Y;
            }
            SaveNodeBounds(node, bounds);
        }

        // offset of the node relative to its parent
        public static Point GetNodeOffset(IDiagramElement diagel)
        {
            Point offset = Point.Empty;
            // A ShapePosition matching none of the three cases leaves the offset at Point.Empty,
            // so the bounds are stored as they are.
            switch (diagel.ShapePosition)
            {
                case "RelativeToContainer":
                    offset = GetNodeOffsetRelativeToContainer(diagel);
                    break;
                case "RelativeToParent":
                    offset = GetNodeOffsetRelativeToParent(diagel);
                    break;
                case "RelativeToReferenceParent":
                    offset = GetNodeOffsetRelativeToReferenceParent(diagel);
                    break;
            }
            return offset;
        }

        // shape position: RelativeToContainer
        public static Point GetNodeOffsetRelativeToContainer(IDiagramElement diagel)
        {
            // The parent element decides the offset for this child through getChildOffset on the
            // child's model reference.
            return diagel.Parent.getChildOffset(diagel.ElementReference);
        }

        // shape position: RelativeToParent
        public static Point GetNodeOffsetRelativeToParent(IDiagramElement diagel)
        {
            // allowed only with nested nodes!
            return ((IVisibleObject)diagel.Parent).Location;
        }

        // shape position: RelativeToReferenceParent
        public static Point GetNodeOffsetRelativeToReferenceParent(IDiagramElement diagel)
        {
            // The diagram element of the model parent is found by the parent's unique ID; if the
            // parent is not on this diagram the offset stays zero.
            IDiagramElement parentNode = diagel.Diagram.getDiagramElement(diagel.ElementReference.getParentReference().getUniqueName().getID());
            Point offset = Point.Empty;
            if (parentNode != null)
            {
                offset = ((IVisibleObject)parentNode).Location;
                // backward compatibility
                if (diagel.ElementReference.IsPropertyReference)
                {
                    string version = ((PropertyMap)diagel.Diagram.DiagramReference).getPropertyValue("nodesetVersion");
                    // For property references on a diagram whose "nodesetVersion" text compares at
                    // or below "1.0" ignoring case, the parent offset is dropped and coordinates
                    // are used unshifted. The comparison is textual, not numeric.
                    if (version != null && string.Compare(version, "1.0", true) <= 0)
                    {
                        offset = Point.Empty;
                    }
                }
            }
            return offset;
        }

        /// <param name="node"> on not null
        /// </param>
        public static void SaveNodeBounds(IDiagramElement node , Rectangle rect)
        {
            // One try covers all three writes, so a veto on "bounds" also skips UserSize and
            // location_set_by_user.
            try
            {
                ((PropertyMap)node.ElementReference).setPropertyValue("bounds", createBoundsFromPositions(rect));
                ((PropertyMap)node.ElementReference).setPropertyValue("UserSize", Convert.ToString(node.UserSize));
                ((PropertyMap)node.ElementReference).setPropertyValue("location_set_by_user", Convert.ToString(node.UserLocation));
            }
            catch (VetoException)
            {
            }
        }

        /// <param name="node"> on not null
        /// </param>
        public static void SaveNodeLocation(IDiagramNode node , Point loc)
        {

            // Only the location is replaced and the stored size is kept; with no stored bounds the
            // size becomes 0x0. No parent offset is subtracted here, unlike SaveNode.
            Rectangle rect = createPositionsFromBounds(((PropertyMap)node.ElementReference).getPropertyValue("bounds"));
            rect.Location = loc;
            try
            {
                ((PropertyMap)node.ElementReference).setPropertyValue("bounds", createBoundsFromPositions(rect));
            }
            catch (VetoException)
            {
            }
        }

        /// <param name="reference"> on not null
        /// </param>
        public static void SaveReferenceBounds(Reference reference , Rectangle absRect)
        {
            // Works from a bare reference: the parent element is found through the global drawing
            // manager and its child offset is taken off the absolute rectangle.
            Rectangle bounds = absRect;
            Reference parentReference = reference.getParentReference();
            if (parentReference != null)
            {
                IDiagramElement parentNode = DiagramDrawingManagerAccess.Manager.findElementById(parentReference.getUniqueName().getID());
                if (parentNode != null)
                {
                    Point offset = parentNode.getChildOffset(reference);
                    // For example, absolute (120,70) with a child offset of (100,50) is saved as
                    // (20,20).
                    bounds.Offset(-offset.X, -offset.Y);
                }
            }
            // save bounds
            try
            {
                ((PropertyMap)reference).setPropertyValue("bounds", createBoundsFromPositions(bounds));
            }
            catch (VetoException)
            {
            }
            // save size setting
            if (bounds.Width > 0 || bounds.Height > 0)
            {
                // UserSize is set to true when either dimension is positive; this method never
                // writes false.
                try
                {
                    ((PropertyMap)reference).setPropertyValue("UserSize", true.ToString());
                }
                catch (VetoException)
                {
                }
            }
        }

        /// <param name="node"> can be null
        /// </param>
        public static bool LoadNode(IDiagramNode node)
        {
            // Returns true only when stored bounds exist and either the user set the location or
            // the restored location is not (0,0).
            bool result = false;
            if (node == null ||
                    !node.IsBoundsPersistent)
            {
                return result;
            }
            string str_location_set_by_user = ((PropertyMap)node.ElementReference).getPropertyValue("location_set_by_user");
            // A missing flag counts as false, while a value that is not a boolean literal throws,
            // since LoadNode catches nothing.
            bool location_set_by_user = (str_location_set_by_user != null) ? Convert.ToBoolean(str_location_set_by_user) : false;

            string str_UserSize = ((PropertyMap)node.ElementReference).getPropertyValue("UserSize");
            bool UserSize = (str_UserSize != null) ? Convert.ToBoolean(str_UserSize) : false;

            string bounds = ((PropertyMap)node.ElementReference).getPropertyValue("bounds");
            // With no stored bounds this is Rectangle.Empty, so the node moves to the bare offset
            // position.
            Rectangle rnode = createPositionsFromBounds(bounds);

            Point loc = GetNodeOffset(node);
            // Adds back the offset that SaveNode subtracted, turning stored relative coordinates
            // into diagram coordinates.
            rnode.Offset(loc.X, loc.Y);

            if (bounds == null)
            {
                // Without stored bounds, any stored location_set_by_user flag is overridden to
                // false.
                location_set_by_user = false;
            }

            node.NodeShape.UserLocation = location_set_by_user;
            if (rnode.Location != node.NodeShape.Location)
            {
                // Location is assigned only when it differs, so an unchanged shape does not get a
                // redundant set.
                node.NodeShape.Location = rnode.Location;
            }

            // A zero stored size, including when bounds are missing, leaves both the shape's size
            // and its UserSize flag untouched.
            if (rnode.Size != Size.Empty)
            {
                node.UserSize = UserSize;
                if (rnode.Size != node.NodeShape.Size)
                {
                    node.NodeShape.Size = rnode.Size;
                }
            }
            if (bounds != null)
            {
                // The check uses the offset-adjusted location, so stored "0,0,80,40" without the
                // user flag counts only if the offset is not zero.
                if (location_set_by_user || !rnode.Location.IsEmpty)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <param name="node"> on not null
        /// </param>
        public static Rectangle GetNodeBounds(IDiagramElement node)
        {
            return GetNodeBounds(node.ElementReference);
        }

        /// <param name="reference"> on not null
        /// </param>
        public static Rectangle GetNodeBounds(Reference reference)
        {
            // Returns the stored rectangle as is, without the parent offset that LoadNode adds.
            string bounds = ((PropertyMap)reference).getPropertyValue("bounds");
            return createPositionsFromBounds(bounds);
        }

        public static void Save(IDiagramElement elem)
        {
            // Elements whose model reference is deleted are not written; the cast assumes the
            // reference is an Element.
            if (((Element)elem.ElementReference).isDeleted())
            {
                return;
            }
            // Elements that are neither nodes nor links are ignored here, and Load returns false
            // for them.
            if (elem is IDiagramNode)
            {
                SaveNode(elem as IDiagramNode);
            }
            else if (elem is IDiagramLink)
            {
                SaveLink(elem as IDiagramLink);
            }
        }

        public static bool Load(IDiagramElement elem)
        {
            bool result = false;
            if (elem is IDiagramNode)
            {
                result = LoadNode(elem as IDiagramNode);
            }
            else if (elem is IDiagramLink)
            {
                result = LoadLink(elem as IDiagramLink);
            }
            return result;
        }

        public static void Save(ICollection elements)
        {
            // Every item must be an IDiagramElement or the foreach cast throws; only elements
            // still on the diagram are saved.
            foreach (IDiagramElement @delem in elements)
            {
                if(DEUtil.IsElementOnDiagram(@delem))
                    Save(@delem);
            }
        }

        public static void Load(ICollection elements)
        {
            // Unlike Save(ICollection), no on-diagram check is made, and the per-element results
            // are discarded.
            foreach (IDiagramElement @delem in elements)
            {
                if (@delem is IDiagramNode)
                {
                    LoadNode(@delem as IDiagramNode);
                }
                else if (@delem is IDiagramLink)
                {
                    LoadLink(@delem as IDiagramLink);
                }
            }
        }

        public static void SaveLink(IDiagramLink link)
        {
            if (link == null)
            {
                return;
            }
            // Joins all points into one flat list, e.g. (0,0),(50,0),(50,40) becomes
            // "0,0,50,0,50,40".
            StringBuilder buf = new StringBuilder();
            for (int i = 0; i < link.LinkShape.PointCount; i++)
            {
                Point pt = link.LinkShape.getPointAt(i);
                if (buf.Length > 0)
                {
                    buf.Append(",");
                }
                buf.Append(pt.X).Append(",").Append(pt.Y);
            }
            // A link with no points writes nothing, so any previous "LinkPoints" value stays.
            if (buf.Length > 0)
            {
                try
                {
                    ((PropertyMap)link.ElementReference).setPropertyValue("LinkPoints", buf.ToString());
                }
                catch (VetoException)
                {
                }
            }
            // More than two points means the link has bends, which marks UserSize true; it is
            // never reset to false here.
            if (link.LinkShape.PointCount > 2)
            {
                try
                {
                    ((PropertyMap)link.ElementReference).setPropertyValue("UserSize", true.ToString() );
                }
                catch (VetoException)
                {
                }
            }
        }

        public static void SaveReferencePoints(Reference reference, IList points)
        {
            try
            {
                // A null list removes the stored points by writing null, while an empty list
                // writes nothing and keeps the old value.
                if (points == null)
                {
                    ((PropertyMap)reference).setPropertyValue("LinkPoints", null);
                }
                else
                {
                    // One try covers both writes, so a veto on "LinkPoints" also skips the
                    // UserSize update.
                    string link_points = pointsToString(points);
                    if (link_points.Length > 0)
                    {
                        ((PropertyMap)reference).setPropertyValue("LinkPoints", link_points.ToString());
                    }
                    if (points.Count > 2)
                    {
                        ((PropertyMap)reference).setPropertyValue("UserSize", true.ToString());
                    }
                }
            }
            catch (VetoException)
            {
            }
        }

        public static bool LoadLink(IDiagramLink link)
        {
            bool result = false;
            if (link == null)
            {
                return result;
            }
            // UserSize is overwritten only when a value is stored, otherwise the link keeps its
            // current flag.
            string str_UserSize = ((PropertyMap)link.ElementReference).getPropertyValue("UserSize");
            if (str_UserSize != null)
            {
                link.UserSize = Convert.ToBoolean(str_UserSize);
            }
            // Parse errors from malformed point text are caught and traced, and the method then
            // returns false.
            try
            {
                string link_points = ((PropertyMap)link.ElementReference).getPropertyValue("LinkPoints");
                if (link_points != null)
                {
                    ICollection pts = pointsFromString(link_points);
                    // The result is true only when the shape accepts the points through setPoints.
                    if (link.LinkShape.setPoints(pts))
                    {
                        result = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugMonitor.TraceException(null, ex);
            }
            return result;
        }

        private static ICollection pointsFromString(string s)
        {
            string[] str_points = s.Split(',');
            ArrayList points = new ArrayList();
            // Reads fields in X,Y pairs; an odd field count or a non-integer field throws, which
            // LoadLink catches.
            for (int i = 0; i < (str_points.Length); i += 2)
            {
                points.Add(new Point((Convert.ToInt32(str_points[i])), (Convert.ToInt32(str_points[i + 1]))));
            }
            return points;
        }

        private static String pointsToString(IList points)
        {
            StringBuilder buf = new StringBuilder();
            for (int i = 0; i < points.Count; i++)
            {
                // Each item must be a boxed Point, or the cast throws.
                Point pt = (Point)points[i];
                if (buf.Length > 0)
                {
                    buf.Append(",");
                }
                buf.Append(pt.X + "," + pt.Y);
            }
            return buf.ToString();
        }

        /// <summary>
        /// Walks the container depth first, saving each child before descending into it; the node
        /// itself is not saved and children are not checked for being on the diagram.
        /// </summary>
        public static void SaveRecursively(IDiagramNode node, IDiagramDrawing diagram)
        {
            if (node.ElementContainer != null)
            {
                foreach (IDiagramElement childde in node.ElementContainer.getDiagramElements())
                {
                    Save(childde);
                    if (childde is IDiagramNode)
                    {
                        SaveRecursively(childde as IDiagramNode, diagram);
                    }

                }
            }
        }

        public static void SaveReferencesOrderNumber(ICollection diagramElements)
        {
            // Numbers the elements 0,1,2… in enumeration order, so the collection's order decides
            // each element's stored number.
            int orderNr = 0;
            foreach (IDiagramElement delem in diagramElements)
            {
                string savedOrderNr = ((PropertyMap)((IDiagramElement)delem).ElementReference).getPropertyValue("$member_order_number");
                if (savedOrderNr != null)
                    savedOrderNr.Trim();
                string newOrderNr = orderNr.ToString();
                // The property is written only when its text differs, e.g. the third element
                // already holding "2" is left alone.
                if (newOrderNr != savedOrderNr)
                {
                    ((PropertyMap)((IDiagramElement)delem).ElementReference).setPropertyValue("$member_order_number", newOrderNr);
                }
                orderNr++;
            }
        }

        public static void ClearReferencesOrderNumber(ICollection diagramElements)
        {
            foreach (IDiagramElement delem in diagramElements)
            {
                // Only elements that have a stored number get a write, which clears it with null.
                string strOrderNr1 = ((PropertyMap)((IDiagramElement)delem).ElementReference).getPropertyValue("$member_order_number");
                if (strOrderNr1 != null)
                {
                    ((PropertyMap)((IDiagramElement)delem).ElementReference).setPropertyValue("$member_order_number", null);
                }
            }
        }

        //Collection handling
        public static bool LoadCompartmentOrdered(Reference reference, string propSuffix)
        {
            // The property name is "order" plus the suffix; a missing value means false and a
            // non-boolean value throws.
            string orderValue = ((PropertyMap)reference).getPropertyValue("order" + propSuffix);
            return orderValue != null && Convert.ToBoolean(orderValue);
        }

        public static void SaveCompartmentOrdered(Reference reference, string propSuffix, bool value)
        {
            ((PropertyMap)reference).setPropertyValue("order" + propSuffix, value.ToString());
        }

        /// <summary>
        /// Null gives 0, and format or overflow errors, both SystemExceptions, are caught and also
        /// give 0.
        /// </summary>
        private static int ConvertToInteger(string strValue)
        {
            int result = 0;
            try
            {
                if (strValue != null)
                {
                    result = System.Convert.ToInt32(strValue);
                }
            }
            catch (System.SystemException)
            {
            }
            return result;
        }

        public static Element getReferenceOnPackageDefaultDiagram(Element element)
        {
            Element tempRef = element;
            // Only a single Reference, not a ReferenceCollection, whose parent is a Package is
            // redirected; anything else comes back unchanged.
            if (element is Reference && !(element is ReferenceCollection))
            {
                Reference parentRef = ((Reference)element).getParentReference();
                if (((PropertyMap)parentRef).hasPropertyValue("$metaclass", "Package"))
                {
                    Entity pkgEntity = parentRef.getEntity();
                    // The package entity's "$defaultdiagram_uin" names the default diagram; if it
                    // does not resolve to a ReferenceCollection the input is returned.
                    ReferenceCollection pkgDefaultDiag = ModelAccess.getInstance().findElement(((PropertyMap)pkgEntity).getPropertyValue("$defaultdiagram_uin")) as ReferenceCollection;
                    if (pkgDefaultDiag != null)
                    {
                        ((Reference)pkgDefaultDiag).references();
                        // Looks for the reference on that default diagram with the same origin
                        // entity, keeping the input if none is found.
                        Reference diagramRef = pkgDefaultDiag.FindReferenceForOrigin(((Reference)element).getEntity());
                        if (diagramRef != null)
                        {
                            tempRef = diagramRef;
                        }
                    }
                }
            }
            return tempRef;
        }

        public static Element getPackageDefaultDiagram(Element element)
        {
            Element tempRef = element;
            Reference packageReference = element as Reference;
            // A package reference is mapped to the package's default diagram collection; other
            // elements, or a package with no such diagram, are returned unchanged.
            if (packageReference != null && ((PropertyMap)packageReference).hasPropertyValue("$metaclass", "Package"))
            {
                ReferenceCollection pkgDefaultDiag = ModelAccess.getInstance().findElement(((PropertyMap)packageReference.getEntity()).getPropertyValue("$defaultdiagram_uin")) as ReferenceCollection;
                if (pkgDefaultDiag != null)
                {
                    tempRef = pkgDefaultDiag;
                }
            }
            return tempRef;
        }
    }
}
