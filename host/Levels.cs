// The level tree every scene of the game holds, as the scenes' inspector would have set it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Levels
	{
		public const int MainCount = 16;

		// The bonus levels: the level they hang off, which side, and how they are reached.
		public static readonly string[] BonusScenes = { "Level1RightBonus", "Level2LeftBonus", "Level2RightBonus" };

		public static IEnumerable<string> SceneNames()
		{
			for (int i = 1; i <= MainCount; i++) yield return "Level" + i;
			foreach (string s in BonusScenes) yield return s;
		}

		/// <summary>A main level's index under the comic (Level.Index); -1 for any other scene.</summary>
		public static int Index(string sceneName)
		{
			return SceneNames().Take(MainCount).ToList().IndexOf(sceneName);
		}

		public static LevelSelectManager Tree(Transform parent)
		{
			LevelSelectManager manager = Kit.Add<LevelSelectManager>("LevelSelectManager", parent);
			Level comic = Make(manager.transform, "Comic", "Comic");
			comic.HasOrbs = false;
			comic.IsStartLevel = true;
			manager.Comic = comic;
			Level[] main = new Level[MainCount];
			for (int i = 0; i < MainCount; i++)
			{
				main[i] = Make(comic.transform, "Level " + (i + 1), "Level" + (i + 1));
				main[i].IsLastLevel = i == MainCount - 1;
				main[i].PreviewImage = i == 1 ? PreviewImageName.Level2 : PreviewImageName.Level1;
				main[i].DiamondsCountInLevel = 1;
				comic.AddChildAsLast(main[i]);
			}
			// The comic's own scene is not in this code: it counts as seen, and it opens level 1.
			comic.Completed(0, new OrbId[0]);
			main[0].HasBeenUnlocked = true;
			main[0].RightBonus = Make(main[0].transform, "Level 1 Secret", "Level1RightBonus");
			main[1].LeftBonus = Make(main[1].transform, "Level 2 Hideout", "Level2LeftBonus");
			main[1].RightBonus = Make(main[1].transform, "Level 2 Secret", "Level2RightBonus");
			return manager;
		}

		static Level Make(Transform parent, string name, string scene)
		{
			Level level = Kit.Add<Level>(scene, parent);
			level.Name = name;
			level.SceneName = scene;
			return level;
		}

		public static Level Find(LevelSelectManager manager, string sceneName)
		{
			foreach (Level l in manager.GetComponentsInChildren<Level>(true))
				if (l.SceneName == sceneName) return l;
			return null;
		}
	}
}
