// Stand-in for the host game's API (namespace Verse): (host) loading a mod's folder as the host does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RimWorld;

namespace Verse
{
	public static class DefDatabase
	{
		public static readonly List<Def> AllDefs = new();
		public static Def Named(string defName, Type type) => AllDefs.LastOrDefault(d => d.defName == defName && type.IsInstanceOfType(d));
	}

	/// <summary>
	/// Loads a mod's folder: its classes from its own build (the assembly named like the folder), every Defs/**/*.xml,
	/// Languages/English/Keyed/*.xml; then fills every static field of each [DefOf] class from the loaded defs by name.
	/// </summary>
	public static class ModLoader
	{
		static readonly List<Assembly> assemblies = new() { typeof(Def).Assembly };
		static readonly HashSet<string> loaded = new();

		public static void Load(string folder)
		{
			folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
			if (!loaded.Add(folder))
			{
				return;
			}
			assemblies.Add(Assembly.Load(Path.GetFileName(folder)));
			List<Action> defRefs = new();
			foreach (string file in Directory.GetFiles(Path.Combine(folder, "Defs"), "*.xml", SearchOption.AllDirectories))
			{
				DefDatabase.AllDefs.AddRange(XDocument.Load(file).Root.Elements().Select(e => (Def)Read(e, FindType(e.Name.LocalName), defRefs)));
			}
			defRefs.ForEach(resolve => resolve());
			foreach (string file in Directory.GetFiles(Path.Combine(folder, "Languages", "English", "Keyed"), "*.xml"))
			{
				foreach (XElement e in XDocument.Load(file).Root.Elements())
				{
					Translator.keyed[e.Name.LocalName] = e.Value;
				}
			}
			foreach (FieldInfo f in assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsDefined(typeof(DefOfAttribute))).SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)))
			{
				f.SetValue(null, DefDatabase.Named(f.Name, f.FieldType) ?? f.GetValue(null));
			}
		}

		static Type FindType(string name) => assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.FullName == name || t.Name == name) ?? throw new TypeLoadException(name);

		/// <summary>An element as a value of the type: text, number, bool, enum, Type, list of li, or an object whose child elements set its fields.
		/// A field holding a Def is set by defName once all defs are read.</summary>
		static object Read(XElement e, Type type, List<Action> defRefs)
		{
			type = e.Attribute("Class") is XAttribute c ? FindType(c.Value) : type;
			if (type == typeof(string) || type == typeof(Type) || type.IsEnum || type.IsPrimitive)
			{
				return type == typeof(string) ? e.Value : type == typeof(Type) ? FindType(e.Value) : type.IsEnum ? Enum.Parse(type, e.Value) : Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
			}
			object obj = Activator.CreateInstance(type);
			if (obj is IList list)
			{
				e.Elements("li").ToList().ForEach(li => list.Add(Read(li, type.GetGenericArguments()[0], defRefs)));
				return list;
			}
			foreach (XElement child in e.Elements())
			{
				FieldInfo f = type.GetField(child.Name.LocalName) ?? throw new MissingFieldException(type.Name, child.Name.LocalName);
				if (typeof(Def).IsAssignableFrom(f.FieldType))
				{
					defRefs.Add(() => f.SetValue(obj, DefDatabase.Named(child.Value, f.FieldType) ?? throw new KeyNotFoundException(child.Value)));
				}
				else
				{
					f.SetValue(obj, Read(child, f.FieldType, defRefs));
				}
			}
			return obj;
		}
	}
}
