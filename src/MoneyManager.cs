/*
 * Decides whether the player may earn the money reward now, saves that decision, and builds a
 * cash-out email. When the app flag enables the money ball, Init asks RequireForMoney and stores
 * the answer as lastMoneyTime 1 or 0 with a timestamp. CheckIfCreateMoneyBall later reads that
 * stored flag and, if it is set, flips a coin. All state lives in the saved PlayerInfo, which each
 * method loads again.
 */
using System;
using UnityEngine;

public class MoneyManager {
	private static MoneyManager m_inst;
	public static MoneyManager inst {
		get {
			return m_inst = m_inst ?? new MoneyManager();
		}
	}

	private static Action<string> hd;

	public void Init() {
		if (AppStatic.hasMoneyBall) {
			PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>();
			// The timestamp is written whatever the answer, so the next 12-hour window counts from
			// this check.
			RequireForMoney((bool flag) => {
				record.lastMoneyTimeDate = TimeUtils.GetDateTimeStr();
				if (flag) {
					record.lastMoneyTime = 1;
				} else {
					record.lastMoneyTime = 0;
				}
				Mgr.saveMgr.Save(record);
			});
		}
	}

	public void RequireForMoney(Action<bool> cb, bool forceGotMoney = false) {
		PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>();
		// Once the balance reaches the configured line, the web reply decides, and any reply
		// containing "true" allows the reward. Below the line, a player who was never stamped is
		// allowed. Otherwise the span from the stamp must be at least 12 hours: a 13-hour span
		// allows the reward and an 11.5-hour span does not.
		if (record.money >= AppStatic.moneyWebLine) {
			Mgr.webMgr.SendWebRequest("http://127.0.0.1:3000/money", (string txt) => {
				if (txt.IndexOf("true") >= 0) {
					cb(true);
				} else {
					cb(false);
				}
			}, (string err) => {

			});
		} else if (string.IsNullOrEmpty(record.lastMoneyTimeDate)) {
			cb(true);
		} else {
			TimeSpan ts = GetLastMoneyTimeSpan(record.lastMoneyTimeDate);
			if (ts.TotalHours >= 12) {
				cb(true);
			} else {
				cb(false);
			}
		}
	}

	public bool CheckIfCreateMoneyBall() {
		PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>();
		if (record.lastMoneyTime > 0) {
			// Only players flagged by Init's check get a chance, and they get it about half the
			// time.
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public void DrawMoney(string mail, string paypal) {
		PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>();
		string body = "mail:" + mail + " ";
		body += "paypal:" + paypal + " ";
		body += "adId:" + record.addvertingId;
		// The app identifier and version are joined with no separator.
		string subject = "[draw 10$]" + Application.identifier + Application.version;
		string to = "cashout@mail.example";
		var emailLink =
			new System.Uri(string.Format("mailto:{0}?subject={1}&body={2}", to, subject, body));
		Application.OpenURL(emailLink.AbsoluteUri);
	}
	TimeSpan GetLastMoneyTimeSpan(string lastMoneyTime) {
		DateTime saveTime = TimeUtils.GetDateTime(lastMoneyTime);
		DateTime currentTime = TimeUtils.GetDateTime();
		TimeSpan ts = TimeUtils.GetTimeSub(saveTime, currentTime);
		return ts;
	}
}
