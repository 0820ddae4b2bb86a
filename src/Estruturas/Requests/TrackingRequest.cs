/*
 * Request body asking for the tracking status of a list of reserve numbers, with user and token.
 */
using System.Collections.Generic;
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class TrackingRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        public List<string> Reserves { get; set; }
    }
}
