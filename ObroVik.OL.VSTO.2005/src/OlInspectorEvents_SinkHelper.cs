using System.Runtime.InteropServices;

namespace ObroVik.OL
{
    /// <summary>
    /// Represents an object that allows connection to the event(s) 
    /// for the specified event source. For Microsoft Outlook 2000.
    /// </summary>
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class OlInspectorEvents_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents
    {
        public OlInspectorEvents_SinkHelper(OlInspectorsEvents_SinkHelper owner, int itemClass) 
			: base(owner, itemClass)
        {
        }

		/// <summary>
		/// Runs only if Dispose was never called, since Dispose suppresses finalization.
		/// </summary>
		~OlInspectorEvents_SinkHelper()
		{
			Dispose();
		}

        #region IEventSinkHelper Members

		/// <summary>
		/// Event interface IID passed to FindConnectionPoint; same value as
		/// GuidConsts.InspectorEventsID.
		/// </summary>
		protected override string GetGUID()
		{
			return "0006307D-0000-0000-C000-000000000046";
		}
		
		void IInspectorEvents.Activate()
		{
			DoInspectorActivate();
		}

		/// <summary>
		/// Deactivate is received but ignored.
		/// </summary>
		void IInspectorEvents.Deactivate()
		{
		}
		
		void IInspectorEvents.Close()
		{
			DoInspectorClose();
		}
	    #endregion
    }

	/// <summary>
	/// Represents an object that allows connection to the event(s) 
	/// for the specified event source. For Microsoft Outlook 2002 
	/// and higher versions.
	/// </summary>
	[ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class OlInspectorEvents_10_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents_10
	{
        public OlInspectorEvents_10_SinkHelper(OlInspectorsEvents_SinkHelper owner, int itemClass) 
			: base(owner, itemClass)
        {
        }

		~OlInspectorEvents_10_SinkHelper()
		{
			Dispose();
		}

		#region IEventSinkHelper_10 Members

		/// <summary>
		/// Same value as GuidConsts.InspectorEventsID_10.
		/// </summary>
		protected override string GetGUID()
		{
			return "0006302A-0000-0000-C000-000000000046";
		}

		int IInspectorEvents_10.Activate()
		{
		    DoInspectorActivate();
			return 0;
		}
		
		int IInspectorEvents_10.Deactivate()
		{
			return 0;
		}
		
		int IInspectorEvents_10.Close()
		{
			DoInspectorClose();
			return 0;
		}
	
		/// <summary>
		/// The Before events leave cancel unchanged and return 0, so maximizing, minimizing, moving
		/// and sizing always go ahead.
		/// </summary>
		int IInspectorEvents_10.BeforeMaximize(ref bool cancel)
		{
			return 0;
		}
		
		int IInspectorEvents_10.BeforeMinimize(ref bool cancel)
		{
			return 0;
		}
		
		int IInspectorEvents_10.BeforeMove(ref bool cancel)
		{
			return 0;
		}
		
		int IInspectorEvents_10.BeforeSize(ref bool cancel)
		{
			return 0;
		}
	    #endregion
	}
}
