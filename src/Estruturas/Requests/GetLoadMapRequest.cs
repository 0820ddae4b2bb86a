using Classes;

namespace Integration.Fornecedores.Alnetro.Structues
{
    public class GetLoadMapRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
