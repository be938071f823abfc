/*
 * Configures the shared run model for metric runs: every constructor argument goes unchanged to
 * CommonRunModel, the run type is reported as "metric", standard-function translation is turned
 * off, and the base Listener is exposed typed as MetricTreeItems.
 */
using System;
using System.Collections.Generic;
using com.elrevia.sapient.core;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Core;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Core.TreeModel;

namespace Elrevia.Together.QAui.MetricView
{
	internal class MetricRunModel : CommonRunModel
    {
        internal MetricRunModel(IStaticAnalyzer analizer, com.elrevia.sapient.core.ILogListener items, AuditItem root, List<object> modelSelection, string selection, string Language, string platform)
            : base(analizer, items, root, modelSelection, selection, Language, platform)
        {
        }

        protected override internal string Type { get { return "metric"; } }

        protected internal override bool TranslateStdFunction
        {
            get
            {
                return false;
            }
        }

        public MetricTreeItems List
        {
            // The as cast yields null instead of throwing when the listener is not a
            // MetricTreeItems.
            get { return Listener as MetricTreeItems; }
            set { Listener = value; }
        }
    }
}
