/*
 * Plain data carriers and callback interfaces with no behaviour of their own: the structs hold
 * only strings and numbers, and each interface only declares callbacks for an implementer to fill
 * in.
 */
namespace DalveRix
{
    public struct CpAccountBalance
    {
        public string unitDesc;
        /// <summary>
        /// Whole-number amount, unlike CsGoodsInfo.amount, which is a float.
        /// </summary>
        public int amount;
    }

    public struct CsGoodsInfo
    {
        public string orderNo;
        public float amount;
    }

    public struct CsShareInfo
    {
        public string name;
        public string url;
        public string content;
        public string thumbnail;
    }

    public struct CsUserInfo
    {
        public string nickname;
        public string avatar;
        public string gender;
        public string roomUrl;
        public int roomId;
    }

    public struct GameUserInfo
    {
        public string userId;
        public string userToken;
        public string phoneNumber;
        public string extraData;
    }

    public interface ICsChatListener
    {
        /// <summary>
        /// Each new chat message arrives as a raw JSON string, and parsing is left to the
        /// implementer.
        /// </summary>
        void onNewMsg(string newMsgJson);
        void onPerNum(int count);
    }

    public interface ICsHttpListener
    {
        void onStart();
        void onFailure(int code, string message);
        /// <summary>
        /// The success payload arrives as JSON text, not a parsed object, despite the parameter
        /// name.
        /// </summary>
        void onSuccess(string jsonObject);
    }

    public interface ICsLocalRecListener
    {
        void onFailure(string msg);
        void onRecordStart();
        void onRecordFinish();
    }

    public interface ICsRecListener
    {
        void onSuccess();
        void onFailure(string msg);
        void offline();
    }

    /// <summary>
    /// Mixes two kinds of calls: getUserInfo and queryAccountBalance return data to the caller,
    /// while the other four are notifications with no result.
    /// </summary>
    public interface IDorvaTiaListener
    {
        GameUserInfo getUserInfo();
        void notifyLoginResult(int code, string message);
        void startPay(CsGoodsInfo goodsInfo);
        CpAccountBalance queryAccountBalance();
        void notifyGiftResult(int code, string message, int accountBalance);
        void onShare(CsShareInfo shareInfo);
    }

    public interface ICsUserInfoListener
    {
        void onGetUserInfo(CsUserInfo userInfo);
    }
}
