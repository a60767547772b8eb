// The level scenes: the level tree and settings, the craft and its rig, the camera and background, the states and their views, and each level's layout.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public partial class Scenes
	{
		public const int StarsLayer = 11, SuperMagnetLayer = 10;
		SSEAtlas _atlas;
		Transform _ui;

		void LevelScene(string sceneName)
		{
			_ui = Common("UI Root");
			LevelSelectManager tree = Levels.Tree(null);
			Level level = Levels.Find(tree, sceneName);
			LevelSettings settings = Add<LevelSettings>("LevelSettings");
			settings.CurrentLevel = level;
			settings.MusicClip = Clip("LevelMusic", 120f);
			settings.IsTutorial = sceneName == "Level1";
			settings.EnergyEnabled = sceneName == "Level2";
			List<LeaderboardId> boards = ((LeaderboardId[])System.Enum.GetValues(typeof(LeaderboardId))).Skip(3).ToList();
			settings.TimeAttackLeaderboard = boards[System.Array.IndexOf(Levels.SceneNames().ToArray(), sceneName) % boards.Count];

			Add<SSEPool>("SSEPool");
			_atlas = Add<SSEAtlas>("LevelAtlas");
			_atlas.Material = new Material(Shader.Find("Sprite")) { name = "LevelAtlas" };
			_atlas.SpriteInfos.Add(new SpriteInfo { IndexInAtlas = 0, Name = "Blank", UV = new Rect(0f, 0f, 0.25f, 0.25f), OriginalWidth = 64, OriginalHeight = 64 });
			for (int i = 0; i < 4; i++)
				_atlas.SpriteInfos.Add(new SpriteInfo { IndexInAtlas = 1 + i, Name = "Frame" + i, UV = new Rect(0.25f * i, 0.75f, 0.25f, 0.25f), OriginalWidth = 64, OriginalHeight = 64 });
			// The atlas textures the resources folder would hold: one for slow devices, one for the rest.
			Resources.Assets["Atlases/LevelSD"] = new Texture2D(1024, 1024) { name = "LevelSD" };
			Resources.Assets["Atlases/LevelHD"] = new Texture2D(2048, 2048) { name = "LevelHD" };
			SSEAtlasSelector selector = Add<SSEAtlasSelector>("AtlasSelector");
			selector.Materials = new[] { _atlas.Material };
			selector.SDAtlasResourcePath = "Atlases/LevelSD";
			selector.HDAtlasResourcePath = "Atlases/LevelHD";

			UFO ufo = Craft(new Vector3(0f, 250f, 0f));
			CameraRig(ufo);
			Add<EnergyManager>("EnergyManager").UsagePerSecond = 25f;
			States();

			if (sceneName == "Level2") Mechanics();
			else if (sceneName == "Level1RightBonus") Generated();
			else Tutorial(sceneName == "Level1");

			Fill(_ui.root.gameObject);
			foreach (GameObject root in new[] { "LevelStates", "UFO", "MainCamera", "Background", "Level" }.Select(GameObject.Find).Where(g => g != null)) Fill(root);
		}

		// ---- pieces ----

		SSESprite Sprite(Transform parent, string name, Vector3 position = default(Vector3))
		{
			SSESprite sprite = Add<SSESprite>(name, parent, position);
			sprite.Atlas = _atlas;
			sprite.Id = "Blank";
			sprite.GetComponent<MeshRenderer>().sharedMaterial = _atlas.Material;
			return sprite;
		}

		SSESpriteAnimation Animated(Transform parent, string name, int frames = 4)
		{
			SSESpriteAnimation anim = Add<SSESpriteAnimation>(name, parent);
			anim.Atlas = _atlas;
			for (int i = 0; i < frames; i++) anim.Frames.Add(new SSESpriteAnimation.Frame { Id = "Frame" + i });
			anim.GetComponent<MeshRenderer>().sharedMaterial = _atlas.Material;
			return anim;
		}

		static T Trigger<T>(string name, Transform parent, Vector3 position, float radius) where T : Component
		{
			T c = Add<T>(name, parent, position);
			SphereCollider sphere = c.GetComponent<SphereCollider>() ?? c.gameObject.AddComponent<SphereCollider>();
			sphere.radius = radius;
			sphere.isTrigger = true;
			return c;
		}

		UFO Craft(Vector3 start)
		{
			GameObject go = Obj("UFO", null, start);
			go.tag = "Ufo";
			go.AddComponent<SphereCollider>().radius = 30f;
			go.AddComponent<Rigidbody>();
			Anim(go, AnimClip("UfoFlyIn", 0.5f));
			UFO ufo = go.AddComponent<UFO>();
			ufo.SpeedLowerLimit = 300f;
			ufo.SpeedUpperLimit = 450f;
			ufo.WantedDistanceToPlanet = 50f;
			ufo.ScaryDistance = 150f;
			ufo.SpeedChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 0.5f);
			ufo.SpeedIncreaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			Transform rotation = Obj("RotationParent", Obj("Parent", go.transform).transform).transform;
			Obj("KeyHolder", rotation);
			ufo.KeyHolder1 = Obj("KeyHolder1", rotation, new Vector3(-60f, 0f, 0f)).transform;
			ufo.KeyHolder2 = Obj("KeyHolder2", rotation, new Vector3(-90f, 0f, 0f)).transform;
			ufo.KeyHolder3 = Obj("KeyHolder3", rotation, new Vector3(-120f, 0f, 0f)).transform;
			ufo.ChangeDirections = new[] { rotation };
			// The craft's graphics bob while it floats free.
			Transform graphics = Obj("Graphics", go.transform).transform;
			graphics.gameObject.AddComponent<Wobble>();

			Spaceship ship = Add<Spaceship>("Spaceship", graphics);
			ship.IdleSprite = Sprite(ship.transform, "Idle");
			ship.FlyingAnim = Animated(ship.transform, "Flying");
			ship.OutOfEnergySprite = Sprite(ship.transform, "OutOfEnergy");
			ship.CrashedSprite = Sprite(ship.transform, "Crashed");
			ship.RedLight = Sprite(ship.transform, "RedLight");
			ship.OtherSpaceshipParts = new[] { Sprite(ship.transform, "Hull") };
			ship.CharacterCrying = Animated(ship.transform, "CharacterCrying");
			ship.CrashSmokinParticles = Add<ParticleSystem>("CrashSmoke", ship.transform);
			ship.CrashPoefParticles = Add<ParticleSystem>("CrashPoef", ship.transform);
			ship.CrashDebrisAnimation = Anim(Obj("CrashDebris", ship.transform), AnimClip("CrashDebris", 1f));

			Character pilot = Add<Character>("Character", graphics);
			pilot.Idle = Animated(pilot.transform, "Idle");
			pilot.FlyingHappy = Animated(pilot.transform, "FlyingHappy");
			pilot.MagnetActive = Animated(pilot.transform, "MagnetActive");
			pilot.CrashingScream = Animated(pilot.transform, "CrashingScream");
			pilot.Crying = Animated(pilot.transform, "Crying");
			ufo.MagnetActiveParticles = Add<ParticleSystem>("MagnetParticles", go.transform);

			SuperMagnet magnet = Add<SuperMagnet>("SuperMagnet", go.transform);
			magnet.gameObject.layer = SuperMagnetLayer;
			magnet.GetComponent<SphereCollider>().radius = 600f;
			magnet.GetComponent<SphereCollider>().isTrigger = true;
			magnet.SuperMagnetPopAnimation = Anim(Obj("MagnetPop", magnet.transform), AnimClip("SuperMagnetActivate", 0.3f));
			magnet.Particles = Add<ParticleSystem>("MagnetPopParticles", magnet.transform);
			for (int layer = 0; layer < 32; layer++)
				if (layer != StarsLayer) Physics.IgnoreLayerCollision(SuperMagnetLayer, layer);

			MagnetLookAt arm = Add<MagnetLookAt>("MagnetArm", go.transform);
			arm.Arm = Add<LookAtTarget>("Arm", arm.transform);
			arm.Magnet = Add<LookAtTarget>("Magnet", arm.transform);
			arm.Arm.Parent = arm.Magnet.Parent = go.transform;
			arm.ArmLockLookAt = Obj("ArmLock", go.transform, new Vector3(0f, -50f, 0f)).transform;
			Add<MagnetFeedbackPositioner>("MagnetFeedback", null, start + new Vector3(0f, 60f, 0f)).Target = go.transform;

			Trail trail = Add<Trail>("Trail");
			Material trailMaterial = new Material(Shader.Find("Trail")) { name = "Trail" };
			trailMaterial.SetFloat("_AddHue", 0f);
			for (int i = 0; i < 2; i++) Add<TrailRenderer>("Trail" + i, trail.transform).sharedMaterial = trailMaterial;
			trail.gameObject.AddComponent<FollowTarget>().Target = go.transform;
			return ufo;
		}

		void CameraRig(UFO ufo)
		{
			GameObject cam = Obj("MainCamera", null, new Vector3(0f, 0f, -1000f));
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographicSize = 1024f;
			FreeFollowCamera follow = cam.AddComponent<FreeFollowCamera>();
			BoxCollider galaxy = Add<BoxCollider>("GalaxyBoundery", null, new Vector3(0f, 0f, 0f));
			galaxy.center = new Vector3(1500f, 0f, 0f);
			galaxy.size = new Vector3(12000f, 8000f, 1f);
			follow.GalaxyBoundery = galaxy;
			follow.FlyOverStart = Obj("FlyOverStart", null, new Vector3(3000f, 0f, 0f)).transform;
			follow.FlyOverDuration = 1f;

			GameObject background = Obj("Background");
			Camera parallaxCam = Add<Camera>("ParallaxCamera", background.transform);
			parallaxCam.gameObject.AddComponent<Parallax2D>().Target = cam.GetComponent<Camera>();
			Add<ParallaxElement>("FarStars", background.transform).Target = cam.transform;
			MoveClouds clouds = Add<MoveClouds>("Clouds", background.transform);
			clouds.CloudsMaterial = new Material(Shader.Find("Clouds")) { name = "Clouds" };
			clouds.Speed = 0.1f;
			MeshRenderer galaxyRenderer = Add<MeshRenderer>("Galaxy", background.transform);
			galaxyRenderer.sharedMaterial = new Material(Shader.Find("Galaxy")) { name = "Galaxy" };
			// The galaxy drifts slowly right and scrolls with the camera.
			MoveGalaxy moveGalaxy = galaxyRenderer.gameObject.AddComponent<MoveGalaxy>();
			Set(moveGalaxy, "BaseSpeed", 0.02f); Set(moveGalaxy, "BaseHorizontalMovement", 0.1f);
			Add<GalaxyManager>("GalaxyManager", background.transform).Galaxy = galaxyRenderer;
			Add<ParticleSystem>("SpaceDust", background.transform).gameObject.AddComponent<ParalaxParticles>();

			GoFasterStripes stripes = Add<GoFasterStripes>("GoFasterStripes", cam.transform);
			for (int i = 0; i < 3; i++) Sprite(stripes.transform, "Stripe" + i, new Vector3(0f, 1000f * i, 0f));
			StarCollectedPool pool = Add<StarCollectedPool>("StarCollectedPool");
			for (int i = 0; i < 4; i++)
			{
				StarCollectedItem item = Add<StarCollectedItem>("StarCollected" + i, pool.transform);
				Animated(item.transform, "Sparkle");
				Anim(Obj("Ring", item.transform), AnimClip("Collect_Ring", 0.4f));
				Sprite(item.transform, "Star");
			}

			CinematicManager cinema = Add<CinematicManager>("Letterbox", _ui);
			cinema.Top = Tween<TweenRelativeSize>(Add<UIStretch>("TopBar", cinema.transform).gameObject, 0.5f);
			cinema.Bottom = Tween<TweenRelativeSize>(Add<UIStretch>("BottomBar", cinema.transform).gameObject, 0.5f);
			cinema.Top.to = cinema.Bottom.to = new Vector2(1f, 0.1f);
			cinema.Top.from = cinema.Bottom.from = new Vector2(1f, 0f);
			cinema.AlphaTweenTop = Tween<TweenAlpha>(Add<UISprite>("TopBarSprite", cinema.Top.transform).gameObject, 0.5f);
			cinema.AlphaTweenBottom = Tween<TweenAlpha>(Add<UISprite>("BottomBarSprite", cinema.Bottom.transform).gameObject, 0.5f);
			cinema.AlphaTweenTop.from = cinema.AlphaTweenBottom.from = 0f;
			Add<FPS>("FPS", _ui)._localGuiText = Label("FPSLabel", _ui, "");
			Add<TimeManager>("TimeManager", _ui).TimeLabel = Label("TimeLabel", _ui, "");
			cam.AddComponent<FramerateIndependent>();
			// The minimap: a camera whose viewport follows two corners in the world.
			UIViewport minimap = Add<UIViewport>("MinimapCamera", background.transform);
			minimap.sourceCamera = cam.GetComponent<Camera>();
			minimap.topLeft = Obj("MinimapTopLeft", null, new Vector3(-1000f, 500f, 0f)).transform;
			minimap.bottomRight = Obj("MinimapBottomRight", null, new Vector3(-600f, 250f, 0f)).transform;
		}

		void States()
		{
			FiniteStateMachine fsm = Add<FiniteStateMachine>("LevelStates");
			AdventureStartState start = Add<AdventureStartState>("AdventureStartState", fsm.transform);
			AdventureState adventure = Add<AdventureState>("AdventureState", fsm.transform);
			AdventureFinishedState finished = Add<AdventureFinishedState>("AdventureFinishedState", fsm.transform);
			PauseState pause = Add<PauseState>("PauseState", fsm.transform);
			TimeAttackState timeAttack = Add<TimeAttackState>("TimeAttackState", fsm.transform);
			TimeAttackFinishedState timeAttackFinished = Add<TimeAttackFinishedState>("TimeAttackFinishedState", fsm.transform);
			fsm.StartState = start;
			start.UfoFlyInSound = Clip("UfoFlyIn");

			AdventureStartView startView = Add<AdventureStartView>("AdventureStartView", _ui);
			startView.State = start;
			start.View = startView;
			startView.LevelNameLabel = Label("LevelName", startView.transform, "");
			startView.LevelNameTween = Tween<TweenScale>(startView.LevelNameLabel.gameObject, 1f);
			startView.BGTween = Tween<TweenAlpha>(Add<UISprite>("IntroBackground", startView.transform).gameObject, 0.5f);

			AdventureView view = Add<AdventureView>("AdventureView", _ui);
			view.State = adventure;
			adventure.View = view;
			view.ScoreLabel = Label("Score", view.transform, "");
			view.BestScoreLabel = Label("BestScore", view.transform, "");
			view.EnergyBar = Obj("EnergyBar", view.transform);
			view.EnergyLevel = Add<UISlider>("EnergyLevel", view.EnergyBar.transform);
			view.EnergyLowBackground = Add<UISprite>("EnergyLow", view.EnergyBar.transform);
			view.EnergyLowTween = Tween<TweenAlpha>(view.EnergyLowBackground.gameObject, 0.3f);
			view.EnergyChargingBackground = Add<UISprite>("EnergyCharging", view.EnergyBar.transform);
			view.EnergyChargingTween = Tween<TweenAlpha>(view.EnergyChargingBackground.gameObject, 0.3f);
			view.PowerUpTable = Add<UITable>("PowerUps", view.transform);
			view.Multiplier2x = Label("Multiplier2x", view.PowerUpTable.transform, "x2").gameObject;
			view.Multiplier4x = Label("Multiplier4x", view.PowerUpTable.transform, "x4").gameObject;
			view.Multiplier6x = Label("Multiplier6x", view.PowerUpTable.transform, "x6").gameObject;
			view.Multiplier8x = Label("Multiplier8x", view.PowerUpTable.transform, "x8").gameObject;
			view.HUDOrbs = new UICodeCheckbox[3];
			view.OrbAnimation = new OrbCollectedAnimation[3];
			for (int i = 0; i < 3; i++)
			{
				view.HUDOrbs[i] = Orb(view.transform, "HUDOrb" + (i + 1));
				view.HUDOrbs[i].FilledSprite.spriteName = "Orb" + (i + 1);
				view.OrbAnimation[i] = Add<OrbCollectedAnimation>("OrbAnimation" + (i + 1), view.transform);
				view.OrbAnimation[i].MoveDuration = 0.5f;
			}

			AdventureFinishedView finishedView = Add<AdventureFinishedView>("AdventureFinishedView", _ui);
			finishedView.State = finished;
			finished.View = finishedView;
			finished.FinishMusic = Clip("FinishMusic", 60f);
			finishedView.Score = Label("ResultScore", finishedView.transform, "");
			finishedView.DiamondsLabel = Label("ResultDiamonds", finishedView.transform, "");
			finishedView.HighscoreSprite = Add<UISprite>("HighscoreBadge", finishedView.transform);
			finishedView.HighscoreSprite.spriteName = "NEW HIGHSCORE";
			finishedView.ScoreCounterDuration = 1f;
			finishedView.Orb1 = ResultOrb(finishedView.transform, "ResultOrb1");
			finishedView.Orb2 = ResultOrb(finishedView.transform, "ResultOrb2");
			finishedView.Orb3 = ResultOrb(finishedView.transform, "ResultOrb3");
			finishedView.SocialGrid = Add<UIGrid>("SocialGrid", finishedView.transform);
			finishedView.GameCenterButton = Label("LeaderboardButton", finishedView.SocialGrid.transform, "LEADERBOARD").gameObject;
			finishedView.VideoButton = Label("VideoButton", finishedView.SocialGrid.transform, "VIDEO").gameObject;
			Label("ContinueButton", finishedView.transform, "CONTINUE");
			Label("RestartButton", finishedView.transform, "RESTART");
			Label("MenuButton", finishedView.transform, "MENU");

			PauseView pauseView = Add<PauseView>("PauseView", _ui);
			Set(pauseView, "State", pause);
			pause.View = pauseView;
			Set(pauseView, "ScoreLabel", Label("PauseScore", pauseView.transform, ""));
			Set(pauseView, "LevelLabel", Label("PauseLevel", pauseView.transform, ""));
			UILabel count = Label("PauseCountdown", pauseView.transform, "");
			count.gameObject.AddComponent<TweenScale>().enabled = false;
			Set(pauseView, "Count321Label", count);
			Label("ResumeButton", pauseView.transform, "RESUME");
			Label("PauseRestartButton", pauseView.transform, "RESTART");
			Label("LevelSelectButton", pauseView.transform, "LEVEL SELECT");
			Label("PauseMenuButton", pauseView.transform, "MENU");

			TimeAttackView timeView = Add<TimeAttackView>("TimeAttackView", _ui);
			timeView.State = timeAttack;
			timeAttack.View = timeView;
			timeView.ScoreLabel = Label("Time", timeView.transform, "");
			timeView.BestScoreLabel = Label("BestTime", timeView.transform, "");
			timeView.Count321Label = Label("Countdown", timeView.transform, "");
			timeView.Count321Label.gameObject.AddComponent<TweenScale>().enabled = false;

			TimeAttackFinishedView timeFinishedView = Add<TimeAttackFinishedView>("TimeAttackFinishedView", _ui);
			timeFinishedView.State = timeAttackFinished;
			timeAttackFinished.View = timeFinishedView;
			timeAttackFinished.FinishMusic = Clip("FinishMusic", 60f);
			timeFinishedView.Score = Label("ResultTime", timeFinishedView.transform, "");
			timeFinishedView.DiamondsLabel = Label("ResultDiamonds", timeFinishedView.transform, "");
			timeFinishedView.HighscoreSprite = Add<UISprite>("BestTimeBadge", timeFinishedView.transform);
			timeFinishedView.HighscoreSprite.spriteName = "NEW BEST TIME";
			timeFinishedView.ScoreCounterDuration = 1f;
			timeFinishedView.SocialGrid = Add<UIGrid>("SocialGrid", timeFinishedView.transform);
			timeFinishedView.GameCenterButton = Label("LeaderboardButton", timeFinishedView.SocialGrid.transform, "LEADERBOARD").gameObject;
			Label("ContinueButton", timeFinishedView.transform, "CONTINUE");
			Label("RestartButton", timeFinishedView.transform, "RESTART");
			Label("MenuButton", timeFinishedView.transform, "MENU");
		}

		static UICheckbox ResultOrb(Transform parent, string name)
		{
			UICheckbox box = Add<UICheckbox>(name, parent);
			box.checkSprite = Add<UISprite>("Check", box.transform);
			box.checkSprite.gameObject.AddComponent<TweenColor>().enabled = false;
			return box;
		}

		// ---- level contents ----

		// A planet and its atmosphere; the atmosphere is made first, so that it has started when the
		// planet's Start shows or hides it.
		T Planet<T>(Transform level, string name, Vector3 position, float radius = 100f, float atmosphere = 300f) where T : PlanetBase
		{
			GameObject go = Obj(name, level, position);
			AnimatedAtmosphere atmo = Trigger<AnimatedAtmosphere>("Atmosphere", go.transform, Vector3.zero, atmosphere);
			Rings(atmo);
			Sprite(go.transform, "PlanetSprite");
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.radius = radius;
			sphere.isTrigger = true;
			return go.AddComponent<T>();
		}

		void Rings(AnimatedAtmosphere atmo)
		{
			atmo.OuterRingSprite = Sprite(atmo.transform, "OuterRing");
			atmo.InnerRingSprite1 = Sprite(atmo.transform, "InnerRingSprite1");
			atmo.InnerRingSprite2 = Sprite(atmo.transform, "InnerRingSprite2");
			atmo.InnerRing1 = Anim(Obj("InnerRing1", atmo.transform), AnimClip("Ring", 1f));
			atmo.InnerRing2 = Anim(Obj("InnerRing2", atmo.transform), AnimClip("Ring", 1f));
		}

		StarPickup Star(Transform level, Vector3 position)
		{
			StarPickup star = Trigger<StarPickup>("Star", level, position, 40f);
			star.gameObject.layer = StarsLayer;
			star.Points = 10;
			star.ShrinkCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
			SSESpriteAnimation sprite = star.gameObject.AddComponent<SSESpriteAnimation>();
			sprite.Atlas = _atlas;
			sprite.Frames.Add(new SSESpriteAnimation.Frame { Id = "Blank" });
			return star;
		}

		void Diamond(Transform level, Vector3 position)
		{
			DiamondPickup diamond = Trigger<DiamondPickup>("Diamond", level, position, 40f);
			diamond.Points = 50;
			diamond.Sparkle = Obj("Sparkle", diamond.transform).transform;
			diamond.SparkleAnimation = Anim(diamond.Sparkle.gameObject, AnimClip("Sparkle", 0.5f));
			diamond.SparklePositions = new[] { Obj("SparklePosition", diamond.transform).transform };
			diamond.Shine = Animated(diamond.transform, "Shine");
		}

		void Orbs(Transform level, params Vector3[] positions)
		{
			for (int i = 0; i < positions.Length; i++)
			{
				CollectablePickup orb = Trigger<CollectablePickup>("Orb" + (i + 1), level, positions[i], 40f);
				orb.Id = (OrbId)i;
				orb.Points = 100;
				SSESprite sprite = orb.gameObject.AddComponent<SSESprite>();
				sprite.Atlas = _atlas;
				sprite.Id = "Blank";
				orb.Particles = new[] { Sprite(orb.transform, "Particle1").transform, Sprite(orb.transform, "Particle2").transform };
			}
		}

		T PowerUp<T>(Transform level, string name, Vector3 position) where T : PowerUpBase
		{
			T power = Trigger<T>(name, level, position, 40f);
			SSESprite sprite = power.gameObject.AddComponent<SSESprite>();
			sprite.Atlas = _atlas;
			sprite.Id = "Blank";
			power.Duration = 2f;
			return power;
		}

		Finish Exit(Transform level, string name, Vector3 position, LevelType type)
		{
			Finish finish = Add<Finish>(name, level, position);
			BoxCollider box = finish.GetComponent<BoxCollider>();
			box.size = new Vector3(100f, 1200f, 200f);
			box.isTrigger = true;
			finish.FinishType = type;
			return finish;
		}

		// Level 1, the tutorial: hold to grab the first planet, release to fly off to the right
		// over the stars, the multiplier, the diamond and the orbs to the finish. A right-bonus exit
		// lies below the start planet.
		void Tutorial(bool withHint)
		{
			Transform level = Obj("Level").transform;
			Planet<PlanetBase>(level, "StartPlanet", Vector3.zero);
			PowerUp<MultiplierPowerUp>(level, "Multiplier", new Vector3(450f, 250f, 0f));
			for (int i = 0; i < 6; i++) Star(level, new Vector3(600f + 200f * i, 250f, 0f));
			Diamond(level, new Vector3(1800f, 250f, 0f));
			Orbs(level, new Vector3(1900f, 250f, 0f), new Vector3(2000f, 250f, 0f), new Vector3(2100f, 250f, 0f));
			Planet<PlanetBase>(level, "SecondPlanet", new Vector3(2400f, -50f, 0f));
			Exit(level, "Finish", new Vector3(3200f, 250f, 0f), LevelType.Normal);
			Exit(level, "BonusExit", new Vector3(0f, -900f, 0f), LevelType.RightBonus).GetComponent<BoxCollider>().size = new Vector3(1200f, 100f, 200f);
			if (!withHint) return;
			// Its own root: in time attack it switches its whole root off.
			FingerTutorial hint = Add<FingerTutorial>("FingerTutorial");
			hint.FingerAnim = Anim(Obj("Finger", hint.transform), AnimClip("TouchMe", 1f));
			WidgetAlpha finger = Label("FingerHint", hint.transform, "HOLD").gameObject.AddComponent<WidgetAlpha>();
			finger.widget = finger.GetComponent<UILabel>();
			hint.AllSprites = new[] { finger };
			UISprite ring = Add<UISprite>("FingerRing", hint.transform);
			FingerRingHit ringHit = ring.gameObject.AddComponent<FingerRingHit>();
			ringHit.MinScale = 1f;
			ringHit.MaxScale = 300f;
		}

		// Level 2, the mechanics. Lane 1 runs right from the start planet (hold one orbit to drain
		// the energy, release at the top): super magnet and stars, arrow, a jigsaw piece, a key for
		// the lock in the wall, a portal. Lane 2 runs right from the portal's exit: multiplier, then a
		// fluffy asteroid that throws the craft down-left onto lane 3, where a bumper throws it right
		// onto lane 4: the energy planet and the finish. A bounce planet lies below the start planet.
		void Mechanics()
		{
			Transform level = Obj("Level").transform;
			Planet<PlanetBase>(level, "StartPlanet", Vector3.zero);
			UFO ufo = Object.FindObjectsOfType<UFO>().First();
			PowerUp<SuperMagnetPowerUp>(level, "SuperMagnetPowerUp", new Vector3(500f, 250f, 0f));
			for (int i = 0; i < 3; i++) Star(level, new Vector3(800f + 200f * i, 250f, 0f));
			ArrowPowerUp arrow = PowerUp<ArrowPowerUp>(level, "ArrowPowerUp", new Vector3(1500f, 250f, 0f));
			arrow.UFOArrowHolder = ufo.transform.Find("Parent/RotationParent");
			arrow.Hue = 0.5f;

			JigsawPlanet jigsaw = Planet<JigsawPlanet>(level, "JigsawPlanet", new Vector3(1800f, 1100f, 0f));
			jigsaw.Empty = Sprite(jigsaw.transform, "Empty");
			jigsaw.AtmosphereAnimation = Anim(Obj("AtmosphereAnimation", jigsaw.transform), AnimClip("AtmosphereGrow", 0.5f));
			JigsawPiece piece = Trigger<JigsawPiece>("JigsawPiece", level, new Vector3(1800f, 250f, 0f), 40f);
			piece.Parent = jigsaw;
			piece.Position = JigsawPieceLocation.Left;
			Add<ParticleSystem>("PieceTrail", piece.transform);
			Anim(piece.gameObject, AnimClip("PieceSetIn", 0.3f));
			jigsaw.Pieces = new[] { new JPP { Location = JigsawPieceLocation.Left, Piece = piece, Position = Obj("LeftSlot", jigsaw.transform, new Vector3(-50f, 0f, 0f)).transform } };

			Lock lockInWall = Trigger<Lock>("Lock", level, new Vector3(2900f, 250f, 0f), 60f);
			Obj("KeyPosition", lockInWall.transform, new Vector3(-60f, 0f, 0f));
			Anim(lockInWall.gameObject, AnimClip("LockOpen", 0.3f));
			lockInWall.Wall = Obj("Wall", level, new Vector3(2950f, 250f, 0f));
			Anim(Obj("WallAnimation", lockInWall.Wall.transform), AnimClip("WallOpen", 0.5f));
			KeyLockWall wall = lockInWall.Wall.AddComponent<KeyLockWall>();
			wall.Wall = Sprite(lockInWall.Wall.transform, "WallSprite");
			wall.Lock = Sprite(lockInWall.transform, "LockSprite");
			Key key = Trigger<Key>("Key", level, new Vector3(2100f, 250f, 0f), 40f);
			wall.Key = Sprite(key.transform, "KeySprite");
			Anim(Obj("KeyTurn", key.transform), AnimClip("KeyTurn", 0.4f));
			key.Lock = lockInWall;
			key.TravelSpeed = 2000f;
			key.NeededDistanceToLock = 800f;
			lockInWall.Key = key;

			Portal entry = Trigger<Portal>("PortalIn", level, new Vector3(3400f, 250f, 0f), 60f);
			Portal exit = Trigger<Portal>("PortalOut", level, new Vector3(3400f, -2500f, 0f), 60f);
			entry.Exit = exit;
			exit.Exit = entry;
			entry.ExitPosition = Obj("ExitPosition", entry.transform, new Vector3(100f, 0f, 0f)).transform;
			exit.ExitPosition = Obj("ExitPosition", exit.transform, new Vector3(100f, 0f, 0f)).transform;

			PowerUp<MultiplierPowerUp>(level, "Multiplier", new Vector3(3800f, -2500f, 0f));
			// Each thrower mirrors the craft's heading about its surface's normal where it is hit.
			Vector3 downLeft = new Vector3(-1f, -1f, 0f).normalized;
			Vector3 hitFluffy = new Vector3(4400f, -2500f, 0f), hitBumper = hitFluffy + downLeft * 800f;
			Planet<FluffyAsteroid>(level, "FluffyAsteroid", hitFluffy - (downLeft - Vector3.right).normalized * 230f, 200f, 200f).transform.Find("Atmosphere").gameObject.SetActive(false);
			BumperPlanet bumper = Planet<BumperPlanet>(level, "BumperPlanet", hitBumper - (Vector3.right - downLeft).normalized * 230f, 200f, 400f);
			bumper.Shake = Anim(Obj("Shake", bumper.transform), AnimClip("Shake", 0.3f));
			bumper.ItemsToDeploy = new[] { Star(level, hitBumper + new Vector3(-600f, 300f, 0f)).gameObject };

			GameObject energyPlanet = Obj("EnergyPlanet", level, hitBumper + new Vector3(1000f, 150f, 0f));
			EnergyAtmosphere energy = Trigger<EnergyAtmosphere>("Atmosphere", energyPlanet.transform, Vector3.zero, 300f);
			Rings(energy);
			energy.Planet = Sprite(energyPlanet.transform, "EnergyPlanetSprite");
			Trigger<PlanetBase>("EnergyPlanetCore", energyPlanet.transform, Vector3.zero, 100f);
			energy.EnergyPerSecond = 60f;
			Exit(level, "Finish", new Vector3(hitBumper.x + 2200f, hitBumper.y, 0f), LevelType.Normal).GetComponent<BoxCollider>().size = new Vector3(100f, 3000f, 200f);

			Planet<BouncePlanet>(level, "BouncePlanet", new Vector3(250f, -900f, 0f), 100f, 150f);
		}

		// The bonus level off level 1: a box ringed with rocks and planets that do not overlap.
		void Generated()
		{
			Transform level = Obj("Level").transform;
			Planet<PlanetBase>(level, "StartPlanet", Vector3.zero);
			GenerateLevel generate = Add<GenerateLevel>("GenerateLevel", level);
			generate.Box = new Rect(-1000f, -1500f, 5000f, 3000f);
			generate.RockBorderSize = 200f;
			generate.NumberOfPlanets = 4;
			generate.GalaxyBoundery = Object.FindObjectsOfType<BoxCollider>().First(b => b.name == "GalaxyBoundery");
			generate.RockPrefabs = new[] { Prefab("Rock", go => { SphereCollider c = go.AddComponent<SphereCollider>(); c.radius = 100f; go.AddComponent<PlanetBase>(); }) };
			generate.PlanetPrefabs = Prefab("GeneratedPlanet", go =>
			{
				GameObject planet = Obj("Planet", go.transform);
				planet.AddComponent<SphereCollider>().radius = 100f;
				planet.AddComponent<PlanetBase>();
				Rings(Trigger<AnimatedAtmosphere>("Atmosphere", planet.transform, Vector3.zero, 300f));
			});
			Exit(level, "Finish", new Vector3(3500f, 250f, 0f), LevelType.Normal);
		}
	}
}
