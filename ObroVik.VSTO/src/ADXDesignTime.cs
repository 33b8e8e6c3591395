using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.VSTO
{
	#region designers
	/// <summary>
	/// The root designer of an add-in module: a document of non-visual components (ribbon
	/// components, command bars, task panes) shown in the component tray.
	/// </summary>
	public class AddinModuleDesigner : ComponentDesigner, IRootDesigner
	{
		private ComponentTray tray = null;

		ViewTechnology[] IRootDesigner.SupportedTechnologies
		{
			get { return new ViewTechnology[] { ViewTechnology.Default }; }
		}

		/// <summary>
		/// The view is the component tray; it takes the module's components, and each one added later.
		/// </summary>
		object IRootDesigner.GetView(ViewTechnology technology)
		{
			if (tray == null)
			{
				tray = new ComponentTray(this, Component.Site);
				foreach (IComponent component in Component.Site.Container.Components)
					if (component != Component)
						tray.AddComponent(component);
				IComponentChangeService changes = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (changes != null)
					changes.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
			}
			return tray;
		}

		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
			tray.AddComponent(e.Component);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && tray != null)
			{
				IComponentChangeService changes = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (changes != null)
					changes.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
				tray.Dispose();
				tray = null;
			}
			base.Dispose(disposing);
		}
	}

	public class ADXCommandBarDesigner : ComponentDesigner
	{
	}

	public class ADXCommandBarControlDesigner : ComponentDesigner
	{
	}

	public class ADXCommandBarComboBoxDesigner : ADXCommandBarControlDesigner
	{
	}

	public class ADXCommandBarEditDesigner : ADXCommandBarControlDesigner
	{
	}
	#endregion

	#region flags editors
	/// <summary>
	/// Drop-down editor of a [Flags] value: one check box for each flag GetFlags offers; the value
	/// is rebuilt from the checked boxes when the drop-down closes.
	/// </summary>
	public abstract class ADXFlagsEditor : UITypeEditor
	{
		protected abstract Array GetFlags();

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null || value == null)
				return value;
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			Array flags = GetFlags();
			int current = Convert.ToInt32(value);
			CheckedListBox listBox = new CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
			listBox.CheckOnClick = true;
			for (int i = 0; i < flags.Length; i++)
			{
				int flag = Convert.ToInt32(flags.GetValue(i));
				listBox.Items.Add(flags.GetValue(i).ToString(), (current & flag) == flag);
			}
			edSvc.DropDownControl(listBox);

			// Only the offered flags change; any other bits of the value stay as they were.
			for (int i = 0; i < flags.Length; i++)
			{
				int flag = Convert.ToInt32(flags.GetValue(i));
				if (listBox.GetItemChecked(i))
					current |= flag;
				else
					current &= ~flag;
			}
			listBox.Dispose();
			return Enum.ToObject(value.GetType(), current);
		}
	}

	/// <summary>
	/// Edits the ribbons a ribbon component is shown on.
	/// </summary>
	public class ADXRibbonsEditor : ADXFlagsEditor
	{
		protected override Array GetFlags()
		{
			ArrayList flags = new ArrayList(Enum.GetValues(typeof(ADXRibbons)));
			flags.Remove(ADXRibbons.msrNone);
			return flags.ToArray(typeof(ADXRibbons));
		}
	}

	/// <summary>
	/// The ribbons of an Excel add-in: the workbook ribbon only.
	/// </summary>
	public class ADXRibbonsExcelEditor : ADXFlagsEditor
	{
		protected override Array GetFlags()
		{
			return new ADXRibbons[] { ADXRibbons.msrExcelWorkbook };
		}
	}

	/// <summary>
	/// The ribbons of a Word add-in: the document ribbon only.
	/// </summary>
	public class ADXRibbonsWordEditor : ADXFlagsEditor
	{
		protected override Array GetFlags()
		{
			return new ADXRibbons[] { ADXRibbons.msrWordDocument };
		}
	}

	/// <summary>
	/// Edits the Outlook windows (explorers, inspectors) a task pane is shown in.
	/// </summary>
	public class ADXCTPOutlookWindowsEditor : ADXFlagsEditor
	{
		protected override Array GetFlags()
		{
			return Enum.GetValues(typeof(ADXCTPOutlookWindow));
		}
	}
	#endregion

	#region converters
	/// <summary>
	/// Shows the ribbons as a list of names ("msrExcelWorkbook, msrWordDocument") and reads them back.
	/// </summary>
	public class ADXRibbonsConvertor : EnumConverter
	{
		public ADXRibbonsConvertor() : base(typeof(ADXRibbons))
		{
		}
	}

	public class ADXRibbonsExcelConvertor : ADXRibbonsConvertor
	{
	}

	public class ADXRibbonsWordConvertor : ADXRibbonsConvertor
	{
	}

	public class ADXCTPOutlookWindowsConvertor : EnumConverter
	{
		public ADXCTPOutlookWindowsConvertor() : base(typeof(ADXCTPOutlookWindow))
		{
		}
	}

	/// <summary>
	/// Shows an image index with the images of the component's ImageList.
	/// </summary>
	public class AdvancedImageIndexConverter : ImageIndexConverter
	{
	}

	/// <summary>
	/// A tag that must stay unique: an empty text stands for a new GUID.
	/// </summary>
	public class ADXNewGuidConvertor : StringConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string && ((string)value).Trim() == string.Empty)
				return Guid.NewGuid().ToString("D");
			return base.ConvertFrom(context, culture, value);
		}
	}

	public class ADXRibbonItemCollectionConverter : CollectionConverter
	{
	}

	public class ADXRibbonControlCollectionConverter : CollectionConverter
	{
	}
	#endregion

	#region editors
	/// <summary>
	/// Gives a command bar control tag a new GUID.
	/// </summary>
	public class ADXNewGuidEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return Guid.NewGuid().ToString("D");
		}
	}

	/// <summary>
	/// Paints the image an image index stands for, taken from the component's ImageList.
	/// </summary>
	public class ADXImageIndexEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Context == null || e.Context.Instance == null || !(e.Value is int))
				return;
			PropertyDescriptor listProperty = TypeDescriptor.GetProperties(e.Context.Instance)["ImageList"];
			if (listProperty == null)
				return;
			ImageList imageList = listProperty.GetValue(e.Context.Instance) as ImageList;
			int index = (int)e.Value;
			if (imageList != null && index >= 0 && index < imageList.Images.Count)
				e.Graphics.DrawImage(imageList.Images[index], e.Bounds);
		}
	}

	/// <summary>
	/// Edits the items (ADXRibbonItem) of a drop-down, gallery or combo box.
	/// </summary>
	public class ADXRibbonItemCollectionEditor : CollectionEditor
	{
		public ADXRibbonItemCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(ADXRibbonItem);
		}
	}

	/// <summary>
	/// Edits the child controls of a ribbon component: the new item types are the ones the
	/// component takes.
	/// </summary>
	public class ADXRibbonControlCollectionEditor : CollectionEditor
	{
		public ADXRibbonControlCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			if (Context != null && Context.Instance is ADXRibbonCustomControl)
				return ((ADXRibbonCustomControl)Context.Instance).AllowedTypes;
			return base.CreateNewItemTypes();
		}
	}
	#endregion
}
