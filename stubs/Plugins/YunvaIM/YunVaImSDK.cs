// Stand-in for the YunVa IM voice chat SDK's Unity component (YunvaIM.YunVaImSDK). There is no
// voice service here: playing a voice message finishes at once, with an answer saying that
// nothing was played.
using System;
using UnityEngine;

namespace YunvaIM
{
    public partial class YunVaImSDK : MonoBehaviour
    {
        /// <summary>
        /// An action that plays the voice message at url and then calls onFinish. Here it calls
        /// onFinish at once with a failed result: no voice was played.
        /// </summary>
        public Action PlaySoundAction(string url, Action<ImRecordFinishPlayResp> onFinish)
        {
            return () =>
            {
                var resp = new ImRecordFinishPlayResp
                {
                    result = 1,
                    describe = "YunVa IM stand-in: no voice service, nothing was played",
                    url = url
                };
                Debug.Log(resp.describe + " (" + url + ")");
                if (onFinish != null) onFinish(resp);
            };
        }
    }
}
