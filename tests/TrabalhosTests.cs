/*
 * Runs each job the way the host program calls it, over HTTP against the test server, then checks
 * the result in the server's stored expeditions. Estado reads the stored status of a waybill's
 * expedition. Each test first inserts a waybill with its own number, then asserts on the state
 * change the job caused.
 */
using System.Collections.Generic;
using System.Linq;
using Classes;
using Xunit;
using static Integration.Fornecedores.Alnetro.Tests.Servidor;

namespace Integration.Fornecedores.Alnetro.Tests
{
    // Um teste por trabalho, como o programa anfitrião os chama, contra o stand-in por HTTP.
    [Collection("NAUTI")]
    public class TrabalhosTests
    {
        private static string Estado(clsCartas_Porte carta) => NautiApi.Program.Guardadas[carta.Num_Carta_Porte_Ext].Status;

        [Fact]
        public void GetToken_DevolveOToken()
        {
            Assert.False(string.IsNullOrEmpty(Shipment.GetToken()));
        }

        [Fact]
        public void Inserir_GuardaONumeroEDevolveUmBarcodePorPacote()
        {
            var carta = NovaCarta("CP-INS", pacotes: new[] { Pacote(1, "PLT", 1.2m, 0.8m), Pacote(2, "PLT", 1.2m, 0.8m), Pacote(3, "CX", 0.4m, 0.3m) });
            var registada = false;

            var barcodes = Shipment.Inserir(ref carta, () => registada = true, TipoEtiqueta.PDF);

            Assert.True(registada);
            Assert.Equal(3, barcodes.Rows.Count);
            // Each barcode is expected to hold the expedition number at characters 8 to 16, after
            // an 8-character prefix; the server builds barcodes from a prefix, the 9-digit number
            // and a 3-digit volume index.
            Assert.All(barcodes.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal(carta.Num_Carta_Porte_Ext, ((string)r["CartaPorte"]).Substring(8, 9)));
            var detalhes = NautiApi.Program.Guardadas[carta.Num_Carta_Porte_Ext].Pedido.Details;
            // The two identical 1.2 by 0.8 pallets are expected to go as one detail line of
            // quantity 2 and the box as one of quantity 1; the quantities sum to 3, the barcode
            // count above.
            Assert.Equal(new[] { 2, 1 }, detalhes.Select(d => d.Quantity));
        }

        [Fact]
        public void Void_AnulaAExpedicao()
        {
            var carta = Inserida(NovaCarta("CP-VOID"));

            Assert.Equal("Expedição anulada!", Shipment.Void(carta.Num_Carta_Porte_Ext));
            Assert.Equal("ANULADA", Estado(carta));
        }

        [Fact]
        public void ValidateExpeditions_ValidaAsExpedicoes()
        {
            var carta = Inserida(NovaCarta("CP-VAL"));

            Shipment.ValidateExpeditions(new List<clsCartas_Porte> { carta });

            Assert.Equal("VALIDADA", Estado(carta));
        }

        [Fact]
        public void AlnetroExport_ValidaAsCartasNautiDoPedido()
        {
            // Only the first waybill is inserted; the test checks that it gets validated and that
            // the second one, with another company value, does not make the task fail.
            var carta = Inserida(NovaCarta("CP-EXP1"));
            var outra = NovaCarta("CP-EXP2");
            outra.Empresa_Externa = "OUTRA";
            var pedido = new PedidoExportacao { PedidoExportacao = 1, CartasPorte = { carta, outra } };

            new AlnetroExport().Run(pedido, new List<string>());

            Assert.Equal("VALIDADA", Estado(carta));
        }

        [Fact]
        public void ValidateExpedtions_ValidaAsCartasNautiDoPedido()
        {
            var carta = Inserida(NovaCarta("CP-EXP3"));
            var pedido = new PedidoExportacao { PedidoExportacao = 2, CartasPorte = { carta } };

            new ValidateExpedtions().Run(pedido, new List<string>());

            Assert.Equal("VALIDADA", Estado(carta));
        }

        [Fact]
        public void Tracking_DaEstadosPorCartaEPorPacote()
        {
            var carta = NovaCarta("CP-TRK", pacotes: new[] { Pacote(1, "CX", 0.4m, 0.3m), Pacote(2, "PLT", 1.2m, 1.2m) });
            var barcodes = Shipment.Inserir(ref carta, () => { }, TipoEtiqueta.PDF);
            Shipment.ValidateExpeditions(new List<clsCartas_Porte> { carta });
            var estados = new List<Carta_Porte_Estado>();
            var estadosPacotes = new List<Carta_Porte_Estado_Pacote>();

            // Only the first package's barcode is asked for; the expected states are those of the
            // whole expedition, in the order they were recorded.
            RequestTracking.Tracking(new List<string> { (string)barcodes.Rows[0]["CartaPorte"] }, estados, estadosPacotes);

            Assert.Equal(new[] { "CRIADA", "VALIDADA" }, estados.Select(e => e.Estado));
            Assert.All(estados, e => Assert.Equal(carta.Num_Carta_Porte_Ext, e.Carta_Porte));
            // Two events times two packages gives four package rows; the last row is expected to
            // join the validation event and the shipper city with an underscore.
            Assert.Equal(4, estadosPacotes.Count);
            Assert.Equal("VALIDADA_Braga", estadosPacotes[3].Estado);
        }
    }
}
