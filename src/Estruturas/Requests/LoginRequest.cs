/*
 * Login credentials and user type posted to obtain a session token.
 */
using Classes;


namespace Integration.Fornecedores.Alnetro.Structures
{
    public class LoginRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string UserType { get; set; }
    }
}
