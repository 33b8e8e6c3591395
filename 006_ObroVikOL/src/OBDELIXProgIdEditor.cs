using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace ObroVik.OL
{ 
    #region OBDELIXProgIdEditor
    /// <summary>
    /// Drop-down editor that lists candidate form class names, filled by the component's
    /// OBDELIXOlFormsItemDesigner, and returns the picked name.
    /// </summary>
    internal class OBDELIXProgIdEditor : System.Drawing.Design.UITypeEditor
    {
        private IWindowsFormsEditorService edSvc = null;
        private ListBox listBox = null;
        private string newValue = string.Empty;
        
        public OBDELIXProgIdEditor() : base()
        {
            this.listBox = new ListBox();
            // A mouse release closes the drop-down, so one click both selects a name and commits
            // it.
            this.listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
            this.listBox.BorderStyle = BorderStyle.None;
            // Sorted display means list positions do not follow the order the designer added the
            // names in.
            this.listBox.Sorted = true;
            this.listBox.HorizontalScrollbar = true;
        }

        /// <summary>
        /// Holds the name picked in the latest edit, or an empty string when that edit changed
        /// nothing.
        /// </summary>
        public string NewValue
        {
            get{return this.newValue;}
            set{this.newValue = value;}
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // Cleared first so a cancelled or failed edit never reports the previous edit's pick.
            this.newValue = string.Empty;
            try
            {
                this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.edSvc != null)
                {
                    IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    { 
                        // The context and its instance are assumed non-null here; a missing one
                        // raises an exception that lands in the message box below.
                        IDesigner designer = host.GetDesigner((IComponent)context.Instance); 
                        if(designer is OBDELIXOlFormsItemDesigner)
                        {
                            // Emptied before each edit so names from earlier scans do not pile up
                            // in the shared list box.
                            this.listBox.Items.Clear();
                            // Names are scanned only for the FormClassName property; for any other
                            // property the drop-down opens empty.
                            if (Globals.CompareOBDELIXStrings(context.PropertyDescriptor.Name, "FormClassName"))
                                (designer as OBDELIXOlFormsItemDesigner).ScanOlPropertyPages(this.listBox);
                            this.edSvc.DropDownControl(this.listBox);
                            // The value is replaced only when an entry is selected and differs
                            // from the current one, so picking the same name leaves NewValue
                            // empty.
                            if (this.listBox.SelectedIndex > -1 && (string)value != (string)this.listBox.Items[this.listBox.SelectedIndex])
                            {
                                this.newValue = (string)this.listBox.Items[this.listBox.SelectedIndex];
                                value = this.newValue;
                            }
                        }  
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are shown to the user and the value passed in is returned unchanged.
                MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);			
            }

            return value;
		}

		/// <summary>
		/// Raised only while the drop-down is open, after EditValue has set the editor service.
		/// </summary>
		private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			this.edSvc.CloseDropDown();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            if ((context != null) && (context.Instance != null))
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
		}
    }
    #endregion 
  
    #region OBDELIXOlFormsCollectionConverter
    /// <summary>
    /// Shows any forms collection in the property grid as the fixed text "(Forms)" instead of the
    /// type name; other conversions go to the base converter.
    /// </summary>
    internal class OBDELIXOlFormsCollectionConverter : System.ComponentModel.CollectionConverter
    {
        public OBDELIXOlFormsCollectionConverter() : base()
        {
        }
       
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ICollection) 
                return "(Forms)"; 
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }		
    }
    #endregion 
    
    #region OBDELIXOlFolderPageCollectionConverter
    /// <summary>
    /// Same as the forms converter, but shows page collections as "(Pages)".
    /// </summary>
    internal class OBDELIXOlFolderPageCollectionConverter : CollectionConverter
    {
        public OBDELIXOlFolderPageCollectionConverter() : base()
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ICollection) 
                return "(Pages)"; 
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }		
    }
    #endregion 
    
    #region OBDELIXOlExplorerItemTypesConvertor
    /// <summary>
    /// Converts explorer item-type flags to and from a semicolon-separated list of names.
    /// </summary>
    internal class OBDELIXOlExplorerItemTypesConvertor : TypeConverter
    {
        // this method returns true if this object can be converted to the specified type, using the specified context.
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) 
        { 
            // Claims every destination type; anything other than string falls to the base
            // ConvertTo.
            return true; 
        }
            
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
        { 
            if (destinationType == typeof(string))
            { 
                // The text is built from the property's current value on the instance, not from
                // the value argument, so a null context or instance fails here.
                int intValue = (int)context.PropertyDescriptor.GetValue(context.Instance); 
                // Names appear in fixed order whatever order they were typed in, e.g. Contact and
                // Mail set gives "Mail;Contact".
                string retValue = (((intValue & (int)OBDELIXOlExplorerItemTypes.olMailItem) == (int)OBDELIXOlExplorerItemTypes.olMailItem) ? "Mail;" : "") +
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olAppointmentItem) == (int)OBDELIXOlExplorerItemTypes.olAppointmentItem) ? "Appointment;" : "") +
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olContactItem) == (int)OBDELIXOlExplorerItemTypes.olContactItem) ? "Contact;" : "") + 
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olTaskItem) == (int)OBDELIXOlExplorerItemTypes.olTaskItem) ? "Task;" : "") + 
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olJournalItem) == (int)OBDELIXOlExplorerItemTypes.olJournalItem) ? "Journal;" : "") +
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olNoteItem) == (int)OBDELIXOlExplorerItemTypes.olNoteItem) ? "Note;" : "") + 
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olPostItem) == (int)OBDELIXOlExplorerItemTypes.olPostItem) ? "Post;" : "") +
                    (((intValue & (int)OBDELIXOlExplorerItemTypes.olDistributionListItem) == (int)OBDELIXOlExplorerItemTypes.olDistributionListItem) ? "DistributionList;" : "");

                // The trailing separator is stripped; when no flag is set the text is "Unknown".
                if (retValue.Length > 0)
                {
                    if (retValue[retValue.Length - 1] == ';')
                        retValue = retValue.Remove(retValue.Length - 1, 1);
                }
                else
                    retValue = "Unknown";

                return retValue;
            } 
            else 
                return base.ConvertTo(context, culture, value, destinationType); 		 
        }
            
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
        {
            return true; 
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                int intValue = (int)OBDELIXOlExplorerItemTypes.olUnknownItem;
                // Matching ignores case because the input is upper-cased first; whitespace around
                // each name is trimmed.
                string val = ((string)value).ToUpper(); 
                // Unknown names and empty parts, such as those left by a trailing ';', are ignored
                // instead of raising an error, e.g. "mail; Bogus;" yields only the mail flag.
                string[] values = val.Split(";".ToCharArray()); 
                if (values.Length > 0)
                {
                    for(int i=0;i<values.Length;i++)
                    {
                        if(values[i].Trim() == "MAIL")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olMailItem;
                        else
                        if(values[i].Trim() == "APPOINTMENT")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olAppointmentItem;
                        else
                        if(values[i].Trim()  == "CONTACT")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olContactItem;
                        else
                        if(values[i].Trim() == "TASK")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olTaskItem;
                        else
                        if(values[i].Trim() == "JOURNAL")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olJournalItem;
                        else
                        if(values[i].Trim()  == "NOTE")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olNoteItem;
                        else
                        if(values[i].Trim()  == "POST")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olPostItem;
                        else
                        if(values[i].Trim() == "DISTRIBUTIONLIST")
                            intValue |= (int)OBDELIXOlExplorerItemTypes.olDistributionListItem;
                    }
                
                }
                // An empty or unmatched string yields olUnknownItem.
                return (OBDELIXOlExplorerItemTypes) intValue;
            }
            else
                return base.ConvertFrom(context, culture, value);
        } 
    }
    #endregion
    
    #region OBDELIXOlInspectorItemTypesConvertor
    /// <summary>
    /// Converts inspector item-type flags to and from a semicolon-separated list of names, in the
    /// same format as the explorer converter.
    /// </summary>
    internal class OBDELIXOlInspectorItemTypesConvertor : TypeConverter
    {
        // this method returns true if this object can be converted to the specified type, using the specified context.
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) 
        { 
            return true;
        }
            
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
        { 
            if (destinationType == typeof(string))
            { 
                // The property value is unboxed as long, so the underlying type of the property
                // must be long; any other type throws an InvalidCastException here.
                long intValue = (long)context.PropertyDescriptor.GetValue(context.Instance); 
                // Names follow the same order as the drop-down editor's check list, not the order
                // they were typed in.
                string retValue = (((intValue & (long)OBDELIXOlInspectorItemTypes.olRecipient) == (long)OBDELIXOlInspectorItemTypes.olRecipient) ? "Recipient;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olAppointment) == (long)OBDELIXOlInspectorItemTypes.olAppointment) ? "Appointment;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMeetingRequest) == (long)OBDELIXOlInspectorItemTypes.olMeetingRequest) ? "MeetingRequest;" : "") + 
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMeetingCancellation) == (long)OBDELIXOlInspectorItemTypes.olMeetingCancellation) ? "MeetingCancellation;" : "") + 
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) == (long)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) ? "MeetingResponseNegative;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) == (long)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) ? "MeetingResponsePositive;" : "") + 
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) == (long)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) ? "MeetingResponseTentative;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olContact) == (long)OBDELIXOlInspectorItemTypes.olContact) ? "Contact;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olJournal) == (long)OBDELIXOlInspectorItemTypes.olJournal) ? "Journal;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olMail) == (long)OBDELIXOlInspectorItemTypes.olMail) ? "Mail;" : "") + 
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olPost) == (long)OBDELIXOlInspectorItemTypes.olPost) ? "Post;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olTask) == (long)OBDELIXOlInspectorItemTypes.olTask) ? "Task;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olTaskRequest) == (long)OBDELIXOlInspectorItemTypes.olTaskRequest) ? "TaskRequest;" : "") + 
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) == (long)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) ? "TaskRequestUpdate;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olTaskRequestAccept) == (long)OBDELIXOlInspectorItemTypes.olTaskRequestAccept) ? "TaskRequestAccept;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olTaskRequestDecline) == (long)OBDELIXOlInspectorItemTypes.olTaskRequestDecline) ? "TaskRequestDecline;" : "") +
                    (((intValue & (long)OBDELIXOlInspectorItemTypes.olDistributionList) == (long)OBDELIXOlInspectorItemTypes.olDistributionList) ? "DistributionList;" : "");

                // The trailing separator is stripped; when no flag is set the text is "Unknown".
                if (retValue.Length > 0)
                { 
                    if (retValue[retValue.Length - 1] == ';')
                        retValue = retValue.Remove(retValue.Length - 1, 1);
                }
                else
                    retValue = "Unknown";

                return retValue; 
            } 
            else 
                return base.ConvertTo(context, culture, value, destinationType); 		 
        }
            
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
        {
            return true; 
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
        { 
            if (value is string)
            {
                // Starts from olUnknown, so text with no recognised name gives olUnknown.
                OBDELIXOlInspectorItemTypes intValue = OBDELIXOlInspectorItemTypes.olUnknown;
                string val = (string)value; 
                string[] values = val.Split(";".ToCharArray()); 
                if (values.Length > 0)
                {
                    for(int i=0;i<values.Length;i++)
                    {
                        // Names are compared through Globals.CompareOBDELIXStrings against
                        // upper-case spellings; the input itself is not upper-cased here.
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "RECIPIENT"))
                            intValue |= OBDELIXOlInspectorItemTypes.olRecipient;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "APPOINTMENT"))
                            intValue |= OBDELIXOlInspectorItemTypes.olAppointment;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MEETINGREQUEST"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMeetingRequest;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MEETINGCANCELLATION"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMeetingCancellation;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MEETINGRESPONSENEGATIVE"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MEETINGRESPONSETENTATIVE"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "CONTACT"))
                            intValue |= OBDELIXOlInspectorItemTypes.olContact;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "JOURNAL"))
                            intValue |= OBDELIXOlInspectorItemTypes.olJournal;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "MAIL"))
                            intValue |= OBDELIXOlInspectorItemTypes.olMail;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "POST"))
                            intValue |= OBDELIXOlInspectorItemTypes.olPost;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "TASK"))
                            intValue |= OBDELIXOlInspectorItemTypes.olTask;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "TASKREQUEST"))
                            intValue |= OBDELIXOlInspectorItemTypes.olTaskRequest;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "TASKREQUESTUPDATE"))
                            intValue |= OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "TASKREQUESTACCEPT"))
                            intValue |= OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "TASKREQUESTDECLINE"))
                            intValue |= OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
                        else
                        if(Globals.CompareOBDELIXStrings(values[i].Trim(), "DISTRIBUTIONLIST"))
                            intValue |= OBDELIXOlInspectorItemTypes.olDistributionList;
                    }
                }
                return intValue;
            }
            else
                return base.ConvertFrom(context, culture, value);
        } 
    }
    #endregion

    #region FormsItemItemIDConverter
    /// <summary>
    /// Lets the property grid expand the item ID into its sub-properties.
    /// </summary>
    internal class FormsItemItemIDConverter : System.ComponentModel.TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
    #endregion
}
