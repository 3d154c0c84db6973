/*
 * Drives whole levels through simulated touches and clicks, then checks the game's state, UI
 * texts, log and save. Most tests boot a prepared player and press the tap-to-start button.
 * PlayLevel, HoldUntilHit or a direct touch loop then advances frames until a condition holds.
 * Steer forecasts the falling balls into the shared bx, by, br and nBalls fields, and Lives
 * replays the car against that forecast, so Steer must fill them before any Lives call. Reflection
 * reads the car's private skill state machine, and one test presets a static counter of
 * ChapterEndState through Static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Playing a level: the first-play tutorial, a level won and lost, the nine cars' skills and extra
/// guns, pause, the car's death and revive, and the chapter's end with its rewards.
/// </summary>
public class PlayingTests : Play
{
	/// <summary>
	/// Path prefixes for the game UI, joined with child names when passed to Click, Shown, Enabled
	/// and TextOf.
	/// </summary>
	const string Info = "GameInfoPanel/", End = "ChapterRewardPanel/BG/", Tap = "TapToStartPanel/";
	/// <summary>
	/// Public and non-public, instance and static, so the private skillFSM field is found whatever
	/// its access.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// Starts from the Returning player, adds the car to the unlocked list and makes it the last
	/// used car, so the booted level runs with that car.
	/// </summary>
	static PlayerInfo Owning(int car)
	{
		PlayerInfo p = Returning();
		p.unlockCars.Add(car);
		p.lastCarId = car;
		return p;
	}

	/// <summary>
	/// Looked up anew on every read, so after a level reload it gives the new chapter; tests keep
	/// the old one in a local (ch) to tell them apart.
	/// </summary>
	static ChapterCom Chapter { get { return UnityEngine.Object.FindObjectOfType<ChapterCom>(); } }

	/// <summary>
	/// Reads CarCom's private skillFSM field and returns its current state. Tests compare that
	/// state's type name with "&lt;CarType&gt;CarSkill" or check whether it is a CarSkill.
	/// </summary>
	static BaseState SkillOf(CarCom car) { return ((FSM)typeof(CarCom).GetField("skillFSM", Any).GetValue(car)).GetCurrentState(); }

	/// <summary>A down swipe as the host's drag: press, 0.2 s of moves, release.</summary>
	static void SwipeDown(float x) { Drag(x, 700, x, 200, 12); }

	// The player's view of a ball's next 1.2 s (60 steps of 0.02 s): x and lowest y (root units).
	readonly float[,] bx = new float[16, 60], by = new float[16, 60];
	/// <summary>
	/// Radius of each forecast ball, in the same root units as bx and by.
	/// </summary>
	readonly float[] br = new float[16];
	/// <summary>
	/// How many rows of bx, by and br Steer filled on the latest call; Lives reads only these rows.
	/// </summary>
	int nBalls;

	/// <summary>How long the car (from x0) lives going to x1, then after tau to x2.</summary>
	float Lives(float x0, float x1, float tau, float x2)
	{
		// Step k stands for k × 0.02 s. The car moves first, then every forecast ball at the same
		// step is checked, and the first overlap returns that step's time.
		for (int k = 1; k < 60; k++)
		{
			// Moving from 0 toward 100: steps 1 to 4 move 21.6 each, reaching 86.4, and step 5
			// covers the last 13.6.
			x0 += Mathf.Clamp((k * 0.02f < tau ? x1 : x2) - x0, -21.6f, 21.6f); // the car runs 1080 a second
			for (int i = 0; i < nBalls; i++)
				if (by[i, k] < -420 && Mathf.Abs(bx[i, k] - x0) < 70 + br[i]) return k * 0.02f; // car top -440, half width 55
		}
		// 1.2 means no forecast ball reached the car in all 60 steps; Steer treats this as a fully
		// safe position.
		return 1.2f;
	}

	/// <summary>
	/// Where a player who holds the touch puts the car: under the highest ball, unless a falling
	/// ball would then catch it; it foresees the balls by their bounce rules (gravity, the ground
	/// kick of 6 times the bounce scale, speed 1 off a wall) and keeps a way out (a detour).
	/// </summary>
	float Steer(ChapterCom ch)
	{
		// Null and dead balls are dropped. all still includes kinematic balls, so they count for
		// the aim but not for the forecast.
		List<BallCom> all = ch.currentBalls.Where(b => b != null && !b.isDead).ToList();
		// At most 16 balls, the size of the forecast arrays.
		List<BallCom> falling = all.Where(b => !b.rigid.isKinematic).Take(16).ToList();
		// u turns world units into root units: screen height over the camera's full view height.
		// For example, a 1280 px screen with orthographicSize 6.4 gives u = 100.
		float u = Screen.height / (2 * Camera.main.orthographicSize), cx = ch.carCom.transform.localPosition.x, best = cx, bestScore = float.MaxValue;
		nBalls = falling.Count;
		for (int i = 0; i < nBalls; i++)
		{
			BallCom b = falling[i];
			Vector3 p = b.transform.localPosition;
			// Radius is 60 × the split scale, and the rigidbody's world velocity is scaled by u
			// into root units per second.
			float r = br[i] = 60 * b.GetSplitScale(), vx = b.rigid.velocity.x * u, vy = b.rigid.velocity.y * u;
			// Each step records the ball, applies any ground or wall bounce, then advances
			// position by 0.02 s of velocity and removes 0.02 s of gravity from vy.
			for (int k = 0; k < 60; k++, p.x += vx * 0.02f, p.y += vy * 0.02f, vy -= 9.81f * u * 0.02f)
			{
				// by stores the ball's bottom (centre minus radius), which Lives compares with the
				// car's top.
				bx[i, k] = p.x;
				by[i, k] = p.y - r;
				// The bounce replaces the falling speed with an upward one of 6 × bounce scale
				// world units per second.
				if (p.y - r < -540) vy = 6 * b.GetBounceScale() * u; // ground top
				// Off a wall the x speed becomes 1 world unit per second pointing back toward the
				// middle, whatever it was before.
				if (Mathf.Abs(p.x) + r > 395) vx = -Mathf.Sign(p.x) * u; // walls
			}
		}
		// Aims under the highest live ball, kinematic ones included; with no balls the aim is x =
		// 0.
		float aim = all.Count == 0 ? 0 : all.OrderByDescending(b => b.transform.localPosition.y).First().transform.localPosition.x;
		// 35 candidate positions, from -340 to 340 in steps of 20.
		for (float x = -340; x <= 340; x += 20)
		{
			// tau 9 is longer than the 1.2 s forecast, so this is the car staying at x the whole
			// time.
			float live = Lives(cx, x, 9, x);
			// If staying at x gets hit, tries detours: first to x, then after 0.1, 0.3 or 0.5 s on
			// to any x2 in steps of 40. It keeps the longest survival and stops as soon as one
			// detour survives the full 1.2 s.
			for (float x2 = -340; x2 <= 340 && live < 1.2f; x2 += 40)
				for (float tau = 0.1f; tau < 0.7f && live < 1.2f; tau += 0.2f)
					live = Mathf.Max(live, Lives(cx, x, tau, x2));
			// Survival outweighs distance. Each 0.02 s less survived costs 20000, more than any
			// gap between aim and x (at most a few hundred), so distance only breaks ties between
			// equally safe positions.
			float score = (1.2f - live) * 1e6f + Mathf.Abs(aim - x);
			if (score < bestScore) { bestScore = score; best = x; }
		}
		// The car's root x is centred on the screen, so half the screen width is added to get a
		// screen x for Touch.
		return best + Screen.width / 2;
	}

	/// <summary>Holds the touch, steering, and fires the skill when ready; until the level ends.</summary>
	void PlayLevel(float maxSec, Action<ChapterCom> eachFrame = null)
	{
		ChapterCom ch = Chapter;
		// Runs the per-frame action until the chapter reaches ChapterEndState, or for at most
		// maxSec.
		Until(() => ch.GetCurrentState() is ChapterEndState, maxSec, () =>
		{
			// Fires the skill whenever its button is enabled and balls exist. Otherwise it holds
			// the touch at the steered x, or, while the car is dead, at the current mouse x
			// without steering.
			if (Enabled(Info + "SkillBtn") && ch.currentBalls.Count > 0) Click(Info + "SkillBtn");
			else Touch(ch.carCom.isDead ? Input.mousePosition.x : Steer(ch));
			// Skipped on the frame the level ended, so per-frame checks never see the end-of-level
			// values.
			if (eachFrame != null && !(ch.GetCurrentState() is ChapterEndState)) eachFrame(ch);
		});
	}

	/// <summary>Holds the car still at the middle until a ball hits it.</summary>
	void HoldUntilHit()
	{
		ChapterCom ch = Chapter;
		// Touches x 360 every frame, for up to 20 s, until the car is dead.
		Until(() => ch.carCom.isDead, 20, () => Touch(360));
	}

	[Fact]
	public void TheFirstPlayIsATutorialThatClearsFirstPlayAndLoadsLevelOne()
	{
		PlayerInfo first = Returning();
		// firstPlay makes the boot open the tutorial chapter (id 0, car 2) instead of a normal
		// level.
		first.firstPlay = true;
		Boot(first, 0.5f);
		ChapterCom ch = Chapter;
		Assert.IsType<TutorialChapterCom>(ch);
		Assert.Equal(0, ch.data.GetId());
		Assert.Equal(2, ch.carCom.data.data.Id);
		Assert.True(Shown("TutorialPanel/BeginMask"));
		Image fade = UI("TutorialPanel/BeginMask").GetComponent<Image>();
		// Waits for the begin mask to start fading, then for the LeftRight prompt, which pauses
		// the game.
		Until(() => fade.color.a < 1, 4);
		Until(() => Shown("TutorialPanel/LeftRight"), 3);
		Assert.False(Shown("TutorialPanel/BeginMask"));
		Assert.Equal(0, Time.timeScale);
		// A sideways swipe: the prompt goes and the game runs again as soon as the finger moves.
		float x = 360;
		// Moves the touch 20 px right each frame; the prompt must go within 0.2 s.
		Until(() => !Shown("TutorialPanel/LeftRight"), 0.2f, () => Touch(x += 20));
		Assert.Equal(1, Time.timeScale);
		float swiped = Time.unscaledTime;
		// Releases the touch, so the next prompt is timed from the end of the swipe.
		Input.SetMouse(new Vector3(x, 300, 0), false);
		Until(() => Shown("TutorialPanel/UpDown"), 6);
		// The UpDown prompt comes 5 to 5.1 unscaled seconds after the swipe and pauses the game
		// again.
		Assert.InRange(Time.unscaledTime - swiped, 5f, 5.1f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Save.firstPlay);
		// The down swipe must start this car type's skill and clear firstPlay in the save.
		SwipeDown(360);
		Assert.Equal((eCarType)ch.carCom.data.data.CarType + "CarSkill", SkillOf(ch.carCom).GetType().Name);
		Assert.False(Save.firstPlay);
		Until(() => Shown("TutorialPanel/CarShow"), 3);
		// Plays counted before level one loads; loading it adds exactly one.
		int plays = Save.playTime;
		Until(() => Chapter is NormalChapterCom, 10);
		Wait(0.5f);
		Assert.Equal(1, Chapter.data.GetId());
		Assert.Equal("1", TextOf(Tap + "MoneyBar/CurrentLvl/LevelLb"));
		Assert.Equal(plays + 1, Save.playTime);
		NoExceptions();
	}

	[Fact]
	public void ALevelIsWonByHoldingTheTouchUnderTheBallsThenCollectLoadsTheNextLevel()
	{
		// Car 7 plays the level; PlayLevel both steers it and fires its skill.
		Boot(Owning(7));
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		Assert.Equal("1", TextOf(Info + "LvlArea/CurrentLvl/CurrentLvlTxt"));
		Assert.Equal("2", TextOf(Info + "LvlArea/NextLvl/NextLvlTxt"));
		var sides = new HashSet<float>();
		var pops = new HashSet<string>();
		// Flags gathered across every frame of the level and checked once it ends.
		bool split = false, hit = false, ribbons = false, offRightWall = false;
		float progress = 0;
		int frame = 0;
		PlayLevel(90, c =>
		{
			foreach (BallCom b in c.currentBalls.Where(b => b != null && !b.isDead))
			{
				// Waiting first balls (kinematic, tagged FirstCreatedBall) must come from both
				// sides of the middle, so sides must reach 2 signs.
				if (b.rigid.isKinematic && b.CompareTag("FirstCreatedBall")) sides.Add(Mathf.Sign(b.transform.localPosition.x));
				split |= b.CompareTag("Ball");
				// A ball overlapping the right wall (x + radius > 395, as in Steer) while already
				// moving left.
				offRightWall |= b.transform.localPosition.x + 60 * b.GetSplitScale() > 395 && b.rigid.velocity.x < 0;
				// A hit ball counts only if its HP label shows the lowered HP and its colour
				// matches RefreshColorByHp.
				hit |= b.data.GetHp() < b.startHP && b.hpLb.text == StringUtils.GetNumStr(b.data.GetHp()) && b.imgTex.color == b.RefreshColorByHp();
			}
			foreach (Text t in UI(Info + "CoinTxts").GetComponentsInChildren<Text>()) pops.Add(t.text);
			// Chapter progress never goes down from one frame to the next.
			Assert.True(ChapterCom.chapterProgress >= progress);
			progress = ChapterCom.chapterProgress;
			// Ribbons are looked up only every 120th frame; none may exist before the level ends.
			if (++frame % 120 == 0) ribbons |= UnityEngine.Object.FindObjectsOfType<RibbonCom>().Length > 0;
		});
		Assert.Equal(2, sides.Count);
		Assert.True(split, "no ball split");
		Assert.True(hit, "no hit ball showed its HP");
		Assert.True(offRightWall, "no ball came back off the right wall");
		Assert.False(ribbons, "ribbons shown during the level");
		Assert.Contains(pops, t => t.StartsWith("$"));
		// Every ball gone: the level is won.
		Assert.Equal(1, ChapterCom.chapterProgress);
		Assert.Empty(ch.currentBalls);
		Assert.False(Shown(End + "FailedArea"));
		Assert.Equal("1", TextOf(End + "GameProgress/CurrentLvl/FG/CurrentLvlTxt"));
		Assert.Equal("2", TextOf(End + "GameProgress/NextLvl/FG/NextLvlTxt"));
		// The end panel shows exactly the gold earned during the level, and it must be above 0.
		Assert.True(ch.receivedGold > 0);
		Assert.Equal(ch.receivedGold.ToString(), TextOf(End + "Image/RewardNumTxt"));
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<RibbonCom>());
		// A won level shows no interstitial.
		Assert.DoesNotContain(log, l => l.Contains("interstitial"));
		// The next level is saved before Collect is pressed.
		Assert.Equal(2, Save.currentLevel);
		int gold = Save.gold;
		Click(End + "CollectBtn");
		// Waits until a chapter other than the finished one exists and the tap-to-start panel is
		// back.
		Until(() => Chapter != null && Chapter != ch && Mgr.uiMgr.Get<TapToStartPanel>() != null, 5);
		// Collect adds the level's receivedGold to the saved gold.
		Assert.Equal(gold + ch.receivedGold, Save.gold);
		Assert.Equal(2, Chapter.data.GetId());
		Assert.Equal("2", TextOf(Tap + "MoneyBar/CurrentLvl/LevelLb"));
		NoExceptions();
	}

	/// <summary>What each car type's skill does while it runs.</summary>
	static readonly Dictionary<eCarType, Func<CarCom, bool>> Running = new Dictionary<eCarType, Func<CarCom, bool>>
	{
		{ eCarType.Normal, c => UnityEngine.Object.FindObjectsOfType<BulletCom>().Any(b => b.name == "skillbullet") },
		{ eCarType.Wind, c => ((WindCarCom)c).blower.blower.activeSelf },
		{ eCarType.Flash, c => UnityEngine.Object.FindObjectsOfType<FlashCom>().Length > 0 },
		{ eCarType.Robot, c => ((RobotCarCom)c).arms.leftLowArm.GetComponent<Collider2D>().enabled },
		{ eCarType.Time, c => Time.timeScale < 1 },
		{ eCarType.Cat, c => UnityEngine.Object.FindObjectOfType<CatHandCom>() != null },
		{ eCarType.UFO, c => UnityEngine.Object.FindObjectOfType<UFOCom>() != null },
		{ eCarType.Invisible, c => c.HasBuff(typeof(InvinceBuff)) },
		{ eCarType.Trump, c => UnityEngine.Object.FindObjectOfType<TrumpCoinCom>() != null },
	};

	[Fact]
	public void EachCarRunsItsOwnSkillToTheEndAndTheFlashInvisibleAndTrumpCarsFireExtraGuns()
	{
		// A first boot before the loop reads the car list from the loaded data.
		Boot(Returning(), 0.5f);
		var extraGuns = new List<eCarType>();
		// Every car in the data gets a fresh boot as the player's car.
		foreach (CarData car in Mgr.protoMgr.GetData().m_CarData.ToList())
		{
			Boot(Owning(car.Id));
			Click(Tap + "TapBtn");
			ChapterCom ch = Chapter;
			CarCom c = ch.carCom;
			eCarType type = (eCarType)car.CarType;
			// Bullets of the main weapon have this prefab name; any other bullet name seen counts
			// as an extra gun.
			string bullet = Mgr.protoMgr.GetData().m_WeaponData.First(w => w.Id == car.MainWeapon).BulletPrefabName;
			var fired = new HashSet<string>();
			// Plays until balls exist and at least 5 s of game time have passed, for at most 6 s,
			// collecting every bullet name seen.
			Until(() => ch.currentBalls.Count > 0 && Time.time > 5, 6, () =>
			{
				Touch(Steer(ch));
				fired.UnionWith(UnityEngine.Object.FindObjectsOfType<BulletCom>().Select(b => b.name));
			});
			if (fired.Any(n => n != bullet)) extraGuns.Add(type);
			// Counts weapons, inactive ones included, so the skill's added guns can be seen gone
			// afterwards.
			int guns = c.GetComponentsInChildren<WeaponCom>(true).Length;
			Click(Info + "SkillBtn");
			Assert.Equal(type + "CarSkill", SkillOf(c).GetType().Name);
			Assert.False(Enabled(Info + "SkillBtn"));
			// Within 0.5 s this car type's Running check must hold.
			Until(() => Running[type](c), 0.5f, () => Touch(Steer(ch)));
			// The skill state must end within 12 s, with the car still alive.
			Until(() => !(SkillOf(c) is CarSkill), 12, () => Touch(Steer(ch)));
			Assert.False(c.isDead);
			Assert.True(c.IsSkillCD());
			// Right after the skill the car is in cooldown, with its remaining figure between 0
			// and 0.05.
			Assert.InRange(c.GetCDLastSec(), 0, 0.05f);
			// One more frame lets the cooldown image update before its fill is read.
			Engine.Step();
			Assert.InRange(UI(Info + "SkillBtn/CD").GetComponent<Image>().fillAmount, 0, 0.05f);
			Assert.Equal(guns, c.GetComponentsInChildren<WeaponCom>(true).Length);  // the skill's own guns are gone
		}
		// Order matters: extra guns are listed in the data's car order.
		Assert.Equal(new[] { eCarType.Flash, eCarType.Invisible, eCarType.Trump }, extraGuns);
		NoExceptions();
	}

	[Fact]
	public void AMovedBallReachesItsPointAndASplitGivesEachChildHalfTheHP()
	{
		Boot(Returning());
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		BallCom ball = null;
		// A plain BallCom (no subclass), alive, falling, with splits left and a speed above 1.
		Until(() => (ball = ch.currentBalls.FirstOrDefault(b => b.GetType() == typeof(BallCom) && !b.isDead && !b.rigid.isKinematic
			&& b.data.GetSplitTime() > 0 && b.rigid.velocity.magnitude > 1)) != null, 10);
		// The target is half a world unit up and right of the ball.
		Vector3 to = ball.transform.position + new Vector3(0.5f, 0.5f, 0);
		ball.Move(to);
		// Waits until the ball is no longer kinematic, then it must sit within 0.01 of the target.
		Until(() => !ball.rigid.isKinematic, 3);
		Assert.True(ball.transform.position.DistanceXY(to) <= 0.01f);

		float max = ball.data.GetMaxHP();
		var before = new HashSet<BallCom>(ch.currentBalls);
		// HP 0 splits the ball. Its children are the balls that weren't in the list before.
		ball.SetHp(0);
		List<BallCom> children = ch.currentBalls.Where(b => !before.Contains(b)).ToList();
		Assert.Equal(2, children.Count);
		// Each child gets half the parent's max HP, but never less than 1: max 1 gives children 1,
		// max 8 gives 4.
		Assert.All(children, b => Assert.Equal(Mathf.Max(max / 2, 1), b.data.GetHp()));
		Assert.Equal(max, ball.data.GetMaxHP());
		NoExceptions();
	}

	[Fact]
	public void PauseFreezesBallsAndCarAndContinueRunsThemAgain()
	{
		Boot(Returning());
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		// Waits for a falling ball, so there is movement for the pause to stop.
		Until(() => ch.currentBalls.Any(b => !b.rigid.isKinematic), 5, () => Touch(Steer(ch)));
		Click(Info + "StopBtn");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown(Info + "StopArea") && Shown(Info + "ContinueBtn") && !Shown(Info + "StopBtn"));
		Dictionary<BallCom, Vector3> balls = ch.currentBalls.Where(b => !b.isDead).ToDictionary(b => b, b => b.transform.position);
		float car = ch.carCom.transform.position.x, sec = ChapterCom.inGameSec;
		// Sixty paused frames of touches alternating at 100 and 620 must move neither balls nor
		// car, nor advance game time.
		for (int f = 0; f < 60; f++) Touch(f % 2 == 0 ? 100 : 620);
		Assert.All(balls, b => Assert.Equal(b.Value, b.Key.transform.position));
		Assert.Equal(car, ch.carCom.transform.position.x);
		Assert.Equal(sec, ChapterCom.inGameSec);
		Click(Info + "ContinueBtn");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown(Info + "StopBtn") && !Shown(Info + "StopArea") && !Shown(Info + "ContinueBtn"));
		// Two steered frames after Continue are enough for every recorded ball to move and game
		// time to advance.
		Touch(Steer(ch));
		Touch(Steer(ch));
		Assert.All(balls, b => Assert.NotEqual(b.Value, b.Key.transform.position));
		Assert.True(ChapterCom.inGameSec > sec);
		NoExceptions();
	}

	[Fact]
	public void AHitCarIsRevivedOnceByVideoWithThreeSecondsOfInvincibilityThenTheLevelIsLost()
	{
		Boot(Returning());
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		HoldUntilHit();
		// The revive panel must appear within 1 s of the hit; the game is paused and the car
		// hidden.
		Until(() => Mgr.uiMgr.Get<GameRebornPanel>() != null, 1, () => Touch(360));
		Assert.Equal(0, Time.timeScale);
		Assert.False(ch.carCom.gameObject.activeSelf);
		float shown = Time.unscaledTime;
		// The video button's countdown label reads "4" 0.5 to 0.6 s after the panel shows.
		Until(() => TextOf("GameRebornPanel/VideoBtn/VideoRebornLb") == "4", 2);
		Assert.InRange(Time.unscaledTime - shown, 0.5f, 0.6f);
		Click("GameRebornPanel/VideoBtn");
		Assert.Contains("MoPub: rewarded video shown: YOUR_REWARDED_AD_UNIT_ID", log);
		Assert.Null(Mgr.uiMgr.Get<GameRebornPanel>());
		Assert.True(ch.carCom.gameObject.activeSelf && !ch.carCom.isDead);
		Assert.Equal(1, Time.timeScale);
		float revived = Time.time;
		// Invincibility after the revive lasts 3 to 3.1 s.
		Until(() => !ch.carCom.HasBuff(typeof(InvinceBuff)), 4, () => Touch(360));
		Assert.InRange(Time.time - revived, 3f, 3.1f);
		// The second hit ends the level at once: the revive is offered once a level.
		bool offered = false;
		// Holds still until the level ends, noting whether the revive panel appears again.
		Until(() => ch.GetCurrentState() is ChapterEndState, 20, () => { Touch(360); offered |= Mgr.uiMgr.Get<GameRebornPanel>() != null; });
		Assert.False(offered);
		Assert.True(Shown(End + "FailedArea"));
		// A lost level keeps the player on level 1.
		Assert.Equal(1, Save.currentLevel);
		NoExceptions();
	}

	[Fact]
	public void ALostLevelCollectsTheCoinsLeftShowsItsProgressAndTheVideoPaysTheRolledRewardOnThe8thEnd()
	{
		// Starting gold 40 shows later that the video pays the rolled amount alone.
		Boot(Returning(40));
		// The end-state counter is preset to 7 so that this level end is the 8th, the one where
		// the interstitial shows.
		Static(typeof(ChapterEndState), "adTime", 7);
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		// Plays until a coin lies on the field, so coins are still there when the car is hit.
		Until(() => UnityEngine.Object.FindObjectsOfType<CoinCom>().Length > 0, 20, () => Touch(Steer(ch)));
		HoldUntilHit();
		Until(() => Mgr.uiMgr.Get<GameRebornPanel>() != null, 1, () => Touch(360));
		// No video: the countdown runs out and the level is lost; coins still lying about are added.
		int lying = 0, got = 0;
		// Each frame records the coins lying about and the gold received before stepping, so on
		// exit both hold the last values before the level ended.
		Until(() => ch.GetCurrentState() is ChapterEndState, 5.2f, () =>
		{
			lying = UnityEngine.Object.FindObjectsOfType<CoinCom>().Sum(c => c.gold);
			got = ch.receivedGold;
			Engine.Step();
		});
		Assert.True(lying > 0);
		Assert.Equal(got + lying, ch.receivedGold);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<CoinCom>());
		Assert.Contains("MoPub: interstitial shown: YOUR_INTERSTITIAL_AD_UNIT_ID", log);
		Assert.Equal((got + lying).ToString(), TextOf(End + "Image/RewardNumTxt"));
		Assert.InRange(ChapterCom.chapterProgress, 0.01f, 0.99f);
		// The percentage is progress × 100 rounded to a whole number; for example, 0.456 gives
		// "46" followed by the localized Complete.
		Assert.Equal((ChapterCom.chapterProgress * 100).ToString("#0") + Mgr.localizationMgr.GetStr("Complete"), TextOf(End + "FailedArea/Complete"));
		Assert.Equal("1", TextOf(End + "GameProgress/CurrentLvl/FG/CurrentLvlTxt"));
		Assert.Equal("2", TextOf(End + "GameProgress/NextLvl/FG/NextLvlTxt"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<RibbonCom>());
		// The video rolls x3, x5, x10 or x100 of the reward, by weights 60, 37, 2.9 and 0.1.
		RollNumCom roll = UnityEngine.Object.FindObjectOfType<RollNumCom>();
		// Each option's text is the reward times its multiplier, formatted by GetNumStr.
		Assert.Equal(new[] { 3, 5, 10, 100 }.Select(k => StringUtils.GetNumStr(ch.receivedGold * k)), roll.percents.Select(o => o.txt));
		Assert.Equal(new[] { 60f, 37f, 2.9f, 0.1f }, roll.percents.Select(o => o.percent));
		// Waits for the roller to reach WaitToStop before the video is watched.
		Until(() => roll.currentState == eRollNumState.WaitToStop, 5); // the roller at full speed
		Click(End + "WatchVideoBtn");
		Assert.Contains("MoPub: rewarded video shown: YOUR_REWARDED_VIDEO_AD_UNIT_ID", log);
		// Collect is disabled while the video reward is paid.
		Assert.False(Enabled(End + "CollectBtn"));
		Until(() => Mgr.uiMgr.Get<TapToStartPanel>() != null, 8);
		Assert.Contains(roll.selectedTxt, roll.percents.Select(o => o.txt));
		// Gold becomes the starting 40 plus the rolled amount.
		Assert.Equal(40 + StringUtils.GetNumInt(roll.selectedTxt), Save.gold);
		Assert.Equal(1, Save.currentLevel);
		Assert.Equal(1, Chapter.data.GetId());
		NoExceptions();
	}

	[Fact]
	public void WithoutAdsAHitEndsTheLevelAtOnceWithNoReviveNorVideoReward()
	{
		Boot(Returning());
		// With hasAd off, a hit ends the level within 1 s, the game isn't paused, and neither
		// revive nor video is offered.
		AppStatic.hasAd = false;
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		HoldUntilHit();
		bool offered = false;
		Until(() => ch.GetCurrentState() is ChapterEndState, 1, () => { Touch(360); offered |= Mgr.uiMgr.Get<GameRebornPanel>() != null; });
		Assert.False(offered);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown(End + "WatchVideoBtn"));
		Assert.True(Shown(End + "FailedArea"));
		NoExceptions();
	}

	[Fact]
	public void AWinOnTheLastChapterKeepsItAndAnEmptyRewardShowsZeroButPaysOne()
	{
		Boot(Returning(), 0.5f);
		PlayerInfo p = Returning();
		// The save's level is set to the highest chapter id.
		p.currentLevel = DataExtensions.GetMaxChapterId();
		Boot(p);
		Click(Tap + "TapBtn");
		// Ends the level as a win without playing it.
		Chapter.End(true);
		Engine.Step();
		// On the last chapter both the current and next labels show the same level, and the saved
		// level doesn't move past it.
		Assert.Equal(p.currentLevel.ToString(), TextOf(End + "GameProgress/CurrentLvl/FG/CurrentLvlTxt"));
		Assert.Equal(p.currentLevel.ToString(), TextOf(End + "GameProgress/NextLvl/FG/NextLvlTxt"));
		Assert.Equal(p.currentLevel, Save.currentLevel);
		Assert.Equal("0", TextOf(End + "Image/RewardNumTxt"));
		// A zero reward rolls the bare multipliers instead of the reward times each of them.
		Assert.Equal(new[] { "3", "5", "10", "100" }, UnityEngine.Object.FindObjectOfType<RollNumCom>().percents.Select(o => o.txt));
		Click(End + "CollectBtn");
		Until(() => Mgr.uiMgr.Get<TapToStartPanel>() != null, 5);
		// Collecting the shown 0 still leaves 1 gold in the save.
		Assert.Equal(1, Save.gold);
		Assert.Equal(p.currentLevel, Chapter.data.GetId());
		NoExceptions();
	}

	[Fact]
	public void ADownSwipeFiresTheSkillOnlyOnceTheCooldownIsFullAndPausedTimeIsNotCounted()
	{
		Boot(Returning());
		Click(Tap + "TapBtn");
		ChapterCom ch = Chapter;
		CarCom c = ch.carCom;
		// A slide released on the skill button leaves no swipe behind for the next press.
		Drag(360, 185, 640, 185, 6);
		// Ten frames of holding still at y 1000 must not fire the skill.
		for (int f = 0; f < 10; f++) Touch(360, 1000);
		Assert.IsNotType<NormalCarSkill>(SkillOf(c));
		// Releases the touch and steps a frame, so the swipe below starts from a fresh press.
		Input.SetMouse(new Vector3(360, 1000, 0), false);
		Engine.Step();
		SwipeDown(360);
		Assert.IsType<NormalCarSkill>(SkillOf(c));
		Until(() => !(SkillOf(c) is CarSkill), 4, () => Touch(Steer(ch)));
		float ended = Time.unscaledTime;
		Until(() => Time.unscaledTime - ended > 1.5f, 2, () => Touch(Steer(ch)));
		// About 1.5 s after the skill ended, a swipe must not fire it: the cooldown isn't over.
		SwipeDown(Steer(ch));
		Assert.IsNotType<NormalCarSkill>(SkillOf(c));
		Click(Info + "StopBtn");
		// Two seconds paused, which the cooldown must not count.
		Wait(2);
		Click(Info + "ContinueBtn");
		Until(() => Enabled(Info + "SkillBtn"), 12, () => Touch(Steer(ch)));
		// The button enables one cooldown plus the 2 paused seconds after the skill ended, within
		// 0.1 s.
		Assert.InRange(Time.unscaledTime - ended, c.data.GetSkillCD() + 2, c.data.GetSkillCD() + 2.1f);
		SwipeDown(Steer(ch));
		Assert.IsType<NormalCarSkill>(SkillOf(c));
		NoExceptions();
	}
}
