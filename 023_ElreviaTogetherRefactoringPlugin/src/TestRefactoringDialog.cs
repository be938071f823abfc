/*
 * Dialog for the test refactoring. It replaces the OK-button text and reads its parameters from
 * the worker, which it expects to be a TestWorker.
 */
using System.Windows.Forms;

using com.elrevia.refactoring.service;
using com.elrevia.refactoring.google.common.collect;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.java;
using com.elrevia.refactoring.dom.element.java;
using com.elrevia.refactoring.plugins.test;

using Elrevia.SCI;
using Elrevia.Together.Refactoring.Plugins.UI.Util;

using ml = com.elrevia.refactoring.mlquery;




namespace Elrevia.Together.Refactoring.Plugins.UI
{
	internal class TestRefactoringDialog : RefactoringDialogBase
	{	
		private System.Windows.Forms.CheckBox cbDeep;

		public TestRefactoringDialog()
		{
		}

		protected override string getOkButtonText() {
		return "Test";
	}

	/// <summary>
	/// Throws InvalidCastException unless Worker holds a TestWorker.
	/// </summary>
	private TestParameters getParameters() {
		return ((TestWorker) Worker).TestParameters;
	}

		protected override string HelpTopicKey {
			get {
				return string.Empty;
			}
		}
	}
}
