/*
 * Reply to a cancel request; Shipment.Void shows Msg when Success is false.
 */
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class VoidShipmentResponse
    {
        public bool Success { get; set; }
        public string Msg { get; set; }
        public string Number { get; set; }
        public string ClientReference { get; set; }
    }



}
