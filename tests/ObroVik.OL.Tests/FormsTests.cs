using System;
using System.ComponentModel;
using System.Reflection;
using ObroVik.OL;
using Xunit;

namespace ObroVik.OL.Tests
{
	/// <summary>
	/// An add-in's form. It sits on a design-mode site, so ADXForm.Initialize leaves out the
	/// window embedding (user32), which only Windows has.
	/// </summary>
	public class TestForm : ADXOlForm
	{
		public TestForm()
		{
			Site = new DesignSite();
		}

		private class DesignSite : ISite
		{
			public IComponent Component { get { return null; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type serviceType) { return null; }
		}
	}

	public class FormsTests
	{
		private static ADXOlFormsCollectionItem NewItem(ADXOlFormsManager manager)
		{
			manager.SetCallingAssembly(typeof(TestForm).Assembly);
			ADXOlFormsCollectionItem item = new ADXOlFormsCollectionItem();
			manager.Items.Add(item);
			item.FormClassName = typeof(TestForm).FullName;
			item.ExplorerLayout = ADXOlExplorerLayout.RightSubpane;
			item.FolderName = @"Mailbox\Inbox\";
			return item;
		}

		// The folder facts an explorer's arguments read from Outlook (COM only).
		private static ADXOlExplorerArguments Args(string fullFolderName, string entryID)
		{
			ADXOlExplorerArguments args = new ADXOlExplorerArguments(null, null, null, ADXOlCodeContext.FolderEvent);
			typeof(ADXOlExplorerArguments).GetField("fullFolderName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(args, fullFolderName);
			typeof(ADXOlExplorerArguments).GetField("folderEntryID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(args, entryID);
			return args;
		}

		[Fact]
		public void ItemChoosesItsFormForTheInboxAndCreatesIt()
		{
			ADXOlFormsManager manager = new ADXOlFormsManager();
			manager.InboxFullFolderName = @"Mailbox\Inbox";
			ADXOlFormsCollectionItem item = NewItem(manager);
			bool cancel = true;
			manager.ADXBeforeFormInstanceCreate += delegate(object sender, BeforeFormInstanceCreateEventArgs e) { e.Cancel = cancel; };

			Assert.True(item.CorrespondExplorerSubPane(Args(@"Mailbox\Inbox", "1")));
			// The trial build shows explorer forms on the Inbox only.
			Assert.False(item.CorrespondExplorerContext(Args(@"Mailbox\Sent Items", "2")));
			Assert.Equal(ADXWindowLayout.Right, item.GetExplorerAdxLayout());

			Assert.Null(item.GetForm());
			Assert.Equal(0, item.FormInstanceCount);
			cancel = false;
			ADXOlForm form = item.GetForm();
			Assert.IsType<TestForm>(form);
			Assert.Same(item, form.Item);
			Assert.Same(form, item.FormInstances(0));
		}

		[Theory]
		[InlineData(ADXOlCachingStrategy.None, true, false)]
		[InlineData(ADXOlCachingStrategy.NewInstanceForEachFolder, false, true)]
		[InlineData(ADXOlCachingStrategy.OneInstanceForAllFolders, true, true)]
		public void CachingStrategyKeepsOrDropsForms(ADXOlCachingStrategy cached, bool reusedForOtherFolder, bool kept)
		{
			ADXOlFormsCollectionItem item = NewItem(new ADXOlFormsManager());
			item.Cached = cached;
			ADXOlForm form = item.GetForm();
			form.InitializeForm(Args(@"Mailbox\Inbox", "A"));

			ADXOlExplorerArguments otherFolder = Args(@"Mailbox\Inbox\Sub", "B");
			Assert.Same(form, item.FindExplorerForm(Args(@"Mailbox\Inbox", "A")));
			Assert.Equal(reusedForOtherFolder, item.FindExplorerForm(otherFolder) == form);
			item.DeleteNotCachedExplorerForms(otherFolder);
			Assert.Equal(kept ? 1 : 0, item.FormInstanceCount);
			Assert.Equal(!kept, form.IsDisposed);
		}
	}
}
