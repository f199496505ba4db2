/*
 * Checks that Aplicativo.Descriptografa turns a Sessao.Codificar result back into the same
 * address, and throws exactly Exception on text that was never encoded.
 */
using System;
using App2.Helpers;
using Xunit;

namespace App2.Tests
{
    public class Regras
    {
        [Fact]
        public void DescriptografaDesfazACodificacaoDaLista()
        {
            Assert.Equal("http://stream.example/canal.m3u8", Aplicativo.Descriptografa(Sessao.Codificar("http://stream.example/canal.m3u8")));
        }

        [Fact]
        public void DescriptografaRecusaTextoMalFormado()
        {
            Assert.Throws<Exception>(() => Aplicativo.Descriptografa("não é uma url codificada"));
        }
    }
}
