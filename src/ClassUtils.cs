using System.Windows.Forms;

namespace BralaRa._3
{
    /// <summary>
    /// Messages shown to the user and the program's own name and version.
    /// </summary>
    internal static class ClassUtils
    {
        public static void MsgInfo(string titulo, string mensagem)
        {
            MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void MsgErro(string titulo, string cabecalho, string mensagem, string detalhe)
        {
            MessageBox.Show(cabecalho + "\n" + mensagem + "\n" + detalhe, titulo, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Read from this assembly, not the entry one, so that a test host gets the same values.
        public static string SoftNome()
        {
            return typeof(ClassUtils).Assembly.GetName().Name;
        }

        public static string SoftVersion()
        {
            return typeof(ClassUtils).Assembly.GetName().Version.ToString();
        }
    }
}
