using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Answers the windows a test meets. A background thread watches the open windows; each window
/// whose type has an answer gets it once per showing, run on the window's own thread; message
/// boxes are recorded and closed. A modal window left unanswered past the time limit is closed and
/// recorded, so a missed dialog fails the test instead of hanging the run.
/// </summary>
internal sealed class Dialogs : IDisposable
{
    public readonly List<string> Messages = new List<string>();

    public readonly List<string> Shown = new List<string>();

    private readonly List<string> timedOut = new List<string>();

    private readonly Dictionary<Type, Action<Form>> answers = new Dictionary<Type, Action<Form>>();

    private readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();

    private readonly Thread watcher;

    private readonly int limitSeconds;

    private volatile bool stopping;

    public Dialogs(int limitSeconds = 60)
    {
        this.limitSeconds = limitSeconds;
        watcher = new Thread(Watch) { IsBackground = true };
        watcher.Start();
    }

    public Dialogs On<T>(Action<T> answer) where T : Form
    {
        lock (answers)
        {
            answers[typeof(T)] = form => answer((T)form);
        }
        return this;
    }

    /// <summary>An answer for a window whose type a test cannot name, e.g. Mono's file dialog window (CommonDialog+DialogForm).</summary>
    public Dialogs On(Type type, Action<Form> answer)
    {
        lock (answers)
        {
            answers[type] = answer;
        }
        return this;
    }

    /// <summary>The private field of a window, as its own code names it.</summary>
    public static T Get<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    /// <summary>Clicks a window's button by its field name.</summary>
    public static void Click(object owner, string name)
    {
        Get<Button>(owner, name).PerformClick();
    }

    /// <summary>Runs a window's network handler, named as its own code names it, as if the network went (false) or came back (true).</summary>
    public static void Network(object owner, string handler, bool available)
    {
        object args = Activator.CreateInstance(typeof(System.Net.NetworkInformation.NetworkAvailabilityEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { available }, null);
        owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new[] { null, args });
    }

    private void Watch()
    {
        while (!stopping)
        {
            Thread.Sleep(100);
            Form[] forms;
            try
            {
                forms = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                continue;
            }
            lock (seen)
            {
                foreach (Form gone in seen.Keys.Where(f => !forms.Contains(f) || !f.Visible).ToList())
                {
                    seen.Remove(gone);
                }
            }
            foreach (Form form in forms)
            {
                if (!form.Visible || !form.IsHandleCreated)
                {
                    continue;
                }
                DateTime first;
                lock (seen)
                {
                    if (seen.TryGetValue(form, out first))
                    {
                        if (form.Modal && (DateTime.Now - first).TotalSeconds > limitSeconds)
                        {
                            timedOut.Add(form.GetType().Name + " " + form.Text);
                            seen[form] = DateTime.MaxValue.AddDays(-1);
                            Post(form, () => form.Close());
                        }
                        continue;
                    }
                    seen[form] = DateTime.Now;
                }
                Action<Form> answer;
                lock (answers)
                {
                    answers.TryGetValue(form.GetType(), out answer);
                }
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Post(form, () =>
                    {
                        lock (Messages)
                        {
                            Messages.Add(Get<string>(form, "msgbox_text"));
                        }
                        form.Close();
                    });
                }
                else if (answer != null)
                {
                    lock (Shown)
                    {
                        Shown.Add(form.GetType().Name);
                    }
                    Post(form, () => answer(form));
                }
            }
        }
    }

    private static void Post(Form form, Action action)
    {
        try
        {
            form.BeginInvoke(new MethodInvoker(() => action()));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>Waits until the condition holds, letting this thread's windows run meanwhile.</summary>
    public static void WaitFor(Func<bool> condition, int seconds = 60)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out waiting");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    public void Dispose()
    {
        stopping = true;
        watcher.Join();
        Assert.True(timedOut.Count == 0, "left unanswered: " + string.Join(", ", timedOut));
    }
}
