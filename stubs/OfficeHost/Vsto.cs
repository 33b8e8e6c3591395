// Stands in for the objects the VSTO runtime hands to a module's Initialize: the ThisAddIn of an
// application-level add-in (Application, CustomTaskPanes, GetPrimaryControl for Outlook) and the
// ThisDocument of a Word document-level customization (ThisApplication, ActionsPane).
using System;
using System.Windows.Forms;

namespace OfficeHost
{
	public class VstoAddIn
	{
		internal object Application;
		private CustomTaskPaneCollection CustomTaskPanes;

		public VstoAddIn(object application, Func<object> activeWindow)
		{
			Application = application;
			CustomTaskPanes = new CustomTaskPaneCollection(activeWindow);
		}

		internal object GetPrimaryControl()
		{
			return Application;
		}

		public CustomTaskPaneCollection TaskPanes { get { return CustomTaskPanes; } }
	}

	public class VstoDocument
	{
		internal object ThisApplication;
		internal ActionsPane ActionsPane = new ActionsPane();

		public VstoDocument(object application)
		{
			ThisApplication = application;
		}

		public ActionsPane Pane { get { return ActionsPane; } }
	}

	/// <summary>
	/// The document's actions pane: a container the customization adds its controls to.
	/// </summary>
	public class ActionsPane : UserControl
	{
	}
}
