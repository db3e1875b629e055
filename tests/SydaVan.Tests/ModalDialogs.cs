using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SydaVan.Tests
{
    /// <summary>
    /// Answers the modal dialogs that the forms open on this thread, as a user would: a message
    /// box is read and confirmed, a file dialog is accepted with the name it offers, or with
    /// FileName when that is set.
    /// </summary>
    internal sealed class ModalDialogs : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> _answered = new HashSet<Form>();

        public List<string> Messages { get; } = new List<string>();

        public int FileDialogs { get; private set; }

        public string FileName { get; set; }

        /// <summary>Fills in and closes any other dialog, as the user would.</summary>
        public Action<Form> Other { get; set; }

        public ModalDialogs()
        {
            _timer.Tick += (sender, e) => Answer();
            _timer.Start();
        }

        private void Answer()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired && _answered.Add(f)).ToArray())
            {
                if (dialog.GetType().Name == "MessageBoxForm")
                {
                    // Mono draws the message itself and keeps its text in this field.
                    Messages.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
                    dialog.DialogResult = DialogResult.OK;
                }
                else if (dialog.GetType().Name == "DialogForm")
                {
                    FileDialogs++;
                    if (FileName != null)
                    {
                        // Mono's file dialog: its owner keeps the name box the accept button reads.
                        object owner = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Text = FileName;
                    }
                    ((Button)dialog.AcceptButton).PerformClick();
                }
                else
                {
                    Other?.Invoke(dialog);
                }
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
