/*
 * Drives the licence flow through the program's own Main, invoked by reflection, and feeds server
 * replies straight to TrataResposta. The online test instead starts a Python server from the stubs
 * folder on a free local port. Dialogos.Fecha closes each dialog and returns its text for
 * matching. The folders are static and set by Main, so the expiry test runs Main once before using
 * them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace BralaRa._3.Tests
{
    public class LicencaTests
    {
        private static void Main(params string[] args)
        {
            // The arguments are passed as the entry point's single string[] parameter, so the test
            // runs the same path as a real start.
            typeof(ClassUtils).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        private static string Raiz()
        {
            string pasta = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(pasta, "stubs", "licencas.py")))
                pasta = Path.GetDirectoryName(pasta.TrimEnd(Path.DirectorySeparatorChar));
            return pasta;
        }

        [Fact]
        public void StartComChaveMostraARecusaDoServidorESemArquivoDeLicenca()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped at once so the Python
            // server can bind to that number.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            int numero = ((IPEndPoint)porta.LocalEndpoint).Port;
            porta.Stop();
            using (Process servidor = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(Raiz(), "stubs", "licencas.py")}\" {numero}") { UseShellExecute = false }))
            {
                try
                {
                    // Polls up to 100 times, 100 ms apart (about ten seconds), until the server
                    // accepts a connection. The test goes on either way.
                    for (int i = 0; i < 100 && !Conecta(numero); i++)
                        System.Threading.Thread.Sleep(100);
                    Environment.SetEnvironmentVariable("BRALARA_URL_LICENCAS", $"http://127.0.0.1:{numero}/");
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dialogos.NovaPasta());

                    string mostrados = Dialogos.Fecha(() => Main("ABCD-1234"));

                    // The run shows exactly one dialog, the server's refusal, and writes no
                    // licence file.
                    Assert.Equal("Erro...: Erro... Licença não encontrada! Entre em contato com o Suporte Técnico!\n", mostrados);
                    Assert.False(File.Exists(Path.Combine(ClassArquivosGlobals.FolderLicenca, "Licenca.lic")));
                }
                finally
                {
                    servidor.Kill();
                }
            }
        }

        private static bool Conecta(int porta)
        {
            try
            {
                using (new TcpClient("127.0.0.1", porta))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void RecusasDoServidorMostramOMotivoERetornamNulo()
        {
            var respostas = new[]
            {
                ("LIC?@NL", "Licença não encontrada!"), ("LIC?@EX", "Licença Expirada!"), ("LIC?@BK", "Licença Bloqueada!"),
                ("LIC?@CH", "Licença Chamada Duplicada!"), ("LIC?@PA", "Ainda há Licenças a Processar! PA"), ("LIC?@IIS", "Licença Já Instalada!"),
            };
            // Each refusal code must show its reason and make TrataResposta return null. A reply
            // without '@' fails with its own message.
            foreach (var (resposta, motivo) in respostas)
            {
                string retorno = "";
                Assert.Contains(motivo, Dialogos.Fecha(() => retorno = new ClassLicenceKey().TrataResposta(resposta)));
                Assert.Null(retorno);
            }
            Assert.Contains("Falha ao Tratar Resposta...", Dialogos.Fecha(() => new ClassLicenceKey().TrataResposta("sem arroba")));
        }

        [Fact]
        public void LicencaAtivadaPassaNoStartEVencidaEBarrada()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dialogos.NovaPasta());
            // With no licence and no argument, Main only reports the missing licence, but it first
            // sets the folders used below.
            Assert.Contains("Licença não encontrada!", Dialogos.Fecha(() => Main()));
            string ajustes = Path.Combine(ClassAjustes.userDataFolder, "Ajustes.txt");

            string futuro = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");
            // In the '@'-separated OK reply, the third field is the expiry date, the fifth the
            // client and the last the key. Both the message and the registry value "date|key" are
            // built from these fields.
            Assert.Contains("Licença [ABCD-1234] Ativada Até " + futuro,
                Dialogos.Fecha(() => new ClassLicenceKey().TrataResposta($"OK@2020-01-01@{futuro}@1@Cliente Um@Projeto@ABCD-1234")));
            Assert.True(File.Exists(Path.Combine(ClassArquivosGlobals.FolderLicenca, "Licenca.lic")));
            Assert.Equal(futuro + "|ABCD-1234", ClassReg.PegaDataExpiracao());
            ClassLicenceKey licenca = null;
            Assert.Equal("", Dialogos.Fecha(() => licenca = new ClassLicenceKey().ConfereLicenca()));
            Assert.Equal("Cliente Um", licenca.Cliente);
            // A valid licence lets Main's loop reach idle, which loads the settings and so creates
            // Ajustes.txt.
            Assert.Equal("", Dialogos.Fecha(() => Main()));
            Assert.True(File.Exists(ajustes));

            File.Delete(ajustes);
            // A past expiry makes Main refuse the licence. The refusal ends the loop before
            // settings load, so Ajustes.txt stays absent.
            Dialogos.Fecha(() => new ClassLicenceKey().TrataResposta("OK@2020-01-01@2021-01-01@1@Cliente Um@Projeto@ABCD-1234"));
            Assert.Contains("Licença Vencida!", Dialogos.Fecha(() => Main()));
            Assert.False(File.Exists(ajustes));
        }

        [Fact]
        public void AtivacaoOffLineGravaOPedidoNoArquivoEscolhido()
        {
            string pedido = Path.Combine(Dialogos.NovaPasta(), "pedido.lic");
            var licenca = new ClassLicenceKey();
            Assert.Contains("Save As", Dialogos.Fecha(() => licenca.AtivaLicOffLine("ABCD-1234", ClassUtils.SoftNome()), pedido));

            // The request file holds base64 of the PHP cipher's output, so both layers are undone
            // to reach the JSON.
            string json = ClassChamp.DecriptaPHP(licenca.Base64Decode(File.ReadAllText(pedido)));
            Assert.Contains("\"Chave\":\"ABCD-1234\"", json);
        }

        [Fact]
        public void DigitoVerificadorSomaOsCaracteresNoModulo()
        {
            var licenca = new ClassLicenceKey();
            Assert.Equal('2', licenca.CalcularDigitoVerificador("A", 7));      // 65 % 7 = 2
            Assert.Equal('E', licenca.CalcularDigitoVerificador("AB12", 36));  // 230 % 36 = 14 -> 'E'
            char digito = 'x';
            // A modulus of 0 does not escape as an exception; a dialog is shown and ' ' is
            // returned.
            Assert.Contains("Falha ao Obter Produto!", Dialogos.Fecha(() => digito = licenca.CalcularDigitoVerificador("A", 0)));
            Assert.Equal(' ', digito);
        }
    }
}
