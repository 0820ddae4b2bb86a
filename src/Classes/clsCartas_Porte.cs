/*
 * Waybill data that Shipment.Inserir turns into an expedition: the sender, the recipient, the
 * cash-on-delivery and document options, and the packages.
 */
using System.Collections.Generic;

namespace Classes
{
    public class clsCartas_Porte
    {
        public string CartaPorte { get; set; }
        /// <summary>
        /// After Shipment.Inserir this holds the expedition number the server assigned; Program and
        /// the tests use it to look up, validate and void the expedition.
        /// </summary>
        public string Num_Carta_Porte_Ext { get; set; }
        /// <summary>
        /// The tests change this value to tell the waybills the export tasks should handle apart
        /// from those they should skip.
        /// </summary>
        public string Empresa_Externa { get; set; }
        public string Cliente { get; set; }
        public string CodigoAT { get; set; }

        public string NomeRemetente { get; set; }
        public string Morada1Remetente { get; set; }
        public string Morada2Remetente { get; set; }
        public string CodigoPostalRemetente { get; set; }
        public string CidadeRemetente { get; set; }
        public string PaisRemetente { get; set; }

        public string NomeDestinatario { get; set; }
        public string Morada1Destinatario { get; set; }
        public string Morada2Destinatario { get; set; }
        public string CodigoPostalDestinatario { get; set; }
        public string CidadeDestinatario { get; set; }
        public string PaisDestinatario { get; set; }
        public string TelefoneDestinatario { get; set; }

        public bool Contra_Reembolso { get; set; }
        public decimal Valor { get; set; }
        public bool CobrancaDinheiro { get; set; }
        public bool Pedido_Documento { get; set; }
        public string Pedido_Documento_Observacoes { get; set; }

        /// <summary>
        /// Starts empty, so a waybill read from JSON with no Pacotes entry still has a list to
        /// walk.
        /// </summary>
        public List<clsPacotes> Pacotes { get; set; } = new List<clsPacotes>();
    }

    public class clsPacotes
    {
        public short Id_Pacote { get; set; }
        public string Tipo_Pacote { get; set; }
        public string Descricao { get; set; }
        public decimal Comprimento { get; set; }
        public decimal Largura { get; set; }
        public decimal Altura { get; set; }
        public decimal Peso { get; set; }
    }
}
