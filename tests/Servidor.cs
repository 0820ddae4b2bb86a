/*
 * Starts the test server once for the test collection and builds the sample waybills the tests
 * insert. The constructor takes the scheme, host and port of the login URL from App.config and
 * starts the app there, blocking until it listens. Dispose stops it after the collection's last
 * test.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Classes;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Integration.Fornecedores.Alnetro.Tests
{
    // Arranca o stand-in da NAUTI (stubs/NautiApi) na porta das URLs do App.config dos testes.
    public class Servidor : IDisposable
    {
        private readonly WebApplication app;

        public Servidor()
        {
            var url = new Uri(ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_Login"]).GetLeftPart(UriPartial.Authority);
            app = NautiApi.Program.Criar(new[] { "--urls", url });
            app.StartAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Every waybill gets the same sender and recipient; when no packages are passed, the
        /// params array is empty and a single 0.4 by 0.3 box is used.
        /// </summary>
        public static clsCartas_Porte NovaCarta(string cartaPorte, string cliente = "1520", string codigoPostalRemetente = "4710-123", params clsPacotes[] pacotes)
        {
            return new clsCartas_Porte
            {
                CartaPorte = cartaPorte,
                Empresa_Externa = "NAUTI",
                Cliente = cliente,
                NomeRemetente = "Têxteis do Minho",
                Morada1Remetente = "Rua das Fábricas 12",
                CodigoPostalRemetente = codigoPostalRemetente,
                CidadeRemetente = "Braga",
                PaisRemetente = "PT",
                NomeDestinatario = "Comercial Algarvia",
                Morada1Destinatario = "Avenida do Mar 45",
                CodigoPostalDestinatario = "8000-250",
                CidadeDestinatario = "Faro",
                PaisDestinatario = "PT",
                Pacotes = pacotes.Length > 0 ? new List<clsPacotes>(pacotes) : new List<clsPacotes> { Pacote(1, "CX", 0.4m, 0.3m) }
            };
        }

        public static clsPacotes Pacote(short id, string tipo, decimal comprimento, decimal largura)
        {
            return new clsPacotes { Id_Pacote = id, Tipo_Pacote = tipo, Descricao = "Pacote " + id, Comprimento = comprimento, Largura = largura, Altura = 1m, Peso = 10m };
        }

        /// <summary>
        /// Inserir takes the waybill by ref, so the reference returned is whatever it holds
        /// afterwards, carrying the expedition number the tests read.
        /// </summary>
        public static clsCartas_Porte Inserida(clsCartas_Porte carta)
        {
            Shipment.Inserir(ref carta, () => { }, TipoEtiqueta.PDF);
            return carta;
        }
    }

    /// <summary>
    /// xUnit creates one Servidor for all classes marked with this collection name and runs them
    /// one after another, so the port and the server state are shared.
    /// </summary>
    [CollectionDefinition("NAUTI")]
    public class ColecaoNauti : ICollectionFixture<Servidor>
    {
    }
}
