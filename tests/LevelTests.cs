/*
 * Drives whole levels through the host's text commands and checks the level, the truck, the health
 * and the saved progress after each step. Play or Boot start the app, Run feeds commands such as
 * contact, wait, hold and frames, and Get, Label and Active read scene objects by name. Restart
 * drops objects and the singleton but keeps the saved file, so asserts made after it read what the
 * game saved. Win, Again and DieAfterTheCheckPoint chain these steps so several tests share one
 * road to the score or continue menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A level from its start to its end, and the app's sign-in and Playhaven answers.
/// Level 1 of the example: the truck starts at (0, 1, 0), the check point puts it back at (120, 1, 0).
/// </summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// Level and Car read the singleton on every call, so after a scene reload they return whatever
	/// controllers it holds then.
	/// </summary>
	static LevelController Level { get { return Game.levelController; } }

	static CarController Car { get { return Game.carController; } }

	/// <summary>
	/// Exists searches the scene by name, which is how one-shot sounds named "Audio: ..." and
	/// objects destroyed after a delay are checked.
	/// </summary>
	static bool Exists(string name)
	{
		return Engine.SceneObjects().Any(go => go.name == name);
	}

	/// <summary>The truck crosses the goal; the score menu shows 2 s later.</summary>
	void Win()
	{
		// Waiting 2.1 s instead of exactly 2 s leaves a frame for the score menu to appear.
		Run("contact enter Goal Body", "wait 2.1");
	}

	/// <summary>Retry from the score menu: the level loads again and is put in play.</summary>
	void Again()
	{
		// The 4.2 s wait covers the reload and the countdown; the press and release of RightArrow
		// then move the level from starting to playing.
		Run("press GUI Retry_Button", "wait 4.2", "hold RightArrow", "release RightArrow");
	}

	[Fact]
	public void LevelStartMakesTheChosenTruckWithItsUpgradesThenCountsDownAndWaitsForThePress()
	{
		Boot();
		// Truck 2 with life 3, fuel 2 and power 1, so each upgrade shows in the values checked
		// below.
		Game.indexSelectedCar = 2;
		Game.Car02Life = 3;
		Game.Car02Fuel = 2;
		Game.Car02Power = 1;
		Engine.LoadScene("Level1");
		// At 0.5 s the level is still counting down and the countdown particles have not started;
		// at 1.1 s they play.
		Run("wait 0.5");

		Assert.Equal(LevelController.LevelState.countDown, Level.currentLevelState);
		Assert.False(Get<ParticleSystem>("CountDown").isPlaying);
		Assert.Equal(new Vector3(0, 1, 0), Host.Find("car").transform.position);
		Assert.Equal(CarController.wheelDrive.four, Car.carWheelDrive);
		// Power level 1 adds 10 to 140, fuel level 2 adds 10 to 20, and life level 3 adds 6 to 10,
		// shown as current over maximum, 16/16.
		Assert.Equal(140 + 10, Car.maxTorqueAccelerate);
		Assert.Equal(20 + 10, Car.maxFuel);
		Assert.Equal(10 + 6, Game.healthController.MaxLifePoints);
		Assert.Equal("16/16", Label("LifeLabel"));

		Run("wait 0.6");
		Assert.True(Get<ParticleSystem>("CountDown").isPlaying);
		Run("wait 2");
		Assert.Equal(LevelController.LevelState.starting, Level.currentLevelState);
		Run("hold RightArrow", "wait 1");
		Assert.Equal(LevelController.LevelState.playing, Level.currentLevelState);
		// The timer starts at the press, so one second of play reads 1 within a tolerance of 0.05
		// for frame steps.
		Assert.InRange(Level.PlayingTime, 0.95f, 1.05f);
	}

	[Fact]
	public void DrivingTurnsTheDriveWheelsRaisesTheEngineAndLandingSounds()
	{
		Play();
		Run("hold RightArrow", "wait 1");

		Assert.Equal(CarController.currentCarState.accelerate, Car.carState);
		// Accelerating truck 0 drives only the back wheels, forward torque being negative; the
		// front wheel stays at 0.
		Assert.True(Get<WheelCollider>("ColliderBR").motorTorque < 0);
		Assert.Equal(0, Get<WheelCollider>("ColliderFR").motorTorque);
		Assert.True(Get<AudioSource>("Audio: Engine").pitch > 1.2f);

		Run("release RightArrow", "hold LeftArrow", "frames 30");
		Assert.Equal(CarController.currentCarState.reverse, Car.carState);
		Assert.True(Get<WheelCollider>("ColliderBL").motorTorque > 0);
		// Reversing again after a stop ramps up again from nothing
		Run("wait 5", "release LeftArrow", "frames 1", "hold LeftArrow", "frames 1");
		// After five seconds of reversing and a one-frame release, the torque ramps up from 0, so
		// one frame gives more than 0 but at most a tenth of maxTorqueDecelerate.
		Assert.InRange(Get<WheelCollider>("ColliderBL").motorTorque, 0.001f, Car.maxTorqueDecelerate / 10);

		// With no arrow held but the truck still moving at 3 along x, it is out of control: no
		// drive torque and dust from the back.
		Run("release LeftArrow", "velocity car 3 0 0", "frames 1");
		Assert.Equal(CarController.currentCarState.outOfControl, Car.carState);
		Assert.Equal(0, Get<WheelCollider>("ColliderBR").motorTorque);
		Assert.True(Get<ParticleSystem>("DustBack").enableEmission);

		// A landing after 1.1 s in the air spawns the landing sound.
		Run("air", "wait 1.1", "ground", "frames 1");
		Assert.True(Exists("Audio: Landing"));
	}

	[Fact]
	public void PickUpsAddCoinsNutsStarsFuelAndNitroAndVanish()
	{
		// With the multiplier at 2 a coin counts 10 instead of the 5 seen in the win test.
		Game.X2Multiplier = 2;
		Play();
		Car.CurrentFuel = 3;
		Run("contact enter Coin Body", "contact enter Nut1 Body", "contact enter Star Body", "contact enter FuelPack Body", "contact enter Nitro Body");

		Assert.Equal(10, Level.Coins);
		Assert.Equal(0.85f, Get<AudioSource>("Audio: CoinSound").pitch, 3);
		Assert.Equal(1, Level.PremiumCoins);
		Assert.Equal(1, Level.GoldStars);
		Assert.True(Active("HUDStar1"));
		Assert.False(Active("HUDStar2"));
		// The fuel pack refills from 3 to 20, the fuel truck 0 starts with.
		Assert.Equal(20, Car.CurrentFuel);
		Assert.True(Car.HasNitro);
		Assert.True(Car.myRB.velocity.x > 0);
		Assert.True(Active("NitroSparks"));
		Assert.True(Exists("Audio: NitroBang"));
		// The coin hides its renderer at once and every pick-up is gone within a second.
		Assert.False(Get<Renderer>("Coin").enabled);

		Run("wait 1");
		Assert.False(Exists("Coin") || Exists("Nut1") || Exists("Star") || Exists("FuelPack") || Exists("Nitro"));
	}

	[Fact]
	public void FrontHitCostsLifeBySpeedAndTheDeadPlaneKills()
	{
		Play();
		// At speed 3 a front hit costs 3 of the 10 life points, leaving 7.
		Run("velocity car 3 0 0", "contact enter FrontDetector Enemy");

		Assert.Equal(7, Game.healthController.CurrentLifePoints);
		Assert.Equal("7/10", Label("LifeLabel"));
		Assert.True(Active("LifeBar"));
		Assert.True(Active("FrontDetectorSparks"));

		// The dead plane loses the game whatever life is left.
		Run("contact enter DeadPlane Body");
		Assert.Equal(LevelController.LevelState.loseGame, Level.currentLevelState);
		Assert.True(Get<ParticleSystem>("Explosion").isPlaying);
		Assert.True(Exists("Audio: Explosion"));
	}

	[Fact]
	public void TrackFeaturesBoostCapPushBreakLiftAndMoveTheCamera()
	{
		Play();
		// Staying on the nitro ramp for 0.2 s pushes the speed along x to at least 3.
		Run("contact stay NitroRamp Body", "wait 0.2");
		Assert.True(Car.myRB.velocity.x >= 3);

		// Quicksand caps a speed of 10 at 4.
		Run("velocity car 10 0 0", "contact stay QuickSand Body");
		Assert.Equal(4, Car.myRB.velocity.x);

		Run("contact enter Crate car");
		Assert.True(Get<Rigidbody>("Crate").velocity.x > 0);

		// The tile breaks within 0.6 s: its pieces stop being kinematic.
		Run("contact enter Tile Body", "wait 0.6");
		Assert.False(Get<Rigidbody>("TilePiece1").isKinematic);

		// The elevator rises from between 0 and 1 to between 9 and 10 in one more second.
		Assert.InRange(Host.Find("Elevator").transform.position.y, 0, 1);
		Run("wait 1");
		Assert.InRange(Host.Find("Elevator").transform.position.y, 9, 10);

		float cloud = Host.Find("Cloud1").transform.position.x;
		// Entering the special area moves the clouds and sets the camera offset to 8 up and 20
		// back.
		Run("contact enter SpecialArea Main Camera", "wait 2.1");
		Assert.True(Host.Find("Cloud1").transform.position.x > cloud);
		Vector3 camera = Host.Find("Main Camera").transform.position - Host.Find("car").transform.position;
		Assert.Equal(8, camera.y, 3);
		Assert.Equal(-20, camera.z, 3);
	}

	/// <summary>Reaches the check point with a coin, then falls: the continue menu waits.</summary>
	void DieAfterTheCheckPoint()
	{
		// The coin and the star are picked up before the check point, so the continue test can see
		// that they are kept.
		Play();
		Run("contact enter Coin Body", "contact enter Star Body", "contact enter CheckPoint Body");
		Assert.True(Active("CheckPointLabel"));
		Assert.True(Exists("Audio: CheckPoint"));
		// With the check point passed, falling opens the continue menu instead of the score menu.
		Run("contact enter DeadPlane Body", "wait 2.1");
		Assert.True(Active("ContinueMenu"));
		Assert.False(Active("ScoreMenu"));
	}

	[Fact]
	public void ContinueAfterTheVideoStartsAgainFromTheCheckPointWithBarricadesAndCoins()
	{
		DieAfterTheCheckPoint();
		// The playing time is kept so the timer can be checked to go on from it after continuing.
		float time = Level.PlayingTime;
		Run("press GUI ContinueGame_Button", "wait 1.3");

		Assert.Contains("rewarded video check-point", log.ToString());
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(LevelController.LevelState.countDown, Level.currentLevelState);
		// The truck comes back at the check point with the barricade up, the 5 coins and the star
		// kept.
		Assert.Equal(new Vector3(120, 1, 0), Host.Find("car").transform.position);
		Assert.True(Active("Barricade"));
		Assert.Equal(5, Level.Coins);
		Assert.Equal(1, Level.GoldStars);
		Assert.True(Active("HUDStar1"));
		Assert.False(Active("ContinueMenu"));
		Run("wait 3.1", "hold RightArrow", "wait 1");
		// The timer resumes from the saved time, not from 0: one second of play adds 1 within
		// 0.05.
		Assert.InRange(Level.PlayingTime, time + 0.95f, time + 1.05f);
	}

	[Fact]
	public void DecliningToContinueShowsTheScoreMenuAndKeepsTheCoins()
	{
		DieAfterTheCheckPoint();
		Run("press GUI DeclineContinueGame_Button");

		Assert.False(Active("ContinueMenu"));
		Assert.True(Active("ScoreMenu"));
		Assert.Equal("GAME OVER", Label("ScoreTitle"));
		// Declining adds the 5 coins of the run to the saved total.
		Assert.Equal(5, Game.CoinsEarned);
		Assert.DoesNotContain("rewarded video", log.ToString());
	}

	[Fact]
	public void WinSavesTheBestTimeStarsCoinsNutsAndFlagsAndEverySecondGameShowsAnAd()
	{
		Play();
		Run("contact enter Coin Body", "contact enter Star Body", "contact enter Nut1 Body", "wait 1");
		Win();

		Assert.True(Active("ScoreMenu"));
		Assert.Equal("LEVEL COMPLETE", Label("ScoreTitle"));
		Assert.Equal("5", Label("ScoreCoins"));
		Assert.True(Active("ScoreStar1"));
		// The first win shows no interstitial; the second one below does, so one game in two shows
		// it.
		Assert.DoesNotContain("interstitial ad skipped: score-menu", log.ToString());
		float best = Level.PlayingTime;
		// The coins are collected at the start and the goal is hit after one more second, so the
		// best time is about 1; the 2.1 s waited after the goal is not counted.
		Assert.InRange(best, 1, 1.1f);

		Again();
		Run("wait 2");
		Win();
		Assert.Contains("interstitial ad skipped: score-menu", log.ToString());

		// The values below come from the saved file, since Restart drops the singleton.
		Restart();
		Assert.Equal(best, Game.Level1MaxTime);
		Assert.Equal(1, Game.Level1GoldStars);
		Assert.Equal(5, Game.CoinsEarned);
		Assert.Equal(1, Game.PremiumCoinsEarned);
		// Only Survivor is earned here; the other flags need more than one star, coin or nut, as
		// the achievements test shows.
		Assert.True(Game.Survivor);
		Assert.False(Game.StarsCollector || Game.CoinsCollector || Game.NutsCollector || Game.OutOfFuel);
	}

	[Fact]
	public void RunningOutOfFuelLosesKeepsTheCoinsAndSavesTheFlag()
	{
		Play();
		Run("contact enter Coin Body");
		// Emptying the fuel loses the game within two frames.
		Car.CurrentFuel = 0;
		Run("frames 2");

		Assert.Equal(LevelController.LevelState.loseGame, Level.currentLevelState);
		Assert.True(Game.OutOfFuel);
		Run("wait 2.1");
		Assert.True(Active("ScoreMenu"));
		Assert.Equal("GAME OVER", Label("ScoreTitle"));

		Restart();
		Assert.True(Game.OutOfFuel);
		Assert.Equal(5, Game.CoinsEarned);
		Assert.False(Game.Survivor);
		// A lost game saves no best time.
		Assert.Equal(0, Game.Level1MaxTime);
	}

	[Fact]
	public void PauseStopsTimeAndSoundsResumeRestartsThemAndBackGoesToTheMap()
	{
		Play();
		Run("press GUI EnablePauseMenu_Button");
		float time = Level.PlayingTime;
		Run("wait 1");

		Assert.True(Active("PauseMenu"));
		// With the time scale at 0 the playing time stays where it was while a second passes.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(time, Level.PlayingTime);
		Assert.False(Get<AudioSource>("Audio: Engine").isPlaying);

		Run("press GUI DisablePauseMenu_Button", "frames 1");
		Assert.False(Active("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Level.PlayingTime > time);
		Assert.True(Get<AudioSource>("Audio: Engine").isPlaying);
		// Resuming also restarts the pendulum's sound.
		Assert.True(Get<AudioSource>("Pendulum").isPlaying);

		Run("press GUI EnablePauseMenu_Button", "press GUI BackToMap_Button", "wait 1.2");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		// Leaving for the map from the pause menu puts the time scale back to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RefusedSignInIsSavedAndAFailedPromotionShowsAnAdToAPlayerWhoHasPlayed()
	{
		// A player who has already played gets the ad when the promotion fails.
		Game.PlayerHasPlayed = true;
		Boot();
		// Three frames let the sign-in and promotion answers arrive.
		Run("frames 3");

		Assert.False(Game.GameCenterAuth);
		Assert.Contains("interstitial ad skipped: main-menu", log.ToString());
		Assert.False(Game.ShowingMoreGames);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Restart();
		// The refused attempt is counted once and saved.
		Assert.Equal(1, Game.PlayerConnectionAttemps);
		Assert.False(Game.GameCenterAuth);
	}

	// The rules a level rests on

	[Fact]
	public void ALowerTimeReplacesTheBestButFewerStarsDoNotReplaceMore()
	{
		// A saved best of 100 and 3 stars: the win of about 1 s with one star replaces the time
		// but keeps the 3 stars, and level 1 stays untouched.
		Game.Level2MaxTime = 100;
		Game.Level2GoldStars = 3;
		Play(2);
		Run("contact enter Star Body", "wait 1");
		Win();

		Assert.InRange(Game.Level2MaxTime, 1, 1.1f);
		Assert.Equal(3, Game.Level2GoldStars);
		Assert.Equal(0, Game.Level1MaxTime);
	}

	[Fact]
	public void AchievementsNeedSixStarsInAllOverAHundredCoinsInAGameAndAllTheLevelsNuts()
	{
		// Levels 2 and 3 hold 5 stars, and 500 coins in total show that the coin achievement
		// counts one game only.
		Game.Level2GoldStars = 3;
		Game.Level3GoldStars = 2;
		Game.CoinsEarned = 500;
		Play();
		// 95 plus one coin of 5 makes 100, not over a hundred; no star leaves 5 in all, and one
		// nut of two is not all; no flag is set.
		Level.Coins = 95;
		Run("contact enter Coin Body", "contact enter Nut1 Body");
		Win();
		Assert.False(Game.StarsCollector);
		Assert.False(Game.CoinsCollector);
		Assert.False(Game.NutsCollector);

		Again();
		// 96 plus 5 makes 101, the star brings the total to 6 and both nuts are taken, so all
		// three flags are set.
		Level.Coins = 96;
		Run("contact enter Coin Body", "contact enter Star Body", "contact enter Nut1 Body", "contact enter Nut2 Body");
		Win();
		Assert.True(Game.StarsCollector);
		Assert.True(Game.CoinsCollector);
		Assert.True(Game.NutsCollector);
	}

	[Fact]
	public void HitsCostLifeByTheSpeedClampedToNineAheadAndFiveBehind()
	{
		// Life level 4 adds 8 to 10, giving 18.
		Game.Car00Life = 4;
		Play();
		Assert.Equal(18, Game.healthController.CurrentLifePoints);

		// A speed of 20 is clamped to 9 for a front hit, leaving 9, then to 5 for a back hit,
		// leaving 4; the game goes on.
		Run("velocity car 20 0 0", "contact enter FrontDetector Enemy");
		Assert.Equal(9, Game.healthController.CurrentLifePoints);
		Run("velocity car -20 0 0", "contact enter BackDetector Enemy");
		Assert.Equal(4, Game.healthController.CurrentLifePoints);
		Assert.Equal("4/18", Label("LifeLabel"));
		Assert.Equal(LevelController.LevelState.playing, Level.currentLevelState);
	}

	[Fact]
	public void APendulumHitOnTheTopEmptiesTheLifePushesTheTruckAsideAndLosesTheGame()
	{
		Play();
		Run("contact enter Pendulum Body");

		Assert.Equal(0, Game.healthController.CurrentLifePoints);
		// The hit empties the life, hides the life bar and pushes the truck towards negative z.
		Assert.True(Car.myRB.velocity.z < 0);
		Assert.False(Active("LifeBar"));
		Assert.Equal(LevelController.LevelState.loseGame, Level.currentLevelState);
		Run("wait 2.1");
		Assert.Equal("GAME OVER", Label("ScoreTitle"));
	}

	[Fact]
	public void FuelDropsAUnitEverySecondWhileDrivingAndEveryTwoOutOfControl()
	{
		Play();
		float fuel = Car.CurrentFuel;
		// 4.5 s of driving burns 4 units, one per whole second; 4.5 s out of control burns 2 more,
		// one per two seconds.
		Run("hold RightArrow", "wait 4.5");
		Assert.Equal(fuel - 4, Car.CurrentFuel);
		Run("release RightArrow", "wait 4.5");
		Assert.Equal(fuel - 6, Car.CurrentFuel);
	}

	[Fact]
	public void InTheAirTheArrowsTurnTheTruckInsteadOfTheWheels()
	{
		Play();
		Run("air", "hold RightArrow", "frames 29");
		// The hold frame plus 29 make 30 frames of 1/60 s turning at 20 per second: 10, with no
		// torque on the wheels.
		Assert.Equal(30 * 20 / 60f, Car.myRB.angularVelocity.z, 3);
		Assert.Equal(0, Get<WheelCollider>("ColliderBR").motorTorque);

		Run("release RightArrow", "hold LeftArrow", "frames 59");
		// The release frame, the hold frame and 59 more make 61 frames: the turn runs from +10
		// down to -10, the reverse of the first half second.
		Assert.Equal(-30 * 20 / 60f, Car.myRB.angularVelocity.z, 3);
		Assert.Equal(0, Get<WheelCollider>("ColliderBR").motorTorque);
	}

	static Vector3 CameraOffset()
	{
		return Host.Find("Main Camera").transform.position - Host.Find("car").transform.position;
	}

	[Fact]
	public void TheCameraGlidesBackToIdleThenHalfWayToTheAccelerateOffsetInASecond()
	{
		// After 2.1 s idle the camera sits 12 behind the truck; one second of accelerating takes
		// it half way to an offset of 4 across and 14 behind: 2 and 13.
		Play();
		Run("wait 2.1");
		Assert.Equal(0, CameraOffset().x, 3);
		Assert.Equal(-12, CameraOffset().z, 3);

		Run("hold RightArrow", "wait 1");
		Assert.Equal(2, CameraOffset().x, 1);
		Assert.Equal(-13, CameraOffset().z, 1);
	}

	[Fact]
	public void PlayWaitsForAPressAndTheTimerStartsAtIt()
	{
		// Loaded without Play, the level waits after its countdown: six seconds on, the timer is 0
		// and the fuel unused at 20.
		Boot();
		Engine.LoadScene("Level1");
		Run("wait 6");
		Assert.Equal(LevelController.LevelState.starting, Level.currentLevelState);
		Assert.Equal(0, Level.PlayingTime);
		Assert.Equal(20, Car.CurrentFuel);

		// A touch at (100, 300) counts as the press, and the truck reverses.
		Run("touch 100 300", "wait 1");
		Assert.Equal(LevelController.LevelState.playing, Level.currentLevelState);
		Assert.Equal(CarController.currentCarState.reverse, Car.carState);
		Assert.InRange(Level.PlayingTime, 0.95f, 1.05f);
	}

	[Fact]
	public void ACloudNearTheEndWrapsBackToTheStart()
	{
		Play();

		// Cloud2 starts 5.1 short of the end: it can only be behind its start by wrapping.
		Assert.True(Host.Find("Cloud2").transform.position.x < 289.9f);
	}
}
