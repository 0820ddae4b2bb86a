/*
 * Talks to an external expedition service through JSON POSTs: it logs in for a token, creates an
 * expedition for one carta de porte, cancels one by external number, and validates registered
 * ones. Every public operation except GetTipoPacote first calls GetToken, then sends the
 * configured user name with that new token, so each operation makes two round trips.
 * GetExpeditions maps a clsCartas_Porte into the request model, choosing the shipper address from
 * internal postal-code data and grouping identical packages through GetTipoPacote. Inserir writes
 * the returned external number onto the carta and returns its barcodes as a DataTable. Service
 * failures surface as exceptions, except in Void, which returns text.
 */
using Classes;
using Integration.Fornecedores.Alnetro.Structures;
using BLL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Configuration;
using Transportes.Global.Common;
using System.Net.Http.Headers;
using Integration.Fornecedores.ExportITask;
using System.Xml;
using Formatting = System.Xml.Formatting;
using System.Text.Json;

namespace Integration.Fornecedores.Alnetro
{
    public class Shipment
    {

        //URL
        private static string NAUTIURL_Login = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_Login"];
        /// <summary>
        /// Endpoints and credentials are read once from appSettings when the type is first used; a
        /// missing key leaves the field null.
        /// </summary>
        private static string NAUTIURL_CreateExpeditions = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_CreateExpeditions"];
        private static string NAUTIURL_Void = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_Void"];
        private static string NAUTIURL_ValidateExpeditions = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_ValidateExpeditions"];

        //Crendencials
        private static string password = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.password"];
        private static string username = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.username"];



        /// <summary>
        /// Logs in with the configured user name and password and returns the token from the
        /// reply's Login object. A reply that deserializes to null throws a generic error, and
        /// Success false throws with the service's Message.
        /// </summary>
        public static string GetToken()
        {

            var info = new
            {
                Username = username,
                Password = password,
                UserType = "User",
            };


            // Uses System.Text.Json, so the JSON names are exactly Username, Password and UserType
            // as declared in the anonymous type.
            var jsonInfo = System.Text.Json.JsonSerializer.Serialize(info);

            //Cria o conteudo para o pedido POST    
            var requestContent = new StringContent(jsonInfo, Encoding.UTF8, "application/json");

            var client = new HttpClient();

            // Blocks on the asynchronous call; the HTTP status code is not checked, and only the
            // deserialized body decides the outcome.
            HttpResponseMessage response = client.PostAsync(NAUTIURL_Login, requestContent).ConfigureAwait(false).GetAwaiter().GetResult();

            var strResponse = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();

            var obj = JsonConvert.DeserializeObject<LoginResponse>(strResponse);

            if (obj == null)
            {
                throw new Exception("Erro ao gerar o token!");
            }
            else if (!obj.Success)
            {
                throw new Exception(obj.Message);
            }

            return obj.Login.Token;
        }
        /// <summary>
        /// Classifies one package of the carta by its footprint. The package is looked up by
        /// position id_pacote - 1, so Id_Pacote must be 1-based and match the package's place in
        /// Pacotes, or another package is read or the index goes out of range. A type other than
        /// PLT, compared in upper case, gives VOL. For PLT, Comprimento × Largura decides, with
        /// each bound inclusive: 0.8 × 0.6 = 0.48 gives PE, 1.2 × 0.8 = 0.96 gives EP, 1.2 × 1.0 =
        /// 1.2 gives PI, and anything larger gives OP.
        /// </summary>
        static public string GetTipoPacote(clsCartas_Porte umaCartaPorte, short id_pacote)
        {
            var pacote = umaCartaPorte.Pacotes[id_pacote - 1];

            if (pacote.Tipo_Pacote.ToString().ToUpper() == "PLT")
            {
                if (pacote.Comprimento * pacote.Largura <= 0.48m) //PE
                {
                    return "PE";
                }
                else if (pacote.Comprimento * pacote.Largura <= 0.96m) //EP
                {
                    return "EP";
                }
                else if (pacote.Comprimento * pacote.Largura <= 1.2m) //PI
                {
                    return "PI";
                }
                else
                {
                    return "OP";
                }
            }
            else
            {
                return "VOL";
            }
        }

        /// <summary>
        /// Builds the one expedition sent for a carta de porte and returns it in a one-item list.
        /// It finds which branch, if any, the sender's postal code belongs to, picks the shipper
        /// address from that, fills fixed service options and the cash-on-delivery fields, then
        /// collapses identical packages into Details lines.
        /// </summary>
        private static List<Expeditions> GetExpeditions(clsCartas_Porte umaCartaPorte)
        {
            var filial = "";
            string morada1Remetente;
            string codPostalRemetente;
            string cidadeRemetente;
            string nomeRemetente;

            // An entry matches when it equals the full sender postal code or its first four
            // characters, e.g. 4815-123 is checked as both 4815-123 and 4815.
            var codigosPostaisInternos = bllCodigos_Postais.ListaInternosSemRotaES();

            string codCompleto = umaCartaPorte.CodigoPostalRemetente;
            // CodigoPostalRemetente must not be null; a code shorter than four characters is
            // compared whole.
            string codParcial = codCompleto.Length >= 4 ? codCompleto.Substring(0, 4) : codCompleto;

            // Any matching entry flagged Exclusao wins: the code then gets no branch, even when a
            // non-excluded entry also matches.
            bool existe = codigosPostaisInternos.Any(x =>
                x.Exclusao &&
                (x.CodigoPostal ==  codCompleto || x.CodigoPostal == codParcial));

            CodigoPostalInterno codigo = null;

            if (!existe)
            {

                // Otherwise the first non-excluded match supplies the branch; with no match,
                // filial stays empty.
                codigo = codigosPostaisInternos
                .Where(x => !x.Exclusao && (x.CodigoPostal == codCompleto || x.CodigoPostal == codParcial))
                .FirstOrDefault();
            }


            if (codigo != null)
                filial = codigo.Filial;


            // For clients other than these two codes, a known branch replaces the sender with that
            // branch's record from bllUtilizadores.Ficha and a fixed branch name. An unknown or
            // empty branch keeps the carta's own sender, with both address lines joined by a
            // space.
            if (umaCartaPorte.Cliente != "0000" && umaCartaPorte.Cliente != "3928")
            {
                if (filial == "sede")
                {
                    morada1Remetente = bllUtilizadores.Ficha("0000").Morada;
                    codPostalRemetente = bllUtilizadores.Ficha("0000").Codigo_Postal;
                    cidadeRemetente = bllUtilizadores.Ficha("0000").Localidade;
                    nomeRemetente = "BRAROTRA VIZELA";
                }
                else if (filial == "avo")
                {
                    morada1Remetente = bllUtilizadores.Ficha("aveiro").Morada;
                    codPostalRemetente = bllUtilizadores.Ficha("aveiro").Codigo_Postal;
                    cidadeRemetente = bllUtilizadores.Ficha("aveiro").Localidade;
                    nomeRemetente = "BRAROTRA AVEIRO";
                }
                else if (filial == "ave")
                {
                    morada1Remetente = bllUtilizadores.Ficha("aveleda").Morada;
                    codPostalRemetente = bllUtilizadores.Ficha("aveleda").Codigo_Postal;
                    cidadeRemetente = bllUtilizadores.Ficha("aveleda").Localidade;
                    nomeRemetente = "BRAROTRA AVELEDA";
                }
                else if (filial == "gai")
                {
                    morada1Remetente = bllUtilizadores.Ficha("gaia").Morada;
                    codPostalRemetente = bllUtilizadores.Ficha("gaia").Codigo_Postal;
                    cidadeRemetente = bllUtilizadores.Ficha("gaia").Localidade;
                    nomeRemetente = "BRAROTRA GAIA";
                }
                else
                {
                    morada1Remetente = umaCartaPorte.Morada1Remetente + " " + umaCartaPorte.Morada2Remetente;
                    codPostalRemetente = umaCartaPorte.CodigoPostalRemetente;
                    cidadeRemetente = umaCartaPorte.CidadeRemetente;
                    nomeRemetente = umaCartaPorte.NomeRemetente;
                }
            }
            else
            {
                // For these two clients the branch is ignored: the sender becomes the 0000 record
                // only when the carta's sender postal code equals that record's postal code.
                if (umaCartaPorte.CodigoPostalRemetente == bllUtilizadores.Ficha("0000").Codigo_Postal) 
                {
                    morada1Remetente = bllUtilizadores.Ficha("0000").Morada;
                    codPostalRemetente = bllUtilizadores.Ficha("0000").Codigo_Postal;
                    cidadeRemetente = bllUtilizadores.Ficha("0000").Localidade;
                    nomeRemetente = "BRAROTRA VIZELA";
                }
                else
                {
                    morada1Remetente = umaCartaPorte.Morada1Remetente + " " + umaCartaPorte.Morada2Remetente;
                    codPostalRemetente = umaCartaPorte.CodigoPostalRemetente;
                    cidadeRemetente = umaCartaPorte.CidadeRemetente;
                    nomeRemetente = umaCartaPorte.NomeRemetente;
                }
            }

            


            // AgentReference, Priority, Incoterm, Platform, InsuranceValue and the shipper phone
            // are fixed values; CollectionDate is the local time of the call formatted yyyy-MM-dd
            // HH:mm. Observations always starts with the carta's own sender name, even when a
            // branch has replaced the shipper. CODValue is Valor cast to float with cash on
            // delivery, and 0 without it.
            var expedition = new Expeditions()
            {
                AgentReference = "",
                ATCode = umaCartaPorte.CodigoAT,
                ClientReference = umaCartaPorte.CartaPorte, 
                Shipper = new Shipper()
                {
                    Name = nomeRemetente,
                    Street = morada1Remetente,
                    ZipCode = codPostalRemetente,
                    City = cidadeRemetente,
                    Country = umaCartaPorte.PaisRemetente,
                    Phone = "210000000",
                },
                Remittee = new Remittee()
                {
                    Name = umaCartaPorte.NomeDestinatario,
                    Street = umaCartaPorte.Morada1Destinatario + " " + umaCartaPorte.Morada2Destinatario,
                    ZipCode = umaCartaPorte.CodigoPostalDestinatario,
                    City = umaCartaPorte.CidadeDestinatario,
                    Country = umaCartaPorte.PaisDestinatario,
                    Phone = umaCartaPorte.TelefoneDestinatario,
                },
                CollectionDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                Priority = "SPEED",
                Deliverydate = "",
                Incoterm = "DAP",
                UnloadObservations = "",
                LoadObservations = "",
                Observations = "Exp: " + umaCartaPorte.NomeRemetente + " | " + umaCartaPorte.Pedido_Documento_Observacoes,
                COD = umaCartaPorte.Contra_Reembolso ? "Y" : "N",
                CODValue = umaCartaPorte.Contra_Reembolso ? (float)umaCartaPorte.Valor : 0,
                CODType = umaCartaPorte.Contra_Reembolso ? (umaCartaPorte.CobrancaDinheiro ? "CASH" : "CHECK") : "",
                Platform = "N",
                RecGuias = umaCartaPorte.Pedido_Documento ? "Y" : "N",
                InsuranceValue = 0,
            };

            // Cash-on-delivery expeditions get a payment note: CHECK names the carta's sender as
            // payee, and CASH appends NUMERÁRIO.
            if (expedition.COD == "Y")
            {
                if (expedition.CODType == "CHECK")
                {
                    expedition.Observations += " | cheque deve ser à ordem de " + umaCartaPorte.NomeRemetente;
                }
                else
                {
                    expedition.Observations += " | NUMERÁRIO";
                }
            }

         

            List<Details> det = new List<Details>();

            // Dicionário para agrupar os pacotes que são iguais
            var packetGroups = new Dictionary<string, Details>();

            // Packages with the same type, weight and three dimensions become one Details line
            // whose Quantity counts them; e.g. three 10 kg PLT packages of 1.2 × 0.8 × 1.0 give
            // one line with Quantity 3. Weight and Volume describe a single package of the group,
            // not the total.
            foreach (var pacote in umaCartaPorte.Pacotes)
            {
                // Cria uma chave única com base no tipo de pacote, peso, comprimento, largura e altura
                string key = $"{GetTipoPacote(umaCartaPorte, pacote.Id_Pacote)}-{pacote.Peso}-{pacote.Comprimento}-{pacote.Largura}-{pacote.Altura}";

                // A new line multiplies each dimension by 100 and truncates it, e.g. Largura 0.805
                // gives Width 80, while Volume is the product of the raw dimensions, e.g. 1.2 ×
                // 0.8 × 1.0 = 0.96.
                if (packetGroups.ContainsKey(key))
                {
                    // Se o pacote já existe no dicionário, aumenta a quantidade
                    packetGroups[key].Quantity += 1;
                }
                else
                {
                    // Se o pacote não existe, cria um novo item no dicionário
                    packetGroups[key] = new Details
                    {
                        Description = pacote.Descricao,
                        PackingType = GetTipoPacote(umaCartaPorte, pacote.Id_Pacote),
                        Quantity = 1,
                        Weight = (float)pacote.Peso,
                        Volume = (float)(pacote.Comprimento * pacote.Largura * pacote.Altura),
                        Width = (int)(pacote.Largura * 100),
                        Length = (int)(pacote.Comprimento * 100),
                        Height = (int)(pacote.Altura * 100),
                        LDM = 0
                    };
                }
            }

            // Adiciona os itens agrupados na lista de detalhes
            foreach (var detail in packetGroups.Values)
            {
                det.Add(detail);
            }

            // Details is an empty array when the carta has no packages.
            expedition.Details = det.ToArray();

            return new List<Expeditions>() { expedition };

        }

        /// <summary>
        /// Registers one carta de porte with the service and returns a Cartas_Porte table of its
        /// barcodes. On Success, the external number of the first returned expedition is written to
        /// the ref carta before InserirCP_Sistema runs, so the callback only runs after the service
        /// has accepted the expedition. On failure nothing is stored, the callback is not called,
        /// and an exception carrying the service's Msg is thrown.
        /// </summary>
        public static DataTable Inserir(ref clsCartas_Porte umaCarta_Porte, Action InserirCP_Sistema, TipoEtiqueta Etiqueta)
        {
            DataTable cartas = new DataTable("Cartas_Porte");

            cartas.Columns.Add("ID", Type.GetType("System.Int32"));
            cartas.Columns.Add("CartaPorte", Type.GetType("System.String"));

            using (var client = new HttpClient())
            {
                var token = GetToken();

                // The manifest fields are sent empty; only the single expedition built from the
                // carta carries data.
                var shipment = new ShipmentRequest
                {
                    User = username,
                    Token = token,
                    Manifest = new Manifest
                    {
                        Number = "",
                        CarPlate = "",
                        DateExitTruck = "",
                        PartyFrom = new PartyFrom { },
                        PartyTo = new PartyTo { },
                        Expeditions = GetExpeditions(umaCarta_Porte).ToArray()
                    }
                };

                var objexpStr = JsonConvert.SerializeObject(shipment);
                //Cria o conteudo para o pedido POST    
                var requestContent = new StringContent(objexpStr, Encoding.UTF8, "application/json");

                HttpResponseMessage response = client.PostAsync(NAUTIURL_CreateExpeditions, requestContent).ConfigureAwait(false).GetAwaiter().GetResult();

                var strResponse = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();

                var obj = JsonConvert.DeserializeObject<ShipmentResponse>(strResponse);

                if (obj.Success)
                {
                    // Only Expeditions[0] is read, matching the single expedition that was sent.
                    umaCarta_Porte.Num_Carta_Porte_Ext = obj.Expeditions[0].Number;
                    InserirCP_Sistema();

                    // Adicionar os barcodes
                    int indexPacote = 1;
                    // Each barcode becomes a row, numbered in the order received: the first gets
                    // ID 1, the second ID 2, and so on.
                    foreach (var barcode in obj.Expeditions[0].BarCodes)
                    {
                        var linhaPacote = cartas.NewRow();
                        linhaPacote[0] = indexPacote;
                        linhaPacote[1] = barcode;

                        cartas.Rows.Add(linhaPacote);
                        indexPacote++;
                    }
                }
                else
                {
                    throw new Exception(obj.Msg.ToString());
                }
            }

            return cartas;
        }

        /// <summary>
        /// Cancels the expedition with the given external number and reports the outcome as text
        /// instead of throwing: a success message, the service's Msg on refusal, or Erro: followed
        /// by the message of any exception, including a failed login in GetToken.
        /// </summary>
        public static string Void(string N_Carta_Porte_Ext)
        {
            try
            {

                using (var client = new HttpClient())
                {
                    var token = GetToken();

                    var objExpDelete = new VoidShipmentRequest
                    {
                        User = username,
                        Token = token,
                        CancelReference = N_Carta_Porte_Ext,
                    };

                    var objexpStr = JsonConvert.SerializeObject(objExpDelete);
                    //Cria o conteudo para o pedido POST    
                    var requestContent = new StringContent(objexpStr, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = client.PostAsync(NAUTIURL_Void, requestContent).ConfigureAwait(false).GetAwaiter().GetResult();

                    var strResponse = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();

                    var obj = JsonConvert.DeserializeObject<VoidShipmentResponse>(strResponse);

                    if (obj.Success)
                    {
                        return "Expedição anulada!";
                    }
                    else
                    {
                        return "Erro ao anular a expedição: " + obj.Msg;
                    }
                }

            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// Sends the external numbers of all given cartas in one request, in list order and with
        /// duplicates kept. It throws with the service's Msg when the reply has Success false; on
        /// success nothing is returned or changed.
        /// </summary>
        public static void ValidateExpeditions(List<clsCartas_Porte> CPs)
        {
            using (var client = new HttpClient())
            {
                var token = GetToken();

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
