/*
 * An export order: its number, held in the base class, plus its waybills.
 */
using System.Collections.Generic;

namespace Classes
{
    public class clsPedidos_Exportacao
    {
        public int PedidoExportacao { get; set; }
    }

    public class PedidoExportacao : clsPedidos_Exportacao
    {
        /// <summary>
        /// Starting with an empty list lets callers fill it with a collection initializer, as the
        /// tests do.
        /// </summary>
        public List<clsCartas_Porte> CartasPorte { get; set; } = new List<clsCartas_Porte>();
    }
}
