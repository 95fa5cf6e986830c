using System;
using System.IO;
using System.Windows.Forms;

namespace BralaRa._3
{
    static class Program
    {
        /// <summary>
        /// Sets the program's folders and the licence file's passphrase, then checks the licence.
        /// Without one, it activates with the key given as the first argument: online, or offline
        /// through a request file when the server can't be reached.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ClassArquivosGlobals.programDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BELTENOR_Wall_Browser3");
            ClassArquivosGlobals.FolderLicenca = Path.Combine(ClassArquivosGlobals.programDataFolder, "Licenca");
            ClassAjustes.userDataFolder = ClassArquivosGlobals.programDataFolder;
            Directory.CreateDirectory(ClassArquivosGlobals.FolderLicenca);
            ClassGlobals.ChaveLic = ClassUtils.SoftNome();

            if (new ClassLicenceKey().ConfereLicenca() != null)
            {
                // ConfereLicenca refuses with Application.Exit(), which ends this loop before it
                // is idle, so a refused licence loads nothing.
                Application.Idle += CarregaAjustes;
                Application.Run();
                Application.Idle -= CarregaAjustes;
                return;
            }
            if (args.Length == 0)
            {
                ClassUtils.MsgErro(ClassUtils.SoftNome(), "Licença não encontrada!", "Informe a chave da licença como primeiro argumento.", "");
                return;
            }
            ClassLicenceKey licenca = new ClassLicenceKey();
            if (licenca.AtivaLic(args[0], ClassUtils.SoftNome()) == null)
                licenca.AtivaLicOffLine(args[0], ClassUtils.SoftNome());
        }

        private static void CarregaAjustes(object sender, EventArgs e)
        {
            Application.Idle -= CarregaAjustes;
            ClassAjustes.PegaAjustes();
            Application.ExitThread();
        }
    }
}
