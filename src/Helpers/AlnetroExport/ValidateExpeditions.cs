/*
 * Export task that picks an order's cartas de porte whose Empresa_Externa equals the literal below
 * after lowercasing and sends their external numbers to the service's validation endpoint. Run
 * logs progress with nome as prefix and hands the matches to ValidateExpeditions. That method logs
 * in through Shipment.GetToken, posts every external number in one JSON request and throws when
 * the reply has Success false. A null order, or no matches, only logs.
 */
using Classes;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Integration.Fornecedores.ExportITask;
using Transportes.Global.Common;
using System.Net.Http;
using System.Configuration;
using Integration.Fornecedores.Alnetro.Structures;
using Newtonsoft.Json;
using System.Text;
using System;

namespace Integration.Fornecedores.Alnetro
{
    public class ValidateExpedtions : iTaskExport
    {


        /// <summary>
        /// Both settings are read once from appSettings when the type is first used; a missing key
        /// leaves the field null.
        /// </summary>
        private static string NAUTIURL_ValidateExpeditions = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_ValidateExpeditions"];
        private static string username = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.username"];

        public string nome
        {
            get
            {
                return "Transanautica";
            }
        }


        public void Run(PedidoExportacao umPedido, List<string> files)
        {

            if (umPedido != null)
            {
                LoggingHelper.Information($"{nome}: E executar o pedido: {umPedido.PedidoExportacao}", LoggingCategoryType.Services);

                // Unlike AlnetroExport.Run, no filter on Num_Carta_Porte_Ext is applied, so every
                // matching carta is sent as it is, including empty or null external numbers.
                var CPs = umPedido.CartasPorte.Where(p => p.Empresa_Externa.ToLower() == "nauti").ToList();

                if (CPs == null || CPs.Count == 0) LoggingHelper.Information($"{nome}: Não existem cartas de porte no pedido: {umPedido.PedidoExportacao}", LoggingCategoryType.Services);
                else
                {

                    ValidateExpeditions(CPs);
                    
                }
            }
            else LoggingHelper.Information($"{nome}: O pedido é inválido!", LoggingCategoryType.Services);
        }

        /// <summary>
        /// Same steps as Shipment.ValidateExpeditions, but it posts to this class's own URL field,
        /// which is read from the same appSettings key.
        /// </summary>
        static public void ValidateExpeditions(List<clsCartas_Porte> CPs)
        {
            using (var client = new HttpClient())
            {
                var token = Shipment.GetToken();

                List<string> awbs = new List<string>();
                CPs.ForEach(cp =>
                {

                    awbs.Add(cp.Num_Carta_Porte_Ext);


                });

                var validateExpRequest = new ValidateExpeditionsRequest
                {
                    User = username,
                    Token = token,
                    Expeditions = awbs
                };

                var valStr = JsonConvert.SerializeObject(validateExpRequest);

                var requestContent = new StringContent(valStr, Encoding.UTF8, "application/json");

                // The HTTP status is not checked; only the Success flag in the deserialized body
                // decides whether an exception is thrown.
                HttpResponseMessage response = client.PostAsync(NAUTIURL_ValidateExpeditions, requestContent).ConfigureAwait(false).GetAwaiter().GetResult();

                var strResponse = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();

                var obj = JsonConvert.DeserializeObject<ValidateExpeditionsResponse>(strResponse);

                if (!obj.Success)
                {
                    throw new Exception("Erro ao validar as expedições: " + obj.Msg.ToString());
                }

            }
        }
    }
}
