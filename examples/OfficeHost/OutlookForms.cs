using System;
using System.ComponentModel;
using ObroVik.OL;
using ObroVik.VSTO;

namespace OfficeHostExample
{
	/// <summary>
	/// The Outlook forms of the example add-in, as the designer's serializer writes them into the
	/// module's InitializeComponent: a forms manager with one item that shows InboxForm in the right
	/// sub-pane of Inbox explorers (the trial build shows explorer forms on the Inbox only), then
	/// SetOwner(module).
	/// </summary>
	public static class OutlookForms
	{
		public static ADXOlFormsManager Add(ADXOutlookModule module, IContainer components)
		{
			ADXOlFormsManager formsManager = new ADXOlFormsManager(components);
			ADXOlFormsCollectionItem inboxItem = new ADXOlFormsCollectionItem(components);
			formsManager.Items.Add(inboxItem);
			inboxItem.ExplorerLayout = ADXOlExplorerLayout.RightSubpane;
			inboxItem.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
			inboxItem.FormClassName = "OfficeHostExample.InboxForm";
			formsManager.OnInitialize += delegate { Log.Write("Forms manager: OnInitialize"); };
			formsManager.ADXBeforeFormInstanceCreate += delegate(object sender, BeforeFormInstanceCreateEventArgs e) { Log.Write("Forms manager: ADXBeforeFormInstanceCreate"); };
			formsManager.Disposed += delegate { Log.Write("Forms manager: disposed"); };
			formsManager.SetOwner(module);
			Log.Write("Forms manager: owner " + (formsManager.AddinModule == module ? "set" : "not set"));
			return formsManager;
		}
	}

	public class InboxForm : ADXOlForm
	{
	}
}
