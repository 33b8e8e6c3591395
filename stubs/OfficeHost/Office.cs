// Stands in for the shared Office objects: the COM add-ins collection (Office COMAddIns/COMAddIn)
// and the document properties (Office DocumentProperties/DocumentProperty).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ObroVik.VSTO;

namespace OfficeHost
{
	public class COMAddIns : ICOMAddIns
	{
		private ArrayList addins = new ArrayList();

		public int Count
		{
			get { return addins.Count; }
		}

		/// <summary>
		/// By 1-based index or by ProgID.
		/// </summary>
		public ICOMAddIn Item(ref object index)
		{
			if (index is string)
			{
				foreach (COMAddIn addin in addins)
					if (addin.ProgId == (string)index)
						return addin;
				throw new COMException("The add-in '" + index + "' is not registered.");
			}
			return (ICOMAddIn)addins[Convert.ToInt32(index) - 1];
		}

		/// <summary>
		/// Office lists each add-in registered for the host.
		/// </summary>
		public COMAddIn Register(string progId)
		{
			COMAddIn addin = new COMAddIn(progId);
			addins.Add(addin);
			return addin;
		}
	}

	public partial class COMAddIn : ICOMAddIn
	{
		private string progId;
		private object obj;

		public COMAddIn(string progId)
		{
			this.progId = progId;
		}

		public string ProgId { get { return progId; } }
		public object Object { get { return obj; } set { obj = value; } }
	}

	public class DocumentProperties : IDocumentProperties
	{
		private ArrayList properties = new ArrayList();

		public int Count
		{
			get { return properties.Count; }
		}

		public IDocumentProperty this[object index]
		{
			get
			{
				if (index is string)
				{
					foreach (DocumentProperty p in properties)
						if (p.Name == (string)index)
							return p;
					throw new COMException("The property '" + index + "' doesn't exist.");
				}
				return (IDocumentProperty)properties[Convert.ToInt32(index) - 1];
			}
		}

		public DocumentProperty Add(string name, object value)
		{
			DocumentProperty p = new DocumentProperty(name, value);
			properties.Add(p);
			return p;
		}
	}

	public class DocumentProperty : IDocumentProperty
	{
		private string name;
		private object value;

		public DocumentProperty(string name, object value)
		{
			this.name = name;
			this.value = value;
		}

		public string Name { get { return name; } }
		public object Value { get { return value; } }
	}
}
