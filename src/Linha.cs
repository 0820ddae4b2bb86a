/*
 * Plain record pairing a carta de porte number with one barcode, a date kept as text and the
 * sender name, with no behaviour of its own.
 */
using Integration.Fornecedores.Alnetro.Structures;
using Newtonsoft.Json;
using System.Net.Http;
using Classes;
using BLL;
using Transportes.Global.Common;
using System.IO.Compression;
using System.Text.Json;
using static Integration.Fornecedores.Alnetro.Structures.GetLoadMapRequest;
using Integration.Fornecedores.ExportITask;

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
