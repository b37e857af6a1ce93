/*
 * Looks up one company by fiscal ID through a SOAP client and maps the first record of the first
 * answer into an ARESCompanyInfo. It builds a single query with the ID as its key item and sends
 * it through GetXmlFile inside a using block, so the client is disposed afterwards. The reply is
 * read only when it has records and no non-empty error. Otherwise null is returned.
 */
using System;

namespace AlneDex.ExternalIntegration.ARESExternalIntegration
{
    public static class ARESHelper
    {
        public static ARESCompanyInfo GetARESCompanyInfoByFiscalID(string fiscalID)
        {

            // Null, empty or whitespace IDs throw before any request is made.
            if (string.IsNullOrWhiteSpace(fiscalID))
            {
                throw new ArgumentException("Argument fiscalID is invalid.");
            }

            ARESCompanyInfo result = null;


            using (HttpSoapStandardClient httpSoapClient = new HttpSoapStandardClient())
            {
                Ares_dotazy requestData = new Ares_dotazy();
                requestData.user_mail = "info@registry-client.example";
                requestData.Dotaz = new dotaz[1];
                requestData.Dotaz[0] = new dotaz();
                requestData.Dotaz[0].Klicove_polozky = new klicove_polozky();
                requestData.Dotaz[0].Klicove_polozky.ICO = fiscalID;

                Ares_odpovedi responseData = httpSoapClient.GetXmlFile(requestData);

                if (responseData != null && responseData.Odpoved.Length > 0)
                {
                    // Accepts the answer when Error is null or an empty array and Zaznam holds at
                    // least one entry; otherwise result stays null.
                    if ((responseData.Odpoved[0].Error == null && responseData.Odpoved[0].Zaznam != null && responseData.Odpoved[0].Zaznam.Length > 0)
                        || (responseData.Odpoved[0].Error != null && responseData.Odpoved[0].Error.Length <= 0 && responseData.Odpoved[0].Zaznam != null && responseData.Odpoved[0].Zaznam.Length > 0))
                    {
                        result = new ARESCompanyInfo();
                        result.FiscalID = responseData.Odpoved[0].Zaznam[0].ICO;
                        result.Name = responseData.Odpoved[0].Zaznam[0].Obchodni_firma;
                        // Joins street name and number with one space, so "Main" and "12" give
                        // "Main 12".
                        result.Address = string.Format("{0} {1}",
                            responseData.Odpoved[0].Zaznam[0].Identifikace.Adresa_ARES.Nazev_ulice,
                            responseData.Odpoved[0].Zaznam[0].Identifikace.Adresa_ARES.Cislo_do_adresy
                            );
                        result.ZipCode = responseData.Odpoved[0].Zaznam[0].Identifikace.Adresa_ARES.PSC;
                    }
                }
            }

            return result;
        }
    }
}
