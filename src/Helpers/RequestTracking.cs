/*
 * Queries the tracking endpoint for a batch of carta de porte numbers and turns each reported
 * event into status records. Tracking logs in through Shipment.GetToken, sends a nine-character
 * slice of every number, and appends results to the two lists the caller passes in, which the
 * caller reads afterwards. Each event yields one Carta_Porte_Estado, plus one
 * Carta_Porte_Estado_Pacote for every barcode listed with that event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Configuration;
using Classes;
using Integration.Fornecedores.Alnetro.Structures;
using Newtonsoft.Json;
using System.Text.Json;
using static Integration.Fornecedores.Alnetro.Structures.GetLoadMapRequest;
using System.Net.Http.Headers;
using Transportes.Global.Common;
using System.Globalization;
using System.Threading.Tasks;
using BLL;


namespace Integration.Fornecedores.Alnetro
{
    public class RequestTracking
    {
        //URL
        private static string URL_Tracking = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.URL_TrackingTrackTrace"];

        //Credenciais
        private static string username = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.username"];
        /// <summary>
        /// Credentials are read once from appSettings when the type is first used; a missing key
        /// leaves the field null.
        /// </summary>
        private static string password = ConfigurationManager.AppSettings["Transportes.Integration.Fornecedores.NAUTI.password"];
        /// <summary>
        /// A shared pt-PT culture; Tracking parses event dates with DateTime.Parse under the
        /// current culture, not this one.
        /// </summary>
        public static CultureInfo culture = CultureInfo.CreateSpecificCulture("pt-PT");
        /// <summary>
        /// Left at its default value, DateTimeStyles.None.
        /// </summary>
        public static DateTimeStyles styles;

        /// <summary>
        /// Estados and Estados_Pacotes are only appended to, never cleared, so entries from earlier
        /// calls stay in place. CPs must not be null.
        /// </summary>
        public static void Tracking(List<string> CPs, List<Carta_Porte_Estado> Estados, List<Carta_Porte_Estado_Pacote> Estados_Pacotes)
        {
            using (var client = new HttpClient())
            {
                var token = Shipment.GetToken();

                List<string> awbs = new List<string>();

                CPs.ForEach(cp =>
                {
                    // Takes 9 characters starting at index 8; e.g. "ABCDEFGH123456789" sends
                    // "123456789". Any entry shorter than 17 characters throws
                    // ArgumentOutOfRangeException before a request is made.
                    awbs.Add(cp.Substring(8, 9));

                });

                var objTrackingRequest = new TrackingRequest
                {
                    User = username,
                    Token = token,
                    Reserves = awbs
                };

                string objTrackingStr = JsonConvert.SerializeObject(objTrackingRequest);

                var requestContent = new StringContent(objTrackingStr, Encoding.UTF8, "application/json");

                HttpResponseMessage response = client.PostAsync(URL_Tracking, requestContent).ConfigureAwait(false).GetAwaiter().GetResult();

                var strResponse = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();

                var objResponse = JsonConvert.DeserializeObject<TrackingResponse>(strResponse);


                // Only results with Success true are read, and failed ones are dropped without a
                // message; when no result succeeded at all, the else branch ends the process.
                if (objResponse.CountSuccessResults > 0)
                {
                    List<Structures.Results> results = objResponse.results.Where(r => r.Success).ToList();

                    foreach (var cp in results)
                    {
                        foreach (var trackTrace in cp.trackTrace)
                        {
                            // Carta_Porte comes from the result's Requested field, not from the
                            // entries of CPs.
                            var estado = new Carta_Porte_Estado()
                            {
                                Carta_Porte = cp.Requested,
                                Estado = trackTrace.Event,
                                Data = DateTime.Parse(trackTrace.Date),
                                Plataforma = trackTrace.Warehouse,
                                Observacoes = trackTrace.Desc
                            };

                            if (trackTrace.BarCodes != null)
                            {                                 
                               
                                    foreach (var barCode in trackTrace.BarCodes)
                                {                                    
                                    // ID_Volume is the list's count before this add, so numbering
                                    // continues across events and calls: with 5 entries already
                                    // present, the next barcode gets "5". Estado joins the event
                                    // and warehouse with an underscore.
                                    var estadoPacote = new Carta_Porte_Estado_Pacote()
                                    {
                                        Carta_Porte = barCode,
                                        Estado = trackTrace.Event + "_" + trackTrace.Warehouse,
                                        ID_Volume = Estados_Pacotes.Count.ToString()
                                    };

                                    Estados_Pacotes.Add(estadoPacote);
                                }
                            }                            
                            // Each event's state is added after the package states of its
                            // barcodes.
                            Estados.Add(estado);
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Não foram retornados estados das expedições");
                    // Writes a message and ends the whole process with exit code 0, so neither
                    // list changes and control never returns to the caller.
                    Environment.Exit(0);
                }
            }
        }
    }
}
