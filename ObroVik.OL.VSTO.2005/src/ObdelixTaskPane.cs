/*
 * Public settings for the pane header. Each setter stores a new value only when it differs from
 * the current one, then requests a repaint by sending WM_NCPAINT (0x85), which the message handler
 * routes to the header painter. The rectangle helpers give the sizes the painter uses for its
 * bitmap and layout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObroVik.OL
{
    internal partial class AdxTaskPane : AdxTheme
    {
        #region some public property implementations

        public string TaskCaption
        {
            get { return fTaskCaption; }
            set
            {
                // Assigning an equal string does not trigger a repaint.
                if (value != fTaskCaption)
                {
                    fTaskCaption = value;
                    WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        public int HeaderHeight
        {
            get { return fHeaderHeight; }
            set
            {
                // Values below 15 are raised to 15; for example, setting 10 stores 15.
                if (value < 15) 
                    value = 15;
                if (fHeaderHeight != value)
                {
                    fHeaderHeight = value;
                    WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        public AdxTaskPaneOption Options
        {
            get { return fOptions; }
            set
            {
                if (fOptions != value)
                {
                    fOptions = value;
                    WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        public AdxTaskPanePreset Preset
        {
            get { return fPreset; }
            set
            {
                if (fPreset != value)
                {
                    fPreset = value;
                    // Changing the preset also sets its header height, 19 for Default and 26 for
                    // XP. That assignment can itself send a repaint before the one that follows.
                    switch (fPreset)
                    {
                        case AdxTaskPanePreset.tpsDefault:
                            this.HeaderHeight = 19;
                            break;
                        case AdxTaskPanePreset.tpsXP:
                            this.HeaderHeight = 26;
                            break;
                    }
                    WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        #endregion

        #region some methods for internal use

        public int GetRectHeight(Rectangle R)
        {
            // Bottom minus Top equals Height, so the result is never negative for a normalized
            // rectangle.
            return (R.Bottom - R.Top);
        }
        public int GetRectWidth(Rectangle R)
        {
            return (R.Right - R.Left);
        }

        #endregion
    }
}
