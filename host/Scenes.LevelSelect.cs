// The level select scene: the map with a button per level, the lock, the popup, the stats window.
using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public partial class Scenes
	{
		/// <summary>
		/// Builds the level select scene. A state machine holds one LevelSelectState, and the state
		/// and the view are given references to each other. The popup and the stats window sit
		/// under the view and also point back at the state. The map's buttons are built last,
		/// because the lock looks them up by level.
		/// </summary>
		void LevelSelect()
		{
			Transform ui = Common("UI Root");
			LevelSelectManager tree = Levels.Tree(null);
			FiniteStateMachine fsm = Add<FiniteStateMachine>("LevelSelectStates");
			LevelSelectState state = Add<LevelSelectState>("LevelSelectState", fsm.transform);
			// The machine's only child state is also its start state.
			fsm.StartState = state;
			state.BackgroundPrefab = _stars;
			state.LevelSelectMusic = Clip("LevelSelectMusic", 120f);

			LevelSelectView view = Add<LevelSelectView>("LevelSelectView", ui);
			// Both directions are set: the view reaches the state through State, and the state
			// reaches the view through View.
			view.State = state;
			state.View = view;
			view.GalaxyProgressSlider = Add<UISlider>("GalaxyProgress", view.transform);
			view.GalaxyProgressLabel = Label("GalaxyProgressLabel", view.transform, "");
			view.TotalDiamondCountLabel = Label("DiamondsLabel", view.transform, "");
			view.TotalHighscore = Label("TotalHighscoreLabel", view.transform, "");
			view.TextAroundLevelButton = Obj("TextAroundLevel", view.transform).transform;
			view.TextAroundLevelTween = Tween<TweenScale>(view.TextAroundLevelButton.gameObject, 0.2f);
			Label("BackButton", view.transform, "BACK");
			Label("StatsButton", view.transform, "STATS");
			view.GameCenterButton = Label("LeaderboardsButton", view.transform, "LEADERBOARDS").gameObject;
			Label("ResetButton", view.transform, "RESET PROGRESS");

			LevelPopup popup = Add<LevelPopup>("LevelPopup", view.transform);
			// NGUI's UICamera sends clicks only to objects with colliders, so this collider lets
			// the popup itself receive clicks.
			popup.gameObject.AddComponent<BoxCollider>();
			popup.State = state;
			popup.NameLabel = Label("PopupName", popup.transform, "");
			UIStretchLabel stretchName = popup.NameLabel.gameObject.AddComponent<UIStretchLabel>();
			stretchName.Label = popup.NameLabel;
			stretchName.RelativeWidth = 0.5f;
			popup.PrefixLabel = Label("PopupPrefix", popup.transform, "");
			popup.ScoreLabel = Label("PopupScore", popup.transform, "");
			popup.Preview = Add<UISprite>("PopupPreview", popup.transform);
			TweenScale popupTween = Tween<TweenScale>(popup.gameObject, 0.2f);
			// Starting from zero scale, the popup grows from nothing to its size over 0.2 seconds.
			popupTween.from = Vector3.zero;
			popup.Tween = popupTween;
			popup.PressToPlay = Obj("PressToPlay", popup.transform).transform;
			view.Popup = popup;

			StatsWindow stats = Add<StatsWindow>("StatsWindow", view.transform);
			stats.State = state;
			TweenScale statsTween = Tween<TweenScale>(stats.gameObject, 0.3f);
			statsTween.from = Vector3.zero;
			// The window starts at zero scale, so it is invisible until its only open tween, which
			// also starts from zero, is played.
			stats.transform.localScale = Vector3.zero;
			stats.TweensToPlayOnOpen = new UITweener[] { statsTween };
			stats.StatsGrid = Add<UIGrid>("StatsGrid", stats.transform);
			stats.StatsGrid.arrangement = UIGrid.Arrangement.Vertical;
			// Rows stack downward 60 units apart: the third row's centre is 120 below the first.
			stats.StatsGrid.cellHeight = 60f;
			stats.GridPanel = stats.StatsGrid.gameObject.AddComponent<UIPanel>();
			// The stats list is clipped to the full screen's height, and stretched to it.
			SetPanelClipping clip = stats.StatsGrid.gameObject.AddComponent<SetPanelClipping>();
			clip.Panel = stats.GridPanel;
			clip.Clipping = UIDrawCall.Clipping.SoftClip;
			clip.SizeIsFullscreen = true;
			UIStretchClipping stretch = stats.StatsGrid.gameObject.AddComponent<UIStretchClipping>();
			stretch.Panel = stats.GridPanel;
			stretch.style = UIStretch.Style.BasedOnHeight;
			stretch.relativeSize = new Vector2(0.8f, 0.8f);
			stats.TotalHighscore = Label("StatsTotalHighscore", stats.transform, "");
			stats.GameCenterButton = Label("StatsLeaderboardsButton", stats.transform, "LEADERBOARDS").gameObject;
			stats.ClickFenceCollider = Add<BoxCollider>("ClickFence", stats.transform);
			// Both row prefabs come from ScoreRow with the same layout, and only their names
			// differ.
			stats.LevelScoreRowPrefab = ScoreRow("LevelScoreRow");
			stats.BonusLevelScoreRowPrefab = ScoreRow("BonusLevelScoreRow");
			view.StatsWin = stats;

			// The map: a draggable panel holding a button per level, focused on the newest level.
			UIDraggablePanel map = Add<UIDraggablePanel>("Map", ui);
			map.gameObject.AddComponent<FocusOnLastLevel>();
			// With centre x -3000 and size 7000, the bounds span x from -6500 to 500 and y from
			// -1000 to 1000.
			map.contentBounds = new Bounds(new Vector3(-3000f, 0f, 0f), new Vector3(7000f, 2000f, 0f));
			// Keyed by level, so the lock below can find the buttons of particular levels.
			Dictionary<Level, UILevelButton> buttons = new Dictionary<Level, UILevelButton>();
			// The comic at the map's origin, each level a column further right.
			buttons[tree.Comic] = Button(map.transform, tree.Comic, view, Vector3.zero);
			// Button has just given the comic a popup anchor. Clearing it afterwards leaves the
			// comic without one, so this line must come after the Button call.
			buttons[tree.Comic].PopUpPosition = null;
			// The comic takes column 0, so the child levels start at 1. For example, the third
			// child sits at x 900.
			int column = 1;
			foreach (Level level in tree.Comic.ChildLevels)
			{
				buttons[level] = Button(map.transform, level, view, new Vector3(300f * column, 0f, 0f));
				// A left bonus sits 100 left of and 250 above its level, and a right bonus sits
				// 100 right of and 250 below it. For column 2 that gives (500, 250) and (700,
				// -250).
				if (level.HasLeftBonus) buttons[level.LeftBonus] = Button(map.transform, level.LeftBonus, view, new Vector3(300f * column - 100f, 250f, 0f));
				if (level.HasRightBonus) buttons[level.RightBonus] = Button(map.transform, level.RightBonus, view, new Vector3(300f * column + 100f, -250f, 0f));
				column++;
			}
			// This needs at least two child levels, and the second one must have a left bonus, or
			// the lookups in buttons below fail. The second child is in column 2, so the lock at
			// (450, 200) falls between column 1 and that bonus at (500, 250).
			Level second = tree.Comic.ChildLevels[1];
			LevelLock levelLock = Add<LevelLock>("Level2LeftBonusLock", map.transform, new Vector3(450f, 200f, 0f));
			levelLock.RequiredCompletedLevel = buttons[second];
			levelLock.LevelToUnlock = buttons[second.LeftBonus];
			levelLock.CostsDiamonds = 1;
			levelLock.Label = Label("LockCost", levelLock.transform, "");
			levelLock.LockTop = Add<UISprite>("LockTop", levelLock.transform);
			// Each lock half gets its own WidgetAlpha, aimed at its own sprite.
			levelLock.LockTop.gameObject.AddComponent<WidgetAlpha>().widget = levelLock.LockTop;
			levelLock.LockBottom = Add<UISprite>("LockBottom", levelLock.transform);
			levelLock.LockBottom.gameObject.AddComponent<WidgetAlpha>().widget = levelLock.LockBottom;
			levelLock.Animations = Anim(Obj("LockAnimations", levelLock.transform), AnimClip("LevelLock_Unlock", 0.8f), AnimClip("LevelLock_Shake", 0.4f));
			levelLock.DotsLine = Obj("DotsLine", levelLock.transform);
			// This makes Dot0, Dot1 and Dot2, each with a 0.2-second alpha tween.
			for (int i = 0; i < 3; i++) Tween<TweenAlpha>(Add<UISprite>("Dot" + i, levelLock.DotsLine.transform).gameObject, 0.2f);

			PinchZoom pinch = Add<PinchZoom>("PinchZoom", ui);
			pinch.TransformToScale = map.transform;
			pinch.DragPanel = map;
			// This finds the UICamera that Common added, so it must run after Common.
			pinch.Camera = Object.FindObjectOfType<UICamera>();

			// Set hands back the component it was given, which lets TimeAttackSprite be assigned
			// in the same chain.
			Set(Add<UISprite>("GameModeSprite", view.transform).gameObject.AddComponent<GameModeSprite>(), "AdventureSprite", "ModeAdventure").TimeAttackSprite = "ModeTimeAttack";
			EnableByInputType byInput = Add<EnableByInputType>("InputHints", view.transform);
			// Touch input shows the tap hint, and keyboard and gamepad input share the enter hint.
			byInput.supportedInputTypes = new[]
			{
				new GameObjectInputType { GO = Label("TouchHint", byInput.transform, "TAP A LEVEL").gameObject, SuportedInput = new List<InputType> { InputType.Touch } },
				new GameObjectInputType { GO = Label("KeyHint", byInput.transform, "PRESS ENTER").gameObject, SuportedInput = new List<InputType> { InputType.Keyboard, InputType.Gamepad } }
			};
			// A collider behind the buttons, for clicks that hit no level button.
			Add<BoxCollider>("MapBackground", ui).gameObject.AddComponent<OnMissClickSelectLastLevel>();
			// ui.root is the topmost transform above UI Root, so the GUI camera's object is
			// included too.
			Fill(ui.root.gameObject);
			Fill(fsm.gameObject);
		}

		/// <summary>
		/// Places one level's button on the map at the given position, with a popup anchor and a
		/// locked sprite, and returns it to be stored by level.
		/// </summary>
		UILevelButton Button(Transform map, Level level, LevelSelectView view, Vector3 position)
		{
			// The object name comes from the scene name, so two levels with the same scene name
			// give identically named buttons.
			UILevelButton button = Add<UILevelButton>("Button " + level.SceneName, map, position);
			// The comic's scene is not in this code: its button takes no click.
			if (!level.IsStartLevel) button.gameObject.AddComponent<BoxCollider>();
			button.Level = level;
			button.View = view;
			// The popup anchor sits 120 units above the button.
			button.PopUpPosition = Obj("PopUpPosition", button.transform, new Vector3(0f, 120f, 0f)).transform;
			button.LockedSprite = Add<UISprite>("Locked", button.transform).gameObject;
			return button;
		}

		/// <summary>
		/// Makes a score row prefab: the row component, three labels and three orbs, each wired to
		/// the row's fields.
		/// </summary>
		GameObject ScoreRow(string name)
		{
			return Prefab(name, go =>
			{
				LevelScoreRow row = go.AddComponent<LevelScoreRow>();
				row.LevelName = Label("RowName", go.transform, "");
				row.ScorePrefix = Label("RowPrefix", go.transform, "");
				row.BestScore = Label("RowBest", go.transform, "");
				row.Orb1 = Orb(go.transform, "RowOrb1");
				row.Orb2 = Orb(go.transform, "RowOrb2");
				row.Orb3 = Orb(go.transform, "RowOrb3");
			});
		}

		/// <summary>
		/// Creates a checkbox with a Filled sprite child that it uses as its filled sprite.
		/// </summary>
		static UICodeCheckbox Orb(Transform parent, string name)
		{
			UICodeCheckbox orb = Add<UICodeCheckbox>(name, parent);
			orb.FilledSprite = Add<UISprite>("Filled", orb.transform);
			return orb;
		}
	}
}
