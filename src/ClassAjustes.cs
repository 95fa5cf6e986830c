/*
 * Keeps four integer adjustments and a TopMost flag in static properties shared by the whole
 * program, and stores them in Ajustes.txt inside userDataFolder. SalvarArquivoAjuste checks the
 * integers, then writes them as one labelled, comma-separated line ending in ';'. PegaAjustes
 * reads that line back into the same properties, or creates an empty file when none exists.
 * userDataFolder must be set before either call, because Path.Combine throws on a null path.
 */
using System;
using System.IO;
using System.Linq;





namespace BralaRa._3
{
    class ClassAjustes
    {
        public static int AjusteSombraH { get; set; }
        public static int AjusteSombraV { get; set; }
        public static int AjusteScrollH { get; set; }
        public static int AjusteScrollV { get; set; }
        public static bool TopMost { get; set; }
        /// <summary>
        /// Folder holding Ajustes.txt; nothing here assigns it, and both file methods build their
        /// path from it.
        /// </summary>
        public static string userDataFolder;

        /// <summary>
        /// Returns false without writing when a value is out of range or when any step throws, and
        /// true once the line is written.
        /// </summary>
        public static bool SalvarArquivoAjuste()
        {
            try
            {
                if (ValidaDados() is false)
                {
                    ClassUtils.MsgInfo("Verificar os dados informados!", "SalvarArquivoAjuste");
                    return false;
                }

                string sNome = "Ajustes.txt";
                string sPath = Path.Combine(userDataFolder, sNome);
                // Creates the file or empties it before the writer opens it.
                File.WriteAllText(sPath, string.Empty);
                using StreamWriter sw = new StreamWriter(sPath);

                string[] aCampos =
                {
                    "Codificação: UTF8,",
                    "Sombra Horiz. : " + AjusteSombraH + ",",
                    "Sombra vert. : " + AjusteSombraV + ",",
                    "Scroll. H : " + AjusteScrollH + ",",
                    "Scroll. V : " + AjusteScrollV + ",",
                    "Top most : " + TopMost
                };
                // With values 3, -2, 0, 10 and true, the line is "Codificação: UTF8,Sombra Horiz.
                // : 3,Sombra vert. : -2,Scroll. H : 0,Scroll. V : 10,Top most : True" plus the ';'
                // added below; a bool prints as "True" or "False", which bool.Parse reads back.
                string sLinha = string.Concat(aCampos);

                sw.WriteLine(sLinha + ";");
                sw.Flush();
                sw.Close();

                return true;
            }
            catch (Exception ex)
            {
                ClassUtils.MsgErro("SalvarArquivoAjuste", "", ex.Message, "SalvarArquivoAjuste");
                return false;
            }
        }


        /// <summary>
        /// Properties whose piece is empty keep their current values, and a missing file leaves all
        /// of them unchanged.
        /// </summary>
        public static void PegaAjustes()
        {
            try
            {
                string sNome = "Ajustes.txt";
                string sPath = Path.Combine(userDataFolder, sNome);
                if (File.Exists(sPath))
                {
                    string[] sDados = File.ReadAllLines(sPath);

                    for (int i = 0; i < sDados.Length; i++)
                    {
                        // Every non-empty line other than "//" overwrites the properties, so when
                        // there are several lines the last one read wins.
                        if (!string.IsNullOrEmpty(sDados[i]) && sDados[i] != "//")
                        {
                            // Each line is split on ',' and ';', and each piece keeps the text
                            // after its ':' label, if it has one. This reads the line that
                            // SalvarArquivoAjuste writes as well as ';'-separated values. Fields 1
                            // through 5 are read, so a line with fewer than six pieces throws
                            // IndexOutOfRangeException, which the catch below reports.
                            string[] sCampos = sDados[i].Split(',', ';').Select(p => p.Substring(p.IndexOf(':') + 1).Trim()).ToArray();
                            // For the example line the pieces are "UTF8", "3", "-2", "0", "10",
                            // "True" and "" after the ';'. Piece 0 and the last piece are ignored.
                            // A non-numeric value makes int.Parse throw, and properties set before
                            // it keep their new values.
                            if (!string.IsNullOrEmpty(sCampos[1]))
                                AjusteSombraH = int.Parse(sCampos[1]);

                            if (!string.IsNullOrEmpty(sCampos[2]))
                                AjusteSombraV = int.Parse(sCampos[2]);

                            if (!string.IsNullOrEmpty(sCampos[3]))
                                AjusteScrollH = int.Parse(sCampos[3]);

                            if (!string.IsNullOrEmpty(sCampos[4]))
                                AjusteScrollV = int.Parse(sCampos[4]);

                            if (!string.IsNullOrEmpty(sCampos[5]))
                                TopMost = bool.Parse(sCampos[5]);

                        }
                    }
                }
                else
                {
                    File.WriteAllText(sPath, string.Empty);
                }
            }
            catch (Exception ex)
            {
                ClassUtils.MsgErro("PegaAjustes", "", ex.Message + ex.StackTrace, "PegaAjustes");
            }
        }


        /// <summary>
        /// Each integer must lie in -50..50 inclusive, so 50 passes and 51 fails; TopMost is not
        /// checked.
        /// </summary>
        private static bool ValidaDados()
        {
            try
            {
                if (AjusteSombraH < -50 || AjusteSombraH > 50)
                {
                    return false;
                }
                if (AjusteSombraV < -50 || AjusteSombraV > 50)
                {
                    return false;
                }
                if (AjusteScrollH < -50 || AjusteScrollH > 50)
                {
                    return false;
                }
                if (AjusteScrollV < -50 || AjusteScrollV > 50)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                ClassUtils.MsgErro("ClassAjustes", "", ex.Message + ex.StackTrace, "ClassAjustes.ValidaDados");
                return false;
            }
        }
    }
}
