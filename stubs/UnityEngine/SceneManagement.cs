// Stand-in for the engine's scene loading: a load takes place at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene _active;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return _active; }
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		internal static void SetActive(string name) { _active = new Scene { name = name }; }
		internal static void RaiseLoaded() { if (sceneLoaded != null) sceneLoaded(_active, LoadSceneMode.Single); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
