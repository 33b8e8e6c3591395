using System;
namespace PelteLor
{
	/// <summary>
	/// obdelixProductInstRegKey repeats the product key literal used in MainClass, so keep both in
	/// step.
	/// </summary>
	class Consts
	{
		public const System.String obdelixProductRegKey = "SOFTWARE\\ObroVik\\OBDELIX NET VSTO 3 Standard\\";
		public const System.String obdelixInstRegKey = "SOFTWARE\\ObroVik\\InstalledProducts\\";
		public const System.String obdelixProductInstRegKey = "SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2007 for VSTO\\";
	}
}
