/*
 * Holds three static string properties shared process-wide; nothing here assigns them.
 */
namespace BralaRa._3
{

    public static class ClassGlobals
    {
        public static string ChaveLic { get; set; }

        public static string ChaveFile { get; set; }

        public static string ChaveRemote { get; set; }

    }
}
