/*
 * Saves, loads and lists carousel definitions as text files in a fixed folder under the user's
 * roaming AppData, with every line ending in '|'. SalvarCarrosel checks the instance's properties
 * through ValidaDados, then writes one file named after Identificador. PegaCarrosel reads such a
 * file back, loads Transicao and Comando into the instance and returns the remaining lines.
 * PegaCarroselCad lists the saved names, and JaExiste checks for one, both using the same folder
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BralaRa._3
{
    public class ClassCarrosel
    {
        public string Identificador { get; set; }
        public List<string> ListaChaveUrlCarrosel { get; set; }
        public List<string> ListaCadCarrosel { get; set; }
        public int Transicao { get; set; }
        public string Comando { get; set; }
        public bool Pausa { get; set; }

        /// <summary>
        /// Roaming AppData root; every path in this class is this plus the same fixed subfolder, so
        /// changing it moves where all methods read and write.
        /// </summary>
        public string userDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private string arquivoAppDataCarrosel;

        public bool SalvarCarrosel()
        {
            try
            {
                // ValidaDados may also raise Transicao to 1000 before it is written, so a value of
                // 250 is saved as 1000|.
                if (ValidaDados() == false)
                {
                    MessageBox.Show("Preencha todos os dados do Carrosel");
                    return false;
                }
                else
                {
                    string arquivoDefault = userDataFolder + @"\BELTENOR_Wall_Browser3\CarrRestrito\";
                    if (!Directory.Exists(arquivoDefault))
                        Directory.CreateDirectory(arquivoDefault);

                    using StreamWriter Arquivo = new StreamWriter(arquivoDefault + Identificador + ".txt");

                    Arquivo.WriteLine(Transicao.ToString() + @"|");
                    Arquivo.WriteLine(Comando + @"|");

                    foreach (var item in ListaChaveUrlCarrosel)
                    {
                        Arquivo.WriteLine(item + "|");
                    }

                    Arquivo.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Método: " + System.Reflection.MethodBase.GetCurrentMethod() + "\nErro : " + ex.StackTrace + "\nMTexto de Erro : " + ex.Message);
                return false;
            }
        }

        public List<string> PegaCarrosel(string nomeCarrosel)
        {
            try
            {
                string arquivoCarrosel = userDataFolder + @"\BELTENOR_Wall_Browser3\CarrRestrito\" + nomeCarrosel + ".txt";
                List<string> carrosselDevolver = new List<string>();

                if (File.Exists(arquivoCarrosel))
                {
                    string[] linhas = File.ReadAllLines(arquivoCarrosel);

                    // An empty file makes First throw, and the outer catch turns that into a null
                    // return rather than an empty list.
                    string transicao = linhas.First();
                    string comando = linhas.ElementAtOrDefault(1);
                    try
                    {
                        // Transicao and Comando are stored on this instance as a side effect; a
                        // non-numeric first line only shows a message and leaves Transicao
                        // unchanged.
                        Transicao = int.Parse(transicao.TrimEnd('|'));
                        Comando = comando?.TrimEnd('|');
                    }
                    catch
                    {
                        MessageBox.Show("Erro ao carregar itens do carroussel");
                    }

                    var sites = linhas.Skip(2).Where(x => !string.IsNullOrEmpty(x) || x.Contains(';')).ToArray();

                    for (int i = 0; i < sites.Length; i++)
                    {
                        try
                        {
                            carrosselDevolver.Add(sites[i]);
                        }
                        catch
                        {
                            MessageBox.Show("Erro ao listar itens do carroussel. \nLinha: " + sites[i]);
                        }
                    }
                }
                // A missing file returns an empty list, not null.
                return carrosselDevolver;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Método: " + System.Reflection.MethodBase.GetCurrentMethod() + "\nErro : " + ex.StackTrace + "\nMTexto de Erro : " + ex.Message);
                return null;
            }
        }

        public List<string> PegaCarroselCad()
        {
            try
            {
                List<string> ListaNomeCarousel = new List<string>();
                string pastaCarrosel = userDataFolder + @"\BELTENOR_Wall_Browser3\CarrRestrito";

                // A missing folder yields an empty list; names are file names without the .txt
                // extension.
                if (Directory.Exists(pastaCarrosel))
                    foreach (var arquivo in new DirectoryInfo(pastaCarrosel).GetFiles("*.txt"))
                    {
                        ListaNomeCarousel.Add(Path.GetFileNameWithoutExtension(arquivo.ToString()));
                    }

                return ListaNomeCarousel;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro ao carregar itens do carroussel. \nTexto de Erro : " + ex.Message);
                return null;
            }
        }

        private bool ValidaDados()
        {
            if (string.IsNullOrEmpty(Identificador)) { return false; }
            // A null list makes Any throw, which SalvarCarrosel catches and reports as failure.
            if (!ListaChaveUrlCarrosel.Any()) { return false; }

            // Values below 1000 are raised on this instance itself, not only in the saved file.
            if (Transicao < 1000)
                Transicao = 1000;

            return true;
        }

        public bool JaExiste(string nomeCarrosel)
        {
            if (File.Exists(userDataFolder + @"\BELTENOR_Wall_Browser3\CarrRestrito\" + nomeCarrosel + ".txt"))
            {
                return true;
            }
            return false;
        }
    }
}
