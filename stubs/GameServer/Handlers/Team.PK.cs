// Stand-in for the game server's PK side (the team group's part of the game server): the account's PK
// record, the wins and losses the PK match server counts at each room's end (stubs/MatchServer), as the
// account details show it (GetAccountDetail_S2C's PKMsg: PageFriendDetail's PK lines, the hero page's).
namespace GameServer
{
    public partial class Account
    {
        /// <summary>The account's PK fights won and lost.</summary>
        public PKUser_S2C PKRecord()
        {
            return new PKUser_S2C { AccountId = UID, WinTimes = PKWins, LoseTimes = PKLosses };
        }
    }
}
