using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CloudDataRecovery.Tests
{
    static class TestHelper
    {
        public static readonly string HubFolder = ConfigurationManager.AppSettings["HubFolder"];

        /// <summary>
        /// A new folder beside the local database, which the test command clears.
        /// </summary>
        public static string NewDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(LocalDatabase.LocalDatabaseFilename), Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A new local database with the given programs, a working folder of its own and Firebird 3.0 on localhost.
        /// </summary>
        public static LocalDatabaseModel ResetLocalDatabase(params ApplicationItem[] applications)
        {
            string workingSpaceDirectory = NewDirectory();
            File.Delete(LocalDatabase.LocalDatabaseFilename);

            var model = LocalDatabase.Get();
            model.ApiKey = "test-api-key";
            model.WorkingSpaceDirectory = workingSpaceDirectory;
            model.FirebirdConfiguration.Host = "localhost";
            // Stored, so that frmMain's start does not look the version up and save it later, over a newer test's file.
            model.FirebirdConfiguration.FBMajorVersion = "3";
            model.FirebirdConfiguration.FBMinorVersion = "0";
            model.Applications.AddRange(applications);
            LocalDatabase.Set(model);
            return model;
        }

        private static readonly BlockingCollection<Action> uiThreadWork = startUiThread();

        private static BlockingCollection<Action> startUiThread()
        {
            var work = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                foreach (var action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        /// <summary>
        /// Runs the part of a test that makes forms on one thread kept for them. Mono's Windows Forms posts each await's
        /// continuation to the thread that made the first control, and xunit runs the tests on changing pool threads.
        /// </summary>
        public static void OnUiThread(Action test)
        {
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                uiThreadWork.Add(() =>
                {
                    try
                    {
                        test();
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Invoke(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Pumps the window messages until the condition holds (at most two minutes).
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromMinutes(2), "Timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        public static void Chmod(string mode, string fileName)
        {
            Process.Start("chmod", $"{mode} \"{fileName}\"").WaitForExit();
        }

        /// <summary>
        /// Answers every message box shown on this thread, and keeps their texts.
        /// </summary>
        public sealed class MessageBoxAnswerer : IDisposable
        {
            public readonly List<string> Texts = new List<string>();
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
            private readonly HashSet<Form> answered = new HashSet<Form>();

            public MessageBoxAnswerer(DialogResult answer)
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm" && answered.Add(x)).ToList())
                    {
                        Texts.Add(Convert.ToString(box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box)));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }
    }
}
