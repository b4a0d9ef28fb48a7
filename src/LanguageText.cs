/*
 * Builds a per-language table of UI strings and a few prices from one parsed dictionary of
 * key/value pairs. The constructor first copies every entry into a second dictionary as a string.
 * Each entry except four named keys goes through GetText, which passes the text to
 * ArabicFixerTool.FixLine only when the isArabic flag is set. The constructor then reads each
 * field from that copy by a fixed key and parses the energy count and prices as ints. It fills the
 * energy purchase template from them and takes the revive prices from the untouched input list.
 * isArabic has to be assigned before the copy loop because GetText reads it.
 */
using System;
using System.Collections.Generic;

	public class LanguageText
	{
		public bool isArabic;//阿拉伯文特殊处理，需要让调用的方法知道是中文还是阿拉伯文

		public string startGame;
		public string endGame;
		public string exitBtn;
		public string topBtn;

		public string themeTitle;

		public string unlockText0;
		public string unlockText1;
		public string unlockText2;
		public string unlockText3;
		public string unlockText4;
		public string unlockText5;
		public string unlockText6;
		public string unlockOkBtn;
		public string unlockBuyBtn;
		public string unlockCancelBtn;
		public string buySuccessText;
		public string wordDiamondToEnergy;
		public string buyNoEnoughText;

		public string commonSureBtn;
		public string commonCancelBtn;
		public string commonCancelBtn1;

		public string tollGateTitle;
		public string buyEnergy;
        public string reduceQuality;
		/// <summary>
		/// Filled from the same data as the strings and substituted into buyEnergy during
		/// construction.
		/// </summary>
		public int buyEnergyCount;
		public int energyPrice;
		public int energyPriceUnlimit;

		/// <summary>
		/// One entry per element of the data's revive list, kept in list order.
		/// </summary>
		public int[] revivePrice;

		public string wordRole;
		public string wordInUse;
		public string wordComing;

		public string wordChallenge;

		public string wordCastle;
		public string wordMountain;
		public string wordIsland;

		public string wordWeekBest;
		public string wordHistoryBest;
		public string wordScoreWillBeReset;

		public string wordRanking;
		public string wordVisitor;
		public string wordJump;

		public string wordShop;
		public string wordMailBox;
		public string wordFriends;
		public string wordSystem;
		public string wordMenu;

		public string wordBindSocialAccount;
		public string wordMusicOn;
		public string wordMusicOff;
		public string wordAboutUs;
		public string wordComment;
		public string wordLogout;
		public string wordQuitGame;

		public string wordOk;
		public string wordFailedToTry;
		public string wordAccountHasAlreadyExisted;
		public string wordAccountBindingFailed;

		public string wordBtnRevive;
		public string wordBtnReviveAds;
		public string wordSignIn;
		public string wordGameName;
		public string wordSendInfo;

		public string wordQualitySetting;
		public string wordSetting;
		public string wordHigh;
		public string wordNormal;
		public string wordLow;
		public string wordLater;
		public string wordDeleteApp;
		public string wordGiveYouEnergy;

		public string wordBind;
		public string wordBindForFun;
		public string wordHaveNotBind;

		public string wordNoServerInfo;
		public string wordLoginWith;
		public string wordLoginAsGuest;

		public string wordOnSaleDesc;
		public string wordOnSaleTime;
		public string wordGoodNews;
		public string wordTwoHours;
		public string rankTitle;


		/// <summary>
		/// _args must hold every key read below, because the dictionary indexer throws
		/// KeyNotFoundException for any absent key. A language file missing one entry therefore
		/// fails the whole object instead of leaving a field null.
		/// </summary>
		public LanguageText(Dictionary<string, object> _args, bool isArabic)
		{
			this.isArabic = isArabic;

			// Holds only strings: each value, lists included, is stored through ToString, so the
			// later ToString calls on args entries return the stored text unchanged.
			Dictionary<string, object> args = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> pair in _args)
            {
				// These four keys skip GetText and keep their loaded text even when isArabic is
				// set. A null value here or in the else branch throws on ToString.
				if (pair.Key == "HaveNotBind" || pair.Key == "BindForFun" || pair.Key == "DeleteApp"||pair.Key == "GoodNews")
                {
					
					// Logged once per bypassed key every time a LanguageText is built.
					ManagerDebug.Log("这个不用反    "+pair.Key);
					args[pair.Key] = pair.Value.ToString();
				}
				else
                {
					args[pair.Key] = GetText(pair.Value.ToString());
				}
            }
			

			// Apart from the two ints used by buyEnergy, these assignments do not depend on each
			// other and can be reordered.
			startGame = args["startGame"].ToString();
			endGame = args["endGame"].ToString();
			exitBtn = args["exitBtn"].ToString();
			topBtn = args["topBtn"].ToString();

			// JSON keys do not always match field names (diamondToEnergy, scorewiibereseted). A key
			// renamed in the data must be renamed here too.
			themeTitle = args["themeTitle"].ToString();

			unlockText0 = args["unlockText0"].ToString();
			unlockText1 = args["unlockText1"].ToString();
			unlockText2 = args["unlockText2"].ToString();
			unlockText3 = args["unlockText3"].ToString();
			unlockText4 = args["unlockText4"].ToString();
			unlockText5 = args["unlockText5"].ToString();
			unlockText6 = args["unlockText6"].ToString();
			unlockOkBtn = args["unlockOkBtn"].ToString();
			unlockBuyBtn = args["unlockBuyBtn"].ToString();
			unlockCancelBtn = args["unlockCancelBtn"].ToString();
			buySuccessText = args["buySuccessText"].ToString();
			wordDiamondToEnergy = args["diamondToEnergy"].ToString();
			buyNoEnoughText = args["buyNoEnoughText"].ToString();

			commonSureBtn = args["commonSureBtn"].ToString();
			commonCancelBtn = args["commonCancelBtn"].ToString();
			commonCancelBtn1 = args["commonCancelBtn1"].ToString();

			tollGateTitle = args["tollGateTitle"].ToString();
			rankTitle = args["rankTitle"].ToString();
			// The numeric entries also went through GetText in the loop, so with isArabic set
			// int.Parse receives the FixLine result rather than the raw value. A string that is
			// not an integer throws FormatException.
			buyEnergyCount = int.Parse(args["buyEnergyCount"].ToString());
			reduceQuality = args["reduceQuality"].ToString();
			energyPrice = int.Parse(args["energyPrice"].ToString());
			energyPriceUnlimit = int.Parse(args["energyPriceUnlimit"].ToString());
			// Fills the template in one pass: every "00" becomes the price and every "11" the count.
			// For example, "Pay 00 for 11" with price 30 and count 5 gives "Pay 30 for 5", and a
			// price of 110 is not rewritten again. Both ints must be parsed above this line.
			buyEnergy = System.Text.RegularExpressions.Regex.Replace(args["buyEnergy"].ToString(), "00|11", m => m.Value == "00" ? energyPrice.ToString() : buyEnergyCount.ToString());

			// Read from _args, not args, because the copy loop turned the list into its ToString
			// form. A value that is not a List<object> leaves revivePrices null, and Count then
			// throws.
			List<object> revivePrices = _args["revive"] as List<object>;
			// An empty list yields an empty array, and each element is parsed with int.Parse, so a
			// fractional or non-numeric price throws FormatException.
			revivePrice = new int[revivePrices.Count];
			for (int i = 0; i < revivePrices.Count; i++)
			{
				revivePrice[i] = int.Parse(revivePrices[i].ToString());
			}

			wordRole = args["Role"].ToString();
			wordInUse = args["InUse"].ToString();
			wordComing = args["Coming"].ToString();

			wordChallenge = args["challenge"].ToString();

			wordCastle = args["castle"].ToString();
			wordMountain = args["mountain"].ToString();
			wordIsland = args["island"].ToString();

			wordWeekBest = args["weekbest"].ToString();
			wordHistoryBest = args["historybest"].ToString();
			wordScoreWillBeReset = args["scorewiibereseted"].ToString();

			wordRanking = args["ranking"].ToString();
			wordVisitor = args["visitor"].ToString();
			wordJump = args["jump"].ToString();

			wordShop = args["shop"].ToString();
			wordMailBox = args["mailbox"].ToString();
			wordFriends = args["friends"].ToString();
			wordSystem = args["system"].ToString();
			wordMenu = args["menu"].ToString();

			wordBindSocialAccount = args["bindsocialaccount"].ToString();
			wordMusicOn = args["musicon"].ToString();
			wordMusicOff = args["musicoff"].ToString();
			wordAboutUs = args["aboutus"].ToString();
			wordComment = args["comment"].ToString();
			wordLogout = args["logout"].ToString();
			wordQuitGame = args["quitgame"].ToString();

			wordOk = args["ok"].ToString();
			wordFailedToTry = args["failedtotry"].ToString();

			wordAccountHasAlreadyExisted = args["accountHasAlreadyExisted"].ToString();
			wordAccountBindingFailed = args["accountBindingFailed"].ToString();

			wordBtnRevive = args["btnRevive"].ToString();
			wordBtnReviveAds = args["btnReviveAds"].ToString();

			wordSignIn = args["SignIn"].ToString();
			wordGameName = args["GameName"].ToString();
			wordSendInfo = args["SendInfo"].ToString();

			wordQualitySetting = args["QualitySetting"].ToString();
			wordSetting = args["Setting"].ToString();
			wordHigh = args["High"].ToString();
			wordNormal = args["Normal"].ToString();
			wordLow = args["Low"].ToString();
			wordLater = args["Later"].ToString();
			// DeleteApp here, like BindForFun, HaveNotBind and GoodNews below, is the unconverted
			// text from the bypass list in the copy loop.
			wordDeleteApp = args["DeleteApp"].ToString();
			wordGiveYouEnergy = args["GiveYouEnergy"].ToString();

			wordBind = args["Bind"].ToString();
			wordBindForFun = args["BindForFun"].ToString();
			wordHaveNotBind = args["HaveNotBind"].ToString();

			wordNoServerInfo = args["NoServerInfo"].ToString();
			wordLoginWith = args["LoginWith"].ToString();
			wordLoginAsGuest = args["LoginAsGuest"].ToString();

			wordOnSaleDesc = args["OnSaleDesc"].ToString();
			wordOnSaleTime = args["OnSaleTime"].ToString();
			wordGoodNews = args["GoodNews"].ToString();
			wordTwoHours = args["TwoHours"].ToString();
    }

		/// <summary>
		/// Returns str as is unless isArabic is true, in which case the result is whatever
		/// ArabicFixerTool.FixLine returns. It is private and used only by the constructor's copy
		/// loop.
		/// </summary>
		private string GetText(string str)
		{
			if (isArabic)
			{
				return ArabicFixerTool.FixLine(str);
			}
			return str;
		}
	}
