/*
 * Joins the messages of an exception and each inner exception, outermost first, one per line. A
 * null argument throws when its Message is read.
 */
using System;
using System.Text;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class ExceptionHelper
    {
        public static string GetAllMessages(Exception exception)
        {
            var messages = new StringBuilder();

            var ex = exception;
            do
            {
                messages.AppendLine(ex.Message);
                ex = ex.InnerException;
            } while (ex != null);

            return messages.ToString();
        }
    }
}
