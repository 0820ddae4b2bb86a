using System;
using System.Collections.Generic;
using System.IO;
using Classes;
using Newtonsoft.Json;

namespace BLL
{
    public class bllUtilizadores
    {
        // Fichas dos utilizadores (sede e filiais), em BLL/Utilizadores.json
        public static clsUtilizadores Ficha(string utilizador)
        {
            var ficheiro = Path.Combine(AppContext.BaseDirectory, "BLL", "Utilizadores.json");
            var fichas = JsonConvert.DeserializeObject<Dictionary<string, clsUtilizadores>>(File.ReadAllText(ficheiro));
            return fichas[utilizador];
        }
    }
}
