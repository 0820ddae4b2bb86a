/*
 * Load map reply: success flag, message and the map as Base64 text.
 */
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class GetLoadMapResponse
    {
        public bool Success { get; set; }
        public string Msg { get; set; }
        public string LoadMapBase64 { get; set; }
    }
}
