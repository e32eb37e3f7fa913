/*
 * Carries an ad player's error code and message as strings. The int constructor converts a numeric
 * code, so 3 becomes "3".
 */
namespace DORLABEX.Advertisement
{
    public class AdPlayerError
    {
        public string errCode;
        public string errMsg;

        public AdPlayerError(string errCode, string errMsg)
        {
            this.errCode = errCode;
            this.errMsg = errMsg;
        }

        public AdPlayerError(int errCode, string errMsg)
            : this(errCode.ToString(), errMsg)
        {

        }
    }
}
