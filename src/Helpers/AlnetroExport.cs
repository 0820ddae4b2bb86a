/*
 * Export task that takes an order's cartas de porte whose Empresa_Externa equals the literal below
 * after lowercasing, keeps those already holding an external number that differs from their own
 * CartaPorte, and passes them to Shipment.ValidateExpeditions. A null order, or no matching
 * cartas, only logs an information message with nome as prefix.
 */
using Classes;
using System.Collections.Generic;
using System.Linq;
using Integration.Fornecedores.ExportITask;
using Transportes.Global.Common;


namespace Integration.Fornecedores.Alnetro
{
    public class AlnetroExport : iTaskExport
    {


        public string nome
        {
            get
            {
                return "NAUTI";
            }
        }


        public void Run(PedidoExportacao umPedido, List<string> Files)
        {

            if (umPedido != null)
            {
                LoggingHelper.Information($"{nome}: E executar o pedido: {umPedido.PedidoExportacao}", LoggingCategoryType.Services);

                var CPs = umPedido.CartasPorte.Where(p => p.Empresa_Externa.ToLower() == "nauti").ToList();

                if (CPs == null || CPs.Count == 0) LoggingHelper.Information($"{nome}: Não existem cartas de porte no pedido: {umPedido.PedidoExportacao}", LoggingCategoryType.Services);
                else
                {

                    // A carta whose Num_Carta_Porte_Ext is empty or equal to its CartaPorte, e.g.
                    // both X1, is skipped; only cartas with a distinct external number are
                    // validated.
                    var cpsNauti = CPs.Where(p => !string.IsNullOrEmpty(p.Num_Carta_Porte_Ext) && p.Num_Carta_Porte_Ext != p.CartaPorte).ToList();

                    if (cpsNauti != null && cpsNauti.Count > 0)
                    {
                        Shipment.ValidateExpeditions(cpsNauti);
                    }
                }
            }
            else LoggingHelper.Information($"{nome}: O pedido é inválido!", LoggingCategoryType.Services);
        }


    }
}
