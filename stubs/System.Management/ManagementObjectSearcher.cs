// Windows'un WMI hizmetinin yerine geçen taslak (stand-in): yalnız hdd_seri_no'nun çağırdığı üyeler.
// Win32_DiskDrive'ı /sys/block'tan okur; WMI_SYS_BLOCK ortam değişkeni onun yerine okunacak klasörü verir.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementObjectSearcher : ComponentModel.Component
    {
        string sorgu;

        public ManagementObjectSearcher(string queryString)
        {
            sorgu = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // Any other query throws NotSupportedException here, while real WMI runs any valid WQL
            // query.
            if (!sorgu.EndsWith("FROM Win32_DiskDrive"))
                throw new NotSupportedException(sorgu);
            ManagementObjectCollection diskler = new ManagementObjectCollection();
            string[] girdiler = Directory.GetFileSystemEntries(Environment.GetEnvironmentVariable("WMI_SYS_BLOCK") ?? "/sys/block");
            Array.Sort(girdiler, StringComparer.Ordinal);
            foreach (string girdi in girdiler)
            {
                // Her girdi aygıtın yerine bir bağdır; loop, zram gibileri /devices/virtual altındadır.
                byte[] hedef = new byte[4096];
                int uzunluk = readlink(girdi, hedef, hedef.Length);
                string yol = uzunluk < 0 ? "" : System.Text.Encoding.UTF8.GetString(hedef, 0, uzunluk);
                if (uzunluk < 0 || yol.Contains("/devices/virtual"))
                    continue;
                ManagementObject disk = new ManagementObject();
                // Only USB or SCSI is ever reported, whereas real WMI can also give values such as
                // IDE or 1394.
                disk.ozellikler["InterfaceType"] = yol.Contains("/usb") ? "USB" : "SCSI";
                disk.ozellikler["SerialNumber"] = null;
                foreach (string seri in new[] { girdi + "/device/serial", girdi + "/serial" })
                    if (disk.ozellikler["SerialNumber"] == null && File.Exists(seri))
                        disk.ozellikler["SerialNumber"] = File.ReadAllText(seri).Trim();
                diskler.Add(disk);
            }
            return diskler;
        }

        [DllImport("libc")]
        static extern int readlink(string yol, byte[] hedef, int boyut);
    }

    public class ManagementObject : ComponentModel.Component
    {
        internal Dictionary<string, object> ozellikler = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return ozellikler[propertyName]; }
        }

        public object GetPropertyValue(string propertyName)
        {
            return ozellikler[propertyName];
        }
    }

    // Taslak bırakacak bir kaynak tutmaz.
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose() { }
    }
}
