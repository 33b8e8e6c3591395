/*
 * Specializes the command bar control wrapper for a combo box. It adds list items, text,
 * selection, drop-down size and style, each stored in a field and mirrored onto the live combo box
 * when connected, as the base class does. Connect attaches the typed combo box and subscribes to
 * its Change event. OnControlChange copies the host's text and selection back into the fields
 * before raising Change. The wrapper owns the item collection, whose insert and remove
 * notifications rebuild or trim the live list. UpdateControlObj and UpdateProperties run the base
 * logic and then apply Style again.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#pragma warning disable 1591
namespace ObroVik.VSTO {
  
   /// <summary>
   /// OBDELIX VSTO CommandBars - Wraps the MSO commandbarcontrol object for the msoControlComboBox control.
   /// </summary>
    [ComVisible(false)]
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class ADXCustomCommandBarComboBox : ADXCommandBarControl
    {
        #region public events
        /// <summary>
        /// Occurs when the user change the contents of the combo box.
        /// </summary>
        /// 
        [Description("Occurs when the user change the contents of the combo box.")]
        public event ADXChange_EventHandler Change;
        #endregion

        #region fields

        /// <summary>
        /// Separate from the base class's flag, so this class's cleanup and the base cleanup each
        /// run once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Typed view of the object the base holds as its control, set in Connect. ControlObj
        /// returns this one.
        /// </summary>
        private ICommandBarComboBox comboBox = null;

    	private int dropDownLines = 0;

    	/// <summary>
    	/// Default drop-down width of 100 until set otherwise.
    	/// </summary>
    	private int dropDownWidth = 100;

    	private ADXStringCollection items = null;

    	private int listHeaderCount = 0;

    	/// <summary>
    	/// ItemInsertComplete treats 0 as no selection and 1 to Count as valid positions.
    	/// </summary>
    	private int listIndex = 0;

    	private string text = "";

    	private ADXMsoComboStyle style = ADXMsoComboStyle.adxMsoComboNormal;
        #endregion

        #region constructors and destructors

        /// <summary>
        /// The base constructor registers with the container and creates officeTag before the item
        /// collection is built here.
        /// </summary>
        public ADXCustomCommandBarComboBox(System.ComponentModel.IContainer container)
            : base(container)
		{
			InitializeComponent();
        }
        
        public ADXCustomCommandBarComboBox()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The item handlers are removed before Clear so that clearing does not touch the host
            // list. The base Dispose then releases the COM control.
            if (disposing && !disposed)
            {
                disposed = true;
                if (items != null)
                {
                    items.OnInsertComplete -= new ADXStringCollection.ADXOnInsertComplete_EventHandler(ItemInsertComplete);
                    items.OnRemoveComplete -= new ADXStringCollection.ADXOnRemoveComplete_EventHandler(ItemRemoveComplete);
                    items.Clear();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Creates the item collection with this wrapper as its owner and subscribes to its
		/// completion events, which keep the host list in step.
		/// </summary>
		private void InitializeComponent()
		{
			items = new ADXStringCollection(this);
			if (items != null)
			{
				items.OnInsertComplete += new ADXStringCollection.ADXOnInsertComplete_EventHandler(ItemInsertComplete);
				items.OnRemoveComplete += new ADXStringCollection.ADXOnRemoveComplete_EventHandler(ItemRemoveComplete);
			}
		}

        #endregion

        #region internal properties
        internal ICommandBarComboBox _ComboBox
        {
            get
            {
                return comboBox;
            }
        }

        internal int _DropDownLines
        {
            get
            {
                return dropDownLines;
            }
        }

        internal int _DropDownWidth
        {
            get
            {
                return dropDownWidth;
            }
        }

        internal int _ListHeaderCount
        {
            get
            {
                return listHeaderCount;
            }
        }

        internal int _ListIndex
        {
            get
            {
                return listIndex;
            }
        }

        internal string _Text
        {
            get
            {
                return text;
            }
        }

        protected virtual int GetDropdownLines()
        {
            if (IsConnected)
                return comboBox.DropDownLines;
            else
                return dropDownLines;
        }

        /// <summary>
        /// If the host call throws, the stored value is left unchanged too; the other Set methods
        /// here follow the same pattern.
        /// </summary>
        protected virtual void SetDropdownLines(int value)
        {
            try
            {
                if (IsConnected)
                    comboBox.DropDownLines = value;
                dropDownLines = value;
            }
            catch
            {
            }
        }

        protected virtual int GetDropDownWidth()
        {
            if (IsConnected)
                return comboBox.DropDownWidth;
            else
                return dropDownWidth;
        }

        protected virtual void SetDropDownWidth(int value)
        {
            try
            {
                if (IsConnected)
                    comboBox.DropDownWidth = value;
                dropDownWidth = value;
            }
            catch
            {
            }

        }

        protected virtual ADXStringCollection GetItems()
        {
            return items;
        }

        /// <summary>
        /// Converts the wrapper's 0-based index to the host's 1-based list, so item 0 is host entry
        /// 1.
        /// </summary>
        protected virtual string GetItem(int index)
        {
            if (IsConnected)
                return comboBox.get_List(index + 1);
            else
                return items[index];
        }

        /// <summary>
        /// Writes host entry index + 1 and then the stored item. A failure in either is swallowed.
        /// </summary>
        protected virtual void SetItem(int index, string value)
        {
            try
            {
                if (IsConnected)
                    comboBox.set_List(index + 1, value);
                items[index] = value;
            }
            catch
            {
            }

        }

        /// <summary>
        /// The host count when connected, otherwise the number of stored items.
        /// </summary>
        protected virtual int GetListCount()
        {
            if (IsConnected)
                return comboBox.ListCount;
            else
                return items.Count;
        }

        protected virtual int GetListHeaderCount()
        {
            if (IsConnected)
                return comboBox.ListHeaderCount;
            else
                return listHeaderCount;
        }

        protected virtual void SetListHeaderCount(int value)
        {
            try
            {
                if (IsConnected)
                    comboBox.ListHeaderCount = value;
                listHeaderCount = value;
            }
            catch
            {
            }

        }

        protected virtual int GetListIndex()
        {
            if (IsConnected)
                return comboBox.ListIndex;
            else
                return listIndex;
        }

        protected virtual void SetListIndex(int value)
        {
            try
            {
                if (IsConnected)
                    comboBox.ListIndex = value;
                listIndex = value;
            }
            catch
            {
            }

        }

		/// <summary>
		/// Returns or sets the way a command bar combo box is displayed.
		/// </summary>
		/// 
        [Description("Returns or sets the way a command bar combo box is displayed.")]
        [DefaultValue(ADXMsoComboStyle.adxMsoComboNormal), Browsable(true)]
        public ADXMsoComboStyle Style
        {
            get
            {
                if (IsConnected)
                    return comboBox.Style;
                else
                    return style;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        comboBox.Style = value;
                    style = value;
                }
                catch
                {
                }

            }
        }

        protected virtual string GetText()
        {
            if (IsConnected)
                return comboBox.Text;
            else
                return text;
        }

        protected virtual void SetText(string value)
        {
            try
            {
                if (IsConnected)
                    comboBox.Text = value;
                text = value;
            }
            catch
            {
            }

        }

		/// <summary>
		/// Returns the reference to the command bar control.
		/// </summary>
		/// 
		[System.ComponentModel.DefaultValue((string)null), Browsable(false)]
		public override object ControlObj
		{
			get
			{
				return this.comboBox;
			}
			set
			{
				Connect(value);
			}
		}
		#endregion

        #region private methods
        /// <summary>
        /// Rebuilds the whole host list from items instead of inserting at index, remembering the
        /// host selection first. The selection is restored only if it is still within 1 to Count.
        /// Example: selection 3 with 5 items is restored; selection 0 is not.
        /// </summary>
        private void ItemInsertComplete(int index, string value)
        {
            if (IsConnected)
            {
                int li = comboBox.ListIndex;

                comboBox.Clear();
                for (int i = 0; i < GetItems().Count; i++)
                {
                    comboBox.AddItem(GetItems()[i], Type.Missing);
                }

                if (li > 0 && li <= GetItems().Count)
                    SetListIndex(li);
            }
        }

        /// <summary>
        /// Removes the matching host entry, shifting the 0-based index to the host's 1-based
        /// numbering.
        /// </summary>
        private void ItemRemoveComplete(int index)
        {
            if (IsConnected)
            {
                comboBox.RemoveItem(index + 1);
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Removes all items from a combo box.
        /// </summary>
        /// 
        public void Clear()
        {
            // Goes through items, so its removal notifications decide what happens to the host
            // list.
            items.Clear();
        }
        /// <summary>
        /// Ignores change events from a host control whose Tag differs from this wrapper's
        /// ControlTag, and also when the module disallows the action. The fields take the host
        /// values before handlers run. Handler exceptions are wrapped and sent to the module's
        /// error handler. The COM argument is released in every case.
        /// </summary>
        private void OnControlChange(ICommandBarComboBox combo)
        {
            if (combo.Tag == _ControlTag && AddinModule.IsActionAllowed(null))
            {
                this.text = GetText();
                this.listIndex = GetListIndex();

                if (this.Change != null)
                {
                    try
                    {
                        this.Change(this);
                    }
                    catch (Exception ex_)
                    {
                        AddinModule.DoError(this, ADXExternalException.Wrap(ex_));
                    }
                }
            }
            Globals.ReleaseComObject(combo);
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Unsubscribes from the previous combo box before the base releases it, then keeps a typed
        /// reference and subscribes. A subscription failure is ignored, leaving the control
        /// connected but without Change events.
        /// </summary>
        protected override void Connect(object comboBox)
        {
            if (this.comboBox != null)
                Disconnect();

            base.Connect(comboBox);

            this.comboBox = comboBox as ICommandBarComboBox;
            if (this.comboBox != null)
            {
                try
                {
                    this.comboBox.Change += new _CommandBarComboBoxEvents_ChangeEventHandler(OnControlChange);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Acts only while the flag is set, so the second call made from base.Connect does nothing.
        /// comboBox stays referenced until the next Connect.
        /// </summary>
        protected override void Disconnect()
        {
            if (isConnectedControl)
            {
                if (comboBox != null)
                {
                    try
                    {
                        comboBox.Change -= new _CommandBarComboBoxEvents_ChangeEventHandler(OnControlChange);
                    }
                    catch
                    {
                    }
                }

                base.Disconnect();
            }
        }

        protected override ADXBaseControlCollection GetSubCollection()
        {
            return null;
        }

        /// <summary>
        /// Reported by ControlType while disconnected and used by TryReconnect to look up the host
        /// control.
        /// </summary>
        protected override object GetSupportedTypeControl()
        {
            return MsoControlType.msoControlComboBox;
        }

        /// <summary>
        /// Updates the command bar combo box properties.
        /// </summary>
        /// <param name="addinModule">Specifies the component.</param>
        /// 
        public override void UpdateControlObj(ADXAddinModule addinModule)
        {
            // Style is applied after the base push because the base does not know about it.
            base.UpdateControlObj(addinModule);

            if (IsConnected)
                InitComboBox();
        }

        internal virtual void InitComboBox()
        {
            try
            {
                this.Style = style;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies Style again whenever connected, even when the base found no registry change.
        /// </summary>
        protected override bool UpdateProperties(string regKey, bool forceUpdate)
        {
            bool res = base.UpdateProperties(regKey, forceUpdate);
            if (IsConnected)
                InitComboBox();
            return res;
        }
        #endregion
    }
}
#pragma warning restore 1591
