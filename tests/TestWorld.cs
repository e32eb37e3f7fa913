using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The stand-in world and the game's statics are process-wide: every test starts from Fresh().
    /// </summary>
    public static class TestWorld
    {
        /// <summary>
        /// Empties the stand-in world, resets the game's static fields to what a new process holds
        /// and points the data folder at a new temporary folder.
        /// </summary>
        public static string Fresh(string dataPath = null)
        {
            EngineHost.Reset();
            EngineHost.PrintLog = false;
            foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                ResetStatics(type);
                for (var b = type.BaseType; b != null && b.IsConstructedGenericType; b = b.BaseType)
                {
                    ResetStatics(b);
                }
            }
            dataPath ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            EngineHost.DataPath = dataPath;
            return dataPath;
        }

        static void ResetStatics(Type type)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var field in type.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null)
            {
                // Reflection won't run a type initializer twice; a call from emitted code does.
                var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }

        /// <summary>
        /// Starts the game as the host does and plays until scene 1 has run its first second.
        /// </summary>
        public static void Boot(string dataPath = null)
        {
            Fresh(dataPath);
            Host.Register();
            EngineHost.Boot();
            EngineHost.Advance(6f);
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>
        /// Reads a private field the way the inspector would show it.
        /// </summary>
        public static T Get<T>(object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return (T)f.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
