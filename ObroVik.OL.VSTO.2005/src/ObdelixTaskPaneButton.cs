/*
 * A control that keeps the bounds, state and index of a pane button and raises events for its
 * listeners. Enablement is decided by a BtnChangeStateEvent handler, which sets the result through
 * a ref argument.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObroVik.OL
{
	internal class AdxTaskPaneButton: Control
	{
		public event BtnMouseClick_EventHandler BtnMouseClick;
		public event BtnChangeStateEvent_EventHandler BtnChangeStateEvent;
		Rectangle fRect;
		AdxItemState fState;
		int fIndex;

		new public void Dispose()
		{
			base.Dispose();
		}

		public bool Enable(AdxPaneButton pb)
		{
			// With no handler attached the button reports false.
			bool retVal = false;
			if (BtnChangeStateEvent != null)
				BtnChangeStateEvent(this, pb, ref retVal);
			return retVal;
		}

		internal void RaiseBtnMouseClick(object sender, AdxPaneButton pb)
		{
			if (this.BtnMouseClick != null)
				this.BtnMouseClick(sender, pb);
		}

		internal Rectangle BoundsRect
		{
			get
			{
				return this.fRect;
			}
			set
			{
				this.fRect = value;
			}
		}

		public void SetPos(int x, int y, int cx, int cy)
		{ 
			this.fRect.X = x;
			this.fRect.Y = y;
			this.fRect.Width = cx;
			this.fRect.Height = cy;
		}

		internal AdxItemState State
		{
			get
			{
				return this.fState;
			}
			set
			{
				// A disabled state is stored as up, so State never reads back as disabled.
				if(value == AdxItemState.isDisabled)
					value = AdxItemState.isUp;
				if(this.fState != value)
					this.fState = value;
			}
		}

		internal int Index
		{
			get
			{
				return this.fIndex;
			}
			set
			{
				this.fIndex = value;
			}
		}
	}
}
