/*
 * Stores the licence record as one registry value under the current user's key, which is named
 * after the assembly. RegistraDataExpiracao writes "date|key" and PegaDataExpiracao returns it
 * unsplit. Both show an error dialog on failure and return false or null instead of throwing.
 */
using System;
using Microsoft.Win32;

namespace BralaRa._3
{
    /// <summary>
    /// Keeps the activated licence's expiry date and key as "date|key" under
    /// HKEY_CURRENT_USER\Software\ and the program's name.
    /// </summary>
    internal static class ClassReg
    {
        private static string Caminho => @"Software\" + ClassUtils.SoftNome();

        public static bool RegistraDataExpiracao(string dataExpiracao, string chave)
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey(Caminho))
                {
                    reg.SetValue("DataExpiracao", dataExpiracao + "|" + chave);
                }
                return true;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Gravar Registry da Licença!", erro.Message + erro.StackTrace);
                return false;
            }
        }

        public static string PegaDataExpiracao()
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(Caminho))
                {
                    // A missing key makes reg null, and a missing or non-string value also gives
                    // null, so null stands both for "not activated" and for a failed read.
                    return reg?.GetValue("DataExpiracao") as string;
                }
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Ler Registry da Licença!", erro.Message + erro.StackTrace);
                return null;
            }
        }
    }
}
