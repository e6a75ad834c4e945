// http://checkip.dyndns.org/ sayfasının ve millibilisim SOAP hizmetinin yerine geçen sunucu (stand-in).
// Vekil sunucu (http_proxy) olarak çağrılır; istek hangi makineyi adlandırırsa adlandırsın o ikisi gibi yanıt verir.
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace millibilisim
{
    public class Program
    {
        // mono millibilisim.exe PORT
        static void Main(string[] args)
        {
            baslat(int.Parse(args[0]));
            System.Threading.Thread.Sleep(-1);
        }

        public static void baslat(int port)
        {
            // Mono'nun HttpListener'ı vekil isteklerine ancak + ya da * önekiyle yanıt verir.
            HttpListener dinleyici = new HttpListener();
            dinleyici.Prefixes.Add("http://+:" + port + "/");
            dinleyici.Start();
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext baglam = dinleyici.GetContext();
                    try { yanitla(baglam); }
                    catch { baglam.Response.Abort(); }
                }
            }) { IsBackground = true }.Start();
        }

        static void yanitla(HttpListenerContext baglam)
        {
            HttpListenerRequest istek = baglam.Request;
            string adres = istek.RemoteEndPoint.Address.ToString();
            string govde = "Not Found";
            baglam.Response.StatusCode = 404;
            if (istek.HttpMethod == "GET" && istek.Url.AbsolutePath == "/")
            {
                baglam.Response.StatusCode = 200;
                // The page carries the address of the connecting socket, so a request sent through
                // a local proxy reports the loopback address rather than the public address the
                // real page reports.
                govde = "<html><head><title>Current IP Check</title></head><body>Current IP Address: " + adres + "</body></html>";
            }
            else if (istek.HttpMethod == "POST" && istek.Headers["SOAPAction"] == "\"http://tempuri.org/ia\"")
            {
                // ia(seri_no, sifreli_seri_no): ikincisi birincinin özetiyse (UTF-8, MD5, onun SHA1'i, Base64) çağıranın adresi.
                XmlDocument belge = new XmlDocument();
                belge.Load(istek.InputStream);
                XmlNodeList degerler = belge.GetElementsByTagName("ia", "http://tempuri.org/")[0].ChildNodes;
                byte[] ozet = SHA1.Create().ComputeHash(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(degerler[0].InnerText)));
                bool dogru = degerler[1].InnerText == Convert.ToBase64String(ozet);
                baglam.Response.StatusCode = dogru ? 200 : 500;
                baglam.Response.ContentType = "text/xml; charset=utf-8";
                govde = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + (dogru ? "<iaResponse xmlns=\"http://tempuri.org/\"><iaResult>" + adres + "</iaResult></iaResponse>"
                        : "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Özet tutmuyor.</faultstring></soap:Fault>")
                    + "</soap:Body></soap:Envelope>";
            }
            byte[] baytlar = Encoding.UTF8.GetBytes(govde);
            baglam.Response.Close(baytlar, false);
        }
    }
}
