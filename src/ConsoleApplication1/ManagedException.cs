/*
 * Maps error codes to display text through one lazily created instance; get returns a fixed
 * fallback text for unknown codes, and AddMoreException overwrites any existing entry.
 */
using System.Collections.Generic;

namespace ConsoleApplication1
{
	class ManagedException
	{
		private static ManagedException instance;

		public Dictionary<int, string> dict = new Dictionary<int, string> ();


		private ManagedException ()
		{
            // Generated entries go in first, so Dictionary.Add below throws if that table already
            // holds 1, 2, 3, 998 or 100–102.
            GeneratedException.Add(dict);

			this.dict.Add(1, "背包错误");
			this.dict.Add(2, "登录错误");
			this.dict.Add(3, "神马错误");

			this.dict.Add (998, "智商不足无法操作");
			this.dict.Add (100, "未知错误");
			this.dict.Add (101, "未定义返回类型");
			this.dict.Add (102, "解析错误");

		}

		public static void AddMoreException(int key, string value) {
			getInstance().dict.Remove (key);
			getInstance().dict.Add (key, value);
		}
		private static ManagedException getInstance() {

			if (instance == null) {
				instance = new ManagedException ();
			}
			return instance;
		}
		public static string get(int id) {
			string msg;
			if (!getInstance().dict.TryGetValue(id, out msg)) {
				msg = "未定义异常";
			}
			return msg;
		}
	}
}
