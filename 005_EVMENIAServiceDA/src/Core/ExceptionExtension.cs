/*
 * Flattens an exception and its chain of inner exceptions into one line of text for logging.
 */
using System;

namespace EVMENIA.Service.DA.Core
{
    public static class ExceptionExtension
    {
        public static string GetFullMessage(this Exception ex)
        {
            if (ex == null)
                return string.Empty;

            string message = "Source : " + ex.Source + " -- " + " Message : " + ex.Message;

            // Only the outer exception's Source is included; each inner exception adds just its
            // Message.
            for (Exception e = ex.InnerException; e != null; e = e.InnerException)
                message += " -- " + e.Message;

            return message;
        }
    }
}
