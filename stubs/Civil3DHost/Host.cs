// Stand-in for the AutoCAD Civil 3D program: opens a drawing, loads the plug-in's assemblies and calls their
// IExtensionApplication.Initialize, serves the COM application object, and runs the commands typed at its prompt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Civil3DStandIn;

namespace Civil3DHost
{
    public static class Host
    {
        /// <summary>The commands of the loaded assemblies by global name (upper case).</summary>
        public static Dictionary<string, MethodInfo> Commands { get; } = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        [STAThread]
        public static void Main(string[] args)
        {
            Open(args.Length > 0 ? args[0] : null);
            Load(Path.GetDirectoryName(typeof(Host).Assembly.Location));
            string line;
            do
            {
                Console.Write("Command: ");
                line = Console.ReadLine();
            } while (line != null && Run(line));
        }

        /// <summary>Opens the drawing file (an empty drawing when null) as the active document, with its COM application.</summary>
        public static Document Open(string file)
        {
            Document doc = DrawingFile.Open(file);
            Application.AcadApplication = ComProxy.Wrap(new AcadApp());
            Console.WriteLine("Drawing: " + (file ?? "(new drawing)"));
            return doc;
        }

        /// <summary>Loads PelsaTia.dll and DrariRia.dll from the folder, initializes them and registers their commands.</summary>
        public static void Load(string folder)
        {
            foreach (string name in new[] { "PelsaTia.dll", "DrariRia.dll" })
            {
                Assembly asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == Path.GetFileNameWithoutExtension(name))
                    ?? Assembly.LoadFrom(Path.Combine(folder, name));
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    try { ((IExtensionApplication)Activator.CreateInstance(t)).Initialize(); }
                    catch (System.Exception e)
                    {
                        string m = Message(e);
                        Console.WriteLine(name + ": " + t.FullName + ".Initialize failed" + (m.Contains("PresentationCore") ? " (the ribbon needs WPF, which Mono lacks)" : "") + ": " + m);
                    }
                }
                foreach (Type t in types)
                {
                    MethodInfo[] methods;
                    try { methods = t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
                    catch (System.Exception) { continue; }
                    foreach (MethodInfo m in methods)
                        try
                        {
                            foreach (CommandMethodAttribute a in m.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                                Commands[a.GlobalName.ToUpperInvariant()] = m;
                        }
                        catch (System.Exception) { } // a method whose signature needs what is missing here (WPF) is no command
                }
                Console.WriteLine("Loaded " + name);
            }
        }

        private static string Message(System.Exception e)
        {
            while (e.InnerException != null && (e is TargetInvocationException || e is TypeInitializationException)) e = e.InnerException;
            return e.GetType().Name + ": " + e.Message;
        }

        /// <summary>Runs one command line: a plug-in command, SAVEAS file, or QUIT. Returns false for QUIT.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string cmd = words[0].ToUpperInvariant();
            if (cmd == "") return true;
            if (cmd == "QUIT") return false;
            if (cmd == "SAVEAS")
            {
                if (words.Length < 2) Console.WriteLine("SAVEAS needs a file name.");
                else { DrawingFile.Save(Application.DocumentManager.MdiActiveDocument, words[1].Trim()); Console.WriteLine("Saved " + words[1].Trim()); }
                return true;
            }
            if (!Commands.TryGetValue(cmd, out MethodInfo m))
            {
                Console.WriteLine("Unknown command \"" + words[0] + "\".");
                return true;
            }
            try
            {
                object target = null;
                if (!m.IsStatic && !instances.TryGetValue(m.DeclaringType, out target))
                    instances[m.DeclaringType] = target = Activator.CreateInstance(m.DeclaringType);
                m.Invoke(target, null);
            }
            catch (System.Exception e) { Console.WriteLine(cmd + " failed: " + Message(e)); }
            return true;
        }
    }
}
