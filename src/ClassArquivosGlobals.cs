/*
 * Static folder paths and a string array, null until some caller assigns them.
 */
namespace BralaRa._3
{
    public static class ClassArquivosGlobals
    {
        public static string programDataFolder;
        public static string[] arrayLicencaFolder;
        public static string pathLicencaFolder;
        public static string FolderLicenca { get; set; }
    }
}
