using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example joins it: a fresh start (every static as at process start), the scene
// table, frames of engine time, typed commands; what the host prints is kept for the test to read.
public class Harness : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private readonly string folder = Path.Combine(Path.GetTempPath(), "cardgame-tests-" + Guid.NewGuid().ToString("N"));

    public Harness(string deviceId = "device-1", string prefsFile = null)
    {
        Restart(deviceId, prefsFile);
    }

    // A new run of the program; PlayerPrefs kept in prefsFile survive it, as on a phone.
    public void Restart(string deviceId = "device-1", string prefsFile = null)
    {
        foreach (Assembly assembly in new[] { typeof(AccountDataScript).Assembly, typeof(Scenes).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                ResetStatics(type);
            }
        }
        Directory.CreateDirectory(folder);
        Console.SetOut(Output);
        PlayerPrefs.FilePath = prefsFile ?? PrefsFile;
        SystemInfo.deviceUniqueIdentifier = deviceId;
        Scenes.Start();
        Run(0.5f);
    }

    public string PrefsFile
    {
        get { return Path.Combine(folder, "playerprefs.json"); }
    }

    public string Folder
    {
        get { return folder; }
    }

    private static void ResetStatics(Type type)
    {
        if (type.IsGenericTypeDefinition || type.IsEnum || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
        {
            return;
        }
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        if (type.TypeInitializer != null)
        {
            // ConstructorInfo.Invoke does not run a type initializer a second time; a call through its
            // function pointer does.
            unsafe
            {
                ((delegate* managed<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }
    }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Engine.Step(0.05f);
        }
    }

    // Steps frames until the condition holds; false when it did not within the time.
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (condition())
            {
                return true;
            }
            Engine.Step(0.05f);
        }
        return condition();
    }

    public void Type(string line)
    {
        Commands.Run(line);
    }

    public GameObject Object(string name)
    {
        return Engine.LiveObjects().Find(go => go.name == name);
    }

    public bool Active(string name)
    {
        GameObject go = Object(name);
        return go != null && go.activeInHierarchy;
    }

    public string Label(string name)
    {
        GameObject go = Object(name);
        return go == null ? null : ((UILabel)go.GetComponent(typeof(UILabel))).text;
    }

    public string Printed
    {
        get { return Output.ToString(); }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
