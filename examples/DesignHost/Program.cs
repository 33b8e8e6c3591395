using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using ObroVik.VSTO;

namespace DesignHost
{
	/// <summary>
	/// The add-in module being designed.
	/// </summary>
	public class MyAddinModule : ADXExcelAddin
	{
	}

	/// <summary>
	/// Names new components as Visual Studio does: the type name with its leading capitals in lower
	/// case and the first free number (ADXRibbonTab → adxRibbonTab1).
	/// </summary>
	public class NameCreationService : INameCreationService
	{
		public string CreateName(IContainer container, Type dataType)
		{
			string name = dataType.Name;
			int upper = 0;
			while (upper < name.Length && Char.IsUpper(name[upper]))
				upper++;
			if (upper > 1 && upper < name.Length)
				upper--;
			name = name.Substring(0, upper).ToLowerInvariant() + name.Substring(upper);
			int i = 1;
			while (container.Components[name + i] != null)
				i++;
			return name + i;
		}

		public bool IsValidName(string name)
		{
			return name.Length > 0;
		}

		public void ValidateName(string name)
		{
		}
	}

	public class Program
	{
		/// <summary>
		/// Opens a design surface on a new root of the given type.
		/// </summary>
		public static IDesignerHost Load(Type rootType)
		{
			ServiceContainer services = new ServiceContainer();
			services.AddService(typeof(INameCreationService), new NameCreationService());
			DesignSurface surface = new DesignSurface(services);
			surface.BeginLoad(rootType);
			if (surface.LoadErrors.Count > 0)
				throw (Exception)new ArrayList(surface.LoadErrors)[0];
			return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
		}

		/// <summary>
		/// Drops a component on the surface as the toolbox does.
		/// </summary>
		public static IComponent Drop(IDesignerHost host, Type type)
		{
			return new ToolboxItem(type).CreateComponents(host, new Hashtable())[0];
		}

		public static void Main()
		{
			IDesignerHost host = Load(typeof(MyAddinModule));
			ADXRibbonTab tab = (ADXRibbonTab)Drop(host, typeof(ADXRibbonTab));
			ADXRibbonGroup group = (ADXRibbonGroup)Drop(host, typeof(ADXRibbonGroup));
			ADXRibbonButton button = (ADXRibbonButton)Drop(host, typeof(ADXRibbonButton));
			tab.Controls.Add(group);
			group.Controls.Add(button);
			Console.WriteLine("root: " + host.RootComponent.Site.Name + " (" + host.RootComponent.GetType().Name + ")");
			foreach (IComponent component in new IComponent[] { tab, group, button })
			{
				ComponentDesigner designer = (ComponentDesigner)host.GetDesigner(component);
				Console.Write(component.Site.Name + ": caption \"" + ((ADXRibbonCustomControl)component).AsRibbon.Caption + "\", associated:");
				foreach (IComponent associated in designer.AssociatedComponents)
					Console.Write(" " + associated.Site.Name);
				Console.WriteLine();
			}
		}
	}
}
