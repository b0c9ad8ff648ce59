using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices {
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

/// <summary>Finds the parts' builds and starts a program's own Main in this process.</summary>
static class Parts {
    /// <summary>
    /// Before any test: Mono keeps HKLM and HKCR below MONO_REGISTRY_PATH, read once at the first registry use.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseATestRegistry() {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder("registry"));
    }

    public static string Root {
        get {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "GarriVel.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    public static string NewFolder(string name) {
        string dir = Path.Combine(Path.GetTempPath(), "garrivel-tests", name + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static int RunMain(string part, string assemblyName, params string[] args) {
        MethodInfo main = Assembly.LoadFrom(Path.Combine(Root, part, "bin", "Debug", "net48", assemblyName + ".exe")).EntryPoint;
        object result = main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { args });
        return result is int code ? code : 0;
    }
}
