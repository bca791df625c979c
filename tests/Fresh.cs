// Each test runs in its own load context, so the engine, the game's state and its statics start
// fresh, with a PlayerPrefs file of its own.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fresh
{
    /// <summary>
    /// These assemblies are loaded anew from the base directory into each test's context. For any
    /// other name, Load returns null and the default context supplies the assembly, so those
    /// assemblies, xunit among them, are shared by all tests.
    /// </summary>
    static readonly string[] Own = { "Tests", "Host", "Game", "UnityStandIn" };

    class Context : AssemblyLoadContext
    {
        /// <summary>
        /// Collectible, so that Unload in Run can release the context.
        /// </summary>
        public Context() : base(isCollectible: true) { }
        protected override Assembly Load(AssemblyName name) =>
            Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    /// <summary>Runs the test's body (a lambda that captures nothing) in a fresh context.</summary>
    public static void Run(Action body)
    {
        var context = new Context();
        // The file is named by a new GUID, so no two tests share a PlayerPrefs file.
        string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        try
        {
            var assembly = context.LoadFromAssemblyName(typeof(Fresh).Assembly.GetName());
            // The token is read from the running copy of the assembly and looked up in the fresh
            // copy. It finds the same method because both copies are loaded from the same
            // assembly.
            var method = (MethodInfo)assembly.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            var type = method.DeclaringType;
            // An instance method is called on the value of its declaring type's static "<>9" field
            // when that field exists, and otherwise on a new instance. A new instance would hold
            // none of the values of captured variables.
            object target = method.IsStatic ? null : type.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) ?? Activator.CreateInstance(type);
            assembly.GetType(typeof(Play).FullName).GetMethod(nameof(Play.Setup)).Invoke(null, new object[] { prefs });
            method.Invoke(target, null);
            // Reached only when the body returned without throwing, so the log check never hides a
            // failed assertion.
            assembly.GetType(typeof(Play).FullName).GetMethod(nameof(Play.Finish)).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the body's own exception with its stack, so the test fails on the assertion
            // that failed rather than on the reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
            File.Delete(prefs);
        }
    }
}

/// <summary>What a test does as a player would, through the host.</summary>
static class Play
{
    public static void Setup(string prefsPath) => Host.Setup(prefsPath);

    /// <summary>No script may have thrown while the test played.</summary>
    public static void Finish() => Assert.DoesNotContain(Engine.log, line => line.StartsWith("exception "));

    public static void Start(string scene, float seconds = 0)
    {
        Host.Start(scene);
        Host.Wait(seconds);
    }

    public static void Wait(float seconds) => Host.Wait(seconds);

    public static GameObject Find(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static T Get<T>(string path) => Find(path).GetComponent<T>();
    public static void Click(string path, float wait = 0) { Assert.True(Host.Click(Find(path)), "off screen " + path); Host.Wait(wait); }
    public static void Drag(string from, string to, float wait = 0) { Assert.True(Host.Drag(Find(from), Find(to)), "off screen"); Host.Wait(wait); }
    public static string Scene => Engine.sceneName;
    public static bool Logged(string line) => Engine.log.Contains(line);
    public static GameState State => GameState.Instance;
}
