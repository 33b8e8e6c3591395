using System;
using System.Reflection;

namespace ObroVik.VSTO
{
	/// <summary>
	/// An object advised on the extensions connection point. An event is delivered by calling the
	/// object's method of the event's name (public or not) with the event's arguments; an object
	/// without such a method does not take the event.
	/// </summary>
	internal class ADXExtensionsSinkClass
	{
		private object sink;

		internal ADXExtensionsSinkClass(object sink)
		{
			this.sink = sink;
		}

		internal void DoEvent(string eventName, object[] args)
		{
			MethodInfo method = sink.GetType().GetMethod(eventName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(sink, args);
		}
	}
}
