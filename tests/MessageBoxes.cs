using System;
using System.Collections.Generic;
using System.Windows.Forms;

static class MessageBoxes
{
    /// <summary>
    /// Runs the action and closes each message box that it shows (a Retry/Cancel one answers
    /// Cancel); returns their captions. Any other form on top is handed to otherForm.
    /// </summary>
    public static List<string> Close(Action action, Action<Form> otherForm = null)
    {
        List<string> captions = new List<string>();
        using (Timer timer = new Timer { Interval = 200 })
        {
            timer.Tick += delegate
            {
                Form last = Application.OpenForms[Application.OpenForms.Count - 1];
                if (last.GetType().Name.Contains("MessageBox"))
                {
                    captions.Add(last.Text);
                    last.Close();
                }
                else if (otherForm != null)
                    otherForm(last);
            };
            timer.Start();
            action();
        }
        return captions;
    }
}
