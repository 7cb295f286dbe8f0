using System.Collections.Generic;

namespace ConsoleApplication1
{
	/// <summary>
	/// The texts of the server's error codes that the client's own handling names (see
	/// RemoteContext.OnManagedFailed, ServerListenerView and ExceptionHandler), and of those that can
	/// come before the config tables are loaded (logging in, creating the player). The
	/// ExceptionEntity config table adds the other codes and may replace these texts.
	/// </summary>
	class GeneratedException
	{
		public static void Add(Dictionary<int, string> dict)
		{
			dict.Add(409, "账号已存在");
			dict.Add(414, "账号不存在");
			dict.Add(415, "密码错误");
			dict.Add(416, "登录信息校验失败");
			dict.Add(10001, "账号已封停");
			dict.Add(10002, "登录状态已过期");
			dict.Add(10003, "该名字已被使用");
			dict.Add(10007, "银币不足");
			dict.Add(10009, "金币不足");
			dict.Add(10019, "体力不足");
			dict.Add(10035, "VIP等级不足");
			dict.Add(20003, "道具不足");
			dict.Add(30002, "体力不足");
			dict.Add(31007, "挑战次数已达今日上限");
		}
	}
}
