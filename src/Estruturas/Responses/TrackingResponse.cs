/*
 * Tracking reply: request counts plus one Results entry per requested number, each with a status
 * and its list of trackTrace events.
 */
using System;
using System.Collections.Generic;
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class TrackingResponse
    {
        public int CountRequests { get; set; }
        public int CountSuccessResults { get; set; }
        public List<Results> results { get; set; }
    }

    /// <summary>
    /// RequestTracking reads only entries with Success true, copying Requested into every state it
    /// builds and turning each TrackTrace into state records.
    /// </summary>
    public class Results
    {
        public string Requested { get; set; }
        public bool Success { get; set; }
        public string Status { get; set; }
        public DateTime? StatusDate { get; set; }
        public string Msg { get; set; }
        public List<TrackTrace> trackTrace { get; set; }
    }

    public class TrackTrace
    {
        public string Type { get; set; }
        public string Event { get; set; }
        public string Desc { get; set; }
        /// <summary>
        /// Date stays text here; RequestTracking parses it with DateTime.Parse under the current
        /// culture.
        /// </summary>
        public string Date { get; set; }
        public string Warehouse { get; set; }
        public List<string> BarCodes { get; set; }
    }

}
