/*
 * Answers license questions for the plugin using the host's license services. Most members return
 * fixed answers. IsDiagramAllowed grants class and package diagrams and asks the host about any
 * other kind. IsModelingEnabled checks the MODELLING feature or the host product ID. A registry
 * key under the current user can turn on a trace: it may replace the feature name checked for
 * diagrams and append each diagram decision to a log file.
 */
using System;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Interop;

using Microsoft.Win32;
using System.IO;

namespace Elrevia.Studio.Together.Impl
{
    public class QUAVABEXLicenseManagerImpl : ILicenseManager
    {
        /// <summary>
        /// Key read from HKEY_CURRENT_USER in IsDiagramAllowed; when it is absent the field values
        /// below stay as they are.
        /// </summary>
        const string REG_KEY_NAME = @"Software\Elrevia\Elrevia.Studio.Together";
        /// <summary>
        /// DEBUG gates the registry read. DEBUG0, debugFileName and DESIGNDIAGRAMS are instance
        /// state refreshed from the registry, so values set by one call carry over to later ones.
        /// </summary>
        bool DEBUG = true;
        string DESIGNDIAGRAMS = "DESIGNDIAGRAMS";
        string MODELLING = "MODELLING";
        string debugFileName = "";
        bool DEBUG0 = false;

        #region QUAVABEX Licensing over ToolsAPI

        /// <summary>
        /// Fetched from the host application on every access, not cached.
        /// </summary>
        private ILicenseService LicServices
        {
            get { return 
                ((IInteropHostApplication)InteropHostApplication.HostApplication).LicenseServices; }
        }
        #endregion

        #region ILicenseManager Members

        /// <summary>
        /// Answers true for every feature id without asking the host; CheckFeature is the member
        /// that asks it.
        /// </summary>
        public bool IsFeatureAllowed(string featureId)
        {
            return true;
        }

        public bool CheckFeature(string featureId)
        {
            return LicServices.CheckFeature(featureId);
        }

        public bool IsDiagramAllowed(string metaclass)
        {
            if (DEBUG)
                try
                {
                    using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(REG_KEY_NAME))
                    {
                        if (regKey != null)
                        {
                            // A missing or unparsable DEBUG0 value sets DEBUG0 back to false,
                            // since bool.TryParse writes false on failure. DESIGNDIAGRAMS is
                            // replaced only while DEBUG0 is true, falling back to "DESIGNDIAGRAMS"
                            // when "feature" is absent. A replaced value stays after DEBUG0 turns
                            // false.
                            debugFileName = (string)regKey.GetValue("debugFileName");
                            bool.TryParse((string)regKey.GetValue("DEBUG0", ""), out DEBUG0);
                            if (DEBUG0)
                            {
                                DESIGNDIAGRAMS = (string)regKey.GetValue("feature", "DESIGNDIAGRAMS");
                            }
                        }
                    }
                }
                catch { }

            // The || short-circuits, so class and package diagrams are granted without calling the
            // host. Any other metaclass needs the DESIGNDIAGRAMS feature name, or whatever name
            // the registry put in its place.
            bool result = ("Class Diagram" == metaclass ||
                           "Package Diagram" == metaclass ||
                           LicServices.CheckFeature(DESIGNDIAGRAMS));
            
            if (DEBUG0)
                try
                {
                    // The trace is appended only to a log file that already exists. A missing file
                    // or a failed write leaves the returned result as it is.
                    if (File.Exists(debugFileName))
                        using (StreamWriter w = File.AppendText(debugFileName))
                        {
                            w.WriteLine("Request of <" + metaclass + "> by DESIGNDIAGRAMS=" + DESIGNDIAGRAMS +
                                        " returned " + result);
                        }
                }
                catch { }

            return result;
        }

        public string GetPatternList()
        {
            return "*";
        }

        public string GetLicenseProperty(string propertyName)
        {
            return null;
        }

        public void RegisterLicense()
        {
        }

        public void RunLicenseManager()
        {
        }

        public void DoCheckOutBelise()
        {
        }

        public void DoCheckInFully()
        {
        }

        public bool IsCheckOutPossible()
        {
            return true;
        }

        public bool IsCheckInPossible()
        {
            return true;
        }

        public void CaptureLicense()
        {
        }

        public void ReleaseLicense()
        {
        }

        public bool IsValid()
        {
            return true;
        }

        public void CaptureLicense(string license_type)
        {
        }

        public bool IsReleasePossible()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool IsModelingEnabled()
        {
            // CheckFeature runs first, and the host product ID is read only when it returns false;
            // an ID at or below 0x2018 then enables modelling.
            bool retVal = CheckFeature(MODELLING) || LicServices.GetHostProductID()<= 0x2018;
            return retVal;
        }


        #endregion
    }
}
