/*
 * Callback contract a listener implements to follow an export: start, stop, entities, messages and
 * cancel checks.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMLExport
{
    public interface ExportListener
    {
        void startExport();

        void stopExport();

        void exportEntity(Entity entity);

        void exportMessage(String message);

        void checkCanceled();
    }
}
