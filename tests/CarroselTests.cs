/*
 * Round-trips a ClassCarrosel through a temp folder. A named carousel is saved, then a fresh
 * instance on the same folder lists it, finds it by name and loads its URLs and command. A
 * carousel with no name is refused with a message and returns false.
 */
using System.Collections.Generic;
using Xunit;

namespace BralaRa._3.Tests
{
    public class CarroselTests
    {
        [Fact]
        public void SalvaListaCarregaEReconheceOCarrosel()
        {
            string pasta = Dialogos.NovaPasta();
            var carrosel = new ClassCarrosel
            {
                userDataFolder = pasta,
                Identificador = "Lobby",
                Transicao = 500,
                Comando = "F5",
                ListaChaveUrlCarrosel = new List<string> { "https://a.example/", "https://b.example/" },
            };
            Assert.Equal("", Dialogos.Fecha(() => Assert.True(carrosel.SalvarCarrosel())));

            var lido = new ClassCarrosel { userDataFolder = pasta };
            Assert.Equal(new[] { "Lobby" }, lido.PegaCarroselCad());
            Assert.True(lido.JaExiste("Lobby"));
            List<string> linhas = null;
            Assert.Equal("", Dialogos.Fecha(() => linhas = lido.PegaCarrosel("Lobby")));
            // Each URL comes back with a '|' appended.
            Assert.Equal(new[] { "https://a.example/|", "https://b.example/|" }, linhas);
            // The 500 that was saved reads back as 1000, and the test fixes that as the expected
            // value.
            Assert.Equal(1000, lido.Transicao);
            Assert.Equal("F5", lido.Comando);

            bool salvou = true;
            Assert.Contains("Preencha todos os dados do Carrosel", Dialogos.Fecha(() => salvou = new ClassCarrosel { userDataFolder = pasta, ListaChaveUrlCarrosel = new List<string> { "x" } }.SalvarCarrosel()));
            Assert.False(salvou);
        }
    }
}
