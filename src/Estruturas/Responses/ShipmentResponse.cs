/*
 * Plain data classes with no behaviour: a shipment result holding a success flag, message, ZPL
 * text and expeditions, plus a request and response pair for validating expeditions by their
 * identifiers.
 */
using System.Collections.Generic;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class ShipmentResponse
    {
        public bool Success { get; set; }
        public string Msg { get; set; }
        public string ZPL { get; set; }
        /// <summary>
        /// No initializer, so this stays null until assigned.
        /// </summary>
        public List<Expedition> Expeditions { get; set; }
    }

    public class Expedition
    {
        public string Number { get; set; }
        public string Position { get; set; }
        public string ClientReference { get; set; }
        public string AgentReference { get; set; }
        public List<string> BarCodes { get; set; }      
        public string BarCodesGenBy { get; set; }       
    }

    public class ValidateExpeditionsRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Expedition identifiers as strings, not Expedition objects.
        /// </summary>
        public List<string> Expeditions { get; set; }
    }

    public class ValidateExpeditionsResponse
    {
        public bool Success { get; set; }
        public string Msg { get; set; }
        /// <summary>
        /// Kept as Base64 text.
        /// </summary>
        public string LoadMapBase64 { get; set; }

    }    

}
