// Stands in for the Office command bars (Office CommandBars, CommandBar, CommandBarControls and the
// button, popup and combo box controls): they keep what is added to them, so a later start finds
// its bars and controls again.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using ObroVik.VSTO;

namespace OfficeHost
{
	public class CommandBars : EventSource, ICommandBars
	{
		private ArrayList bars = new ArrayList();

		public CommandBars() : base(typeof(ICommandBarsEvents))
		{
		}

		public int Count
		{
			get { return bars.Count; }
		}

		/// <summary>
		/// By 1-based index or by name; a missing bar is an error, as in Office.
		/// </summary>
		public ICommandBar this[object index]
		{
			get
			{
				if (index is string)
				{
					foreach (CommandBar bar in bars)
						if (bar.Name == (string)index)
							return bar;
					throw new COMException("The command bar '" + index + "' doesn't exist.");
				}
				return (ICommandBar)bars[Convert.ToInt32(index) - 1];
			}
		}

		public ICommandBar Add(object name, object position, object menuBar, object temporary)
		{
			CommandBar bar = new CommandBar(this, Convert.ToString(name));
			if (position != null && position != Type.Missing)
				bar.Position = (ADXMsoBarPosition)Convert.ToInt32(position);
			bars.Add(bar);
			return bar;
		}

		public ICommandBarControl FindControl(object type, object id, object tag, object visible)
		{
			foreach (CommandBar bar in bars)
			{
				ICommandBarControl control = bar.FindControl(type, id, tag, visible, true);
				if (control != null)
					return control;
			}
			return null;
		}

		internal int IndexOf(CommandBar bar)
		{
			return bars.IndexOf(bar);
		}

		internal void Remove(CommandBar bar)
		{
			bars.Remove(bar);
		}

		/// <summary>
		/// Office raises OnUpdate when the state of the bars may have changed.
		/// </summary>
		public void RaiseOnUpdate()
		{
			foreach (ICommandBarsEvents sink in Sinks(typeof(ICommandBarsEvents)))
				sink.OnUpdate();
		}
	}

	public class CommandBar : ICommandBar
	{
		private CommandBars owner;
		private CommandBarControls controls;
		private string name;
		private bool visible;
		private bool enabled = true;
		private ADXMsoBarPosition position = ADXMsoBarPosition.adxMsoBarTop;
		private ADXMsoBarProtection protection;
		private ADXMsoBarType type;
		private int left, top, width, height, rowIndex;
		private string context = string.Empty;
		private bool adaptiveMenu;

		public CommandBar(CommandBars owner, string name)
		{
			this.owner = owner;
			this.name = name;
			this.controls = new CommandBarControls(this);
		}

		public bool AdaptiveMenu { get { return adaptiveMenu; } set { adaptiveMenu = value; } }
		public bool BuiltIn { get { return false; } }
		public string Context { get { return context; } set { context = value; } }
		public ICommandBarControls Controls { get { return controls; } }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public int Height { get { return height; } set { height = value; } }
		public int Index { get { return owner == null ? 0 : owner.IndexOf(this) + 1; } }
		public int InstanceId { get { return GetHashCode(); } }
		public int Left { get { return left; } set { left = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string NameLocal { get { return name; } set { name = value; } }
		public object Parent { get { return owner; } }
		public ADXMsoBarPosition Position { get { return position; } set { position = value; } }
		public ADXMsoBarProtection Protection { get { return protection; } set { protection = value; } }
		public int RowIndex { get { return rowIndex; } set { rowIndex = value; } }
		public int Top { get { return top; } set { top = value; } }
		public ADXMsoBarType Type { get { return type; } }
		public bool Visible { get { return visible; } set { visible = value; } }
		public int Width { get { return width; } set { width = value; } }

		public void Delete()
		{
			if (owner != null)
				owner.Remove(this);
		}

		/// <summary>
		/// The first control that fits every given criterion; recursive looks into popups too.
		/// </summary>
		public ICommandBarControl FindControl(object type, object id, object tag, object visible, object recursive)
		{
			foreach (CommandBarControl control in controls.List)
			{
				if (control.Fits(type, id, tag, visible))
					return control;
				if (control is CommandBarPopup && recursive != null && recursive != System.Type.Missing && Convert.ToBoolean(recursive))
				{
					ICommandBarControl found = (control as CommandBarPopup).CommandBar.FindControl(type, id, tag, visible, recursive);
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}

	public class CommandBarControls : ICommandBarControls
	{
		private CommandBar bar;
		internal ArrayList List = new ArrayList();

		public CommandBarControls(CommandBar bar)
		{
			this.bar = bar;
		}

		public int Count
		{
			get { return List.Count; }
		}

		public ICommandBarControl this[object index]
		{
			get
			{
				if (index is string)
				{
					foreach (CommandBarControl control in List)
						if (control.Caption == (string)index)
							return control;
					throw new COMException("The control '" + index + "' doesn't exist.");
				}
				return (ICommandBarControl)List[Convert.ToInt32(index) - 1];
			}
		}

		/// <summary>
		/// A control of the given type, or, when an id is given, a copy of that built-in control,
		/// placed before the 1-based position given in before (at the end without one).
		/// </summary>
		public ICommandBarControl Add(object type, object id, object parameter, object before, object temporary)
		{
			MsoControlType controlType = MsoControlType.msoControlButton;
			if (type != null && type != Type.Missing)
				controlType = (MsoControlType)Convert.ToInt32(type);
			int controlId = 1;
			if (id != null && id != Type.Missing)
				controlId = Convert.ToInt32(id);
			CommandBarControl control;
			switch (controlType)
			{
				case MsoControlType.msoControlPopup:
					control = new CommandBarPopup(controlId);
					break;
				case MsoControlType.msoControlEdit:
				case MsoControlType.msoControlDropdown:
				case MsoControlType.msoControlComboBox:
					control = new CommandBarComboBox(controlType, controlId);
					break;
				default:
					control = new CommandBarButton(controlId);
					break;
			}
			control.Caption = controlId > 1 ? "Built-in " + controlId : string.Empty;
			if (parameter != null && parameter != Type.Missing)
				control.Parameter = Convert.ToString(parameter);
			Insert(control, before);
			return control;
		}

		internal void Insert(CommandBarControl control, object before)
		{
			control.SetParent(bar);
			if (before != null && before != Type.Missing && Convert.ToInt32(before) >= 1 && Convert.ToInt32(before) <= List.Count)
				List.Insert(Convert.ToInt32(before) - 1, control);
			else
				List.Add(control);
		}
	}

	public class CommandBarControl : ICommandBarControl
	{
		private CommandBar parent;
		private MsoControlType type;
		private int id;
		private bool beginGroup, enabled = true, visible = true;
		private string caption = string.Empty, descriptionText = string.Empty, helpFile = string.Empty,
			onAction = string.Empty, parameter = string.Empty, tag = string.Empty, tooltipText = string.Empty;
		private int height, width, helpContextId, priority;
		private MsoControlOLEUsage oleUsage;

		public CommandBarControl(MsoControlType type, int id)
		{
			this.type = type;
			this.id = id;
		}

		internal void SetParent(CommandBar bar)
		{
			parent = bar;
		}

		internal bool Fits(object type, object id, object tag, object visible)
		{
			if (type != null && type != System.Type.Missing && Convert.ToInt32(type) != (int)this.type)
				return false;
			if (id != null && id != System.Type.Missing && Convert.ToInt32(id) != this.id)
				return false;
			if (tag != null && tag != System.Type.Missing && Convert.ToString(tag) != this.tag)
				return false;
			if (visible != null && visible != System.Type.Missing && Convert.ToBoolean(visible) && !this.visible)
				return false;
			return true;
		}

		public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; } }
		public bool BuiltIn { get { return id > 1; } }
		public string Caption { get { return caption; } set { caption = value; } }
		public string DescriptionText { get { return descriptionText; } set { descriptionText = value; } }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public int Height { get { return height; } set { height = value; } }
		public int HelpContextId { get { return helpContextId; } set { helpContextId = value; } }
		public string HelpFile { get { return helpFile; } set { helpFile = value; } }
		public int Id { get { return id; } }
		public int Index { get { return parent == null ? 0 : (parent.Controls as CommandBarControls).List.IndexOf(this) + 1; } }
		public bool IsPriorityDropped { get { return false; } }
		public int Left { get { return 0; } }
		public MsoControlOLEUsage OLEUsage { get { return oleUsage; } set { oleUsage = value; } }
		public string OnAction { get { return onAction; } set { onAction = value; } }
		public string Parameter { get { return parameter; } set { parameter = value; } }
		public ICommandBar Parent { get { return parent; } }
		public int Priority { get { return priority; } set { priority = value; } }
		public string Tag { get { return tag; } set { tag = value; } }
		public string TooltipText { get { return tooltipText; } set { tooltipText = value; } }
		public int Top { get { return 0; } }
		public MsoControlType Type { get { return type; } }
		public bool Visible { get { return visible; } set { visible = value; } }
		public int Width { get { return width; } set { width = value; } }

		public void Delete(object temporary)
		{
			if (parent != null)
				(parent.Controls as CommandBarControls).List.Remove(this);
			parent = null;
		}

		public ICommandBarControl Move(object bar, object before)
		{
			CommandBar target = (bar != null && bar != System.Type.Missing) ? (CommandBar)bar : parent;
			Delete(false);
			(target.Controls as CommandBarControls).Insert(this, before);
			return this;
		}
	}

	public class CommandBarButton : CommandBarControl, ICommandBarButton
	{
		public CommandBarButton(int id) : base(MsoControlType.msoControlButton, id)
		{
		}

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>
		/// The user clicks the button: Office raises Click; a handler may cancel the default action.
		/// </summary>
		public bool UserClick()
		{
			bool cancelDefault = false;
			if (Click != null)
				Click(this, ref cancelDefault);
			return !cancelDefault;
		}
	}

	public class CommandBarPopup : CommandBarControl, ICommandBarPopup
	{
		private CommandBar commandBar;

		public CommandBarPopup(int id) : base(MsoControlType.msoControlPopup, id)
		{
			commandBar = new CommandBar(null, string.Empty);
		}

		public ICommandBar CommandBar { get { return commandBar; } }
		public ICommandBarControls Controls { get { return commandBar.Controls; } }
	}

	public class CommandBarComboBox : CommandBarControl, ICommandBarComboBox
	{
		private ArrayList list = new ArrayList();
		private int dropDownLines, dropDownWidth, listHeaderCount, listIndex;
		private ADXMsoComboStyle style;
		private string text = string.Empty;

		public CommandBarComboBox(MsoControlType type, int id) : base(type, id)
		{
		}

		public event _CommandBarComboBoxEvents_ChangeEventHandler Change;

		public void AddItem(string text, object index)
		{
			if (index != null && index != System.Type.Missing)
				list.Insert(Convert.ToInt32(index) - 1, text);
			else
				list.Add(text);
		}

		public void Clear()
		{
			list.Clear();
			listIndex = 0;
		}

		public int DropDownLines { get { return dropDownLines; } set { dropDownLines = value; } }
		public int DropDownWidth { get { return dropDownWidth; } set { dropDownWidth = value; } }
		public string get_List(int index) { return (string)list[index - 1]; }
		public void set_List(int index, string value) { list[index - 1] = value; }
		public int ListCount { get { return list.Count; } }
		public int ListHeaderCount { get { return listHeaderCount; } set { listHeaderCount = value; } }
		public int ListIndex { get { return listIndex; } set { listIndex = value; text = value > 0 ? (string)list[value - 1] : text; } }
		public ADXMsoComboStyle Style { get { return style; } set { style = value; } }
		public string Text { get { return text; } set { text = value; } }

		public void RemoveItem(int index)
		{
			list.RemoveAt(index - 1);
		}

		/// <summary>
		/// The user types or picks a text: Office raises Change.
		/// </summary>
		public void UserChange(string newText)
		{
			text = newText;
			listIndex = list.IndexOf(newText) + 1;
			if (Change != null)
				Change(this);
		}
	}
}
