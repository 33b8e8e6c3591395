/*
 * Design-time property-grid support for these components. ADXProgIdEditor is a drop-down picker
 * for a FormClassName property whose list is filled by the component's designer. Two collection
 * converters show a fixed placeholder instead of the collection's contents. Two converters turn
 * flag enums into semicolon-separated names and back, and read the current flags through the
 * descriptor context rather than from the value argument. The last converter marks a value as
 * expandable.
 */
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
    #region ADXProgIdEditor
    /// <summary>
    /// Drop-down editor that lists candidate form class names, filled by the component's
    /// ADXOlFormsItemDesigner, and returns the picked name.
    /// </summary>
    public class ADXProgIdEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Taken from the provider on each EditValue call and used by the MouseUp handler to close
        /// the drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Reused for every edit and cleared before it is refilled.
        /// </summary>
        private ListBox listBox = null;
        /// <summary>
        /// Holds the name picked in the latest edit, or an empty string when that edit changed
        /// nothing.
        /// </summary>
        private string newValue = string.Empty;
        
        public ADXProgIdEditor() : base()
        {
            this.listBox = new ListBox();
            // Any mouse release inside the list closes the drop-down, so one click both selects
            // and commits an entry.
            this.listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
            this.listBox.BorderStyle = BorderStyle.None;
            // Sorted keeps entries alphabetical, so positions follow the names rather than the
            // order the designer adds them; the pick is read back through Items at SelectedIndex.
            this.listBox.Sorted = true;
            this.listBox.HorizontalScrollbar = true;
        }

        public string NewValue
        {
            get{return this.newValue;}
            set{this.newValue = value;}
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // Reset first, so a cancelled or unchanged edit leaves NewValue empty.
            this.newValue = string.Empty;
            try
            {
                // A null provider or context raises an exception that the catch below reports, and
                // value then comes back unchanged.
                this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.edSvc != null)
                {
                    IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    { 
                        IDesigner designer = host.GetDesigner((IComponent)context.Instance); 
                        // Only components whose designer is an ADXOlFormsItemDesigner get a list;
                        // for any other component the value is returned without showing anything.
                        if(designer is ADXOlFormsItemDesigner)
                        {
                            this.listBox.Items.Clear();
                            // For any property other than FormClassName, the list stays empty and
                            // an empty drop-down is shown.
                            if (Globals.CompareADXStrings(context.PropertyDescriptor.Name, "FormClassName"))
                                (designer as ADXOlFormsItemDesigner).ScanOlPropertyPages(this.listBox);
                            this.edSvc.DropDownControl(this.listBox);
                            // Both sides are cast to string, so != compares text, not references.
                            // If the current value is "FormA" and the user clicks "FormB", both
                            // newValue and the result become "FormB", while clicking "FormA"
                            // changes nothing. Clearing the list resets SelectedIndex to -1, so a
                            // selection from an earlier edit does not carry over.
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
                MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);			
            }

            return value;
		}

		/// <summary>
		/// Relies on edSvc having been set by EditValue before the drop-down opened.
		/// </summary>
		private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			this.edSvc.CloseDropDown();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            // The drop-down arrow appears only when the grid has a target instance; otherwise the
            // base style applies.
            if ((context != null) && (context.Instance != null))
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
		}
    }
    #endregion 
  
    #region ADXOlFormsCollectionConverter
    /// <summary>
    /// Shows the text "(Forms)" in the grid for any collection value; every other conversion falls
    /// through to CollectionConverter.
    /// </summary>
    internal class ADXOlFormsCollectionConverter : System.ComponentModel.CollectionConverter
    {
        public ADXOlFormsCollectionConverter() : base()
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
    /// Works like ADXOlFormsCollectionConverter but shows "(Pages)" for a collection value.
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
    
    #region ADXOlExplorerItemTypesConvertor
    /// <summary>
    /// Converts ADXOlExplorerItemTypes flags to and from text such as "Mail;Task".
    /// </summary>
    public class ADXOlExplorerItemTypesConvertor : TypeConverter
    {
        // this method returns true if this object can be converted to the specified type, using the specified context.
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) 
        { 
            // Returns true for any type passed in; ConvertTo handles string itself and hands every
            // other type to the base converter.
            return true; 
        }
            
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
        { 
            if (destinationType == typeof(string))
            { 
                // The value argument is not used. The flags are read from the property on
                // context.Instance, so a context with a PropertyDescriptor and an instance is
                // required, and the stored value must unbox to int.
                int intValue = (int)context.PropertyDescriptor.GetValue(context.Instance); 
                // Names are appended in this fixed order, each followed by ';'; for example,
                // Task|Mail gives "Mail;Task;".
                string retValue = (((intValue & (int)ADXOlExplorerItemTypes.olMailItem) == (int)ADXOlExplorerItemTypes.olMailItem) ? "Mail;" : "") +
                    (((intValue & (int)ADXOlExplorerItemTypes.olAppointmentItem) == (int)ADXOlExplorerItemTypes.olAppointmentItem) ? "Appointment;" : "") +
                    (((intValue & (int)ADXOlExplorerItemTypes.olContactItem) == (int)ADXOlExplorerItemTypes.olContactItem) ? "Contact;" : "") + 
                    (((intValue & (int)ADXOlExplorerItemTypes.olTaskItem) == (int)ADXOlExplorerItemTypes.olTaskItem) ? "Task;" : "") + 
                    (((intValue & (int)ADXOlExplorerItemTypes.olJournalItem) == (int)ADXOlExplorerItemTypes.olJournalItem) ? "Journal;" : "") +
                    (((intValue & (int)ADXOlExplorerItemTypes.olNoteItem) == (int)ADXOlExplorerItemTypes.olNoteItem) ? "Note;" : "") + 
                    (((intValue & (int)ADXOlExplorerItemTypes.olPostItem) == (int)ADXOlExplorerItemTypes.olPostItem) ? "Post;" : "") +
                    (((intValue & (int)ADXOlExplorerItemTypes.olDistributionListItem) == (int)ADXOlExplorerItemTypes.olDistributionListItem) ? "DistributionList;" : "");

                // The trailing ';' is removed, so "Mail;Task;" becomes "Mail;Task"; when no flag
                // matched, the text is "Unknown".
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
            
        /// <summary>
        /// Accepts any source type; only strings are parsed here, and everything else goes to the
        /// base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
        {
            return true; 
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Parsing starts from olUnknownItem and ORs in the flag for each recognized name.
                int intValue = (int)ADXOlExplorerItemTypes.olUnknownItem;
                // Upper-casing makes the match case-insensitive. For example, "mail; Task" becomes
                // "MAIL; TASK", splits into "MAIL" and " TASK", is trimmed and yields
                // olMailItem|olTaskItem. Parts that match nothing, including "Unknown" and empty
                // parts from doubled ';', add no flag, and a repeated name sets the same bit
                // again.
                string val = ((string)value).ToUpper(); 
                string[] values = val.Split(";".ToCharArray()); 
                if (values.Length > 0)
                {
                    for(int i=0;i<values.Length;i++)
                    {
                        if(values[i].Trim() == "MAIL")
                            intValue |= (int)ADXOlExplorerItemTypes.olMailItem;
                        else
                        if(values[i].Trim() == "APPOINTMENT")
                            intValue |= (int)ADXOlExplorerItemTypes.olAppointmentItem;
                        else
                        if(values[i].Trim()  == "CONTACT")
                            intValue |= (int)ADXOlExplorerItemTypes.olContactItem;
                        else
                        if(values[i].Trim() == "TASK")
                            intValue |= (int)ADXOlExplorerItemTypes.olTaskItem;
                        else
                        if(values[i].Trim() == "JOURNAL")
                            intValue |= (int)ADXOlExplorerItemTypes.olJournalItem;
                        else
                        if(values[i].Trim()  == "NOTE")
                            intValue |= (int)ADXOlExplorerItemTypes.olNoteItem;
                        else
                        if(values[i].Trim()  == "POST")
                            intValue |= (int)ADXOlExplorerItemTypes.olPostItem;
                        else
                        if(values[i].Trim() == "DISTRIBUTIONLIST")
                            intValue |= (int)ADXOlExplorerItemTypes.olDistributionListItem;
                    }
                
                }
                // The int is cast back to the enum so the grid receives a value of the property's
                // own type.
                return (ADXOlExplorerItemTypes) intValue;
            }
            else
                return base.ConvertFrom(context, culture, value);
        } 
    }
    #endregion
    
    #region ADXOlInspectorItemTypesConvertor
    /// <summary>
    /// Converts ADXOlInspectorItemTypes flags to and from semicolon-separated names, in the same
    /// pattern as the explorer converter but over 17 names.
    /// </summary>
    public class ADXOlInspectorItemTypesConvertor : TypeConverter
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
                // Reads the property on context.Instance rather than the value argument and
                // unboxes it as long, so the stored value must unbox to long.
                long intValue = (long)context.PropertyDescriptor.GetValue(context.Instance); 
                // The 17 names are appended in fixed order; with olMail|olTask set, the text is
                // "Mail;Task;", and the trim below turns it into "Mail;Task".
                string retValue = (((intValue & (long)ADXOlInspectorItemTypes.olRecipient) == (long)ADXOlInspectorItemTypes.olRecipient) ? "Recipient;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olAppointment) == (long)ADXOlInspectorItemTypes.olAppointment) ? "Appointment;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olMeetingRequest) == (long)ADXOlInspectorItemTypes.olMeetingRequest) ? "MeetingRequest;" : "") + 
                    (((intValue & (long)ADXOlInspectorItemTypes.olMeetingCancellation) == (long)ADXOlInspectorItemTypes.olMeetingCancellation) ? "MeetingCancellation;" : "") + 
                    (((intValue & (long)ADXOlInspectorItemTypes.olMeetingResponseNegative) == (long)ADXOlInspectorItemTypes.olMeetingResponseNegative) ? "MeetingResponseNegative;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olMeetingResponsePositive) == (long)ADXOlInspectorItemTypes.olMeetingResponsePositive) ? "MeetingResponsePositive;" : "") + 
                    (((intValue & (long)ADXOlInspectorItemTypes.olMeetingResponseTentative) == (long)ADXOlInspectorItemTypes.olMeetingResponseTentative) ? "MeetingResponseTentative;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olContact) == (long)ADXOlInspectorItemTypes.olContact) ? "Contact;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olJournal) == (long)ADXOlInspectorItemTypes.olJournal) ? "Journal;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olMail) == (long)ADXOlInspectorItemTypes.olMail) ? "Mail;" : "") + 
                    (((intValue & (long)ADXOlInspectorItemTypes.olPost) == (long)ADXOlInspectorItemTypes.olPost) ? "Post;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olTask) == (long)ADXOlInspectorItemTypes.olTask) ? "Task;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olTaskRequest) == (long)ADXOlInspectorItemTypes.olTaskRequest) ? "TaskRequest;" : "") + 
                    (((intValue & (long)ADXOlInspectorItemTypes.olTaskRequestUpdate) == (long)ADXOlInspectorItemTypes.olTaskRequestUpdate) ? "TaskRequestUpdate;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olTaskRequestAccept) == (long)ADXOlInspectorItemTypes.olTaskRequestAccept) ? "TaskRequestAccept;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olTaskRequestDecline) == (long)ADXOlInspectorItemTypes.olTaskRequestDecline) ? "TaskRequestDecline;" : "") +
                    (((intValue & (long)ADXOlInspectorItemTypes.olDistributionList) == (long)ADXOlInspectorItemTypes.olDistributionList) ? "DistributionList;" : "");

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
            
        /// <summary>
        /// Any source type is accepted; non-string input goes to the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
        {
            return true; 
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
        { 
            if (value is string)
            {
                // Starts from olUnknown, and each recognized part adds its flag. Unrecognized or
                // empty parts add nothing, and repeats set the same bit again.
                ADXOlInspectorItemTypes intValue = ADXOlInspectorItemTypes.olUnknown;
                string val = (string)value; 
                string[] values = val.Split(";".ToCharArray()); 
                if (values.Length > 0)
                {
                    for(int i=0;i<values.Length;i++)
                    {
                        // Names are compared through Globals.CompareADXStrings against
                        // upper-case spellings; the input itself is not upper-cased here.
                        if(Globals.CompareADXStrings(values[i].Trim(), "RECIPIENT"))
                            intValue |= ADXOlInspectorItemTypes.olRecipient;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "APPOINTMENT"))
                            intValue |= ADXOlInspectorItemTypes.olAppointment;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MEETINGREQUEST"))
                            intValue |= ADXOlInspectorItemTypes.olMeetingRequest;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MEETINGCANCELLATION"))
                            intValue |= ADXOlInspectorItemTypes.olMeetingCancellation;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MEETINGRESPONSENEGATIVE"))
                            intValue |= ADXOlInspectorItemTypes.olMeetingResponseNegative;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
                            intValue |= ADXOlInspectorItemTypes.olMeetingResponsePositive;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MEETINGRESPONSETENTATIVE"))
                            intValue |= ADXOlInspectorItemTypes.olMeetingResponseTentative;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "CONTACT"))
                            intValue |= ADXOlInspectorItemTypes.olContact;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "JOURNAL"))
                            intValue |= ADXOlInspectorItemTypes.olJournal;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "MAIL"))
                            intValue |= ADXOlInspectorItemTypes.olMail;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "POST"))
                            intValue |= ADXOlInspectorItemTypes.olPost;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "TASK"))
                            intValue |= ADXOlInspectorItemTypes.olTask;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "TASKREQUEST"))
                            intValue |= ADXOlInspectorItemTypes.olTaskRequest;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "TASKREQUESTUPDATE"))
                            intValue |= ADXOlInspectorItemTypes.olTaskRequestUpdate;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "TASKREQUESTACCEPT"))
                            intValue |= ADXOlInspectorItemTypes.olTaskRequestAccept;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "TASKREQUESTDECLINE"))
                            intValue |= ADXOlInspectorItemTypes.olTaskRequestDecline;
                        else
                        if(Globals.CompareADXStrings(values[i].Trim(), "DISTRIBUTIONLIST"))
                            intValue |= ADXOlInspectorItemTypes.olDistributionList;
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
    /// Reports that the property's value has sub-properties, so the grid offers to expand it; the
    /// sub-properties themselves come from the inherited GetProperties.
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
