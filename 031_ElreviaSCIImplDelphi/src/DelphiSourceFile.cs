/*
 * Delphi source file that caches its module kind and name from the parsed root node and watches
 * its uses list for changes. After each node adjustment it compares the unit names of the uses
 * directives before and after. If any name was added or removed, it asks the project to update
 * dependencies. The file also counts as read-only whenever its updater holds any defines.
 */
using System;
using System.Collections;

using PlatformFile = VFS.PlatformFile;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;

using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi {
    #region DelphiSourceFile

    internal class DelphiSourceFile : SourceFile {
        /// <summary>
        /// Stays FRAGMENT until a root of a known kind is parsed; an EMPTY root resets it, and
        /// other root kinds leave the previous value.
        /// </summary>
        private DelphiFileKind fileKind = DelphiFileKind.FRAGMENT;
        private string moduleName = String.Empty;

        public DelphiSourceFile(PlatformFile pf, SourceProject p)
            : base(pf, p) {
        }

        public override void Dispose() {
            moduleName = null;
            base.Dispose();
        }

        private void CacheModuleInfo(Elrevia.Delphi.Node node) {
            if (node != null) {
                switch (node.kind) {
                    case Elrevia.Delphi.Node.Kind.UNIT:
                        fileKind = DelphiFileKind.UNIT;
                        break;
                    case Elrevia.Delphi.Node.Kind.PROGRAM:
                        fileKind = DelphiFileKind.PROGRAM;
                        break;
                    case Elrevia.Delphi.Node.Kind.LIBRARY:
                        fileKind = DelphiFileKind.LIBRARY;
                        break;
                    case Elrevia.Delphi.Node.Kind.PACKAGE:
                        fileKind = DelphiFileKind.PACKAGE;
                        break;
                    case Elrevia.Delphi.Node.Kind.EMPTY:
                        fileKind = DelphiFileKind.FRAGMENT;
                        break;
                }
                // The name is refreshed for every non-null node, even one whose kind matched no
                // case.
                moduleName = project.Helper.Characteristics.GetName(NewParserHelper.Convert(node));
            }
        }

        public DelphiFileKind GetFileKind() {
            return fileKind;
        }

        public string GetModuleName() {
            return moduleName;
        }

        protected override void AdjustNode(INode node) {
            bool deps_changed = false;
            // Used as a set of the unit names present before the base adjustment.
            Hashtable oldUnitNames = new Hashtable();
            foreach (SciObject obj in objects) {
                if (obj is DelphiUsesDirective)
                    oldUnitNames[((DelphiUsesDirective)obj).UnitName] = null;
            }
            base.AdjustNode(node);

            CacheModuleInfo(NewParserHelper.Convert(node));
            foreach (SciObject obj in objects) {
                if (obj is DelphiUsesDirective) {
                    string unitName = ((DelphiUsesDirective)obj).UnitName;
                    // Each name still present is removed, so any left over were dropped, and a
                    // name not seen before ends the scan as an addition. Example: 'uses SysUtils,
                    // Classes' becoming 'uses SysUtils' leaves Classes and triggers
                    // UpdateDependencies.
                    if (oldUnitNames.ContainsKey(unitName))
                        oldUnitNames.Remove(unitName);
                    else {
                        deps_changed = true;
                        break;
                    }
                }
            }

            if (deps_changed || oldUnitNames.Count > 0)
                ((DelphiProject)project).UpdateDependencies();
        }

        /// <summary>
        /// Any define in the updater makes the file read-only, whatever the base value.
        /// </summary>
        protected override bool ReadOnly {
            get {
                using (IFileUpdater fu = GetUpdater()) {
                    if (fu.Defines.Count > 0)
                        return true;
                }
                return base.ReadOnly;
            }
        }
    }
    #endregion DelphiSourceFile
}
