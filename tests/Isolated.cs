// Runs each test's scene in an assembly load context of its own: the scripts keep static
// singletons and delegates that outlive a scene, as in Unity, so every test loads the game anew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

public static class Isolated
{
    /// <summary>Loaded anew in each context; BinaryFormatter too, as it caches the types it has read.</summary>
    static readonly string[] Own = { "Assembly-CSharp", "UnityEngine", "Example", "Tests", "System.Runtime.Serialization.Formatters" };

    class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    /// <summary>The tests of a class: its public static methods without parameters.</summary>
    public static IEnumerable<object[]> Names(Type type)
    {
        return type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                   .Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0).Select(m => new object[] { m.Name });
    }

    /// <summary>Runs type.method(arguments) in a fresh load of the game.</summary>
    public static void Run(Type type, string method, params object[] arguments)
    {
        var context = new Context();
        try
        {
            using (context.EnterContextualReflection())
                context.LoadFromAssemblyName(type.Assembly.GetName()).GetType(type.FullName).GetMethod(method).Invoke(null, arguments);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    /// <summary>A new, empty folder for the game's data.</summary>
    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cube-tests", Path.GetRandomFileName())).FullName;
    }

    /// <summary>Launches the game on a new data folder, then runs the commands.</summary>
    public static Session Play(params string[] commands)
    {
        var session = new Session(NewFolder());
        foreach (var command in commands) session.Execute(command);
        return session;
    }
}
