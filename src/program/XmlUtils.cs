using System;

namespace program
{
    /// <summary>
    /// Loads a table straight from a folder, for test code (UIMainGameView.TestNextWave loads
    /// SkillConst from StreamingAssets with it).
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// The folder the tables are read from, ending in "/".
        /// </summary>
        public static string path;

        /// <summary>
        /// Reads the table named name under path as a T. The file's format is not known from the
        /// code.
        /// </summary>
        public static T LoadByStreamingAssetsPath<T>(string name)
        {
            throw new NotImplementedException();
        }
    }
}
