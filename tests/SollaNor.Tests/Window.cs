/*
 * Wraps one in-process Garvevia form so that tests can act as a user. Private fields are read by
 * reflection, tabs and buttons are driven with message pumping after each step, and real
 * keystrokes go through xdotool. A 100 ms WinForms timer scans open forms and gives each newly
 * seen dialog the next queued answer, recording message-box text in Messages, while every status
 * change is collected in Statuses. Answers must be queued with Answer, Press or Choose before the
 * click that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SollaNor.Tests
{
    // Окно конфигуратора под управлением теста: кнопки нажимаются, диалоги получают ответы,
    // как это сделал бы пользователь.
    public sealed class Window : IDisposable
    {
        /// <summary>
        /// Both public and private instance members are covered, so designer fields can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public readonly Garvevia Form = new Garvevia();
        public readonly List<string> Messages = new List<string>();     // заголовок и текст показанных сообщений
        public readonly List<string> Statuses = new List<string>();     // все тексты строки результата
        readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while messages are pumped, which covers a
        /// modal dialog's own loop as well as DoEvents.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

        public Window()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");    // как в Program.Main
            timer.Tick += (s, e) => AnswerDialogs();
            timer.Start();
            Get<ToolStripStatusLabel>("TslResult").TextChanged += (s, e) => Statuses.Add(Status);
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Looks the field up on Garvevia only. An unknown name gives a null FieldInfo and a
        /// NullReferenceException, and a wrong T makes the cast throw.
        /// </summary>
        public T Get<T>(string name)
        {
            return (T)typeof(Garvevia).GetField(name, Any).GetValue(Form);
        }

        public string Status { get { return Get<ToolStripStatusLabel>("TslResult").Text; } }

        public void Tab(string page)
        {
            Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>(page);
            Application.DoEvents();
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Application.DoEvents();
        }

        // порт заглушки концентратора (stubs/start.sh)
        public static readonly string Port = Environment.GetEnvironmentVariable("GARVEVIA_PORT");
        public static readonly string StubDir = Environment.GetEnvironmentVariable("GARVEVIA_DIR");

        public void Open()
        {
            Tab("tabMain");
            Click("btnScanPort");
            Get<ComboBox>("SerialBox").SelectedItem = Port;
            Click("btnOpen");
        }

        // открыть порт и прочитать концентратор по адресу, как набрал бы пользователь
        public void Connect(string address)
        {
            Open();
            Type(address);
            Click("btnMainRead");
        }

        // набрать текст в поле "Адрес" с клавиатуры (xdotool шлет нажатия в окно X)
        public void Type(string text)
        {
            // The box is cleared and focused first, so the xdotool keystrokes land in ConfBox with
            // nothing left from an earlier address.
            Get<TextBox>("ConfBox").Text = "";
            Form.Activate();
            Get<TextBox>("ConfBox").Focus();
            Application.DoEvents();
            // xdotool types into whichever X window has focus, which is why the form is activated
            // above.
            Xdotool("type --delay 20 " + text);
        }

        public void Keys(string keys)
        {
            Form.Activate();
            Application.DoEvents();
            Xdotool("key --delay 20 " + keys);
        }

        static void Xdotool(string args)
        {
            System.Diagnostics.Process p = System.Diagnostics.Process.Start("xdotool", args);
            // Waits up to the default 5 seconds for xdotool to exit, then pauses 200 ms while
            // pumping messages so the form has handled the keys before the caller goes on.
            WaitFor(() => p.HasExited);
            WaitFor(() => false, 200);
        }

        public static void Invoke(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        // выделить строки списка, в которых есть любой из текстов
        public static void Select(ListView view, params string[] texts)
        {
            foreach (ListViewItem item in view.Items)
                item.Selected = item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => texts.Contains(s.Text));
        }

        // тексты столбца списка
        public static string[] Column(ListView view, int column)
        {
            return view.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        // ответ на следующее открывшееся окно
        public void Answer(Action<Form> answer) { answers.Enqueue(answer); seen.Clear(); }

        public void Press(DialogResult result)
        {
            Answer(f => Press(f, result));
        }

        public void Choose(CommonDialog dialog, string path)
        {
            Answer(f =>
            {
                if (dialog is FileDialog)
                {
                    // fileNameComboBox and openSaveButton are private fields of the dialog's base
                    // class, which Field reads.
                    Field<Control>(dialog, "fileNameComboBox").Text = path;
                    Field<Button>(dialog, "openSaveButton").PerformClick();
                }
                else
                {
                    ((FolderBrowserDialog)dialog).SelectedPath = path;
                    // Setting DialogResult closes the folder browser's window with OK after the
                    // path is stored.
                    f.DialogResult = DialogResult.OK;
                }
            });
        }

        public static void Press(Form f, DialogResult result)
        {
            // The first button found depth-first with the wanted DialogResult is clicked. If there
            // is none, setting the form's DialogResult closes a modal form with that result.
            foreach (Control c in Controls(f))
                if (c is Button && ((Button)c).DialogResult == result) { ((Button)c).PerformClick(); return; }
            f.DialogResult = result;
        }

        static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control cc in Controls(c)) yield return cc;
            }
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().BaseType.GetField(name, Any).GetValue(o);
        }

        void AnswerDialogs()
        {
            // The list is copied because an answer may close forms and change OpenForms while the
            // loop runs.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                // The main form, hidden forms and forms already handled are skipped; seen.Add
                // returns false for a repeat until the next Answer.
                if (f == Form || !f.Visible || !seen.Add(f)) continue;
                FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                // Only message boxes have msgbox_text, so they alone are logged. An unanswered
                // message box gets OK, while any other unanswered dialog stays open.
                if (text != null) Messages.Add(f.Text + ": " + text.GetValue(f));
                if (answers.Count != 0) answers.Dequeue()(f);
                else if (text != null) Press(f, DialogResult.OK);
            }
        }

        // ждать условия, обрабатывая сообщения окна
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            // The condition is tested first, so a condition already true returns at once without
            // pumping; otherwise polling runs every 50 ms until the deadline passes and false is
            // returned.
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); !condition(); Thread.Sleep(50))
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
            }
            return true;
        }

        public static string TempDir()
        {
            // A new GUID gives each call its own empty folder.
            string dir = Path.Combine(Path.GetTempPath(), "garvevia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public void Dispose()
        {
            // The timer stops first so that no tick runs against a closed form.
            timer.Stop();
            Form.Close();
            Form.Dispose();
        }
    }
}
