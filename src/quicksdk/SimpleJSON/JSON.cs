namespace quicksdk.SimpleJSON
{
    // you can use `JSON.Parse(string aJSON)` which returns the root node
    public static class JSON
    {
        /// <summary>
        /// Thin static entry point; all parsing is done by JSONNode.Parse.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

}
