/*
 * Login reply. Shipment.GetToken throws with Message when Success is false, and otherwise returns
 * Login.Token, which later requests send alongside the user name.
 */
using System;
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class LoginResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string MessageCode { get; set; }
        public Login Login { get; set; }
    }

    public class Login
    {
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public string User { get; set; }
        public string Type { get; set; }
        public string Token { get; set; }
    }
}
