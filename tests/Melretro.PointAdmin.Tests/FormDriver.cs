using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melretro.PointAdmin.Common.Controls;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// Drives the tools' windows under Xvfb as a user would: pumps their messages, answers their
    /// dialogs and clicks their buttons.
    /// </summary>
    public static class FormDriver
    {
        /// <summary>
        /// Pumps the window messages until the condition holds; fails after the timeout.
        /// </summary>
        public static void Pump(Func<bool> bDone, int nTimeoutMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!bDone())
            {
                Assert.True(sw.ElapsedMilliseconds < nTimeoutMs, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Pumps the window messages for a while.
        /// </summary>
        public static void Wait(int nMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Pump(() => sw.ElapsedMilliseconds >= nMs, nMs + 1000);
        }

        /// <summary>
        /// Until the returned timer is disposed, each dialog that opens (a modal form, message boxes
        /// included) is handed to the answer once it is shown.
        /// </summary>
        public static Timer AnswerDialogs(Action<Form> answer)
        {
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form dlg in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !answered.Contains(f)).ToList())
                {
                    answered.Add(dlg);
                    answer(dlg);
                }
            };
            timer.Start();
            return timer;
        }

        public static void Click(Control dlg, string sButtonText)
        {
            Button btn = AllControls(dlg).OfType<Button>().First(b => b.Text.Replace("&", "") == sButtonText);
            btn.PerformClick();
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                {
                    yield return child;
                }
            }
        }

        public static TreeNodeSpObject FindNode(TreeNodeCollection nodes, string sText)
        {
            foreach (TreeNodeSpObject tn in nodes)
            {
                if (tn.Text == sText)
                {
                    return tn;
                }
                TreeNodeSpObject tnFound = FindNode(tn.Nodes, sText);
                if (tnFound != null)
                {
                    return tnFound;
                }
            }
            return null;
        }

        public static T Field<T>(object o, string sName)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null)
                {
                    return (T)fi.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, sName);
        }
    }
}
