/*
 * Writes a log line to the console: the local time, the category in brackets, then the message.
 */
using System;

namespace Transportes.Global.Common
{
    public enum LoggingCategoryType
    {
        Services
    }

    public class LoggingHelper
    {
        public static void Information(string mensagem, LoggingCategoryType categoria)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{categoria}] {mensagem}");
        }
    }
}
