/*
 * Lazily created singleton that keeps the last search text, option flags and history list across
 * calls. Find shows the dialog seeded with that state, stores what the user entered, then runs
 * FindAgain. FindAgain calls FindDiagram, which searches the given document and, if nothing is
 * found there and the open-documents option is set, walks the activated documents forward or
 * backward with wrap-around. FindAgain then opens and focuses the document where a match was
 * found, or shows a not-found message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VSFindOptions = Elrevia.Together.Diagram.Basics.Diagram.Find.VSFindOptions;
using VSFindPrompt = Elrevia.Studio.ToolsAPI.VSFindPrompt;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.Diagram.Basics.Diagram.Find;


namespace Elrevia.Together.Diagram.Basics.Diagram.Find {
	public class FindManager {

		static FindManager myInstance;
		ArrayList myFindItems = new ArrayList();
		string myTextToFind;
		int myOptions;

		public static FindManager Instance{
			get{
				if (myInstance == null){
					myInstance = new FindManager();
				}
				return myInstance;
			}
		}

		private FindManager() {
		}

		public void Find(IDiagramDocument diagDoc) {
			FindDialog dialog = new FindDialog();
			dialog.Options = myOptions;
			dialog.TextItemsToFind = myFindItems;
			dialog.TextToFind = myTextToFind;
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				myOptions = dialog.Options;
				myTextToFind = dialog.TextToFind;
				myFindItems = dialog.TextItemsToFind;
				// Removing the text and reinserting it at index 0 puts the latest search first
				// without adding a second copy; history [a, b] with text b becomes [b, a].
				myFindItems.Remove(myTextToFind);
				myFindItems.Insert(0, myTextToFind);
				FindAgain(diagDoc);
			}
			dialog.Dispose();
		}

		public void FindAgain(IDiagramDocument diagDoc) {
			IDiagramDocument curDoc = diagDoc;
			int retValue = FindDiagram(ref curDoc);
			if (curDoc != diagDoc) {
				IdeService.Instance.OpenDiagram(curDoc.FileName);
				curDoc.GetControl().Focus();
			} else {
				if (retValue == (int)VSFindPrompt.vsFindPromptRetryNotFound) {
					IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();
					System.Windows.Forms.MessageBox.Show(res.GetString("find_mb_text"), res.GetString("find_mb_caption"));
				}
			}	
		}
		
		public int FindDiagram(ref IDiagramDocument curDoc) {
			int retValue = curDoc.Find(myTextToFind, myOptions);
			if (retValue == (int)VSFindPrompt.vsFindPromptRetryNotFound && 
			    FindState.testOption(myOptions, VSFindOptions.FR_OpenDocuments)) {
				IDiagramDocumentManager manager = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(IDiagramDocumentManager)) as IDiagramDocumentManager;
				IList<IDiagramDocument> docs = manager.ActivatedDocuments;
				IDiagramDocument nextDoc = null;
				int i = docs.IndexOf(curDoc);
				int visited = 0;
				bool backward = FindState.testOption(myOptions, VSFindOptions.FR_Backwards);
				// The walk stops on a match, on returning to curDoc, or after docs.Count steps.
				// With 3 documents and curDoc at index 0 searching forward, it tries index 1, then
				// 2, then meets curDoc at 0 and stops.
				while (retValue == (int)VSFindPrompt.vsFindPromptRetryNotFound && curDoc != nextDoc && visited < docs.Count) {
					visited++;
					if (backward) {
						i--;
						if (i < 0) {
							i = docs.Count - 1;
						}
					} else {
						i++;
						if (i >= docs.Count) {
							i = 0;
						}
					}
					nextDoc = docs[i];
					if (curDoc != nextDoc) {
						// FR_FinishLooping is added to the stored options only for the searches in
						// these other documents.
						int opt = myOptions + (int)VSFindOptions.FR_FinishLooping;
						retValue = nextDoc.Find(myTextToFind, opt);
					}
				}
				if (retValue != (int)VSFindPrompt.vsFindPromptRetryNotFound) {
					curDoc = nextDoc;
				}
			}
			return retValue;
		}
	}
}
