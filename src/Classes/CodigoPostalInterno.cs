/*
 * Plain data for the internal postcode list, a user's address record and the label format passed
 * to Shipment.Inserir.
 */
namespace Classes
{
    public class CodigoPostalInterno
    {
        public string CodigoPostal { get; set; }
        public string Filial { get; set; }
        public bool Exclusao { get; set; }
    }

    public class clsUtilizadores
    {
        public string Morada { get; set; }
        public string Codigo_Postal { get; set; }
        public string Localidade { get; set; }
    }

    public enum TipoEtiqueta
    {
        PDF,
        ZPL
    }
}
