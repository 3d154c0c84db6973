/*
 * Checks the framework layer through the booted game, one fact per area: the UI manager's panels
 * and shared mask, an open tween while time is paused, banner ads, scene loading with progress,
 * the proto tables and their lookups, table rows and BinStream, the save factory, web and disk
 * loading, record and replay, and a ball's arcs. Each fact inherits Play, which gives every
 * instance its own save folder and runs frames through Engine, so a static a fact changes, such as
 * PROTO_PATH, has to be put back by hand. Waits on web requests and scene loads go through Answer,
 * which steps frames against real time, while engine-time waits use Wait. Serve hosts the files
 * the web facts fetch, and most facts end with NoExceptions to fail on any logged exception or
 * error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CFramework;
using UnityEngine;
using Xunit;

/// <summary>A scene for the additive load (a scene is the MonoBehaviour of its name).</summary>
public class ExtraScene : MonoBehaviour { }

/// <summary>Jobs 18-23: the UI framework, scenes, tables, saves, web and files, record and replay, ball arcs.</summary>
public class FrameworkTests : Play
{
	/// <summary>Runs frames until done holds (web requests finish in real time), at most 10 s.</summary>
	static void Answer(Func<bool> done) { Assert.True(Answered(done, 10000), "timed out"); }

	[Fact]
	public void UIManagerOpensPanelsOnceSharesTheMaskAndClosesByRule()
	{
		Boot(Returning());
		UIManager ui = Mgr.uiMgr;
		var eval = ui.Add<EvaluationPanel>();
		// Adding a panel type that is already open hands back the open instance instead of making
		// a second one, and Get finds that same instance.
		Assert.Same(eval, ui.Add<EvaluationPanel>());
		Assert.Same(eval, ui.Get<EvaluationPanel>());
		var draw = ui.Add<DrawPanel>();
		Transform mask = ui.mask.transform;
		// The mask counts as under a panel when its sibling index is exactly one below the
		// panel's, so it is drawn just behind it; with the mask at index 3, a panel at index 4
		// passes.
		Func<UIObject, bool> under = p => mask.GetSiblingIndex() == p.m_go.transform.GetSiblingIndex() - 1;
		Assert.True(under(draw));
		// The mask follows the last masked panel, whichever closes.
		ui.Close<EvaluationPanel>();
		Assert.Null(ui.Get<EvaluationPanel>());
		Assert.True(under(draw));
		eval = ui.Add<EvaluationPanel>();
		Assert.True(under(eval));
		ui.Close<EvaluationPanel>();
		Assert.True(under(draw));
		ui.Close<DrawPanel>();
		// One frame has to run for the closes to destroy the objects; after it, Unity's overloaded
		// == makes the destroyed mask, its transform and the panel's object compare equal to null,
		// showing that closing the last masked panel also removed the mask.
		Engine.Step();
		Assert.True(ui.mask == null && mask == null && eval.m_go == null);

		// A system UI is only hidden, by Close and by ClearAll, until forced.
		var sys = ui.Add<UIMask>();
		sys.isSystemUI = true;
		ui.Close<UIMask>();
		ui.ClearAll();
		// The system panel is still listed in m_currentUI after both Close and ClearAll, so
		// neither call removed it.
		Assert.Equal(new UIObject[] { sys }, ui.m_currentUI);
		// Passing true forces the close, and only then does the system panel leave m_currentUI.
		ui.Close<UIMask>(true);
		Assert.Empty(ui.m_currentUI);

		// Lua panels by name: Get finds the first, CloseLuaPanel closes the last.
		var a = ui.AddLuaPanel("LuaPanel");
		var b = ui.AddLuaPanel("LuaPanel");
		Assert.Same(a, ui.Get("LuaPanel"));
		// GetObj finds the named child under the Lua panel's own object, the same one a plain
		// Transform.Find returns.
		Assert.Same(a.m_go.transform.Find("Title").gameObject, a.m_panel.GetObj("Title", "LuaPanel"));
		// Each Lua panel puts its OnUpdate on SupportBehavior's per-frame list, and closing b (the
		// last one) takes only b's handler off, while a stays open and findable.
		Assert.Contains((Action)b.OnUpdate, SupportBehavior.inst.m_onUpdate);
		ui.CloseLuaPanel("LuaPanel");
		Assert.Same(a, ui.Get("LuaPanel"));
		Assert.DoesNotContain((Action)b.OnUpdate, SupportBehavior.inst.m_onUpdate);
		ui.CloseLuaPanel("LuaPanel");
		Assert.Null(ui.Get("LuaPanel"));

		GameObject quit = ui.CreateQuit();
		Assert.Same(ui.root.transform, quit.transform.parent);
		// A manager started on a scene that has a UIRoot takes that root's canvas.
		var again = new UIManager(Mgr.assetMgr, Mgr.cacheMgr, Const.UITYPE);
		again.Init();
		Assert.True(again.IsInited());
		Assert.Same(ui.root, again.root);
		// The closed Lua panels' objects are gone only after frames have run, so the check waits
		// half a second first.
		Wait(0.5f);
		Assert.True(b.m_go == null && a.m_go == null);
		NoExceptions();
	}

	[Fact]
	public void TheConfiguredOpenTweenScalesThePanelInWhilePaused()
	{
		Boot(Returning());
		var panel = Mgr.uiMgr.Add<OfflineRewardPanel>();
		Transform t = panel.m_go.transform;
		// The panel opens at scale 0 and sets Time.timeScale to 0, so the tween has to advance on
		// unscaled time to make any progress.
		Assert.Equal(0f, t.localScale.x);
		Assert.Equal(0f, Time.timeScale);
		Wait(0.25f);
		// A quarter second in, the scale is partway, between 0.05 and 0.95; after 0.55 s in all it
		// is exactly one, so the tween lasts between those two times.
		Assert.InRange(t.localScale.x, 0.05f, 0.95f);
		Wait(0.3f);
		Assert.Equal(Vector3.one, t.localScale);
		Mgr.uiMgr.Close<OfflineRewardPanel>();
		// Closing the panel puts the time scale back to 1.
		Assert.Equal(1f, Time.timeScale);
		NoExceptions();
	}

	[Fact]
	public void TheBannerUnitShowsAndCloses()
	{
		Boot(Returning());
		ADManager.inst.ShowBannerAD("AD_UNIT_ID_PLACEHOLDER", eBannerADPosition.Bottom);
		ADManager.inst.CloseBannerAD("AD_UNIT_ID_PLACEHOLDER");
		// The ad calls are checked only through the lines they log.
		Assert.Contains("MoPub: banner AD_UNIT_ID_PLACEHOLDER shown at Bottom", log);
		Assert.Contains("MoPub: banner AD_UNIT_ID_PLACEHOLDER closed", log);
		NoExceptions();
	}

	[Fact]
	public void ChangeSceneLoadsByNameListAndDataReportingProgress()
	{
		Boot(Returning());
		var progress = new List<float>();
		int finished = 0;
		// The progress callback collects each reported value and the finish callback bumps
		// finished, so each load is counted once it completes.
		Mgr.sceneMgr.ChangeScene("S1_StartScene", progress.Add, () => finished++);
		Answer(() => finished == 1);
		Wait(0.1f);
		Assert.NotNull(Mgr.uiMgr.Get<TapToStartPanel>());

		// Loading a list keeps every scene in it; ExtraScene resolves to the MonoBehaviour of that
		// name declared above.
		Mgr.sceneMgr.ChangeScene(new List<string> { "S1_StartScene", "ExtraScene" }, progress.Add, () => finished++);
		Answer(() => finished == 2);
		Assert.True(GameObject.Find("ExtraScene") != null && GameObject.Find("S1_StartScene") != null);

		// Besides its scene, SceneData names prefabs and UI panels to put in the cache during the
		// load.
		var data = new SceneData { sceneNames = { "S1_StartScene" }, requirePrefabs = { "coin", "bullet", "Ball" }, requireUIs = { "LoadingPanel" } };
		progress.Clear();
		Mgr.sceneMgr.ChangeScene(data, progress.Add, () => finished++);
		// isLoadingScene is already true right after the call and turns false once the finish
		// callback has run.
		Assert.True(Mgr.sceneMgr.isLoadingScene);
		Answer(() => finished == 3);
		Assert.False(Mgr.sceneMgr.isLoadingScene);
		// Scenes fill 0..0.7 of the progress, the cache the rest.
		Assert.Equal(progress.OrderBy(p => p), progress);
		Assert.True(progress[0] < 0.7f && progress.Last() > 0.7f && progress.Last() <= 1f);
		// The cache keys come out lower case, so "Ball" is found as "ball" and "LoadingPanel" as
		// "loadingpanel".
		foreach (string name in new[] { "coin", "bullet", "ball", "loadingpanel" })
			Assert.True(Mgr.cacheMgr.GetResource(name) != null, name);
		Wait(0.5f);
		NoExceptions();
	}

	[Fact]
	public void TablesComeFromThePersistentCopyFirstAndTheLookUpsFollowThem()
	{
		PlayerInfo p = Returning();
		p.speedLvl = 3;
		p.damageLvl = 5;
		p.unlockCars = new List<int> { 0, 1 };
		Boot(p);
		// PROTO_PATH starts at the shipped table file; the copy is where the manager looks under
		// the persistent data path, which Play points at the fact's save folder.
		string shipped = StaticProtoDataManager.PROTO_PATH, copy = Application.persistentDataPath + "/Protos/DataSources.bytes";
		DataSources d = Mgr.protoMgr.GetData();
		// The level 1 gold read from the shipped tables is kept as the baseline for the edited
		// copy.
		int gold = 1.GetLevelGold();
		// PROTO_PATH is static and outlives this fact, so the finally below puts the shipped path
		// back even if an assert fails; the edited copy raises level 1 gold by 1000 and the next
		// boot must read that value.
		try
		{
			d.m_LevelData.Find(l => l.Lv == 1).Gold = gold + 1000;
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			using (var f = File.Create(copy)) ProtoBuf.Serializer.Serialize(f, d);
			StaticProtoDataManager.PROTO_PATH = copy;
			Boot();
			Assert.Equal(gold + 1000, 1.GetLevelGold());
			File.Delete(copy);
			Boot();
			// With the copy deleted, booting sets PROTO_PATH back to the shipped file and the
			// level 1 gold returns to its baseline.
			Assert.Equal(shipped, StaticProtoDataManager.PROTO_PATH);
			Assert.Equal(gold, 1.GetLevelGold());
		}
		finally { StaticProtoDataManager.PROTO_PATH = shipped; }

		d = Mgr.protoMgr.GetData();
		LevelData l5 = d.m_LevelData.Find(l => l.Lv == 5);
		// Each level lookup returns one column of the LevelData row whose Lv equals the number,
		// here level 5's Gold, Damage, Speed, Coin and Offline.
		Assert.Equal(new[] { l5.Gold, l5.Damage, l5.Speed, l5.Coin, l5.Offline }, new[] { 5.GetLevelGold(), 5.GetBulletDamage(), 5.GetBulletSpeed(), 5.GetReward(), 5.GetOffline() });
		CarData car = d.m_CarData[2];
		// Car gold is four times the table Cost, so a car costing 100 reads 400.
		Assert.Equal(car.Cost * 4, car.Id.GetCarGold());
		Assert.Equal(car.MainWeapon, DataExtensions.GetMainWeaponId(car.Id));
		// With speedLvl 3 and damageLvl 5 in the save, the fire rate equals m_LevelData[3].Speed
		// times m_LevelData[5].Damage.
		Assert.Equal(d.m_LevelData[3].Speed * d.m_LevelData[5].Damage, DataExtensions.GetFirePerSec(d.m_WeaponData[0].Id));
		Assert.Equal(d.m_ChapterData.Max(c => c.Id), DataExtensions.GetMaxChapterId());
		ChapterData ch = 1.GetChapterDataById();
		// Changing MaxBall on a returned chapter does not reach the next lookup of the same id, so
		// each lookup hands out a separate row.
		ch.MaxBall = -1;
		Assert.NotEqual(-1, 1.GetChapterDataById().MaxBall);
		Assert.Equal(d.m_BallData[1].SplitId, DataExtensions.GetBallDataById(d.m_BallData[1].Id).SplitId);
		Assert.Equal(d.m_WeaponData[1].BulletPrefabName, DataExtensions.GetWeaponDataById(d.m_WeaponData[1].Id).BulletPrefabName);
		// Every lookup given the unknown id 999 throws, and Assert.Throws<Exception> needs the
		// thrown type to be Exception itself, not a subclass.
		foreach (Func<object> missing in new Func<object>[] { () => 999.GetLevelGold(), () => 999.GetBulletDamage(), () => 999.GetBulletSpeed(),
			() => 999.GetReward(), () => 999.GetOffline(), () => 999.GetCarGold(), () => DataExtensions.GetMainWeaponId(999),
			() => 999.GetChapterDataById(), () => DataExtensions.GetBallDataById(999), () => DataExtensions.GetWeaponDataById(999) })
			Assert.Throws<Exception>(missing);
		NoExceptions();
	}

	[Fact]
	public void TheTablesThroughGetDataGiveTheShippedBytes()
	{
		string dir = Path.Combine(Engine.ProjectRoot, "Assets", "Tables");
		Func<string, DataTable> table = n => new DataTable(File.ReadAllText(Path.Combine(dir, n + ".tsv")));
		var ds = new DataSources();
		// Each .tsv becomes a DataTable whose rows are mapped into the matching list by that
		// type's GetData.
		ds.m_BallData.AddRange(table("BallData").Select(new BallData().GetData));
		ds.m_CarData.AddRange(table("CarData").Select(new CarData().GetData));
		ds.m_ChapterData.AddRange(table("ChapterData").Select(new ChapterData().GetData));
		ds.m_LevelData.AddRange(table("LevelData").Select(new LevelData().GetData));
		ds.m_WeaponData.AddRange(table("WeaponData").Select(new WeaponData().GetData));
		var ms = new MemoryStream();
		ProtoBuf.Serializer.Serialize(ms, ds);
		// Serializing the rebuilt tables must give byte for byte the DataSources.bytes shipped
		// under StreamingAssets, so the shipped file and the .tsv sources agree.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Protos", "DataSources.bytes")), ms.ToArray());

		// Rows: comments and blank lines skipped, columns pulled in order by the argument's type.
		var t = new DataTable("//a\tb\r\n\r\n 7\t2.5\t1,2\t0\tE2\tx,y\tname \n");
		DataRow r = Assert.Single(t);
		// The argument only picks the type: 7 as int, 2.5 as float, "1,2" as an int array, "0" as
		// false, "E2" as the enum value, "x,y" as a string array, then the last column as a plain
		// string.
		Assert.Equal(7, r.Pull(0));
		Assert.Equal(2.5f, r.Pull(0f));
		Assert.Equal(new[] { 1, 2 }, r.Pull(new int[0]));
		Assert.False(r.Pull(true));
		Assert.Equal(Tutorial.TestEnum.E2, (Tutorial.TestEnum)r.Pull(Tutorial.TestEnum.E1));
		Assert.Equal(new[] { "x", "y" }, r.Pull(new string[0]));
		Assert.Equal("name", r.Pull());
		// An eighth pull is past the last of seven columns and throws ArgumentOutOfRangeException;
		// an empty row cannot give an int array and throws FormatException.
		Assert.Throws<ArgumentOutOfRangeException>(() => r.Pull());
		Assert.Throws<FormatException>(() => new DataRow("").Pull(new int[0]));

		// BinStream: fixed-length strings zero padded, values read back in order.
		var bytes = new List<byte>();
		// Each GetBytes appends one value's bytes, and each read below takes its value off the
		// front of the list, so they must come in the same order and leave the list empty.
		bytes.AddRange(BinStream.GetBytes(-5));
		bytes.AddRange(BinStream.GetBytes("héllo", 8));
		bytes.AddRange(BinStream.GetBytes(true));
		bytes.AddRange(BinStream.GetBytes((ushort)65000));
		bytes.AddRange(BinStream.GetBytes(long.MaxValue));
		Assert.Equal(-5, BinStream.GetInt32(bytes));
		Assert.Equal("héllo", BinStream.GetString(bytes, 8));
		Assert.True(BinStream.GetBool(bytes));
		Assert.Equal(65000, BinStream.GetUInt16(bytes));
		Assert.Equal(long.MaxValue, BinStream.GetInt64(bytes));
		Assert.Empty(bytes);
		// "too long" has eight characters and does not fit a field of 3, so GetBytes throws
		// ArgumentException.
		Assert.Throws<ArgumentException>(() => BinStream.GetBytes("too long", 3));
	}

	/// <summary>
	/// A type the game's save factory has no entry for.
	/// </summary>
	public class Stamp { public long at; public string note; }

	[Fact]
	public void SavesRoundTripByRegisteredTypeOnly()
	{
		Boot(Returning(50));
		SaveManager sm = Mgr.saveMgr;
		// Before any save of this type exists, Load gives null.
		Assert.Null(sm.Load<PlayerRecordInfo>());
		sm.Save(new PlayerRecordInfo { lastSignupDate = "2020-01-02", signupDays = 3 });
		Assert.Equal(3, sm.Load<PlayerRecordInfo>().signupDays);
		// The default factory writes PlayerRecordInfo to a JSON file named after the type in the
		// save folder.
		Assert.True(File.Exists(Path.Combine(saveDir, "PlayerRecordInfo.json")));
		// Saving an unregistered type throws, and loading one gives null.
		Assert.Throws<Exception>(() => sm.Save(new Stamp()));
		Assert.Null(sm.Load<Stamp>());

		// A factory of one's own, into a folder not there yet; long fields read back from JSON ints.
		var fty = new SaveFactory();
		// The registered path is relative to the save folder; its "sub" folder does not exist yet
		// and Save has to create it.
		fty.Register<Stamp>("sub/stamp.json");
		var own = new SaveManager(Mgr.loadMgr, fty);
		Assert.Null(own.Load<Stamp>());
		own.Save(new Stamp { at = 42, note = "a" });
		Assert.Equal(42, own.Load<Stamp>().at);
		// The hand-written JSON holds at as the plain int 7, which must still load into the long
		// field.
		File.WriteAllText(Path.Combine(saveDir, "sub", "stamp.json"), "{\"at\":7,\"note\":\"b\"}");
		Assert.Equal(7, own.Load<Stamp>().at);
		// Gold still reads 50, so the second manager's saves left PlayerInfo alone.
		Assert.Equal(50, Save.gold);
		NoExceptions();
	}

	/// <summary>Serves GET /name with the bytes of files[name] (404 otherwise) on a free loopback port.</summary>
	static HttpListener Serve(Dictionary<string, byte[]> files, out string url)
	{
		// Binding to port 0 lets the system pick a free port, which is read and released for the
		// HttpListener to use.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var http = new HttpListener();
		http.Prefixes.Add(url = "http://127.0.0.1:" + port + "/");
		http.Start();
		// The serving loop runs in the background; once the listener is stopped, GetContextAsync
		// throws and the catch ends the loop.
		Task.Run(async () =>
		{
			while (http.IsListening)
			{
				HttpListenerContext c;
				try { c = await http.GetContextAsync(); } catch { return; }
				byte[] body;
				// The path is looked up without its leading slash, so "/a.txt" finds "a.txt"; a
				// name not in files gets a 404 with an empty body.
				if (!files.TryGetValue(c.Request.Url.AbsolutePath.TrimStart('/'), out body)) { c.Response.StatusCode = 404; body = new byte[0]; }
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		// The caller disposes the listener, which stops it and so ends the loop.
		return http;
	}

	[Fact]
	public void FilesAndRequestsComeFromTheWebAndTheDisk()
	{
		Boot(Returning());
		byte[] png = File.ReadAllBytes(Path.Combine(Engine.ProjectRoot, "Assets/Resources/Texture/ball_01.png"));
		string url;
		using (var http = Serve(new Dictionary<string, byte[]> { { "a.txt", Encoding.UTF8.GetBytes("fresh") }, { "ball.png", png } }, out url))
		{
			string local = Path.Combine(saveDir, "files", "a.txt"), err = null, text = null;
			Directory.CreateDirectory(Path.GetDirectoryName(local));
			// The local file starts as "stale" so the update can be seen replacing it.
			File.WriteAllText(local, "stale");
			var progress = new List<float>();
			bool updated = false;
			new UpdateFile(Mgr.loadMgr, local, url + "a.txt").UpdateLocalFile(() => updated = true, progress.Add, e => err = e);
			Answer(() => updated);
			Assert.Equal("fresh", File.ReadAllText(local));
			// The last progress value reported for a finished download is 1.
			Assert.Equal(1f, progress.Last());
			// A failed update leaves no local copy.
			new UpdateFile(Mgr.loadMgr, local, url + "gone.txt").UpdateLocalFile(() => updated = false, null, e => err = e);
			Answer(() => err != null);
			Assert.Contains("404", err);
			// updated is still true, so the success callback of the failed update never ran, and
			// the old local file was removed.
			Assert.True(updated && !File.Exists(local));

			Mgr.webMgr.SendWebRequest(url + "a.txt", s => text = s, e => err = e);
			Answer(() => text != null);
			Assert.Equal("fresh", text);
			// err is cleared so the next wait can only end on the new request's error.
			err = null;
			Mgr.webMgr.SendWebRequest(url + "nope", s => text = s, e => err = e);
			Answer(() => err != null);
			Assert.Contains("404", err);

			List<string> saved = null;
			var to = new List<string> { Path.Combine(saveDir, "dl", "a.txt"), Path.Combine(saveDir, "dl", "ball.png") };
			// Each URL is saved to the path at the same index, and the success callback gets the
			// list of saved paths.
			Mgr.loadMgr.LoadFromWeb(new List<string> { url + "a.txt", url + "ball.png" }, to, null, s => saved = s, e => err = e);
			Answer(() => saved != null);
			Assert.Equal(to, saved);
			// The image comes back byte for byte, so binary bodies are written unchanged.
			Assert.Equal(png, File.ReadAllBytes(to[1]));

			List<object> loaded = null;
			// Each file is read as the asset type at its index: the text as a string, the image as
			// a Texture2D, compared by width with the same image loaded from Resources.
			Mgr.loadMgr.LoadFromLocal(to, new List<eAssetType> { eAssetType.Text, eAssetType.Texture }, null, o => loaded = o, e => err = e);
			Answer(() => loaded != null);
			Assert.Equal("fresh", loaded[0]);
			Texture2D tex = Mgr.assetMgr.LoadFromResource<Texture2D>(eAssetType.Texture, "ball_01");
			Assert.Equal(tex.width, ((Texture2D)loaded[1]).width);
			err = null;
			// Reading a file that does not exist calls only the error callback, so loaded keeps
			// its earlier value.
			Mgr.loadMgr.LoadFromLocal(Path.Combine(saveDir, "none.txt"), eAssetType.Text, null, o => loaded = null, e => err = e);
			Answer(() => err != null);
			Assert.NotNull(loaded);
		}
		NoExceptions();
	}

	/// <summary>A behaviour the replay switches off while it runs.</summary>
	public class Mover : MonoBehaviour { }

	[Fact]
	public void RecordedTransformsReplayWithTheirEvents()
	{
		var root = new GameObject("Root");
		var child = new GameObject("Child");
		child.transform.SetParent(root.transform, false);
		var mover = root.AddComponent<Mover>();
		var events = new List<object>();
		// Every RecordEvent dispatched passes its first argument to this list, which ends up
		// holding what the replay fires.
		EvtDispatcher.AddListener(Events.RecordEvent, a => events.Add(a[0]));
		Engine.Step();
		// Only root is listed, yet the replay restores the child's scale too, so recording covers
		// the children.
		Recorder.Record(new List<GameObject> { root });
		for (int i = 1; i <= 30; i++)
		{
			root.transform.localPosition = new Vector3(i, 0, 0);
			child.transform.localScale = Vector3.one * (1 + i / 10f);
			// Frames come faster than the replay's fixed steps, so a step jumps over some keys.
			if (i >= 10 && i < 17) Recorder.AddEvent("e" + i);
			Engine.Step();
		}
		Recorder.StopRecord();
		// Root is moved away from every recorded position so the replay's effect on it can be
		// seen.
		root.transform.localPosition = new Vector3(-9, 0, 0);
		bool done = false;
		Recorder.ReplayRecord(1f, () => done = true);
		// Replay switches off root's behaviours while it runs and turns them back on when done.
		Assert.False(mover.enabled);
		float x = -9;
		// Over 20 frames the replayed x never goes down; it ends partway, between 2 and 29, with
		// the replay not yet finished.
		for (int i = 0; i < 20; i++)
		{
			Engine.Step();
			Assert.True(root.transform.localPosition.x >= x);
			x = root.transform.localPosition.x;
		}
		Assert.InRange(x, 2f, 29f);
		Assert.False(done);
		Wait(0.4f);
		Assert.True(done && mover.enabled);
		// At the end the last recorded values are back: x 30 and a child scale of 1 + 30/10 = 4.
		Assert.Equal(new Vector3(30, 0, 0), root.transform.localPosition);
		Assert.Equal(Vector3.one * 4f, child.transform.localScale);
		// Events e10 to e16 come back exactly once each and in order, even though a replay step
		// can jump over several keys.
		Assert.Equal(Enumerable.Range(10, 7).Select(i => (object)("e" + i)), events);
		NoExceptions();
	}

	[Fact]
	public void ABallFliesBouncesRollsAndStopsOnTheGroundWithItsShadow()
	{
		Boot(Returning());
		var ground = new GameObject("Ground").AddComponent<Ground>();
		// Only this ground is on layer 8; Other sits higher at y 5 on another layer.
		ground.gameObject.layer = 8;
		ground.transform.position = new Vector3(0, 1, 0);
		new GameObject("Other").AddComponent<Ground>().transform.position = new Vector3(0, 5, 0);
		// Asked with layer 8, the ground point under (3, 9, 2) is at y 1; a layer with no ground
		// gives y 0 even though Other lies below.
		Assert.Equal(1f, UnityExtension.GetGroundPos(new Vector3(3, 9, 2), 8).y);
		Assert.Equal(0f, UnityExtension.GetGroundPos(new Vector3(3, 9, 2), 9).y);

		var ball = new GameObject("Ball").AddComponent<CFramework.BallCom>();
		ball.groundLayer = 8;
		// A resting ball's centre is one radius above the ground's y of 1.
		float rest = 1 + CFramework.BallCom.m_radius;
		ball.transform.position = new Vector3(0, rest, 0);
		var shadow = UnityEngine.Object.Instantiate(ShadowCom.CreateShadow(2.5f, ball.transform, ground)).transform;
		ball.FlyTo(new Vector3(2, rest, 0), 1f);
		// A one-second arc under gravity 10 peaks g*T*T/8 = 1.25 above its ends at half time.
		Wait(0.5f);
		Assert.Equal(rest + 1.25f, ball.transform.position.y, 2);
		// At half time the ball is also halfway along x, from 0 to 2.
		Assert.Equal(1f, ball.transform.position.x, 2);
		var paths = new HashSet<Radar>();
		float top = 0;
		// The loop ends when the ball leaves the Flying state, at most 600 frames.
		for (int i = 0; i < 600 && ball.m_ballState == CFramework.BallCom.BallState.Flying; i++)
		{
			Engine.Step();
			// Each new Radar path is a bounce; its peak is taken at half its flight time, and from
			// the third path on each peak must be lower than the one before.
			if (ball.m_currentPath != null && paths.Add(ball.m_currentPath) && paths.Count > 1)
			{
				float peak = ball.m_currentPath.GetPointAt(ball.GetFullTime() / 2).y;
				Assert.True(paths.Count == 2 || peak < top, "each bounce is lower");
				top = peak;
			}
		}
		Vector3 p = ball.transform.position;
		// More than two paths means it bounced at least twice, and it ended past the target x of
		// 2, resting at the rest height.
		Assert.True(paths.Count > 2 && p.x > 2);
		Assert.Equal(CFramework.BallCom.BallState.Stop, ball.m_ballState);
		Assert.Equal(rest, p.y);
		// A low fast throw lands too softly to bounce and rolls on, slowing down.
		ball.FlyTo(p + new Vector3(0.1f, 0, 0), 0.02f);
		Wait(2 / 60f);
		Assert.Equal(CFramework.BallCom.BallState.Rolling, ball.m_ballState);
		// A paused frame keeps it where it is.
		Time.timeScale = 0;
		Vector3 paused = ball.transform.position;
		Engine.Step();
		Assert.Equal(paused, ball.transform.position);
		Time.timeScale = 1;
		Wait(1f);
		Assert.Equal(CFramework.BallCom.BallState.Stop, ball.m_ballState);
		Assert.True(ball.transform.position.x > p.x + 0.2f);
		// The shadow follows the ball's x and sits 0.01 above the ground's y of 1.
		Assert.Equal(ball.transform.position.x, shadow.position.x);
		Assert.Equal(1.01f, shadow.position.y, 4);
		// The shadow's scale is 2.5 over the ball's height above the shadow plus one, so a ball at
		// rest gives 2.5 / (radius - 0.01 + 1).
		Assert.Equal(2.5f / (rest - shadow.position.y + 1), shadow.localScale.x, 4);
		ball.gameObject.SetActive(false);
		Wait(0.1f);
		// With the ball inactive, the shadow shrinks to zero.
		Assert.Equal(Vector3.zero, shadow.localScale);
		NoExceptions();
	}
}
