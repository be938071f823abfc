/*
 * Entry point for writing one model entity to XMI 1.1. It filters out entities that must not be
 * exported, asks the registry for the matching XMIElement and writes it. A shared progress
 * indicator is created on the first call, advanced on later ones and checked for cancellation,
 * which aborts the export with CancelException. stopProgress resets the indicator so the next
 * export starts a fresh one.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.util {
    public abstract class ElementWriter {

        public const int PROGRESS_TOTAL = 100;

        internal protected static IIdeProgress progress;

        public static XMIElement writeElement(XMLWriter writer, Entity element) {
            return writeElement(writer, element, null);
        }

        public static XMIElement writeElement(XMLWriter writer, Entity element, XMIDiagram diagram) {
            return writeElement(writer, element, diagram, true);
        }

        /// <summary>
        /// needWrite false still creates the XMI element through the registry but suppresses
        /// writing it; it is used for children of interaction containers.
        /// </summary>
        public static XMIElement writeElement(XMLWriter writer, Entity element, XMIDiagram diagram, bool needWrite) {
            if (element == null) return null;
            //ignore deleted elements
            if (element.isDeleted()) {
                return null;
            }

            //hack concerning the Rose exports only
            if ("Class".Equals(element.getUniqueName().getMetaclass())) {
                // Associated classes are skipped unless the export is the Rose-specific one. In
                // Delphi projects, classes registered as modules are skipped too.
                if (XMI11Export.isClassAssociated(element) && !XMI11Export.isRoseSpecificExport()) {
                    return null;
                }
                if (InterchangeUtils.isDELPHI() && "rc:Module".Equals(element.getPropertyValue(
                    "$registrationClass"))) {
                    return null;
                }

            }

            String metaClass = element.getUniqueName().getMetaclass();
            Diagnostic.print("Processing Entity " + metaClass + "; name : " +
                element.getPropertyValue(XMIPropertySet.NAME) + "; class : " + element.GetType().Name);

            // The first call only creates the indicator, so cancellation is checked from the
            // second entity on.
            if (progress == null) {
                createProgress();
            }
            else {
                if (progress.CancelRequested) throw new CancelException("Export canceled.");
                // The count cycles from 1 to 100: at count 57 it becomes 58, and at 100 it wraps
                // back to 1.
                progress.SetProgress(progress.Count < PROGRESS_TOTAL
                    ? progress.Count + 1
                    : 1, element.getPropertyValue(XMIPropertySet.NAME));
                // Pumping window messages every 20th step keeps the IDE responsive during long
                // exports.
                if (progress.Count % 20 == 0) {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            Diagnostic.print("\tMetaclass : " + metaClass);
            XMIElement newElement = null;
            // Interaction containers are not written themselves. Each child is processed with
            // writing suppressed, newElement stays null, and the container is recorded as
            // incompatible below.
            if ("Interaction Container".Equals(metaClass)) {
                EntityEnumeration childs = element.childEntities();
                while (childs.hasMoreElements()) {
                    Entity child = childs.next();
                    writeElement(writer, child, diagram, false);
                }
            }
            else {
                newElement = XMIRegistryAccess.get_Instance().getXMIElement(writer, element, diagram);
            }

            if (newElement != null) {
                if ((newElement is XMIElementImpl) && ((XMIElementImpl)newElement).needwrite) {
                    if (needWrite) {
                        newElement.writeXMI11Element();
                    }
                }
            }
            else {
                XMI11Export.addIncompatibleElement(element, null);
            }
            return newElement;
        }

        private static void createProgress() {
            stopProgress();
            progress = IdeCoreAccess.IdeProgressIndicator.Start(true, PROGRESS_TOTAL, "{2} ...");
        }

        public static void stopProgress() {
            if (progress != null) {
                progress.Stop();
            }
            progress = null;
        }
    }
}
