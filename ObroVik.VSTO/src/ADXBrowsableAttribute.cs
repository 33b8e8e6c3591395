using System;

namespace ObroVik.VSTO
{
	/// <summary>
	/// Marks a member of a module as shown (true) or hidden (false) in the module's designer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event)]
	public sealed class ADXBrowsableAttribute : Attribute
	{
		private bool browsable;

		public ADXBrowsableAttribute(bool browsable)
		{
			this.browsable = browsable;
		}

		public bool Browsable
		{
			get { return browsable; }
		}
	}
}
