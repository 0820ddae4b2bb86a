/*
 * Request body naming the external expedition number to cancel, with user and token.
 */
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class VoidShipmentRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        public string CancelReference { get; set; }
    }
}
