/*
 * Forwards messages from Lua to Unity's Debug log at info, error and warning level, and offers one
 * ScriptEnv that is created on first access.
 */
using UnityEngine;

/// <summary>
/// LUA调用c#的新接口的日志注册:由C#复杂逻辑注册到lua的日志接口
/// </summary>
class ScriptLogger
{
     public ScriptLogger() { }
    //LUA环境输出LOG:推荐使用该接口用于调试
    public void Log(string str) {
        Debug.Log(str);
    }
    public void Log_Error(string str) {
        Debug.LogError(str);
    }
    public void Log_Warn(string str) {
        Debug.LogWarning(str);
    }
};

public class ScriptEnv
{
    static ScriptEnv g_this = null;
    
    private ScriptEnv()//单例模式
    {
       
    }

    public static ScriptEnv Instance
    {
        get
        {
            if (g_this == null)
            {
                g_this = new ScriptEnv();
            }

            return g_this;
        }
    }

}
