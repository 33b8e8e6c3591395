using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace ObroVik.VSTO
{
	/// <summary>
	/// Makes the wrapper a connection point keeps for each advised sink.
	/// </summary>
	internal abstract class ConnectionFactory
	{
		internal abstract object CreateSink(object sink);
	}

	/// <summary>
	/// The factory of the extensions connection point: each advised object is called by event
	/// name.
	/// </summary>
	internal class ADXSinkFactory : ConnectionFactory
	{
		internal override object CreateSink(object sink)
		{
			return new ADXExtensionsSinkClass(sink);
		}
	}

	/// <summary>
	/// A connection point of the module. Advise keeps the sink (wrapped by the factory) under a new
	/// cookie; enumerating the connection point gives the wrapped sinks in the order they were
	/// advised.
	/// </summary>
	internal class ConnectionPoint : IConnectionPoint, IEnumerable
	{
		private IConnectionPointContainer container;
		private Guid id;
		private ConnectionFactory factory;
		private SortedList sinks = new SortedList();
		private int lastCookie = 0;

		internal ConnectionPoint(IConnectionPointContainer container, Guid id, ConnectionFactory factory)
		{
			this.container = container;
			this.id = id;
			this.factory = factory;
		}

		public void GetConnectionInterface(out Guid pIID)
		{
			pIID = id;
		}

		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
		{
			ppCPC = container;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			lastCookie++;
			sinks.Add(lastCookie, factory.CreateSink(pUnkSink));
			pdwCookie = lastCookie;
		}

		public void Unadvise(int dwCookie)
		{
			sinks.Remove(dwCookie);
		}

		/// <summary>
		/// The connections are not enumerated to COM callers (E_NOTIMPL).
		/// </summary>
		public void EnumConnections(out IEnumConnections ppEnum)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Enumerates a copy, so a sink may unadvise while the event is raised.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new ArrayList(sinks.GetValueList()).GetEnumerator();
		}
	}
}
