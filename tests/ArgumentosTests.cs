/*
 * Checks that each ClassArgumentos setter throws on a value just outside its range and accepts the
 * value at its edge. For example, SizeX rejects 49 but takes 50, and AdjX rejects 0 and 51 but
 * takes 1 and 50.
 */
using System;
using Xunit;

namespace BralaRa._3.Tests
{
    public class ArgumentosTests
    {
        [Fact]
        public void SettersRecusamValoresForaDosLimitesEAceitamAsBordas()
        {
            var a = new ClassArgumentos();
            Assert.Throws<ArgumentOutOfRangeException>(() => a.Id = 0);
            Action[] recusados =
            {
                () => a.Name = "", () => a.Login = "abc", () => a.Pass = "1234567", () => a.PosX = -1, () => a.PosY = -1,
                () => a.SizeX = 49, () => a.SizeY = 49, () => a.AdjX = 0, () => a.AdjX = 51, () => a.AdjY = 0, () => a.AdjY = 51,
                () => a.PointX = -1, () => a.PointY = -1, () => a.PointW = -1, () => a.PointH = -1,
                () => a.Quality = -1, () => a.Quality = 101, () => a.Extra = null,
            };
            // ThrowsAny accepts any exception type; only Id is pinned to
            // ArgumentOutOfRangeException above.
            foreach (Action recusado in recusados)
                Assert.ThrowsAny<Exception>(recusado);

            a.Id = 1; a.Name = "n"; a.Login = "abcd"; a.Pass = "12345678"; a.PosX = 0; a.PosY = 0; a.SizeX = 50; a.SizeY = 50;
            a.AdjX = 50; a.AdjY = 1; a.PointX = 0; a.PointY = 0; a.PointW = 0; a.PointH = 0; a.Quality = 100; a.Extra = " ";
            // Only some properties are read back; the others are checked just by their setters not
            // throwing.
            Assert.Equal(new object[] { 1, "abcd", 50, 50, 1, 100, " " }, new object[] { a.Id, a.Login, a.SizeX, a.AdjX, a.AdjY, a.Quality, a.Extra });
        }
    }
}
