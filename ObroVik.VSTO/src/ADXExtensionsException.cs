using System;

namespace ObroVik.VSTO
{
	/// <summary>
	/// An exception thrown while the module called the extensions connected under an extension id.
	/// </summary>
	[Serializable]
	public class ADXExtensionsException : Exception
	{
		public ADXExtensionsException(Exception innerException, string extensionID)
			: base("An error occured in the extension " + extensionID + ": " + innerException.Message, innerException)
		{
		}

		internal static ADXExtensionsException Wrap(Exception e, string extensionID)
		{
			return new ADXExtensionsException(e, extensionID);
		}
	}
}
