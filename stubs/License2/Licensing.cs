/*
 * Stand-in for the licence library and its licence server (not the real ones). The product runs as a
 * trial: the first use is recorded in the application's data folder and the trial ends 30 days after
 * it; nothing else changes that record. The licence server's answer to an activation is always a
 * refusal, kept with the time it was asked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace NorteNor.Modules.License2
{
    /// <summary>Edition of a licence; 0 is the trial.</summary>
    public enum VersionType
    {
        Trial = 0,
        Standard = 1,
        Professional = 2,
        Enterprise = 3
    }

    public class AuthorizationEntity
    {
        public DateTime AuthorizedTime { get; set; }
        public DateTime ExpirationTime { get; set; }
        public DateTime VerificationTime { get; set; }
        public int ModuleEdition { get; set; }
        public string ReturnMessage { get; set; }
    }

    public static class Licensing
    {
        public const int TrialDays = 30;
        private static readonly object sync = new object();

        /// <summary>The licence of the product on this installation: its trial, started on first use.</summary>
        public static AuthorizationEntity Authorize(string productName, string machineKey)
        {
            lock (sync)
            {
                Dictionary<string, string> record = Read(productName);
                if (!record.ContainsKey("Started"))
                {
                    record["Started"] = DateTime.Now.ToString("o");
                    Write(productName, record);
                }
                DateTime started = DateTime.Parse(record["Started"], null, System.Globalization.DateTimeStyles.RoundtripKind);
                string verified;
                return new AuthorizationEntity
                {
                    AuthorizedTime = started,
                    ExpirationTime = started.AddDays(TrialDays),
                    VerificationTime = record.TryGetValue("Verified", out verified) ? DateTime.Parse(verified, null, System.Globalization.DateTimeStyles.RoundtripKind) : started,
                    ModuleEdition = (int)VersionType.Trial,
                    ReturnMessage = record.ContainsKey("Message") ? record["Message"] : ""
                };
            }
        }

        /// <summary>The key that names this installation to the licence server.</summary>
        public static string MachineKey(string productName)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + HttpRuntime.AppDomainAppPath + "|" + productName));
                return string.Join("-", Enumerable.Range(0, 4).Select(i => BitConverter.ToString(hash, i * 4, 4).Replace("-", "")));
            }
        }

        /// <summary>Asks the licence server to activate the installation; it refuses, and the answer is kept.</summary>
        public static AuthorizationEntity Activate(string productName, string machineKey)
        {
            lock (sync)
            {
                Authorize(productName, machineKey);
                Dictionary<string, string> record = Read(productName);
                record["Verified"] = DateTime.Now.ToString("o");
                record["Message"] = string.Format("The licence server refused to activate machine key {0}: no licence is registered for it.", machineKey);
                Write(productName, record);
            }
            return Authorize(productName, machineKey);
        }

        private static string RecordPath(string productName)
        {
            string folder = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            return Path.Combine(folder, "License2", productName + ".licence");
        }

        private static Dictionary<string, string> Read(string productName)
        {
            string path = RecordPath(productName);
            if (!File.Exists(path)) return new Dictionary<string, string>();
            return File.ReadAllLines(path).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        private static void Write(string productName, Dictionary<string, string> record)
        {
            string path = RecordPath(productName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, record.Select(r => r.Key + "=" + r.Value));
        }
    }
}

namespace NorteNor.Modules.License2.Business
{
    internal class Placeholder { }
}
