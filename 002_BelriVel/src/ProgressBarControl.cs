/*
 * Shows import progress in one topmost tool window kept in two static fields: a caller opens it,
 * sets the range, steps it once per processed item, and then closes it. Application.DoEvents runs
 * after showing and after each step so the window repaints while the import keeps working on the
 * same thread.
 */
using System.Windows.Forms;

namespace BelriVel
{
    /// <summary>
    /// Malé okno s ukazatelem průběhu importu; otevřené je nejvýš jedno.
    /// </summary>
    internal static class ProgressBarControl
    {
        static Form okno;
        static ProgressBar ukazatel;

        public static void OtevriProgressBar()
        {
            ZavriProgressBar();
            ukazatel = new ProgressBar() { Dock = DockStyle.Fill, Step = 1 };
            okno = new Form() { Text = "BelriVel", Width = 400, Height = 80, FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, TopMost = true };
            okno.Controls.Add(ukazatel);
            okno.Show();
            Application.DoEvents();
        }

        public static void NastavRozsah(int rozsah)
        {
            // NastavRozsah and AktualizujPrBar need OtevriProgressBar to run first, because
            // ukazatel is null before opening and again after closing.
            ukazatel.Maximum = rozsah;
            ukazatel.Value = 0;
        }

        public static void AktualizujPrBar()
        {
            ukazatel.PerformStep();
            Application.DoEvents();
        }

        /// <summary>
        /// Když žádné okno otevřené není, nedělá nic.
        /// </summary>
        public static void ZavriProgressBar()
        {
            if (okno != null)
            {
                okno.Close();
                okno.Dispose();
                okno = null;
                ukazatel = null;
            }
        }
    }
}
