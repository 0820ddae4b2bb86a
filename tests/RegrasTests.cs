/*
 * Checks the rules the jobs rely on and their error paths against the shared test server. These
 * are the package type taken from pallet size, the choice of sender, a failed login, server errors
 * reaching the caller, and tasks that must send nothing. Every test joins the collection whose
 * fixture starts the server, so they run one at a time over the same server state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Classes;
using Xunit;
using static Integration.Fornecedores.Alnetro.Tests.Servidor;

namespace Integration.Fornecedores.Alnetro.Tests
{
    // As regras e os caminhos de erro em que os trabalhos assentam.
    [Collection("NAUTI")]
    public class RegrasTests
    {
        [Theory]
        [InlineData("PLT", 0.6, 0.8, "PE")]
        [InlineData("PLT", 1.2, 0.8, "EP")]
        [InlineData("PLT", 1.2, 1.0, "PI")]
        [InlineData("PLT", 1.2, 1.2, "OP")]
        [InlineData("CX", 1.2, 1.2, "VOL")]
        public void GetTipoPacote_PelaMedidaDaPalete(string tipo, double comprimento, double largura, string esperado)
        {
            // Package 2 is the one classified, placed behind a small box with id 1; InlineData
            // cannot hold decimals, so the doubles are cast here, e.g. 1.2 becomes 1.2m.
            var carta = NovaCarta("CP", pacotes: new[] { Pacote(1, "CX", 0.1m, 0.1m), Pacote(2, tipo, (decimal)comprimento, (decimal)largura) });

            Assert.Equal(esperado, Shipment.GetTipoPacote(carta, 2));
        }

        [Theory]
        [InlineData("1520", "3800-100", "BRAROTRA AVEIRO", "3800-200")]
        [InlineData("1520", "4400-100", "Têxteis do Minho", "4400-100")]
        [InlineData("0000", "4815-001", "BRAROTRA VIZELA", "4815-001")]
        [InlineData("0000", "4710-123", "Têxteis do Minho", "4710-123")]
        public void Inserir_EscolheORemetente(string cliente, string codigoPostal, string nome, string codigoPostalEnviado)
        {
            var carta = Inserida(NovaCarta("CP-REM", cliente, codigoPostal));

            // The sender is read back from what the server stored for the new expedition, so the
            // check covers what was actually sent.
            var remetente = NautiApi.Program.Guardadas[carta.Num_Carta_Porte_Ext].Pedido.Shipper;
            Assert.Equal(nome, remetente.Name);
            Assert.Equal(codigoPostalEnviado, remetente.ZipCode);
        }

        [Fact]
        public void GetToken_ComPalavraPasseErrada_LancaAMensagemDoServidor()
        {
            // The password is a private static field of Shipment; it is swapped for a wrong one
            // and restored in finally because the other tests in the collection share it.
            var campo = typeof(Shipment).GetField("password", BindingFlags.NonPublic | BindingFlags.Static);
            var certa = campo.GetValue(null);
            campo.SetValue(null, "errada");
            try
            {
                var ex = Assert.Throws<Exception>(() => Shipment.GetToken());
                Assert.Equal("Utilizador ou palavra-passe inválidos", ex.Message);
            }
            finally
            {
                campo.SetValue(null, certa);
            }
        }

        [Fact]
        public void Erros_DoServidorChegamAQuemChama()
        {
            var semCodigoPostal = NovaCarta("CP-ERR");
            semCodigoPostal.CodigoPostalDestinatario = "";
            var desconhecida = new clsCartas_Porte { Num_Carta_Porte_Ext = "999999999" };

            Assert.Contains("Remittee.ZipCode", Assert.Throws<Exception>(() => Shipment.Inserir(ref semCodigoPostal, () => { }, TipoEtiqueta.PDF)).Message);
            // Void reports failure in the text it returns instead of throwing.
            Assert.StartsWith("Erro ao anular a expedição: ", Shipment.Void("999999999"));
            Assert.Contains("999999999", Assert.Throws<Exception>(() => Shipment.ValidateExpeditions(new List<clsCartas_Porte> { desconhecida })).Message);
        }

        [Fact]
        public void Tarefas_SemCartasNauti_NaoEnviamNada()
        {
            // Neither card should be sent: one has another company value, and the other's
            // expedition number just repeats its waybill number. The test has no asserts and
            // passes only if neither Run call throws.
            var outra = NovaCarta("CP-OUT");
            outra.Empresa_Externa = "OUTRA";
            outra.Num_Carta_Porte_Ext = "999999998";
            var semExpedicao = NovaCarta("CP-SEM");
            semExpedicao.Num_Carta_Porte_Ext = "CP-SEM";

            new AlnetroExport().Run(new PedidoExportacao { CartasPorte = { outra, semExpedicao } }, new List<string>());
            new ValidateExpedtions().Run(new PedidoExportacao { CartasPorte = { outra } }, new List<string>());
        }
    }
}
