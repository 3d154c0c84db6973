/*
 * Sets up the start scene. If a sign-up is available, only the sign-up panel is shown. Otherwise
 * it builds the game root UI, picks the tutorial chapter for a first-time player or the saved
 * chapter for everyone else, and makes sure an offline-time counter exists. Debug console actions
 * are registered at every Start.
 */
using UnityEngine;
using LunarConsolePlugin;

public class S1_StartScene : MonoBehaviour {
	private ChapterCom chapterCom;
	public GameRootPanel gameRoot;
	GameObject quit;
	SignUpPanel signUpPanel;


	void Start() {
		InitTest();
		if (SignupUtils.CanSignup() && SignUpPanel.canSignUp) {
			SignupShow();
			// Returning early skips the whole game UI, so chapterCom stays null; OnDestroy checks
			// for that.
			return;
		}
		gameRoot = Mgr.uiMgr.Add<GameRootPanel>();
		quit = Mgr.uiMgr.CreateQuit();
		PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>();
		this.chapterCom = record.firstPlay ? GetTutorialChapter() : GetChapter();
		chapterCom.gameObject.transform.SetParent(gameRoot.bg);
		chapterCom.gameObject.Reset();
		chapterCom.root = this.gameRoot;
		// The lookup stops a second counter from being added when this scene starts again.
		if (FindObjectOfType<OffLineTimeCounterCom>() == null) {
			AddOfflineTimeCounter();
		}
	}

	void SignupShow() {
		signUpPanel = Mgr.uiMgr.Add<SignUpPanel>();
	}

	void AddOfflineTimeCounter() {
		GameObject go = new GameObject("OffLine Counter");
		go.AddComponent<OffLineTimeCounterCom>();
	}

	ChapterCom GetTutorialChapter() {
		ChapterFactory fac = new ChapterFactory();
		int id = 0;
		return fac.GetChapterById(id).GetComponent<TutorialChapterCom>();
	}

	ChapterCom GetChapter() {
		var fac = new ChapterFactory();
		int curChapter = Mgr.saveMgr.Load<PlayerInfo>().currentLevel;
		AnalyticsManager.inst.SetEvent("Level", curChapter.ToString());
		// The chapter id is the saved currentLevel.
		return fac.GetChapterById(curChapter).GetComponent<ChapterCom>();
	}

	void OnDestroy() {
		Mgr.uiMgr.ClearAll();
		Destroy(quit);
		gameRoot = null;
		if (this.chapterCom != null)
			Destroy(chapterCom.gameObject);
	}

	void InitTest() {
		// Both actions capture this loaded record and save that same instance whenever they are
		// triggered.
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		LunarConsole.RegisterAction("Add 10000w Coin",
			() => {
				info.gold += 100000000;
				Mgr.saveMgr.Save(info);
			});
		LunarConsole.RegisterAction("level will add 1",
			() => {
				info.currentLevel++;
				Mgr.saveMgr.Save(info);
			});
	}
}
