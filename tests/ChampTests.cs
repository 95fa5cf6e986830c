/*
 * Tests both ClassChamp ciphers. AES under a passphrase round-trips, while another passphrase
 * gives a dialog and null. The PHP pair round-trips and gives a dialog and null for input that
 * isn't base64.
 */
using Xunit;

namespace BralaRa._3.Tests
{
    public class ChampTests
    {
        [Fact]
        public void AesComFraseVoltaAoTextoENaoAbreComOutraFrase()
        {
            string cifrado = new ClassChamp("frase").encriptaAES("{\"Chave\":\"X\"}");
            Assert.Equal("{\"Chave\":\"X\"}", new ClassChamp("frase").decriptaAES(cifrado));

            // "texto" under "frase", fixed so that the wrong passphrase always fails its padding.
            const string texto = "Pw1ADnmPhKyWGWa+Zzx8UbKBwv8nUYuAnamjtZdUf6c=";
            Assert.Equal("texto", new ClassChamp("frase").decriptaAES(texto));
            string aberto = "";
            // The dialog text names the failing method, which is how this assertion identifies the
            // failure.
            Assert.Contains("decriptaAES", Dialogos.Fecha(() => aberto = new ClassChamp("outra").decriptaAES(texto)));
            Assert.Null(aberto);
        }

        [Fact]
        public void PhpVoltaAoTextoENuloParaEntradaInvalida()
        {
            Assert.Equal("LIC?@NL", ClassChamp.DecriptaPHP(ClassChamp.EncriptaPHP("LIC?@NL")));

            string aberto = "";
            Assert.Contains("DecriptaPHP", Dialogos.Fecha(() => aberto = ClassChamp.DecriptaPHP("não é base64")));
            Assert.Null(aberto);
        }
    }
}
