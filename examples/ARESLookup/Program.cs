/*
 * Each command-line argument is looked up in turn. The record's fiscal ID, name, address and zip
 * code are printed, or "not found" when the helper returns null.
 */
using System;
using AlneDex.ExternalIntegration.ARESExternalIntegration;

namespace ARESLookup
{
    // Looks each argument up in ARES (or wherever ARES_URL points) and prints one line for it.
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string fiscalID in args)
            {
                try
                {
                    ARESCompanyInfo info = ARESHelper.GetARESCompanyInfoByFiscalID(fiscalID);
                    if (info == null)
                    {
                        Console.WriteLine(string.Format("{0}: not found", fiscalID));
                    }
                    else
                    {
                        Console.WriteLine(string.Format("{0}: {1}, {2}, {3}", info.FiscalID, info.Name, info.Address, info.ZipCode));
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException, which the tests expect for a blank ID, prints its
                    // message, and the loop goes on to the next argument. Any other exception
                    // escapes and stops the remaining lookups.
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
