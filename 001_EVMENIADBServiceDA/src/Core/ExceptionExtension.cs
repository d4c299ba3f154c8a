/*
 * Flattens an exception and its chain of inner exceptions into one text message for logging.
 */
using System;

namespace EVMENIA.DBService.DA.Core;

public static class ExceptionExtension
{
    public static string GetFullMessage(this Exception? ex)
    {
        // A null exception gives an empty string instead of throwing.
        if (ex == null)
            return string.Empty;

        var strBuilder = $"Exception Error:\nSource:\t{ex.Source}\nMessage:\t{ex.Message}";

        var innerEx = ex.InnerException;
        // Each inner exception adds only its Message line, not its Source; two nested exceptions
        // add two lines.
        while (innerEx != null)
        {
            strBuilder += $"\nInner exception:\t{innerEx.Message}";
            innerEx = innerEx.InnerException;
        }

        return strBuilder;
    }
}
