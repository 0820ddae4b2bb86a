/*
 * Tracking output rows: one per recorded event of an expedition and one per package and event,
 * which RequestTracking.Tracking appends to the lists it is given.
 */
using System;

namespace Classes
{
    public class Carta_Porte_Estado
    {
        public string Carta_Porte { get; set; }
        public string Estado { get; set; }
        public DateTime Data { get; set; }
        public string Plataforma { get; set; }
        public string Observacoes { get; set; }
    }

    public class Carta_Porte_Estado_Pacote
    {
        public string Carta_Porte { get; set; }
        public string Estado { get; set; }
        public string ID_Volume { get; set; }
    }
}
