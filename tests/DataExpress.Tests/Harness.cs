using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obdelin.DataExpress;
using Telerik.WinControls.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataExpress.Tests
{
    /// <summary>
    /// Runs each test in a folder of its own, which holds the settings file and what the exports
    /// write. Dialogs that the program opens are answered from a timer.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        protected const string Header = "# DESCRIPTION: Main St NB #\n# LOCATION: Mile 12 #\n";
        protected readonly string Dir;
        protected readonly List<string> Messages = new List<string>();
        private readonly Queue<Action<Form>> _steps = new Queue<Action<Form>>();
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly string _oldDir = Environment.CurrentDirectory;
        private MainForm _form;

        protected Harness()
        {
            Dir = Path.Combine(Path.GetTempPath(), "dx" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
            ((Dictionary<string, string>)Field(UserSettingsManager.Instance, "_settings")).Clear();
            _timer.Tick += Answer;
        }

        public void Dispose()
        {
            _timer.Dispose();
            if (_form != null) { _form.Dispose(); }
            Environment.CurrentDirectory = _oldDir;
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Starts the program's main window, as Program.Main does.
        /// </summary>
        protected MainForm Start()
        {
            if (_form != null) { _form.Dispose(); }
            _form = new MainForm();
            _form.Show();
            return _form;
        }

        /// <summary>
        /// A data line of the default format: lane, volume, occupancy, speed, speed85, 8 classes,
        /// headway, gap, time, 15 speed bins, correct and wrong direction.
        /// </summary>
        protected static string Line(string lane, int volume, string speed, string time,
            string classes = "3  2  1  1  1  1  0  0", string bins = "1  1  1  1  1  1  1  1  1  1  1  1  1  1  1")
        {
            return string.Join("  ", lane, volume, "5.5", speed, "60.0", classes, "2.5", "1.5", "2026-03-02 " + time, bins, "9  1");
        }

        /// <summary>
        /// Two lanes at 08:00, 08:05 and 08:20; lane 1 has volumes 10, 20, 30 at speeds 50.5, 60.5,
        /// 70.5 and, at 08:05, the given classes.
        /// </summary>
        protected string TwoLanes(string classes = "3  2  1  1  1  1  0  0")
        {
            return Write("ss.txt", Header +
                Line("1", 10, "50.5", "08:00:00") + "\n" + Line("2", 15, "40.0", "08:00:00") + "\n" +
                Line("1", 20, "60.5", "08:05:00", classes) + "\n" + Line("2", 5, "40.0", "08:05:00") + "\n" +
                Line("1", 30, "70.5", "08:20:00") + "\n" + Line("2", 25, "40.0", "08:20:00") + "\n");
        }

        protected string Write(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Load File from the menu, answering the open dialog with the path.
        /// </summary>
        protected void Load(MainForm form, string path)
        {
            var dialog = (OpenFileDialog)Field(form, "openFileDialog1");
            dialog.InitialDirectory = Dir;
            Then(f =>
            {
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            });
            Click(form, "radMenuItem3");
        }

        /// <summary>
        /// Queues the answer to the next dialog that is not a message box. Message boxes are
        /// recorded in Messages and answered OK or Yes.
        /// </summary>
        protected void Then(Action<Form> step)
        {
            _steps.Enqueue(step);
            _timer.Start();
        }

        protected static void Fill(Form dialog, string name, object value)
        {
            Control control = dialog.Controls.Find(name, true)[0];
            if (value is bool) { control.GetType().GetProperty("Checked").SetValue(control, value); }
            else if (control is ComboBox) { ((ComboBox)control).SelectedItem = value; }
            else { control.Text = (string)value; }
        }

        protected void Click(MainForm form, string item)
        {
            _timer.Start();
            Item(form, item).PerformClick();
        }

        protected static RadMenuItem Item(MainForm form, string name)
        {
            return (RadMenuItem)Field(form, name);
        }

        protected static DataTable Table(MainForm form)
        {
            return (DataTable)Field(form, "_currentTable");
        }

        protected static RadGridView Grid(MainForm form)
        {
            return (RadGridView)Field(form, "grdData");
        }

        /// <summary>
        /// Reads the one file that an export wrote, and removes it.
        /// </summary>
        protected string Saved(string pattern)
        {
            string path = Directory.GetFiles(Dir, pattern).Single();
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        protected static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (field != null) { return field.GetValue(target); }
            }
            throw new MissingFieldException(name);
        }

        protected static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private void Answer(object sender, EventArgs e)
        {
            _answered.RemoveWhere(form => !form.Visible);
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || !_answered.Add(form)) { continue; }
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)Field(form, "msgbox_text"));
                    form.DialogResult = ((MessageBoxButtons)Field(form, "msgbox_buttons")) == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
                }
                else if (_steps.Count > 0)
                {
                    // Run after this tick, so that a dialog the step opens is answered too.
                    Action<Form> step = _steps.Dequeue();
                    form.BeginInvoke(new Action(() => step(form)));
                }
            }
        }
    }
}
