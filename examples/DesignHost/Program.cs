using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using Microsoft.CSharp;
using ObroVik.OL;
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

			// An Outlook add-in module with a forms manager and one item, and the statements the
			// designer's CodeDOM serialization writes for the manager. Visual Studio designs a class
			// on an instance of its base class.
			host = Load(typeof(ADXOutlookModule));
			ADXOlFormsManager manager = DropFormsManager(host);
			Console.WriteLine("root: " + host.RootComponent.Site.Name + " (" + host.RootComponent.GetType().Name + "), " + manager.Site.Name + " items: " + manager.Items.Count);
			CSharpCodeProvider csharp = new CSharpCodeProvider();
			foreach (CodeStatement statement in Serialize(host, manager))
				csharp.GenerateCodeFromStatement(statement, Console.Out, new CodeGeneratorOptions());
		}

		/// <summary>
		/// Drops a forms manager and a forms item as the toolbox does and adds the item to the
		/// manager's Items.
		/// </summary>
		public static ADXOlFormsManager DropFormsManager(IDesignerHost host)
		{
			try
			{
				Drop(host, typeof(ADXOlFormsManager));
			}
			catch (DllNotFoundException e)
			{
				// The manager's designer checks the root, then looks for Visual Studio in the running
				// object table (ole32), which only Windows has; the designer host keeps the component.
				Console.WriteLine("forms manager designer: " + e.Message);
			}
			ADXOlFormsManager manager = (ADXOlFormsManager)host.Container.Components["adxOlFormsManager1"];
			manager.Items.Add((ADXOlFormsCollectionItem)Drop(host, typeof(ADXOlFormsCollectionItem)));
			return manager;
		}

		/// <summary>
		/// What the designer loader does on save: the component's CodeDOM serializer, with the root
		/// as 'this'.
		/// </summary>
		public static CodeStatementCollection Serialize(IDesignerHost host, IComponent component)
		{
			DesignerSerializationManager serialization = new DesignerSerializationManager(host);
			IDesignerSerializationManager session = serialization;
			session.AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
				typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
			using (serialization.CreateSession())
			{
				session.Context.Push(new RootContext(new CodeThisReferenceExpression(), host.RootComponent));
				CodeDomSerializer serializer = (CodeDomSerializer)session.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
				return (CodeStatementCollection)serializer.Serialize(session, component);
			}
		}
	}
}
