using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using EnvDTE;

namespace ObroVik.VSTO.Wizard
{
	public partial class ADXVSTOWizard
	{
		/// <summary>
		/// The VB twin of RenderTemplateCSharp: the same generator, placeholders, host lookup and
		/// base classes, with VB text for the ribbon additions and the connection code. VB template
		/// lines are separated by semicolons, because an apostrophe starts a VB comment. It writes
		/// the file into destdir and returns its path, or an empty string after an error.
		/// </summary>
		private string RenderTemplateVB(int template, string templateName, string newItemName, string destdir,
			string projectName, bool shimed, string sdkRoot, string vsVersion)
		{
			FileStream fs = null;
			StreamWriter wr = null;
			object activator = null;

			try
			{
				Type t = ComActivator.GetTypeFromProgID("ADXVSTOUtils.TemplateGenerator");
				if (t == null)
					throw new Exception("Class TemplateGenerator is not registered.");

				activator = Activator.CreateInstance(t);

				// A result of 2 from IsRegistered stops rendering with the "not activated" error.
				if (Convert.ToInt32(activator.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, activator, null)) == 2)
					throw new Exception("ObroVik library is not activated!");

				string ns = projectName;

				for (int i = 1; i <= projectItems.ContainingProject.Properties.Count; i++)
				{
					if (NativeMethods.CompareADXStrings(projectItems.ContainingProject.Properties.Item(i).Name, "DefaultNamespace"))
					{
						ns = (string)projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}

				string className = Path.GetFileNameWithoutExtension(newItemName);
				string temp = string.Empty;
				// The partial ThisAddIn override for ribbon-capable module templates, as in the C# path.
				temp += "\r\nPartial Public Class ThisAddIn\r\n";
				temp += "\tProtected Overrides Function RequestService(ByVal serviceGuid As Guid) As Object\r\n";
				temp += "\t\tIf serviceGuid = GetType(Office.IRibbonExtensibility).GUID Then\r\n";
				temp += "\t\t\t" + className + ".Initialize(Me, GetType(" + className + "))\r\n";
				temp += "\t\t\tReturn " + className + ".CurrentInstance\r\n";
				temp += "\t\tEnd If\r\n";
				temp += "\r\n";
				temp += "\t\tReturn MyBase.RequestService(serviceGuid)\r\n";
				temp += "\tEnd Function\r\n";
				temp += "End Class\r\n";

				string[] templateStrings = Convert.ToString(activator.GetType().InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, activator, new object[]{template})).Split( new char[]{';'} );
				// The ThisAddIn override goes once, into the last line that holds an End Class.
				int lastEndClassLine = templateStrings.Length - 1;
				while (lastEndClassLine > 0 && NativeMethods.IndexOfADXString(templateStrings[lastEndClassLine], "End Class") == -1) lastEndClassLine--;

				if (templateStrings.Length > 0)
				{
					string appType = string.Empty;
					string appName = string.Empty;
					string appCanonicalName = string.Empty;
					string appProductGuid = string.Empty;

					if (!GetExtension(projectItems.ContainingProject.FullName, ref appType, ref appName, ref appCanonicalName, ref appProductGuid))
						throw new Exception("Unknown application type.");

					// Base class, interop alias and application class by host, as in RenderTemplateCSharp;
					// the add-in base classes of Outlook, Excel, Word and PowerPoint get the ribbon additions.
					string baseClass = null;
					string app = null;
					string appClass = null;
					bool ribbon = false;
					if (NativeMethods.CompareADXStrings(appType, "outlook"))
					{
						app = "Outlook";
						if (NativeMethods.IndexOfADXString(appCanonicalName, "application") != -1)
							baseClass = "ADXOutlookModule";
						else
						{
							baseClass = "ADXOutlookAddin";
							ribbon = true;
						}
					}
					else if (NativeMethods.CompareADXStrings(appType, "excel"))
					{
						app = "Excel";
						baseClass = "ADXExcelAddin";
						ribbon = true;
					}
					else if (NativeMethods.CompareADXStrings(appType, "word"))
					{
						app = "Word";
						baseClass = "ADXWordAddin";
						ribbon = true;
					}
					else if (NativeMethods.CompareADXStrings(appType, "DOC") || NativeMethods.CompareADXStrings(appType, "DOT"))
					{
						app = "Word";
						baseClass = "ADXWordModule";
					}
					else if (NativeMethods.CompareADXStrings(appType, "XLS") || NativeMethods.CompareADXStrings(appType, "XLT"))
					{
						app = "Excel";
						baseClass = "ADXExcelModule";
					}
					else if (NativeMethods.CompareADXStrings(appType, "PowerPoint"))
					{
						app = "PowerPoint";
						baseClass = "ADXPowerPointAddin";
						ribbon = true;
					}
					else if (NativeMethods.CompareADXStrings(appType, "Visio"))
					{
						app = "Visio";
						baseClass = "ADXVisioAddin";
						appClass = "Visio.Application";
					}
					else if (NativeMethods.CompareADXStrings(appType, "InfoPath"))
					{
						app = "InfoPath";
						baseClass = "ADXInfoPathAddin";
						appClass = "InfoPath._Application3";
					}
					if (app != null && appClass == null)
						appClass = app + "._Application";

					for (int i = 0; i < templateStrings.Length; i++)
					{
						switch (templateName)
						{
							case "WIZARD_NAME = ADXMODULEWIZ":

								templateStrings[i] = templateStrings[i].Replace("%SAFE_NAMESPACE_NAME%", ns);
								templateStrings[i] = templateStrings[i].Replace("%SAFE_CLASS%", className);

								if (ribbon && IsRibbonSupported(appProductGuid))
								{
									int searchIndex;

									searchIndex = NativeMethods.IndexOfADXString(templateStrings[i], "Public Class");
									if (searchIndex > 0)
										templateStrings[i] = templateStrings[i].Insert(
										searchIndex,
										"<ComVisible(True)> _\r\n");

									// VB has no namespace block to close: the override follows the
									// last class.
									searchIndex = NativeMethods.LastIndexOfADXString(templateStrings[i], "End Class");
									if (i == lastEndClassLine && searchIndex != -1)
										templateStrings[i] = templateStrings[i].Insert(
										searchIndex + "End Class".Length,
										temp);
								}

								if (baseClass != null)
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", baseClass);
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", app + " = Microsoft.Office.Interop." + app);
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", appClass);
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", app + "App");
								}
								break;
							case "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ":
							case "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ":
							case "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ":
							case "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ":

								templateStrings[i] = templateStrings[i].Replace("%SAFE_NAMESPACE_NAME%", ns);
								templateStrings[i] = templateStrings[i].Replace("%SAFE_CLASS_NAME%", className);
								templateStrings[i] = templateStrings[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperADXString(Guid.NewGuid().ToString()));
								templateStrings[i] = templateStrings[i].Replace("%SAFE_PROGID%", projectName + "." + className);

								// These item templates are valid only in Outlook projects.
								if (NativeMethods.CompareADXStrings(appType, "outlook"))
								{
									if (NativeMethods.CompareADXStrings(templateName, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ"))
									{
										for (int j = 1; j <= projectItems.ContainingProject.Properties.Count; j++)
										{
											if (NativeMethods.CompareADXStrings(projectItems.ContainingProject.Properties.Item(j).Name, "ComVisible"))
											{
												projectItems.ContainingProject.Properties.Item(j).Value = true;
												break;
											}
										}
									}
								}
								else
									throw new Exception("Unknown application type.");
								break;
						}
					}

					if (templateName == "WIZARD_NAME = ADXMODULEWIZ")
						AddConnectionCode(ADXProjectLang.VB, appName, className, appCanonicalName);

					fs = new FileStream(Path.Combine(destdir,newItemName), FileMode.Create, FileAccess.Write);
					wr = new StreamWriter(fs);

					for (int i = 0; i < templateStrings.Length; i++)
					{
						wr.WriteLine(templateStrings[i]);
					}
					wr.Close();
					fs.Close();

					return Path.Combine(destdir,newItemName);
				}

				if (Marshal.IsComObject(activator)) Marshal.ReleaseComObject(activator);
			}
			catch (Exception ex)
			{
				NativeMethods.DoError(this, ex);

				if (activator != null && Marshal.IsComObject(activator)) Marshal.ReleaseComObject(activator);
				if (wr != null) wr.Close();
				if (fs != null) fs.Close();
			}

			return string.Empty;
		}
	}
}
