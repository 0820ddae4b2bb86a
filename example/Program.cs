/*
 * Reads an export order from the JSON file named by the first argument and drives it through a
 * whole cycle. Each waybill is inserted and its barcodes printed, the two export tasks run over
 * the order, the first barcode gathered per waybill is tracked, and last Void is called for each
 * waybill. Every step goes through Executar, so one failing waybill or task does not stop the
 * steps after it. The barcode list filled during insertion is the only state handed on to
 * tracking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Classes;
using Integration.Fornecedores.Alnetro;
using Integration.Fornecedores.ExportITask;
using Newtonsoft.Json;

namespace Exemplo
{
    // Faz a parte do programa anfitrião: insere as cartas de porte na NAUTI, corre as tarefas de exportação,
    // pede o tracking e anula as expedições.
    public class Program
    {
        public static void Main(string[] args)
        {
            var umPedido = JsonConvert.DeserializeObject<PedidoExportacao>(File.ReadAllText(args[0]));
            var primeirosBarcodes = new List<string>();

            foreach (var carta in umPedido.CartasPorte)
            {
                Executar($"Inserir {carta.CartaPorte}", () =>
                {
                    // A foreach iteration variable cannot be passed by ref, so the card is copied
                    // into a local that Inserir can update.
                    var umaCarta = carta;
                    DataTable barcodes = Shipment.Inserir(ref umaCarta, () => Console.WriteLine($"Carta de porte {umaCarta.CartaPorte} registada com a expedição {umaCarta.Num_Carta_Porte_Ext}"), TipoEtiqueta.PDF);
                    Console.WriteLine($"Expedição: {carta.Num_Carta_Porte_Ext}");
                    foreach (DataRow linha in barcodes.Rows)
                        Console.WriteLine($"  {linha["ID"]}: {linha["CartaPorte"]}");
                    // Only the first barcode of each waybill is kept, and waybills that returned
                    // no rows add nothing; the tracking test expects one barcode to bring back the
                    // states of the whole expedition.
                    if (barcodes.Rows.Count > 0)
                        primeirosBarcodes.Add((string)barcodes.Rows[0]["CartaPorte"]);
                });
            }

            foreach (iTaskExport tarefa in new iTaskExport[] { new AlnetroExport(), new ValidateExpedtions() })
                Executar($"Tarefa {tarefa.nome}", () => tarefa.Run(umPedido, new List<string>()));

            Executar("Tracking", () =>
            {
                var estados = new List<Carta_Porte_Estado>();
                var estadosPacotes = new List<Carta_Porte_Estado_Pacote>();
                RequestTracking.Tracking(primeirosBarcodes, estados, estadosPacotes);
                foreach (var estado in estados)
                    Console.WriteLine($"  {estado.Carta_Porte} {estado.Estado} {estado.Data:yyyy-MM-dd HH:mm:ss} {estado.Plataforma} {estado.Observacoes}");
                foreach (var estadoPacote in estadosPacotes)
                    Console.WriteLine($"  {estadoPacote.ID_Volume}: {estadoPacote.Carta_Porte} {estadoPacote.Estado}");
            });

            foreach (var carta in umPedido.CartasPorte)
                Executar($"Void {carta.Num_Carta_Porte_Ext}", () => Console.WriteLine(Shipment.Void(carta.Num_Carta_Porte_Ext)));
        }

        /// <summary>
        /// Prints the step name, runs it and reports only the exception message; the error is not
        /// rethrown, so Main carries on with the next step.
        /// </summary>
        private static void Executar(string passo, Action accao)
        {
            Console.WriteLine($"== {passo}");
            try
            {
                accao();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Erro: {ex.Message}");
            }
        }
    }
}
