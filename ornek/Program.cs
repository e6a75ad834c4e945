/*
 * Runs every duzenleyiciler helper once on the command-line text and prints each result, so one
 * run shows the machine name, address, digests and ciphertexts side by side.
 */
using System;
using System.Data;
using oto_kapan;

namespace ornek
{
    // duzenleyiciler sınıfının işlerini verilen metinle birer kez çağırıp sonuçlarını yazar.
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments metin is empty, and the tests expect TripleDESSifrele to throw
            // ArgumentNullException for an empty string, so such a run stops there.
            string metin = string.Join(" ", args);
            Console.WriteLine("txt_mesaj_yazdir: " + duzenleyiciler.txt_mesaj_yazdir(metin));
            Console.WriteLine("bil_adi: " + duzenleyiciler.bil_adi());
            Console.WriteLine("ipv4: " + duzenleyiciler.ipv4());
            Console.WriteLine("sifrele: " + duzenleyiciler.sifrele(metin));
            Console.WriteLine("ozel_karak_silinmis_yazi: " + duzenleyiciler.ozel_karak_silinmis_yazi(metin));
            Console.WriteLine("StringToByte uzunluk: " + duzenleyiciler.StringToByte(metin).Length);
            Console.WriteLine("Byte8 uzunluk: " + duzenleyiciler.Byte8(metin).Length);
            string sifreli = duzenleyiciler.TripleDESSifrele(metin);
            Console.WriteLine("TripleDESSifrele: " + sifreli);
            // Decrypts the string just produced, so a working round trip prints the original text
            // again.
            Console.WriteLine("TripleDESCoz: " + duzenleyiciler.TripleDESCoz(sifreli));

            DataSet ds = new DataSet();
            ds.Tables.Add("metinler").Columns.Add("metin");
            ds.Tables[0].Rows.Add(metin);
            Console.WriteLine("ds_sifreleme: " + duzenleyiciler.ds_sifreleme(ds));

            string dis_ip = duzenleyiciler.localden_dis_ip();
            Console.WriteLine("localden_dis_ip: " + dis_ip);
            // The tests expect an empty string when no address service answers, so the address is
            // hashed only when one was found.
            if (dis_ip != "")
            {
                Console.WriteLine("dis_ip_sifrele: " + duzenleyiciler.dis_ip_sifrele(dis_ip));
            }
            Console.WriteLine("hdd_seri_no: " + duzenleyiciler.hdd_seri_no());
        }
    }
}
