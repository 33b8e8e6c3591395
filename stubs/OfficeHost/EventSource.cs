// Stands in for the connection points of the Office objects (COM IConnectionPointContainer and
// IConnectionPoint): Advise keeps the sink, so the host raises an event by calling the sinks.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace OfficeHost
{
	public class EventSource : IConnectionPointContainer
	{
		private Hashtable points = new Hashtable();

		public EventSource(params Type[] eventInterfaces)
		{
			foreach (Type t in eventInterfaces)
				points[t.GUID] = new EventPoint(this, t.GUID);
		}

		/// <summary>
		/// The sinks advised on one event interface, in the order of their Advise.
		/// </summary>
		public object[] Sinks(Type eventInterface)
		{
			EventPoint point = points[eventInterface.GUID] as EventPoint;
			if (point == null)
				return new object[0];
			return point.GetSinks();
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			ppCP = points[riid] as IConnectionPoint;
			if (ppCP == null)
				throw new COMException("No connection point.", unchecked((int)0x80040200)); // CONNECT_E_NOCONNECTION
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new NotImplementedException();
		}
	}

	public class EventPoint : IConnectionPoint
	{
		private EventSource container;
		private Guid iid;
		private SortedList sinks = new SortedList();
		private int lastCookie = 0;

		public EventPoint(EventSource container, Guid iid)
		{
			this.container = container;
			this.iid = iid;
		}

		internal object[] GetSinks()
		{
			object[] result = new object[sinks.Count];
			sinks.Values.CopyTo(result, 0);
			return result;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			pdwCookie = ++lastCookie;
			sinks.Add(pdwCookie, pUnkSink);
		}

		public void Unadvise(int dwCookie)
		{
			if (!sinks.ContainsKey(dwCookie))
				throw new COMException("Not advised.", unchecked((int)0x80040200));
			sinks.Remove(dwCookie);
		}

		public void GetConnectionInterface(out Guid pIID)
		{
			pIID = iid;
		}

		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
		{
			ppCPC = container;
		}

		public void EnumConnections(out IEnumConnections ppEnum)
		{
			throw new NotImplementedException();
		}
	}
}
