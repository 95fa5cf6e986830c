/*
 * Tests the ClassAjustes settings file. Saving writes the five static settings as a single line in
 * Ajustes.txt, and loading reads them back. Loading with no file creates an empty one, and an
 * out-of-range value is refused with a message, leaving the file unchanged. Each test points
 * userDataFolder at a fresh temp folder and runs the calls inside Dialogos.Fecha, which records
 * any dialog shown.
 */
using System.IO;
using Xunit;

namespace BralaRa._3.Tests
{
    public class AjustesTests
    {
        private static void Define(int sombraH, int sombraV, int scrollH, int scrollV, bool topMost)
        {
            ClassAjustes.AjusteSombraH = sombraH;
            ClassAjustes.AjusteSombraV = sombraV;
            ClassAjustes.AjusteScrollH = scrollH;
            ClassAjustes.AjusteScrollV = scrollV;
            ClassAjustes.TopMost = topMost;
        }

        [Fact]
        public void SalvaALinhaDoComentarioELeOsValoresDeVolta()
        {
            ClassAjustes.userDataFolder = Dialogos.NovaPasta();
            Define(3, -2, 0, 10, true);
            // An empty string from Fecha means no dialog appeared, so the save succeeded silently.
            Assert.Equal("", Dialogos.Fecha(() => Assert.True(ClassAjustes.SalvarArquivoAjuste())));
            Assert.Equal(new[] { "Codificação: UTF8,Sombra Horiz. : 3,Sombra vert. : -2,Scroll. H : 0,Scroll. V : 10,Top most : True;" },
                File.ReadAllLines(Path.Combine(ClassAjustes.userDataFolder, "Ajustes.txt")));

            // Zeroing the statics first proves that the values seen afterwards come from the file,
            // not from the earlier Define.
            Define(0, 0, 0, 0, false);
            Assert.Equal("", Dialogos.Fecha(ClassAjustes.PegaAjustes));
            Assert.Equal(new object[] { 3, -2, 0, 10, true }, new object[] { ClassAjustes.AjusteSombraH, ClassAjustes.AjusteSombraV, ClassAjustes.AjusteScrollH, ClassAjustes.AjusteScrollV, ClassAjustes.TopMost });
        }

        [Fact]
        public void ForaDoLimiteNaoGravaEArquivoAusenteECriadoVazio()
        {
            ClassAjustes.userDataFolder = Dialogos.NovaPasta();
            string arquivo = Path.Combine(ClassAjustes.userDataFolder, "Ajustes.txt");

            Define(0, 0, 0, 0, false);
            Assert.Equal("", Dialogos.Fecha(ClassAjustes.PegaAjustes));
            Assert.Equal("", File.ReadAllText(arquivo));

            // A ScrollH of 51 is refused. The file then still holds the empty text that the
            // earlier load created.
            Define(0, 0, 51, 0, false);
            bool salvou = true;
            Assert.Contains("Verificar os dados informados!", Dialogos.Fecha(() => salvou = ClassAjustes.SalvarArquivoAjuste()));
            Assert.False(salvou);
            Assert.Equal("", File.ReadAllText(arquivo));
        }
    }
}
