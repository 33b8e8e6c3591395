// Stand-in for Visual Studio's code model of a C# or VB source file (EnvDTE.FileCodeModel,
// CodeElements, CodeNamespace, CodeClass), read from the file's text line by line: its namespaces,
// the classes in them and each class's bases as written. A base stands as a class of that name
// with no bases of its own, as the IDE shows a base it cannot resolve.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using EnvDTE;
using Moq;

namespace VisualStudio
{
	internal static class CodeModel
	{
		private static Regex csNamespace = new Regex(@"^\s*namespace\s+([\w.]+)");
		private static Regex csClass = new Regex(@"^[^/""]*\bclass\s+(\w+)\s*(?::\s*([\w.,\s]+))?");
		private static Regex vbNamespace = new Regex(@"^\s*Namespace\s+([\w.]+)", RegexOptions.IgnoreCase);
		private static Regex vbEndNamespace = new Regex(@"^\s*End\s+Namespace\b", RegexOptions.IgnoreCase);
		private static Regex vbClass = new Regex(@"^\s*(?:\w+\s+)*Class\s+(\w+)", RegexOptions.IgnoreCase);
		private static Regex vbInherits = new Regex(@"^\s*Inherits\s+([\w.]+)", RegexOptions.IgnoreCase);

		/// <summary>
		/// The code model of a .cs or .vb file; other files have none (null).
		/// </summary>
		public static FileCodeModel Read(string fileName)
		{
			bool vb = String.Compare(Path.GetExtension(fileName), ".vb", true) == 0;
			if (!vb && String.Compare(Path.GetExtension(fileName), ".cs", true) != 0)
				return null;

			List<CodeElement> top = new List<CodeElement>();
			List<CodeElement> members = top;
			List<CodeElement> bases = null;
			string ns = null;
			foreach (string line in File.ReadAllLines(fileName))
			{
				System.Text.RegularExpressions.Match match = (vb ? vbNamespace : csNamespace).Match(line);
				if (match.Success)
				{
					ns = match.Groups[1].Value;
					members = new List<CodeElement>();
					top.Add(NewNamespace(ns, members));
					continue;
				}
				if (vb && vbEndNamespace.IsMatch(line))
				{
					ns = null;
					members = top;
					continue;
				}
				match = (vb ? vbClass : csClass).Match(line);
				if (match.Success)
				{
					bases = new List<CodeElement>();
					if (!vb)
						foreach (string name in match.Groups[2].Value.Split(','))
							if (name.Trim() != String.Empty) bases.Add(NewClass(name.Trim(), new List<CodeElement>()));
					members.Add(NewClass((ns != null ? ns + "." : "") + match.Groups[1].Value, bases));
					continue;
				}
				match = vbInherits.Match(line);
				if (vb && match.Success && bases != null)
					bases.Add(NewClass(match.Groups[1].Value, new List<CodeElement>()));
			}

			Mock<FileCodeModel> model = new Mock<FileCodeModel>(MockBehavior.Strict);
			model.Setup(m => m.CodeElements).Returns(NewElements(top));
			return model.Object;
		}

		private static CodeElement NewNamespace(string fullName, List<CodeElement> members)
		{
			Mock<CodeElement> element = NewElement(vsCMElement.vsCMElementNamespace, fullName);
			element.As<CodeNamespace>().Setup(n => n.Members).Returns(NewElements(members));
			return element.Object;
		}

		private static CodeElement NewClass(string fullName, List<CodeElement> bases)
		{
			Mock<CodeElement> element = NewElement(vsCMElement.vsCMElementClass, fullName);
			element.As<CodeClass>().Setup(c => c.Bases).Returns(NewElements(bases));
			return element.Object;
		}

		private static Mock<CodeElement> NewElement(vsCMElement kind, string fullName)
		{
			Mock<CodeElement> element = new Mock<CodeElement>(MockBehavior.Strict);
			element.Setup(e => e.Kind).Returns(kind);
			element.Setup(e => e.Name).Returns(fullName.Substring(fullName.LastIndexOf('.') + 1));
			element.Setup(e => e.FullName).Returns(fullName);
			return element;
		}

		private static CodeElements NewElements(List<CodeElement> list)
		{
			Mock<CodeElements> elements = new Mock<CodeElements>(MockBehavior.Strict);
			elements.Setup(e => e.Count).Returns(() => list.Count);
			elements.Setup(e => e.Item(It.IsAny<object>())).Returns((object index) => list[Convert.ToInt32(index) - 1]);
			return elements.Object;
		}
	}
}
