using Integration.Fornecedores.Alnetro.Structures;
using Integration.Fornecedores.Alnetro.Structues;
using Newtonsoft.Json;
using System.Net.Http;
using Classes;
using BLL;
using Transportes.Global.Common;
using System.IO.Compression;
using System.Text.Json;
using static Integration.Fornecedores.Alnetro.Structues.GetLoadMapRequest;
using Integration.Fornecedores.Alnetro.Structures;
using Integration.Fornecedores.ExportITask;
using Classes;
using BLL;
using System.Net.Http;
using Newtonsoft.Json;
using Integration.Fornecedores.ExportITask;
using Integration.Fornecedores.Alnetro.Structures;
using Integration.Fornecedores.Alnetro.Structues;
using Newtonsoft.Json;
using System.Net.Http;

namespace Integration.Fornecedores.Alnetro
{
    public class Linha
    {
        public string CartaPorte { get; set; }
        public string Barcode { get; set; }
        public string Data { get; set; }
        public string NomeRemetente { get; set; }
    }

}
