using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls;

namespace Tests.UserControls
{
    /// <summary>
    /// What the control tests share: a fresh account under the product's data folder (removed
    /// afterwards), the controls' own fields and handlers, and a pump that answers the message
    /// boxes the controls show.
    /// </summary>
    public abstract class Ui : IDisposable
    {
        protected readonly string account = "uc" + Guid.NewGuid().ToString("N").Substring(0, 10);
        protected readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        protected readonly string common;
        protected readonly Form host = new Form();

        protected Ui()
        {
            ResourceDictionary.Resources.LoadResources(1);
            common = Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            Directory.CreateDirectory(work);
            Directory.CreateDirectory(common + account);
        }

        public virtual void Dispose()
        {
            host.Dispose();
            Directory.Delete(work, true);
            Directory.Delete(common + account, true);
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;

        protected static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
                if (type.GetField(name, Members) != null)
                    return (T)type.GetField(name, Members).GetValue(owner);
        }

        protected static object Call(object owner, string name, params object[] args)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
                if (type.GetMethod(name, Members) != null)
                    return type.GetMethod(name, Members).Invoke(owner, args);
        }

        /// <summary>Shows the control in a form, so that it has its handles and lays out.</summary>
        protected T Show<T>(T control) where T : Control
        {
            host.Controls.Add(control);
            host.Show();
            Pump(() => control.IsHandleCreated);
            return control;
        }

        /// <summary>Pumps messages until the condition holds (or 20 s have passed); every message box shown meanwhile is answered with its first button.</summary>
        protected static bool Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>Runs an action that shows message boxes, answering each with the named button; returns the messages shown.</summary>
        protected static List<string> Answering(string button, Action action)
        {
            var shown = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f is MessageBoxForm || f is BackupSetDelForm).ToList())
                {
                    shown.AddRange(box.Controls.Find("lblMessage", true).Select(label => label.Text));
                    box.DialogResult = ((Button)box.Controls.Find(button, true)[0]).DialogResult;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }
    }
}
