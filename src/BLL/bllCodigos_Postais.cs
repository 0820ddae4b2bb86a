/*
 * Reads the internal postcode list from a JSON file under the application's base directory,
 * reading and parsing the file again on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Classes;
using Newtonsoft.Json;

namespace BLL
{
    public class bllCodigos_Postais
    {
        // Códigos postais das filiais (e exclusões), em BLL/CodigosPostaisInternos.json
        public static List<CodigoPostalInterno> ListaInternosSemRotaES()
        {
            var ficheiro = Path.Combine(AppContext.BaseDirectory, "BLL", "CodigosPostaisInternos.json");
            return JsonConvert.DeserializeObject<List<CodigoPostalInterno>>(File.ReadAllText(ficheiro));
        }
    }
}
