using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ObroVik.OL.Tests")]
[assembly: InternalsVisibleTo("FormsManager.Tests")]
