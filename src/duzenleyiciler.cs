/*
 * Static helpers that read machine identity (host name, local IPv4, public IPv4, first non-USB
 * disk serial), hash or TripleDES-encrypt text, strip strings to ASCII letters and digits, and
 * append timestamped lines to a per-day log file. sifrele chains MD5 into SHA1 and Base64-encodes
 * the result, and dis_ip_sifrele, ds_sifreleme and the public-IP fallback all build on it. The two
 * TripleDES methods build the same key and IV through Byte8, so text from TripleDESSifrele comes
 * back only through TripleDESCoz. No state is kept between calls; each helper reads the clock,
 * network, WMI or disk again.
 */
using System;
using System.Data;
using System.Management;
using System.Net;
using System.Windows.Forms;

namespace oto_kapan
{
    class duzenleyiciler
    {
        /// <summary>
        /// Returns 1 after appending and 0 when C:\ETY\Kontrol is missing or any IO error is
        /// thrown; the folder is never created here. The file name is year.month.day without zero
        /// padding, so month 3 and day 5 give a name ending in .3.5.txt.
        /// </summary>
        internal static short txt_mesaj_yazdir(string mesaj)
        {
            System.IO.StreamWriter writer;
            System.IO.FileStream fileStream;
            try
            {
                // tarih bilgilerine göre yazilan txt dosyasi local e formlarve islemler olusmus mu diye bakiyoruz.
                if (System.IO.Directory.Exists(@"C:\ETY\Kontrol"))
                {
                    if (!System.IO.File.Exists(@"C:\ETY\Kontrol\" + DateTime.Now.Year + "." + DateTime.Now.Month.ToString() + "." + DateTime.Now.Day.ToString() + ".txt"))
                    {
                        fileStream = new System.IO.FileStream(@"C:\ETY\Kontrol\" + DateTime.Now.Year + "." + DateTime.Now.Month.ToString() + "." + DateTime.Now.Day.ToString() + ".txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                        fileStream.Close();
                        fileStream.Dispose();
                    }

                    writer = System.IO.File.AppendText(@"C:\ETY\Kontrol\" + DateTime.Now.Year + "." + DateTime.Now.Month.ToString() + "." + DateTime.Now.Day.ToString() + ".txt");
                    // Each line starts with ToLongTimeString, so the time format follows the
                    // current culture.
                    writer.WriteLine(DateTime.Now.ToLongTimeString() + " " + mesaj);
                    writer.Close();
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the public IPv4 from the checkip page, or from the millibilisim.istek fallback
        /// if that fails, or an empty string if both fail.
        /// </summary>
        internal static string localden_dis_ip()
        {
            string dis_ip = "";
           WebClient wc;
            try
            {
                wc = new WebClient();
                dis_ip = wc.DownloadString("http://checkip.dyndns.org/");
                // Matches(...)[0] throws when the page holds no dotted quad, and the catch below
                // turns that into an empty string so the fallback runs.
                dis_ip = new System.Text.RegularExpressions.Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Matches(dis_ip)[0].ToString();
                return dis_ip;
            }
            catch
            {
                dis_ip = "";

            }

            if (dis_ip.Trim() == "")
            {
                //milli biliskten hangi ip ile internete eristiğini aldım.
                try
                {
                    oto_kapan.millibilisim.istek istek_gonder = new millibilisim.istek();
                    // The fallback is sent the disk serial and its sifrele digest; an exception
                    // here also ends in an empty result.
                    dis_ip = istek_gonder.ia(duzenleyiciler.hdd_seri_no(), duzenleyiciler.sifrele(duzenleyiciler.hdd_seri_no()));
                    return dis_ip;
                }
                catch
                {
                    dis_ip = "";
                }

            }

            return dis_ip;
        }
        /// <summary>
        /// The input must split into at least four numeric parts, or Convert or the index throws.
        /// Each product of two parts is raised to a power, hashed by sifrele, and the first 10
        /// characters of each 28-character digest are joined into a 40-character string.
        /// </summary>
        internal static string dis_ip_sifrele(string dis_ip)
        {
            string[] dis_ipp = dis_ip.Split('.');

            // Math.Pow returns a double, so large values such as 65025 to the sixth power are
            // formatted in exponent form before hashing.
            string s1 = sifrele(Math.Pow((Convert.ToInt32(dis_ipp[0]) * Convert.ToInt32(dis_ipp[1])), 3).ToString());
            string s2 = sifrele(Math.Pow((Convert.ToInt32(dis_ipp[2]) * Convert.ToInt32(dis_ipp[3])), 4).ToString());
            string s3 = sifrele(Math.Pow((Convert.ToInt32(dis_ipp[0]) * Convert.ToInt32(dis_ipp[2])), 5).ToString());
            string s4 = sifrele(Math.Pow((Convert.ToInt32(dis_ipp[1]) * Convert.ToInt32(dis_ipp[3])), 6).ToString());


            return s1.Substring(0, 10) + s2.Substring(0, 10) + s3.Substring(0, 10) + s4.Substring(0, 10);
        }

        /// <summary>
        /// UTF-8 bytes go through MD5 (16 bytes), then SHA1 over those 16 bytes (20 bytes), and
        /// Base64 turns the 20 bytes into 28 characters ending in one '='.
        /// </summary>
        internal static string sifrele(string metin)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Obj = new System.Security.Cryptography.MD5CryptoServiceProvider();
            System.Security.Cryptography.SHA1CryptoServiceProvider sha1Obj = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] byteArrayData;
            byte[] sha1Dizi;
            byte[] md5Dizi;
            byteArrayData = System.Text.Encoding.UTF8.GetBytes(metin);
            md5Dizi = md5Obj.ComputeHash(byteArrayData);
            sha1Dizi = sha1Obj.ComputeHash(md5Dizi);
            return Convert.ToBase64String(sha1Dizi);
        }

        /// <summary>
        /// Keeps only ASCII 0-9, A-Z and a-z; spaces, punctuation and non-ASCII letters are
        /// dropped, so "Ab-1 ç" becomes "Ab1".
        /// </summary>
        internal static string ozel_karak_silinmis_yazi(string yazi)
        {
            string birlesme = "";
            int karakter;
            char[] Seri = yazi.ToCharArray();
            for (int i = 0; i < Seri.Length; i++)
            {
                karakter = Convert.ToInt32(Seri[i]);
                if (karakter >= 48 && karakter <= 57)
                {
                    birlesme = birlesme + Seri[i];
                    continue;
                }
                if (karakter >= 65 && karakter <= 90)
                {
                    birlesme = birlesme + Seri[i];
                    continue;
                }
                if (karakter >= 97 && karakter <= 122)
                {
                    birlesme = birlesme + Seri[i];
                    continue;
                }
            }
            return birlesme;
        }

        internal static byte[] StringToByte(string deger)
        {
            // UnicodeEncoding gives UTF-16 little-endian, two bytes per character, and GetBytes
            // adds no byte order mark.
            System.Text.UnicodeEncoding e = new System.Text.UnicodeEncoding();
            return e.GetBytes(deger);
        }

        /// <summary>
        /// Maps each character to one byte by its code; Convert.ToByte throws OverflowException for
        /// any character above 255.
        /// </summary>
        internal static byte[] Byte8(string deger)
        {
            char[] chardizi = deger.ToCharArray();
            byte[] bytedizi = new byte[chardizi.Length];
            for (int sayi = 0; sayi < bytedizi.Length; sayi++)
            {
                bytedizi[sayi] = Convert.ToByte(chardizi[sayi]);
            }
            return bytedizi;
        }

        internal static string TripleDESSifrele(string strGiris)
        {
            //Şifreleme ve çözüm için aynı anahtarlar kullanılmalıdır.
            string strCikis = "";
            if (strGiris == "" || strGiris == null)
            {
                throw new System.ArgumentNullException("veri yok.");
            }
            // The two digit strings join into 24 ASCII bytes, a three-key TripleDES key, and the
            // IV string gives 8 bytes, the TripleDES block size.
            byte[] cbKey = duzenleyiciler.Byte8(1548758598548L.ToString() + 75154812365L.ToString());
            byte[] cbIV = duzenleyiciler.Byte8(15487596.ToString());
            System.Security.Cryptography.TripleDESCryptoServiceProvider DES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(
                msEncrypt, DES.CreateEncryptor(cbKey, cbIV), System.Security.Cryptography.CryptoStreamMode.Write);
            System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt);
            swEncrypt.Write(strGiris);
            // The writer must be flushed before FlushFinalBlock so all text reaches the cipher
            // before the last padded block is written.
            swEncrypt.Flush();
            csEncrypt.FlushFinalBlock();
            swEncrypt.Flush();
            // GetBuffer can be longer than the written data, so Length limits the Base64 output to
            // the real ciphertext.
            strCikis = Convert.ToBase64String(msEncrypt.GetBuffer(), 0, (int)msEncrypt.Length);
            swEncrypt.Dispose();
            csEncrypt.Dispose();
            msEncrypt.Dispose();
            return strCikis;
        }

        /// <summary>
        /// Expects Base64 ciphertext from TripleDESSifrele; bad Base64 throws FormatException and
        /// wrong data usually throws CryptographicException, and neither is caught here.
        /// </summary>
        internal static string TripleDESCoz(string strGiris)
        {
            //Şifreleme ve çözüm için aynı anahtarlar kullanılmalıdır.
            string strCikis = "";
            if (strGiris == "" || strGiris == null)
            {
                throw new ArgumentNullException("veri yok.");
            }
            byte[] cbKey = duzenleyiciler.Byte8(1548758598548L.ToString() + 75154812365L.ToString());
            byte[] cbIV = duzenleyiciler.Byte8(15487596.ToString());
            System.Security.Cryptography.TripleDESCryptoServiceProvider DES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(System.Convert.FromBase64String(strGiris));
            System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(
                msDecrypt, DES.CreateDecryptor(cbKey, cbIV), System.Security.Cryptography.CryptoStreamMode.Read);
            System.IO.StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt);
            strCikis = srDecrypt.ReadToEnd();
            srDecrypt.Dispose();
            csDecrypt.Dispose();
            msDecrypt.Dispose();
            return strCikis;
        }

        /// <summary>
        /// Returns the SerialNumber of the first drive in WMI order whose InterfaceType is not USB,
        /// or an empty string when no such drive exists.
        /// </summary>
        internal static string hdd_seri_no()
        {
            string k_no = "";

            using (ManagementObjectSearcher araClient = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive")) //WMI(windows management instrumentation) üzerine sorgu gönderiyorum.. wmi win2k dan sonra olanlarda var.
            using (ManagementObjectCollection diskler = araClient.Get())
            foreach (ManagementObject disk in diskler)
            {
                // Disposing each ManagementObject here also covers the early return inside the
                // loop.
                using (disk)
                if (Convert.ToString(disk["InterfaceType"]) != "USB")
                {
                    k_no = Convert.ToString(disk.GetPropertyValue("SerialNumber"));
                    return k_no;
                }
            }

            return k_no;
        }

        internal static string bil_adi()
        {
            try
            {
                return Dns.GetHostName();
            }
            catch
            {
                // On failure a fixed message comes back in place of a name, so callers get text
                // either way.
                return ("Bil adı bulunamadı.");
            }
        }

        internal static string ipv4()
        {
            string ipx = "";
            try
            {
                IPHostEntry host;
                host = Dns.GetHostEntry(Dns.GetHostName());
                // Every IPv4 match overwrites ipx, so the last IPv4 address in the list wins; with
                // none, or when the lookup throws, the result is empty.
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        ipx = ip.ToString();
                    }
                }
                return ipx;
            }
            catch
            {
                return ipx;
            }
        }

        /// <summary>
        /// Writes the data as XML without the schema, so the 28-character digest depends only on
        /// the tables' rows and their order. It cannot be turned back into the data.
        /// </summary>
        public static string ds_sifreleme(DataSet ds)
        {
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            ds.WriteXml(stringWriter, XmlWriteMode.IgnoreSchema);
            string giden_metin = stringWriter.ToString();
            return sifrele(giden_metin);
        }
    }
}
