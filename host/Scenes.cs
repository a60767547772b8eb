// The scenes' content: for each scene name, the objects, components and inspector values the scene would hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public partial class Scenes
	{
		/// <summary>
		/// The cullingMask built from this layer is 1 &lt;&lt; 8 = 256, so the GUI camera draws
		/// only layer 8.
		/// </summary>
		public const int GuiLayer = 8;
		/// <summary>
		/// Maps each scene name to its builder. Level scenes are added after the fixed ones, so a
		/// level scene with a fixed scene's name would replace that builder.
		/// </summary>
		readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		/// <summary>
		/// Prefabs built once in the constructor and shared by every scene built afterwards.
		/// </summary>
		GameObject _managers, _stars;

		public Scenes()
		{
			_builders["Splash"] = Splash;
			_builders["Loading"] = Loading;
			_builders["Menu"] = Menu;
			_builders["Credits"] = Credits;
			_builders["LevelSelect"] = LevelSelect;
			_builders["IK"] = IK;
			foreach (string scene in Levels.SceneNames())
			{
				// Each lambda captures its own copy of the name, so each one builds its own scene.
				string name = scene;
				_builders[name] = () => LevelScene(name);
			}
			_managers = Prefab("Managers", go =>
			{
				go.AddComponent<SettingsManager>();
				go.AddComponent<AudioManager>();
				go.AddComponent<SocialManager>();
				go.AddComponent<ScoreManager>();
				// The achievement manager gets its unlock sound from here.
				Set(go.AddComponent<AchievementManager>(), "AchievementSound", Clip("AchievementUnlocked"));
				go.AddComponent<IAPManager>();
			});
			// The stars prefab carries a ParticleSystem and is used as a background prefab by the
			// level select and mode states.
			_stars = Prefab("GUICameraParticleStars", go => go.AddComponent<ParticleSystem>());
		}

		/// <summary>What builds the scene of that name; null when the game has no such scene.</summary>
		public Action Builder(string scene)
		{
			// For an unknown name the lookup fails, and the method returns null without building
			// anything.
			Action build;
			if (!_builders.TryGetValue(scene, out build)) return null;
			// Nothing is built until the returned action runs. The layer pass inside it runs only
			// after build, so it also covers objects the builder created.
			return () =>
			{
				build();
				// Everything under the GUI camera is on the GUI layer, as NGUI's widgets are.
				foreach (UICamera gui in UnityEngine.Object.FindObjectsOfType<UICamera>())
					foreach (Transform t in gui.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = GuiLayer;
			};
		}

		// Every scene: the managers kept across scenes, the game and scene managers, the GUI camera.
		Transform Common(string rootName)
		{
			// ThereCanBeOnlyOne is given the managers prefab in every scene.
			Set(Add<ThereCanBeOnlyOne>("ThereCanBeOnlyOne"), "Prefab", _managers);
			GameObject game = Obj("GameManager");
			game.AddComponent<GameManager>();
			game.AddComponent<SceneManager>();
			// The camera is on the GUI layer itself and draws only that layer.
			Camera gui = Add<Camera>("GUICamera");
			gui.gameObject.layer = GuiLayer;
			gui.cullingMask = 1 << GuiLayer;
			gui.orthographicSize = 1f;
			gui.gameObject.AddComponent<UICamera>();
			// UI Root is placed under the camera, and its transform is returned as the parent for
			// the scene's widgets.
			UIRoot root = Add<UIRoot>(rootName, gui.transform);
			root.gameObject.layer = GuiLayer;
			return root.transform;
		}

		void Splash()
		{
			Common("UI Root");
			Set(Add<SplashScreenFlow>("SplashScreenFlow"), "Background", Obj("SplashBackground"));
		}

		void Loading()
		{
			Common("UI Root");
			Add<Loader>("Loader");
			// A null parent leaves the label outside UI Root.
			Label("LoadingLabel", null, "LOADING");
		}

		void Credits()
		{
			Transform ui = Common("UI Root");
			CreditsScreenFlow flow = Add<CreditsScreenFlow>("CreditsScreenFlow", ui);
			// The credits start low on the screen and scroll up and off it.
			flow.PanelToScroll = Obj("CreditsPanel", ui, new Vector3(0f, -300f, 0f)).transform;
			Label("CreditsTitle", flow.PanelToScroll, "CREDITS");
			// The second line sits 60 units below the title.
			Label("CreditsLine", flow.PanelToScroll, "THANKS FOR PLAYING").transform.localPosition = new Vector3(0f, -60f, 0f);
			// The scroll takes 4 seconds over a distance of 1000, then the flow waits 1 second
			// before going to the menu.
			flow.ScrollDuration = 4f;
			flow.EndDistance = 1000f;
			flow.WaitTimeBeforeGoingToMenu = 1f;
			flow.CreditsMusic = Clip("CreditsMusic", 90f);
		}

		void Menu()
		{
			Transform ui = Common("UI Root");
			Levels.Tree(null);
			FiniteStateMachine fsm = Add<FiniteStateMachine>("MenuStates");
			MainState main = Add<MainState>("MainState", fsm.transform);
			ModeState mode = Add<ModeState>("ModeState", fsm.transform);
			OptionsState options = Add<OptionsState>("OptionsState", fsm.transform);
			OtherGamesState other = Add<OtherGamesState>("OtherGamesState", fsm.transform);
			fsm.StartState = main;

			// The menu slides left, right or down to the other screens while the planet changes colour.
			// The screens sit side by side, a screen apart: the modes to the left, the options to the
			// right, the other games above; the slider brings one to the middle.
			GameObject slider = Obj("MenuSlider", ui);
			// Three position tweens share the slider object, each lasting 0.4 seconds.
			TweenPosition toLeft = Tween<TweenPosition>(slider, 0.4f), toRight = Tween<TweenPosition>(slider, 0.4f), down = Tween<TweenPosition>(slider, 0.4f);
			toRight.to = new Vector3(Screen.width, 0f, 0f);
			// Moving the slider one screen left brings the options view, placed at +Screen.width,
			// to the middle. With a width of 1280, that is 1280 - 1280 = 0. toRight does the same
			// for the modes view, and down for the other games view at +Screen.height.
			toLeft.to = new Vector3(-Screen.width, 0f, 0f);
			down.to = new Vector3(0f, -Screen.height, 0f);
			GameObject planet = Obj("MenuPlanet", ui);
			Add<UISprite>("PlanetSprite", planet.transform);
			GameObject atmosphere = Obj("MenuAtmosphere", ui);
			Add<UISprite>("AtmosphereSprite", atmosphere.transform);
			// Each target screen has its own colour tweens, and the other games screen has two for
			// the planet.
			UITweener planetModes = Tween<TweenColor>(planet, 0.4f), planetOptions = Tween<TweenColor>(planet, 0.4f);
			UITweener planetOther1 = Tween<TweenColor>(planet, 0.4f), planetOther2 = Tween<TweenColor>(planet, 0.4f);
			UITweener atmosphereModes = Tween<TweenColor>(atmosphere, 0.4f), atmosphereOptions = Tween<TweenColor>(atmosphere, 0.4f), atmosphereOther = Tween<TweenColor>(atmosphere, 0.4f);
			// The four states share one switch sound.
			AudioClip switchMenu = Clip("SwitchMenu");

			MainView mainView = Add<MainView>("MainView", slider.transform);
			Set(mainView, "State", main);
			Label("PlayButton", mainView.transform, "PLAY");
			Label("OptionsButton", mainView.transform, "OPTIONS");
			Label("OtherGamesButton", mainView.transform, "OTHER GAMES");
			Set(main, "View", mainView);
			Set(main, "MoveToLeft", toLeft); Set(main, "MoveToRight", toRight); Set(main, "MoveDown", down);
			Set(main, "PlanetColorToModes", planetModes); Set(main, "PlanetColorToOptions", planetOptions);
			Set(main, "PlanetColorToOtherGames1", planetOther1); Set(main, "PlanetColorToOtherGames2", planetOther2);
			Set(main, "AtmosphereColorToModes", atmosphereModes); Set(main, "AtmosphereColorToOptions", atmosphereOptions);
			Set(main, "AtmosphereColorToOtherGames", atmosphereOther);
			Set(main, "MenuMusic", Clip("MenuMusic", 120f));
			Set(main, "SwitchMenu", switchMenu);
			Set(main, "GameCenterButton", Label("AchievementsButton", mainView.transform, "ACHIEVEMENTS").gameObject);
			Set(main, "VideoButton", Label("VideoButton", mainView.transform, "VIDEOS").gameObject);
			Set(main, "_quitButton", Label("QuitButton", mainView.transform, "QUIT").gameObject);
			Set(main, "_buyButton", Label("BuyButton", mainView.transform, "BUY FULL GAME").gameObject);
			// Find looks for a direct child named PlayButton, so this must come after the Label
			// call that creates that child.
			Set(main, "_defaultSelected", mainView.transform.Find("PlayButton").gameObject);

			ModeView modeView = Add<ModeView>("ModeView", slider.transform, new Vector3(-Screen.width, 0f, 0f));
			modeView.State = mode;
			Label("AdventureButton", modeView.transform, "ADVENTURE");
			Label("TimeAttackButton", modeView.transform, "TIME ATTACK");
			modeView.GalaxyProgressSlider = Add<UISlider>("GalaxyProgress", modeView.transform);
			modeView.GalaxyProgressLabel = Label("GalaxyProgressLabel", modeView.transform, "");
			// The tween and collider go on the main view's VideoButton but are held by the mode
			// view. This needs the VideoButton label created for the main state above.
			modeView.VideoButtonTween = Tween<TweenScale>(mainView.transform.Find("VideoButton").gameObject, 0.3f);
			modeView.VideoButtonCollider = mainView.transform.Find("VideoButton").gameObject.AddComponent<BoxCollider>();
			Set(mode, "View", modeView);
			Set(mode, "BackgroundPrefab", _stars);
			Set(mode, "MoveToRight", toRight);
			Set(mode, "PlanetColorToModes", planetModes);
			Set(mode, "AtmosphereColorToModes", atmosphereModes);
			Set(mode, "SwitchMenu", switchMenu);
			Set(mode, "_defaultSelected", modeView.transform.Find("AdventureButton").gameObject);

			OptionsView optionsView = Add<OptionsView>("OptionsView", slider.transform, new Vector3(Screen.width, 0f, 0f));
			optionsView.State = options;
			Label("RestorePurchasesButton", optionsView.transform, "RESTORE PURCHASES");
			Label("CreditsButton", optionsView.transform, "CREDITS");
			Label("DeleteAllButton", optionsView.transform, "DELETE ALL PROGRESS");
			optionsView.VersionLabel = Label("VersionLabel", optionsView.transform, "");
			Set(options, "View", optionsView);
			Set(options, "MoveToLeft", toLeft);
			Set(options, "PlanetColorToOptions", planetOptions);
			Set(options, "AtmosphereColorToOptions", atmosphereOptions);
			Set(options, "SwitchMenu", switchMenu);
			Set(options, "_defaultSelected", optionsView.transform.Find("CreditsButton").gameObject);

			OtherGamesView otherView = Add<OtherGamesView>("OtherGamesView", slider.transform, new Vector3(0f, Screen.height, 0f));
			otherView.State = other;
			Label("OtherGamesTitle", otherView.transform, "MORE GAMES");
			Set(other, "View", otherView);
			Set(other, "MoveDown", down);
			Set(other, "PlanetColorToOtherGames1", planetOther1);
			Set(other, "PlanetColorToOtherGames2", planetOther2);
			Set(other, "AtmosphereColorToOtherGames", atmosphereOther);
			Set(other, "SwitchMenu", switchMenu);
			Set(other, "_defaultSelected", otherView.transform.Find("OtherGamesTitle").gameObject);
			// The main state is given an empty set of show tweens.
			Set(main, "_showTweens", new UITweener[0]);
			Fill(ui.root.gameObject);
			Fill(fsm.gameObject);
		}
	}
}
