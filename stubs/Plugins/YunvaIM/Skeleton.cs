namespace YunvaIM { public class YunVaImSDK {} public class ImChannelMessageNotify {} public class P2PChatMsg {} public class ImRecordFinishPlayResp {} }
