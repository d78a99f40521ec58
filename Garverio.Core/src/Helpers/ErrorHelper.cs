using System;

namespace Garverio.Core.Helpers
{
    public static class ErrorHelper
    {
        /// <summary>
        /// Compone il messaggio di errore con il suo codice.
        /// </summary>
        public static string PrintError(string code, string message) => $"[{code}] {message}";

        /// <summary>
        /// Restituisce l'eccezione più interna.
        /// </summary>
        public static Exception GetInnerException(Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;

            return ex;
        }
    }
}
