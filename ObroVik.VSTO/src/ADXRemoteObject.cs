using System;
using System.Reflection;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The object a module puts into its COM add-in's Object property, so the extensions in other
	/// add-ins (and other application domains) can reach the module.
	/// </summary>
	public class ADXRemoteObject : MarshalByRefObject
	{
		private ADXAddinModule module;

		internal ADXRemoteObject(ADXAddinModule module)
		{
			this.module = module;
		}

		/// <summary>
		/// Calls the method of this object named name (the way a caller across a remoting proxy
		/// reaches it).
		/// </summary>
		public void CallMethod(string name, object[] args)
		{
			this.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Instance |
				BindingFlags.Public, null, this, args);
		}

		/// <summary>
		/// Raises an event to the extensions connected to the module under extID.
		/// </summary>
		public void DoExtensionEvent(Guid extID, string eventName, object[] args)
		{
			module.DoExtensionEvent(extID, eventName, args);
		}
	}
}
