/*
 * Logs an exception: constructing one writes it to standard error and appends it to
 * Mibelix.Syleno.Charts.log in the temp folder.
 */
using System;
using System.IO;

namespace Mibelix.Syleno.Charts.Classes
{
    public class ErrorHandler
    {
        public ErrorHandler(Exception exc)
        {
            string text = DateTime.Now.ToString("s") + " " + exc;
            Console.Error.WriteLine(text);
            try
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "Mibelix.Syleno.Charts.log"), text + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }
    }
}
