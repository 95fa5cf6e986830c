using Xunit;

namespace BralaRa._3.Tests
{
    public class ChampTests
    {
        [Fact]
        public void AesComFraseVoltaAoTextoENaoAbreComOutraFrase()
        {
            string cifrado = new ClassChamp("frase").encriptaAES("{\"Chave\":\"X\"}");
            Assert.Equal("{\"Chave\":\"X\"}", new ClassChamp("frase").decriptaAES(cifrado).TrimEnd());

            // "texto" under "frase", fixed so that the wrong passphrase always fails its padding.
            const string texto = "Y9ZDdgxMgm6kyyiuOTTXDDk2pVd1X6W9PJoLwTxXztQ=";
            Assert.Equal("texto", new ClassChamp("frase").decriptaAES(texto).TrimEnd());
            string aberto = "";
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
