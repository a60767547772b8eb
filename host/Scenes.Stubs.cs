namespace Host
{
	public partial class Scenes
	{
		void LevelSelect() { Common("UI Root"); }
		void IK() { Common("UI Root"); }
		void LevelScene(string name) { Common("UI Root"); }
	}
}
