// Stand-in for WMI's System.Management, which Mono doesn't implement. It holds only the members
// that ClassLicenceKey calls, and answers Win32_Processor, Win32_DiskDrive and
// Win32_OperatingSystem from this machine's /proc/cpuinfo, /sys/block and /etc/machine-id.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> valores;

        internal ManagementObject(Dictionary<string, object> valores)
        {
            this.valores = valores;
        }

        /// <summary>A path such as "Win32_OperatingSystem=@": the class's first instance.</summary>
        public ManagementObject(string path)
        {
            // Only the class name before '=' is used, and the class's first instance is returned;
            // the real class binds to the one object that the whole path names.
            valores = ManagementObjectCollection.DaClasse(path.Split('=')[0]).First().valores;
        }

        /// <summary>
        /// An unknown property name throws KeyNotFoundException here; the real indexer throws a
        /// ManagementException instead.
        /// </summary>
        public object this[string propertyName] => valores[propertyName];

        public PropertyDataCollection Properties => new PropertyDataCollection(this);
    }

    public class PropertyDataCollection
    {
        private readonly ManagementObject dono;

        internal PropertyDataCollection(ManagementObject dono)
        {
            this.dono = dono;
        }

        public PropertyData this[string propertyName] => new PropertyData(dono[propertyName]);
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly List<ManagementObject> itens;

        private ManagementObjectCollection(IEnumerable<Dictionary<string, object>> itens)
        {
            this.itens = itens.Select(v => new ManagementObject(v)).ToList();
        }

        internal static ManagementObjectCollection DaClasse(string classe)
        {
            switch (classe.Trim())
            {
                case "Win32_Processor":
                    return new ManagementObjectCollection(new[] { Processador() });
                case "Win32_DiskDrive":
                    return new ManagementObjectCollection(Discos());
                case "Win32_OperatingSystem":
                    return new ManagementObjectCollection(new[] { new Dictionary<string, object> { ["SerialNumber"] = Ler("/etc/machine-id") ?? "" } });
                default:
                    throw new NotSupportedException("Classe não conhecida: " + classe);
            }
        }

        // The first processor's fields; "model name" on x86, the CPU's part numbers on ARM.
        private static Dictionary<string, object> Processador()
        {
            var campos = new Dictionary<string, string>();
            foreach (string linha in File.ReadLines("/proc/cpuinfo").SkipWhile(string.IsNullOrWhiteSpace).TakeWhile(l => !string.IsNullOrWhiteSpace(l)))
            {
                int i = linha.IndexOf(':');
                if (i > 0)
                    campos[linha.Substring(0, i).Trim()] = linha.Substring(i + 1).Trim();
            }
            // ProcessorId here is the present cpuinfo values joined without separators, not the
            // hexadecimal CPUID-based value WMI reports on Windows, so the two never match for the
            // same machine.
            string id = string.Join("", new[] { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" }
                .Where(campos.ContainsKey).Select(k => campos[k]));
            return new Dictionary<string, object>
            {
                ["Name"] = campos.TryGetValue("model name", out string nome) ? nome : "CPU " + id,
                ["ProcessorId"] = id,
            };
        }

        // Block devices that aren't virtual (loop, zram, ...).
        private static IEnumerable<Dictionary<string, object>> Discos()
        {
            foreach (string disco in Directory.GetDirectories("/sys/block").OrderBy(d => d))
            {
                if (!Directory.Exists(Path.Combine(disco, "device")))
                    continue;
                string nome = Path.GetFileName(disco);
                yield return new Dictionary<string, object>
                {
                    ["Model"] = Ler(Path.Combine(disco, "device", "model")) ?? nome,
                    ["PNPDeviceID"] = nome + "\\" + (Ler(Path.Combine(disco, "serial")) ?? Ler(Path.Combine(disco, "device", "serial")) ?? ""),
                };
            }
        }

        private static string Ler(string arquivo)
        {
            return File.Exists(arquivo) ? File.ReadAllText(arquivo).Trim() : null;
        }

        public IEnumerator<ManagementObject> GetEnumerator() => itens.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances() => ManagementObjectCollection.DaClasse(path);
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>Takes the class from "SELECT * FROM class".</summary>
        public ManagementObjectCollection Get() => ManagementObjectCollection.DaClasse(queryString.Split(' ').Last());

        public void Dispose()
        {
        }
    }
}
