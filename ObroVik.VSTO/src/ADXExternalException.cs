using System;

namespace ObroVik.VSTO
{
	/// <summary>
	/// An exception thrown by the add-in's own code (an event handler). DoError tells these apart
	/// from the errors of the library.
	/// </summary>
	[Serializable]
	public class ADXExternalException : Exception
	{
		public ADXExternalException(Exception innerException)
			: base(innerException.Message, innerException)
		{
		}

		internal static ADXExternalException Wrap(Exception e)
		{
			return new ADXExternalException(e);
		}
	}
}
