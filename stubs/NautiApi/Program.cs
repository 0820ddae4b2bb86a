// Stand-in for the NAUTI (Transnautica) web API, for running and testing the integration here:
// login, creation, void, validation and tracking of expeditions, kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Fornecedores.Alnetro.Structures;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

namespace NautiApi
{
    public class Guardada
    {
        public Expeditions Pedido { get; set; }
        public Expedition Expedicao { get; set; }
        public string Status { get; set; }
        public List<TrackTrace> Eventos { get; } = new List<TrackTrace>();
    }

    public class Program
    {
        public static readonly Dictionary<string, Guardada> Guardadas = new Dictionary<string, Guardada>();
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private static int ultimoNumero;

        public static void Main(string[] args)
        {
            Criar(args).Run();
        }

        public static WebApplication Criar(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();
            var username = app.Configuration["Nauti:Username"];
            var password = app.Configuration["Nauti:Password"];

            app.MapPost("/api/Login", (LoginRequest pedido) =>
            {
                if (pedido.Username != username || pedido.Password != password)
                    return new LoginResponse { Success = false, Message = "Utilizador ou palavra-passe inválidos" };

                var token = Guid.NewGuid().ToString("N");
                lock (Guardadas) Tokens[token] = pedido.Username;
                return new LoginResponse { Success = true, Login = new Login { User = pedido.Username, Token = token } };
            });

            app.MapPost("/api/CreateExpeditions", (ShipmentRequest pedido) =>
            {
                lock (Guardadas)
                {
                    if (!Valido(pedido.Token, pedido.User))
                        return new ShipmentResponse { Success = false, Msg = "Token inválido para o utilizador" };

                    var expedicoes = pedido.Manifest?.Expeditions ?? new Expeditions[0];
                    if (expedicoes.Length == 0)
                        return new ShipmentResponse { Success = false, Msg = "O manifesto não tem expedições" };

                    foreach (var exp in expedicoes)
                    {
                        var falta = exp.Remittee == null ? "Remittee"
                            : string.IsNullOrWhiteSpace(exp.Remittee.Name) ? "Remittee.Name"
                            : string.IsNullOrWhiteSpace(exp.Remittee.ZipCode) ? "Remittee.ZipCode"
                            : exp.Details == null || exp.Details.Length == 0 ? "Details" : null;
                        if (falta != null)
                            return new ShipmentResponse { Success = false, Msg = $"Expedição {exp.ClientReference}: falta {falta}" };
                    }

                    var resposta = new ShipmentResponse { Success = true, Expeditions = new List<Expedition>() };
                    foreach (var exp in expedicoes)
                    {
                        var numero = (++ultimoNumero).ToString("D9");
                        var volumes = exp.Details.Sum(d => d.Quantity);
                        var expedicao = new Expedition
                        {
                            Number = numero,
                            ClientReference = exp.ClientReference,
                            BarCodes = Enumerable.Range(1, volumes).Select(i => "NAUTIEXP" + numero + i.ToString("D3")).ToList()
                        };
                        var guardada = new Guardada { Pedido = exp, Expedicao = expedicao };
                        Registar(guardada, "CRIADA", "Expedição criada");
                        Guardadas[numero] = guardada;
                        resposta.Expeditions.Add(expedicao);
                    }
                    return resposta;
                }
            });

            app.MapPost("/api/Void", (VoidShipmentRequest pedido) =>
            {
                lock (Guardadas)
                {
                    if (!Valido(pedido.Token, pedido.User))
                        return new VoidShipmentResponse { Success = false, Msg = "Token inválido para o utilizador" };
                    if (pedido.CancelReference == null || !Guardadas.TryGetValue(pedido.CancelReference, out var guardada))
                        return new VoidShipmentResponse { Success = false, Msg = $"Expedição {pedido.CancelReference} não existe" };
                    if (guardada.Status == "ANULADA")
                        return new VoidShipmentResponse { Success = false, Msg = $"Expedição {pedido.CancelReference} já está anulada" };

                    Registar(guardada, "ANULADA", "Expedição anulada");
                    return new VoidShipmentResponse { Success = true, Number = guardada.Expedicao.Number };
                }
            });

            app.MapPost("/api/ValidateExpeditions", (ValidateExpeditionsRequest pedido) =>
            {
                lock (Guardadas)
                {
                    if (!Valido(pedido.Token, pedido.User))
                        return new ValidateExpeditionsResponse { Success = false, Msg = "Token inválido para o utilizador" };

                    var numeros = pedido.Expeditions ?? new List<string>();
                    var desconhecidas = numeros.Where(n => n == null || !Guardadas.ContainsKey(n) || Guardadas[n].Status == "ANULADA").ToList();
                    if (numeros.Count == 0 || desconhecidas.Count > 0)
                        return new ValidateExpeditionsResponse { Success = false, Msg = "Expedições desconhecidas: " + string.Join(", ", desconhecidas.Select(n => n ?? "(sem número)")) };

                    foreach (var n in numeros)
                        Registar(Guardadas[n], "VALIDADA", "Expedição validada");
                    return new ValidateExpeditionsResponse { Success = true };
                }
            });

            app.MapPost("/api/TrackingTrackTrace", (TrackingRequest pedido) =>
            {
                lock (Guardadas)
                {
                    var tokenValido = Valido(pedido.Token, pedido.User);
                    var resultados = (pedido.Reserves ?? new List<string>()).Select(n =>
                        !tokenValido ? new Results { Requested = n, Success = false, Msg = "Token inválido para o utilizador" }
                        : n == null || !Guardadas.TryGetValue(n, out var guardada) ? new Results { Requested = n, Success = false, Msg = $"Expedição {n} não existe" }
                        : new Results { Requested = n, Success = true, Status = guardada.Status, trackTrace = guardada.Eventos.ToList() }).ToList();

                    return new TrackingResponse { CountRequests = resultados.Count, CountSuccessResults = resultados.Count(r => r.Success), results = resultados };
                }
            });

            return app;
        }

        // O token só vale para o utilizador que fez o login.
        private static bool Valido(string token, string user) => Tokens.TryGetValue(token ?? "", out var dono) && dono == user;

        private static void Registar(Guardada guardada, string estado, string descricao)
        {
            guardada.Status = estado;
            guardada.Eventos.Add(new TrackTrace
            {
                Event = estado,
                Desc = descricao,
                Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                Warehouse = guardada.Pedido.Shipper?.City,
                BarCodes = guardada.Expedicao.BarCodes
            });
        }
    }
}
