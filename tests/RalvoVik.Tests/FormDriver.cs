/*
 * Runs the real MainForm on the test thread and stands in for its user. Private handlers are
 * invoked by reflection, and the message loop is pumped by hand so that workers can report back. A
 * WinForms timer polls the open forms every 50 ms: it closes each message box with a set answer
 * and hands any other modal dialog to a callback. The timer also fires inside modal loops, so a
 * box opened by a handler is answered while that handler still waits on it. Parallel runs are
 * turned off for the assembly because the tests share Application.OpenForms and the program's
 * static settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoVik.Tests
{
    /// <summary>
    /// Drives MainForm as a user does: builds it as Main does, clicks its handlers, pumps the
    /// message loop while its workers run, and answers each message box, recording its text.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public readonly MainForm Form;
        /// <summary>
        /// Texts of the message boxes in the order the timer found them, read by asserts and shown
        /// when WaitUntil times out.
        /// </summary>
        public readonly List<string> Alerts = new List<string>();
        /// <summary>
        /// One answer serves every message box. Yes becomes OK when a box has no Yes button, so a
        /// plain OK box still closes.
        /// </summary>
        public DialogResult Answer = DialogResult.Yes;
        /// <summary>Called with each other dialog the program opens (it must close it).</summary>
        public Action<Form> Dialog;
        /// <summary>
        /// Dialogs already passed to Dialog, so the callback runs once per dialog although the
        /// timer sees it again on every tick while it stays open.
        /// </summary>
        private readonly HashSet<Form> m_lstDialogs = new HashSet<Form>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread only while messages are pumped. That
        /// happens in Pump, in WaitUntil and inside the modal loop of any box or dialog.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_objTimer = new System.Windows.Forms.Timer();

        public FormDriver()
        {
            Form = new MainForm("DEMO", "100");
            m_objTimer.Interval = 50;
            m_objTimer.Tick += delegate { AnswerMessageBoxes(); };
            m_objTimer.Start();
            Form.Show();
            // Lets the newly shown form handle its pending messages before a test touches its
            // controls.
            Pump(200);
        }

        private void AnswerMessageBoxes()
        {
            // Works on a copy, since closing a box or opening a dialog during the loop changes
            // Application.OpenForms.
            foreach (Form f_objForm in new List<Form>(Application.OpenForms.Count > 0 ? ToList(Application.OpenForms) : new List<Form>()))
            {
                // Add comes last in the condition, so a dialog is recorded only when a callback
                // exists; a dialog seen while Dialog is null is offered again on a later tick.
                // BeginInvoke queues the callback to run after this tick returns, on the dialog's
                // own message loop.
                if (f_objForm.Visible && f_objForm.Modal && f_objForm.GetType().Name != "MessageBoxForm" && Dialog != null && m_lstDialogs.Add(f_objForm))
                    f_objForm.BeginInvoke(Dialog, f_objForm);
                // Message boxes are told apart only by their runtime type name, and a hidden one
                // is skipped.
                if (f_objForm.GetType().Name != "MessageBoxForm" || !f_objForm.Visible)
                    continue;
                // Takes the text from the box's non-public msgbox_text field when its type has
                // one, and otherwise from its caption.
                FieldInfo f_objText = f_objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Alerts.Add(f_objText != null ? (string)f_objText.GetValue(f_objForm) : f_objForm.Text);
                // Setting DialogResult on the modal box closes it with that result. With Answer
                // Yes, a box that has only OK gets OK; with Answer No, every box gets No.
                f_objForm.DialogResult = Answer == DialogResult.Yes && !HasButton(f_objForm, "Yes") ? DialogResult.OK : Answer;
            }
        }

        private static bool HasButton(Form p_objForm, string p_strText)
        {
            // Only direct child buttons are searched. The & mnemonic marker is removed, so "&Yes"
            // matches "Yes".
            foreach (Control f_objControl in p_objForm.Controls)
                if (f_objControl is Button && f_objControl.Text.Replace("&", "") == p_strText)
                    return true;
            return false;
        }

        private static List<Form> ToList(FormCollection p_objForms)
        {
            List<Form> f_lstForms = new List<Form>();
            foreach (Form f_objForm in p_objForms)
                f_lstForms.Add(f_objForm);
            return f_lstForms;
        }

        public T Get<T>(string p_strField)
        {
            return Field<T>(Form, p_strField);
        }

        public static T Field<T>(object p_objOwner, string p_strField)
        {
            // Finds a public or non-public, instance or static field by its exact name. An unknown
            // name gives a null FieldInfo, and the call then throws a NullReferenceException. A
            // value-type field must be read as its exact type for the unboxing cast to succeed.
            return (T)p_objOwner.GetType().GetField(p_strField, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(p_objOwner);
        }

        public void Click(string p_strHandler)
        {
            // Pumps for 100 ms after the handler so that messages it posted, and the first reports
            // of any worker it started, get handled.
            Invoke(Form, p_strHandler);
            Pump(100);
        }

        /// <summary>Runs a private handler of a form, as a click on its control does.</summary>
        public static void Invoke(Form p_objForm, string p_strHandler)
        {
            // The form is passed as sender with EventArgs.Empty, so the handler must take (object,
            // EventArgs).
            p_objForm.GetType().GetMethod(p_strHandler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(p_objForm, new object[] { p_objForm, EventArgs.Empty });
        }

        /// <summary>Ticks the add tab's Remove Duplicates, choosing Subject in the criteria dialog it opens.</summary>
        public void RemoveDuplicatesBySubject()
        {
            // Dialog is set before the box is ticked, because ticking it opens the modal criteria
            // dialog straight away and the timer must already find the callback.
            Dialog = f =>
            {
                Field<CheckBox>(f, "m_chkSubject").Checked = true;
                Invoke(f, "m_btnOK_Click");
            };
            Get<CheckBox>("chkBox_RemoveDuplicates").Checked = true;
        }

        /// <summary>The add tab's Merge Report rows as "item count/duplicate items".</summary>
        public IEnumerable<string> MergeReportCounts()
        {
            // The cell values are joined as they are, so a null cell gives an empty part, as in
            // "9/".
            return Form.dataGridView_DisplayExport.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "/" + r.Cells[2].Value);
        }

        public void Pump(int p_iMilliseconds)
        {
            // Always runs for the full time, whatever work is pending, with a 10 ms sleep between
            // DoEvents passes.
            DateTime f_dtEnd = DateTime.Now.AddMilliseconds(p_iMilliseconds);
            while (DateTime.Now < f_dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void WaitUntil(Func<bool> p_objCondition, int p_iSeconds = 60)
        {
            DateTime f_dtEnd = DateTime.Now.AddSeconds(p_iSeconds);
            // The condition is checked before each pass. After the time is up, a TimeoutException
            // lists every alert seen so far, which shows the box a stalled run may be waiting on.
            while (!p_objCondition())
            {
                if (DateTime.Now > f_dtEnd)
                    throw new TimeoutException("Alerts: " + string.Join(" | ", Alerts));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            // The timer is stopped first so that no tick touches the form while it is disposed.
            m_objTimer.Stop();
            Form.Hide();
            Form.Dispose();
        }
    }
}
