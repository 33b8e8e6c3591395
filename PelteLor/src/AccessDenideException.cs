/*
 * Wraps another exception so callers can reach the original through AppException.
 */
using System;
namespace PelteLor
{
	class AccessDenideException : System.Exception
	{
		private System.Exception appException;

		/// <summary>
		/// The wrapped exception is not passed to the base as InnerException.
		/// </summary>
		public AccessDenideException(System.Exception err)
		{
			appException = err;
		}
		
		public System.Exception AppException
		{
			get
			{
				return appException;
			}
		}
	}
}
