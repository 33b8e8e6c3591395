/*
 * Sets the pane's starting layout and creates its header buttons, which the painter later
 * positions and the mouse handlers hit-test and redraw.
 */
namespace ObroVik.OL {
	internal partial class AdxTaskPane : AdxTheme {
		#region private fields
		/// <summary>
		/// While true, the non-client painter returns at once; the mouse handlers set it while they
		/// change button states, then repaint once.
		/// </summary>
		private bool fUpdating = false;
		#endregion

		#region constructor and destructor
		public AdxTaskPane() {
			// Back, Next and Menu start visible; Dots and Close appear only once their flags are
			// added.
			fPaneButtons                   = AdxPaneButton.pbBack | AdxPaneButton.pbNext | AdxPaneButton.pbMenu;
			fPreset                        = AdxTaskPanePreset.tpsDefault;
			fOptions                       = AdxTaskPaneOption.toPopup2003;
			fHeaderHeight                  = 19;
			fDotsButton                    = new AdxTaskPaneButton();
			fBackButton                    = new AdxTaskPaneButton();
			fNextButton                    = new AdxTaskPaneButton();
			fCloseButton                   = new AdxTaskPaneButton();
			fMenuButton                    = new AdxTaskPaneButton();
			this.Text                      = "ObdelixTaskPane";
			fTaskCaption                   = "";
		}

		public void Dispose() {
			if (fDotsButton != null)
				fDotsButton.Dispose();
			if (fBackButton != null)
				fBackButton.Dispose();
			if (fNextButton != null)
				fNextButton.Dispose();
			if (fCloseButton != null)
				fCloseButton.Dispose();
			if (fMenuButton != null)
				fMenuButton.Dispose();
			base.Dispose();
		}
		#endregion
    }
}
