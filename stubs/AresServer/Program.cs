// Stand-in for ARES's XML service (the "Standard" SOAP endpoint), which can't be reached from
// here. It answers GetXmlFile requests from a registry file, one company a line:
// ICO;Obchodni_firma;Nazev_ulice;Cislo_do_adresy;PSC. It reads and writes the ARES XML itself
// and does not reference the library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace AresServer
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Request = "http://wwwinfo.mfcr.cz/ares/xml_doc/schemas/ares/ares_request/v_1.0.1";
        private static readonly XNamespace Answer = "http://wwwinfo.mfcr.cz/ares/xml_doc/schemas/ares/ares_answer/v_1.0.1";
        private static readonly XNamespace DataTypes = "http://wwwinfo.mfcr.cz/ares/xml_doc/schemas/ares/ares_datatypes/v_1.0.4";

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            string registryFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "registry.txt");

            using (HttpListener listener = Start(prefix, registryFile))
            {
                Console.WriteLine(string.Format("ARES stand-in listening on {0}", prefix));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        // Starts answering on the prefix and returns the listener; stopping it ends the service.
        public static HttpListener Start(string prefix, string registryFile)
        {
            Dictionary<string, string[]> registry = File.ReadAllLines(registryFile, Encoding.UTF8)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(';'))
                .ToDictionary(fields => fields[0]);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() => Serve(listener, registry));
            return listener;
        }

        private static void Serve(HttpListener listener, Dictionary<string, string[]> registry)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }

                using (HttpListenerResponse response = context.Response)
                {
                    if (context.Request.HttpMethod != "POST")
                    {
                        response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                        continue;
                    }

                    XDocument requestEnvelope;
                    try
                    {
                        requestEnvelope = XDocument.Load(context.Request.InputStream);
                    }
                    catch (XmlException)
                    {
                        response.StatusCode = (int)HttpStatusCode.BadRequest;
                        continue;
                    }

                    XElement answer = new XElement(Answer + "Ares_odpovedi",
                        requestEnvelope.Descendants(Request + "Dotaz").Select(dotaz => Odpoved(dotaz, registry)));
                    XElement envelope = new XElement(Soap + "Envelope", new XElement(Soap + "Body", answer));

                    byte[] body = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                    response.ContentType = "text/xml; charset=utf-8";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        // One answer a query: the company's record, or an error when the registry has no such ICO.
        private static XElement Odpoved(XElement dotaz, Dictionary<string, string[]> registry)
        {
            string ico = (string)dotaz.Element(Request + "Klicove_polozky")?.Element(Request + "ICO");
            string[] fields;
            if (ico == null || !registry.TryGetValue(ico, out fields))
            {
                return new XElement(Answer + "Odpoved",
                    new XElement(Answer + "Error",
                        new XElement(DataTypes + "faultcode", "NotFound"),
                        new XElement(DataTypes + "faultstring", string.Format("No company with ICO {0} is registered.", ico))));
            }

            return new XElement(Answer + "Odpoved",
                new XElement(Answer + "Zaznam",
                    new XElement(Answer + "Obchodni_firma", fields[1]),
                    new XElement(Answer + "ICO", fields[0]),
                    new XElement(Answer + "Identifikace",
                        new XElement(Answer + "Adresa_ARES",
                            new XElement(DataTypes + "Nazev_ulice", fields[2]),
                            new XElement(DataTypes + "Cislo_do_adresy", fields[3]),
                            new XElement(DataTypes + "PSC", fields[4])))));
        }
    }
}
