/*
 * Watches an explorer's reading pane window and reports when the pane moves between the right and
 * bottom positions. Each DoExecute first checks that the pane window still exists, is visible and
 * has a non-empty rectangle, and sets StopWatch if not. The first call that passes these checks
 * only records the layout. Later calls compare the current layout with the recorded one, and on a
 * change to Right or Bottom they send the new layout as an integer to the host window through
 * MoveReadingPaneWindowMessage.
 */
using System;

namespace ObroVik.OL
{
    #region MoveReadingPaneWindowWatchObject
    internal class MoveReadingPaneWindowWatchObject : WatchObject
    {
        /// <summary>
        /// Created in the constructor for the receiver window. Dispose disposes it before disposing
        /// the base class.
        /// </summary>
        private MoveReadingPaneWindowMessage _moveReadingPaneWindowMessage = null;
        private IntPtr _hostHandle = IntPtr.Zero; 
        private IntPtr _readingPaneWindowHandle = IntPtr.Zero;
        private ADXOlReadingPaneLayout readingPaneLayout = ADXOlReadingPaneLayout.Off;
        /// <summary>
        /// Stays false until the first DoExecute that finds a usable pane, so that call records the
        /// layout instead of comparing it with the Off default.
        /// </summary>
        private bool ReadingPaneLayoutInitialized = false;

        public MoveReadingPaneWindowWatchObject(IntPtr receiverHandle, IntPtr hostHandle, IntPtr readingPaneWindowHandle)
			: base()
        {
            _moveReadingPaneWindowMessage = new MoveReadingPaneWindowMessage(receiverHandle, null);
            _hostHandle = hostHandle;
            _readingPaneWindowHandle = readingPaneWindowHandle;
        }

        public override void Dispose()
        {
            if (_moveReadingPaneWindowMessage != null)
            {
                _moveReadingPaneWindowMessage.Dispose();
                _moveReadingPaneWindowMessage = null;
            }

            base.Dispose();
        }

        private void SetLayout() 
        {
            readingPaneLayout = CurrentLayout(_readingPaneWindowHandle);
            ReadingPaneLayoutInitialized = true;
        }

        /// <summary>
        /// Decides the layout by comparing the pane's top edge with its parent window's top edge in
        /// screen coordinates. A zero parent handle gives Off, top edges less than 50 apart give
        /// Right, and anything else gives Bottom. For example, a pane top of 120 and a parent top
        /// of 100 differ by 20, which gives Right; a pane top of 400 differs by 300, which gives
        /// Bottom.
        /// </summary>
        public static ADXOlReadingPaneLayout CurrentLayout(IntPtr readingPaneWindowHandle) 
        {
            WindowsAPI.RECT readingPaneRect = new WindowsAPI.RECT();
            WindowsAPI.GetWindowRect(readingPaneWindowHandle, out readingPaneRect);
            IntPtr explorerHandle = WindowsAPI.GetParent(readingPaneWindowHandle);
			WindowsAPI.RECT explorerRect = new WindowsAPI.RECT();
            WindowsAPI.GetWindowRect(explorerHandle, out explorerRect);

			if (explorerHandle == IntPtr.Zero)
				return ADXOlReadingPaneLayout.Off;
			else if (Math.Abs(readingPaneRect.Top - explorerRect.Top) < 50) 
				return ADXOlReadingPaneLayout.Right;
			else
				return ADXOlReadingPaneLayout.Bottom;
        }

        /// <summary>
        /// A handle that is not a window counts as empty. Otherwise the window is empty when width
        /// plus height is zero or less; for example, Left equal to Right and Top equal to Bottom
        /// gives 0.
        /// </summary>
        private bool EmptySize(IntPtr handle) 
        {
            bool res = false;
            if (WindowsAPI.IsWindow(handle))
            {
                WindowsAPI.RECT rct = new WindowsAPI.RECT();
                WindowsAPI.GetWindowRect(handle, out rct);
                res = ((rct.Right - rct.Left + rct.Bottom - rct.Top) <= 0);
            }
            else
                res = true;
            return res;
        }

        protected override void DoExecute() 
        {
            if (!WindowsAPI.IsWindow(_readingPaneWindowHandle) ||
				!WindowsAPI.IsWindowVisible(_readingPaneWindowHandle) ||
				EmptySize(_readingPaneWindowHandle))
            {
                StopWatch = true;
            }
            else if (!ReadingPaneLayoutInitialized)
                SetLayout();
            else
            {
                ADXOlReadingPaneLayout curLayout = CurrentLayout(_readingPaneWindowHandle);
                // Off is never sent, so a pane that loses its parent keeps the recorded layout
                // until a Right or Bottom reading differs from it.
                if (readingPaneLayout != curLayout && curLayout != ADXOlReadingPaneLayout.Off)
                {
                    _moveReadingPaneWindowMessage.SendMessage(_hostHandle, (IntPtr)(int)curLayout);
                    SetLayout();
                }
            }
        }
    }
    #endregion MoveReadingPaneWindowWatchObject
}
