/*
 * Numeric codes for failures raised on the client side, plus a helper that wraps a message in a
 * BizException tagged LocalBizException (103).
 */
namespace ConsoleApplication1
{
	public class ExceptionInfo
	{
        public const int UnkownLocalException = 100;
		public const int UndefinedResponseType = 101;
		public const int ResponseResolveError = 102;
        public const int LocalBizException = 103;


		public static BizException CreateLocalBizException(string errMsg)
		{
			return new BizException (){code = ExceptionInfo.LocalBizException, info = errMsg};
		}
    }
}
