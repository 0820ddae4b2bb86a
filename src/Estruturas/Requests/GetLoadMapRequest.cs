/*
 * Request body carrying user, token and a start and end date for a load map query.
 */
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class GetLoadMapRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
