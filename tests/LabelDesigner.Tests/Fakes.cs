using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LabelDesigner.Tests
{
    /// <summary>
    /// A plug-in of the test's own, recording what the designer hands it.
    /// </summary>
    internal abstract class RecordingPlugin : IPlugin
    {
        public List<string> Exports { get; } = new List<string>();
        public int ConnectionDialogs { get; private set; }

        public string PluginName => "Recording";
        public SortedSet<string> ExportTypes => new SortedSet<string> { "Test (.ZPL)" };
        public SortedSet<string> LanguageTypes => new SortedSet<string> { "Moca" };
        public Task<DataSet> ExecuteQuery(ILabel label, IDictionary<string, string> parameters) => Task.FromResult(new DataSet());
        public SortedSet<string> GetLabelParameters(ILabel label) => new SortedSet<string>();
        public SortedDictionary<string, SortedDictionary<string, string>> GetCommonFields() =>
            new SortedDictionary<string, SortedDictionary<string, string>> { { "Address", new SortedDictionary<string, string> { { "ship_to", "list ship to" } } } };
        public ADataEditor GetDataEditor(ILabel label) => null;

        public bool ProcessExport(string exportType, ILabel label, IExportHelper export)
        {
            Exports.Add(exportType + "\n" + export.LabelToZpl(label, new List<string> { "" }));
            return true;
        }

        public DialogResult ShowConnectionDialog()
        {
            ConnectionDialogs++;
            return DialogResult.OK;
        }

        /// <summary>
        /// Abstract, so PluginLoader never creates one; tests make theirs with New().
        /// </summary>
        public static RecordingPlugin New() => new Instance();

        private sealed class Instance : RecordingPlugin
        {
        }
    }

    /// <summary>
    /// Runs window tests on one thread of their own: Mono posts the window continuations of
    /// async code to the thread that made the first window, so every window lives there.
    /// </summary>
    internal static class Ui
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> work = new System.Collections.Concurrent.BlockingCollection<Action>();

        static Ui()
        {
            var thread = new System.Threading.Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }
    }

    internal static class Dialogs
    {
        /// <summary>
        /// Answers each modal form the code under test shows, from a timer that ticks inside the
        /// form's own message loop.
        /// </summary>
        public static IDisposable Answer(Action<Form> answer)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    answer(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Waits for the task while the window messages go on, as continuations on the window's
        /// thread need them.
        /// </summary>
        public static T Wait<T>(Task<T> task)
        {
            for (int i = 0; i < 1000 && !task.IsCompleted; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            if (!task.IsCompleted)
            {
                throw new TimeoutException("The task did not finish in 10 seconds.");
            }
            return task.GetAwaiter().GetResult();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);
        }
    }
}
