/*
 * Checks the duzenleyiciler helpers against fixed expected digests and ciphertexts, a dated log
 * file and values read from the machine. The disk serial test points the ManagementObjectSearcher
 * class at a temporary folder of symbolic links through WMI_SYS_BLOCK. The outside-address test
 * routes web requests through a custom IWebProxy either to the millibilisim server or to a closed
 * port. Both call Linux facilities directly: libc's symlink and /proc.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using Xunit;

namespace oto_kapan.Tests
{
    // Beklenen değerler kodun dışında, python3 ile (hashlib, cryptography) hesaplandı.
    public class duzenleyiciler_testleri
    {
        [Fact]
        public void txt_mesaj_yazdir_gunun_dosyasina_ekler_klasor_yoksa_0()
        {
            // Mono'da C:\ETY\Kontrol bulunulan klasörde bu adda bir klasör, günün dosyası da onun yanında bir dosyadır.
            string klasor = @"C:\ETY\Kontrol";
            string dosya = klasor + @"\" + DateTime.Now.Year + "." + DateTime.Now.Month + "." + DateTime.Now.Day + ".txt";
            Assert.Equal(0, duzenleyiciler.txt_mesaj_yazdir("yok"));
            Directory.CreateDirectory(klasor);
            try
            {
                Assert.Equal(1, duzenleyiciler.txt_mesaj_yazdir("ilk"));
                Assert.Equal(1, duzenleyiciler.txt_mesaj_yazdir("ikinci mesaj"));
                string[] satirlar = File.ReadAllLines(dosya);
                Assert.Equal(2, satirlar.Length);
                Assert.EndsWith(" ilk", satirlar[0]);
                Assert.EndsWith(" ikinci mesaj", satirlar[1]);
                DateTime.Parse(satirlar[0].Replace(" ilk", ""));
            }
            finally
            {
                // A non-recursive delete is enough because the log file sits beside the folder,
                // not inside it.
                Directory.Delete(klasor);
                File.Delete(dosya);
            }
        }

        [Fact]
        public void sifrele_md5_sonra_sha1_base64()
        {
            // 28 Base64 characters with one pad encode 20 bytes, the length of a SHA-1 digest.
            Assert.Equal("W0KNvVUh4an7iuDsFj/uKEXAwHc=", duzenleyiciler.sifrele("Merhaba Dünya!"));
        }

        [Fact]
        public void dis_ip_sifrele_dort_ozetin_ilk_onar_karakteri()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("idc86/x+avk+ukKA9ArjxtYYMuimmJsPjU1uFLVt", duzenleyiciler.dis_ip_sifrele("85.105.12.34"));
        }

        [Fact]
        public void ozel_karak_silinmis_yazi_yalniz_ascii_harf_ve_rakam_birakir()
        {
            // Non-ASCII letters, spaces and punctuation all drop: Çağrı leaves ar, Öğün leaves n
            // and ışık leaves k, giving arn2026k.
            Assert.Equal("arn2026k", duzenleyiciler.ozel_karak_silinmis_yazi("Çağrı Öğün 2026, ışık!"));
            // Each kept range is flanked by the characters just outside it (/ and :, @ and [, `
            // and {), and all of those must go.
            Assert.Equal("09AZaz", duzenleyiciler.ozel_karak_silinmis_yazi("/09:@AZ[`az{"));
        }

        [Fact]
        public void StringToByte_utf16_Byte8_karakter_basina_bir_bayt()
        {
            // UTF-16 little-endian gives 41 00 for A and E7 00 for ç (U+00E7), while Byte8 keeps
            // one byte per character.
            Assert.Equal(new byte[] { 0x41, 0, 0xE7, 0 }, duzenleyiciler.StringToByte("Aç"));
            Assert.Equal(new byte[] { 0x41, 0xE7 }, duzenleyiciler.Byte8("Aç"));
        }

        [Fact]
        public void TripleDES_sifreler_geri_cozer_bos_metne_hata()
        {
            // A fixed expected ciphertext means encryption must be deterministic. Its 24 Base64
            // characters with two pads are 16 bytes, two 8-byte blocks.
            Assert.Equal("qVSkTEhsNVrr2KpJoMQNCg==", duzenleyiciler.TripleDESSifrele("Merhaba Dünya!"));
            Assert.Equal("Merhaba Dünya!", duzenleyiciler.TripleDESCoz("qVSkTEhsNVrr2KpJoMQNCg=="));
            Assert.Throws<ArgumentNullException>(() => duzenleyiciler.TripleDESSifrele(""));
            Assert.Throws<ArgumentNullException>(() => duzenleyiciler.TripleDESCoz(null));
        }

        [Fact]
        public void bil_adi_ve_ipv4_bu_makinenin()
        {
            Assert.Equal(File.ReadAllText("/proc/sys/kernel/hostname").Trim(), duzenleyiciler.bil_adi());
            Assert.Equal(System.Net.Sockets.AddressFamily.InterNetwork, IPAddress.Parse(duzenleyiciler.ipv4()).AddressFamily);
        }

        [Fact]
        public void ds_sifreleme_ayni_satirlar_ayni_ozet_degisen_hucre_baska()
        {
            Assert.Equal(duzenleyiciler.ds_sifreleme(veri("a")), duzenleyiciler.ds_sifreleme(veri("a")));
            Assert.NotEqual(duzenleyiciler.ds_sifreleme(veri("a")), duzenleyiciler.ds_sifreleme(veri("b")));
        }

        [Fact]
        public void hdd_seri_no_usb_diski_atlar_yoksa_bos()
        {
            // /sys/block gibi: her disk, aygıtının yerine bir bağ.
            string kok = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(kok, "block"));
            // loop0 lies under devices/virtual and is skipped, and sda is a USB disk the method
            // must pass over despite its serial.
            disk(kok, "loop0", "devices/virtual/block/loop0", null);
            disk(kok, "sda", "devices/pci0000:00/usb1/1-1/block/sda", "USB123");
            disk(kok, "sdb", "devices/pci0000:00/ata1/block/sdb", " DISK456 \n");
            Environment.SetEnvironmentVariable("WMI_SYS_BLOCK", Path.Combine(kok, "block"));
            try
            {
                Assert.Equal("DISK456", duzenleyiciler.hdd_seri_no());
                // Removing the link leaves only the USB and virtual entries, so an empty string is
                // expected.
                File.Delete(Path.Combine(kok, "block/sdb"));
                Assert.Equal("", duzenleyiciler.hdd_seri_no());
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_SYS_BLOCK", null);
                Directory.Delete(kok, true);
            }
        }

        static void disk(string kok, string ad, string aygit, string seri)
        {
            Directory.CreateDirectory(Path.Combine(kok, aygit, "device"));
            if (seri != null)
                File.WriteAllText(Path.Combine(kok, aygit, "device/serial"), seri);
            // The ../ prefix makes readlink's text contain a slash before devices, which the
            // searcher's /devices/virtual and /usb checks need.
            Assert.Equal(0, symlink("../" + aygit, Path.Combine(kok, "block", ad)));
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int symlink(string hedef, string bag);

        [Fact]
        public void localden_dis_ip_once_checkip_sonra_millibilisim_yoksa_bos()
        {
            // İstekler vekil ayarıyla 127.0.0.1'deki taslağa ya da kapalı bir porta gider; makineden çıkmaz.
            int port = bos_port(), kapali = bos_port();
            global::millibilisim.Program.baslat(port);
            WebRequest.DefaultWebProxy = new vekil { checkip = port, diger = kapali };
            Assert.Equal("127.0.0.1", duzenleyiciler.localden_dis_ip());
            WebRequest.DefaultWebProxy = new vekil { checkip = kapali, diger = port };
            // checkip is refused, so the address must come from the SOAP call, which the server
            // answers only when its hash check passes.
            Assert.Equal("127.0.0.1", duzenleyiciler.localden_dis_ip());
            WebRequest.DefaultWebProxy = new vekil { checkip = kapali, diger = kapali };
            // With both ports closed every request fails, and an empty string is expected, not an
            // exception.
            Assert.Equal("", duzenleyiciler.localden_dis_ip());
        }

        static int bos_port()
        {
            // Port 0 lets the system choose a free port, and stopping the listener leaves nothing
            // there, which is how kapali becomes a closed port.
            System.Net.Sockets.TcpListener dinleyici = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            dinleyici.Start();
            int port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            dinleyici.Stop();
            return port;
        }

        class vekil : IWebProxy
        {
            public int checkip, diger;
            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri hedef) { return new Uri("http://127.0.0.1:" + (hedef.Host == "checkip.dyndns.org" ? checkip : diger)); }
            public bool IsBypassed(Uri hedef) { return false; }
        }

        static DataSet veri(string hucre)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("t").Columns.Add("c");
            ds.Tables[0].Rows.Add(hucre);
            return ds;
        }
    }
}
