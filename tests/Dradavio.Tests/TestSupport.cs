using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Dradavio.Tests
{
    /// <summary>
    /// Empties the program's settings in the user's registry for a test, and puts the old ones
    /// back afterwards.
    /// </summary>
    public class SettingsScope : IDisposable
    {
        readonly Dictionary<string, object> saved;

        public SettingsScope()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SharedConfig.RegSubPath))
            {
                saved = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
                foreach (string name in saved.Keys)
                    key.DeleteValue(name);
            }
        }

        /// <summary>
        /// Stores settings as the program's own screens do.
        /// </summary>
        public static void Store(Action<SharedConfig> change)
        {
            SharedConfig config = new SharedConfig();
            change(config);
            config.Save();
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SharedConfig.RegSubPath))
            {
                foreach (string name in key.GetValueNames())
                    key.DeleteValue(name);
                foreach (var value in saved)
                    key.SetValue(value.Key, value.Value);
            }
        }
    }

    public static class Ui
    {
        /// <summary>
        /// Runs a test's window code on a thread of its own, as a program's UI thread.
        /// </summary>
        public static void Run(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception x)
                {
                    failure = x;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("UI thread failed", failure);
        }

        /// <summary>
        /// Handles window messages until the condition holds; fails after the time given.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "condition not met in time");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(target, args);
        }
    }
}
