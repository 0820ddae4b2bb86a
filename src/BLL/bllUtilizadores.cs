/*
 * Keeps user records keyed by user name, loaded once when the class is first used; a missing or
 * malformed file surfaces then as a TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Classes;
using Newtonsoft.Json;

namespace BLL
{
    public class bllUtilizadores
    {
        // Fichas dos utilizadores (sede e filiais), lidas uma vez de BLL/Utilizadores.json
        private static readonly Dictionary<string, clsUtilizadores> fichas = JsonConvert.DeserializeObject<Dictionary<string, clsUtilizadores>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "BLL", "Utilizadores.json")));

        public static clsUtilizadores Ficha(string utilizador)
        {
            // An unknown user name throws KeyNotFoundException.
            return fichas[utilizador];
        }
    }
}
