using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts keep their state in statics, so a test that runs the game loads the game, the stand-ins,
// the example and these tests anew in a context of its own, with its own folder for the saved data.
public class Fresh : AssemblyLoadContext
{
    static readonly string[] own = { "Game", "Stubs", "Example", "Tests" };
    static readonly string binDir = Path.GetDirectoryName(typeof(Fresh).Assembly.Location);

    Fresh() : base(true) { }

    protected override Assembly Load(AssemblyName name) =>
        Array.IndexOf(own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(binDir, name.Name + ".dll")) : null;

    // Called first in a test: outside a fresh context it runs the same test in one and returns true.
    public static bool Elsewhere(object test, [CallerMemberName] string method = null)
    {
        if (GetLoadContext(typeof(Fresh).Assembly).GetType().FullName == typeof(Fresh).FullName) return false;
        string save = Path.Combine(Path.GetTempPath(), "balltower-test-" + Guid.NewGuid().ToString("N"));
        try { Run(test.GetType(), method, save); }
        finally { if (Directory.Exists(save)) Directory.Delete(save, true); }
        return true;
    }

    // Runs a test method in a new fresh context whose saved data is in the folder given; no script may throw.
    public static void Run(Type type, string method, string save)
    {
        TextWriter stdout = Console.Out, stderr = Console.Error;
        var errors = new StringWriter();
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save);
        foreach (string name in new[] { "ADS_NO_FILL", "ADS_CLOSE_EARLY", "GAME_DEBUG" }) Environment.SetEnvironmentVariable(name, null);
        Console.SetError(errors);
        try
        {
            Type fresh = new Fresh().LoadFromAssemblyName(type.Assembly.GetName()).GetType(type.FullName);
            fresh.GetMethod(method).Invoke(Activator.CreateInstance(fresh), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        Assert.Equal("", errors.ToString());
    }
}
