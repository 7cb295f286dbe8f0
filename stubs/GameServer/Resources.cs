// The resource update the servers hand out: one zip package holding the config tables, written
// from data/tables/<Table>.json in the game's binary config format by the game's own classes
// (Res/Xml/<Table>.xml), and the files under data/res; and its index (ResEntryInfo), which the
// client fetches from the login reply's resUrl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;

namespace GameServer
{
    public sealed class Resources
    {
        public readonly string Version;
        public readonly string PackageName;
        public readonly byte[] Package;
        public readonly byte[] Index;

        public Resources(string dataPath, string baseUrl)
        {
            var files = new SortedDictionary<string, byte[]>();
            string tables = Path.Combine(dataPath, "tables");
            foreach (string table in Directory.GetFiles(tables, "*.json").Where(t => Path.GetFileName(t).Count(c => c == '.') == 1))
            {
                string name = Path.GetFileNameWithoutExtension(table);
                files["Res/Xml/" + name + ".xml"] = EncodeTable(name, Store.ReadMerged(tables, name + ".json").ToJson());
            }
            string res = Path.Combine(dataPath, "res");
            if (Directory.Exists(res))
            {
                foreach (string file in Directory.GetFiles(res, "*", SearchOption.AllDirectories))
                {
                    files["Res/" + file.Substring(res.Length + 1).Replace('\\', '/')] = File.ReadAllBytes(file);
                }
            }
            Package = Zip(files);
            // The version is the data's: server.json's number and a checksum of the package, so a
            // change of the data makes the clients update.
            var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            crc.Update(Package);
            Version = (string)JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataPath, "server.json")))["resVersion"] + "(" + crc.Value.ToString("x8") + ")";
            PackageName = "res-" + crc.Value.ToString("x8") + ".zip";
            var entry = new ResEntry { done = false, fileBytes = Package.Length, key = PackageName, url = baseUrl + PackageName };
            var info = new ResEntryInfo { version = Version, tinyVersion = Version, resEntrieList = new List<ResEntry> { entry } };
            Index = DbUtil.EncodeConfig(new ConfigFile<ResEntryInfo> { version = Version, list = new List<ResEntryInfo> { info } });
        }

        /// <summary>The size shown in the download dialog.</summary>
        public string SizeText { get { return (Package.Length / 1024.0).ToString("0.0") + "KB"; } }

        /// <summary>The rows of one table as the game's ConfigFile of that class, in its binary form.</summary>
        public static byte[] EncodeTable(string name, string json)
        {
            // A table is named after its class; a class of the global namespace comes first, as in XmlSysConfig.
            Type rowType = typeof(Player).Assembly.GetType(name)
                ?? typeof(Player).Assembly.GetTypes().Single(t => t.Name == name && typeof(ConsoleApplication1.Complex).IsAssignableFrom(t));
            Type listType = typeof(List<>).MakeGenericType(rowType);
            MethodInfo toObject = typeof(JsonMapper).GetMethods()
                .First(m => m.Name == "ToObject" && m.IsGenericMethod && m.GetParameters()[0].ParameterType == typeof(string));
            var rows = (IList)toObject.MakeGenericMethod(listType).Invoke(null, new object[] { json });
            Type fileType = typeof(ConfigFile<>).MakeGenericType(rowType);
            object config = Activator.CreateInstance(fileType);
            fileType.GetField("version").SetValue(config, "1");
            fileType.GetField("list").SetValue(config, rows);
            MethodInfo encode = typeof(DbUtil).GetMethod("EncodeConfig").MakeGenericMethod(rowType);
            return (byte[])encode.Invoke(null, new[] { config });
        }

        /// <summary>One time for every entry, so that the same data makes the same package.</summary>
        private static readonly DateTime Stamp = new DateTime(2020, 1, 1);

        /// <summary>A zip with an entry for each folder before its files, as the client's unzip needs.</summary>
        private static byte[] Zip(SortedDictionary<string, byte[]> files)
        {
            var buffer = new MemoryStream();
            var folders = new HashSet<string>();
            using (var zip = new ZipOutputStream(buffer))
            {
                foreach (KeyValuePair<string, byte[]> file in files)
                {
                    for (int slash = file.Key.IndexOf('/'); slash > 0; slash = file.Key.IndexOf('/', slash + 1))
                    {
                        string folder = file.Key.Substring(0, slash + 1);
                        if (folders.Add(folder))
                        {
                            zip.PutNextEntry(new ZipEntry(folder) { DateTime = Stamp });
                            zip.CloseEntry();
                        }
                    }
                    zip.PutNextEntry(new ZipEntry(file.Key) { DateTime = Stamp });
                    zip.Write(file.Value, 0, file.Value.Length);
                    zip.CloseEntry();
                }
            }
            return buffer.ToArray();
        }
    }
}
