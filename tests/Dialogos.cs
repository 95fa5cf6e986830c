using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BralaRa._3.Tests
{
    /// <summary>
    /// Runs a job on the test's thread, closing each dialog that it opens, and keeps the program
    /// away from the user's folders: application data and Mono's registry go to a temp folder.
    /// </summary>
    internal static class Dialogos
    {
        public static readonly string Temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bralara-" + Guid.NewGuid().ToString("N"))).FullName;

        static Dialogos()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Temp, "config"));
            typeof(Microsoft.Win32.Registry).Assembly.GetType("Microsoft.Win32.KeyHandler")
                ?.GetField("user_store", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, Path.Combine(Temp, "registry"));
            // The file dialog's memory of the last folder.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig+MWFConfigInstance")
                ?.GetField("full_file_name", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, Path.Combine(Temp, "mwf_config"));
        }

        public static string NovaPasta()
        {
            return Directory.CreateDirectory(Path.Combine(Temp, Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Returns the caption and text of each dialog shown, one line each. A save dialog is
        /// answered with salvarComo.
        /// </summary>
        public static string Fecha(Action acao, string salvarComo = null)
        {
            string mostrados = "";
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        string texto = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string;
                        mostrados += f.Text + ": " + texto?.Replace("\n", " ") + "\n";
                        ComboBox nome = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (salvarComo != null && nome != null)
                        {
                            nome.Text = salvarComo;
                            f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                        }
                        else
                            f.Close();
                    }
                };
                timer.Start();
                acao();
            }
            return mostrados;
        }
    }
}
