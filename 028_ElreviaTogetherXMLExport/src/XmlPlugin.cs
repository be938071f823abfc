/*
 * Entry points that run ModelExporter on a model and write the result to a file, logging the start
 * and finish through Tracer. Each overload catches any exception, logs it and returns its message,
 * and returns null on success, so callers test the string rather than catch. The overloads differ
 * in whether options and a listener reach the exporter.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMLExport
{
    public class XmlPlugin
    {
        public XmlPlugin()
        {

        }

        public String exportModel(Entity model, String file)
        {
            try
            {
                Tracer.init();
                Tracer.info("Starting export", this);
                ModelExportOptions options = new ModelExportOptions(model);
                options.setExportSubpackages(false);
                ModelExporter exporter = new ModelExporter(model);
                exporter.export(file);
                Tracer.info("Export finished", this);
            }
            catch (Exception e)
            {
                Tracer.error(e, this);
                return e.Message;
            }
            // Reached only when the export threw nothing; null is the success signal.
            return null;
        }

        public String exportModel(Entity model, String file,
                ModelExportOptions options)
        {
            try
            {
                Tracer.init();
                Tracer
                        .info(
                                "XMLExport Report, Starting export"
                                        + ModelUtil.metaclass(model) + " "
                                        + model.getPropertyValue(XMLPropertySet.NAME),
                                this);
                ModelExporter exporter = new ModelExporter(model, options);
                exporter.export(file);
                Tracer.info("XMLExport Report, Export finished", this);
            } catch (Exception e)
            {
                Tracer.error(e, this);
                return e.Message;
            }
            return null;
        }

        public String exportModel(Entity model, String file, ModelExportOptions options, ExportListener listener)
        {
            try
            {
                Tracer.init();
                // The model's metaclass and name property are read inside the try, so a failure
                // there is also returned as a message.
                Tracer.info("XMLExport Report, Starting export" + ModelUtil.metaclass(model) + " " + model.getPropertyValue(XMLPropertySet.NAME), this);
                ModelExporter exporter = new ModelExporter(model, options);
                // The listener is added before the export starts so it can receive that run's
                // callbacks; adding it afterwards would miss them.
                exporter.addExportListener(listener);
                exporter.export(file);
                Tracer.info("XMLExport Report, Export finished", this);
            }
            catch (Exception e)
            {
                Tracer.error(e, this);
                return e.Message;
            }
            return null;
        }

        /// <summary>
        /// Returns the key itself unchanged, with no resource lookup; a null key comes back as
        /// null.
        /// </summary>
        public static String getResourceString(String key)
        {
            return key;
        }
    }
}
