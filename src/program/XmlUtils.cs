using System.IO;
using System.Xml.Serialization;

namespace program
{
    /// <summary>
    /// Loads a table straight from a folder, for test code (UIMainGameView.TestNextWave loads
    /// SkillConst from StreamingAssets with it, in a file that imports System.Xml.Serialization).
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// The folder the tables are read from, ending in "/".
        /// </summary>
        public static string path;

        /// <summary>
        /// Reads the table named name under path ("name.xml", written by XmlSerializer) as a T.
        /// </summary>
        public static T LoadByStreamingAssetsPath<T>(string name)
        {
            using (FileStream stream = File.OpenRead(path + name + ".xml"))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
