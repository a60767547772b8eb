/*
 * Holds one level's saved progress and its place in a level tree. Awake reads scores, the play,
 * complete and unlock flags, best time and found orbs through RejectedPrefs under keys ending in
 * SceneName, and each property setter writes its value back and calls Save. Levels form a tree of
 * ordered children, with Next and Previous joining siblings both ways and up to two bonus levels
 * hanging off a level. AddChild, RemoveChild and the bonus setters keep these links in step, and
 * FullIndex turns a level's position into a dotted number.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour {

	public bool IsStartLevel = false;

	public bool IsLastLevel = false;

	public PreviewImageName PreviewImage;
	public int DiamondsCountInLevel;

	public string Name = string.Empty;
	public string SceneName = string.Empty;
	public bool HasOrbs = true;

	private int _highscore = 0;
	private int _allTimeScore = 0;
	[SerializeField] private bool _hasBeenPlayed = false;
	[SerializeField] private bool _hasBeenCompleted = false;
	[SerializeField] private bool _hasBeenUnlocked = false;
	/// <summary>
	/// -1 marks no best time yet; Completed(float) treats any negative or near-zero value as unset.
	/// </summary>
	private float _bestTime = -1.0f;

	private List<OrbId> _orbsFound = new List<OrbId>();


	// Link properties.
	[SerializeField] private Level _parent = null;
	[SerializeField] private List<Level> _childLevels = new List<Level>();
	[SerializeField] private Level _next = null;
	[SerializeField] private Level _previous = null;
	[SerializeField] private Level _leftBonus = null;
	[SerializeField] private Level _rightBonus = null;


	void Awake() {
		_highscore = RejectedPrefs.GetInt(KEY_HIGHSCORE, 0);
		_allTimeScore = RejectedPrefs.GetInt(KEY_LASTSCORE, 0);
		_hasBeenPlayed = RejectedPrefs.GetInt(KEY_HASBEENPLAYED, 0) == 1 ? true : false;
		_hasBeenCompleted = RejectedPrefs.GetInt(KEY_HASBEENCOMPLETED, 0) == 1 ? true : false;
		_hasBeenUnlocked = RejectedPrefs.GetInt(KEY_HASBEENUNLOCKED, 0) == 1 ? true : false;
		_bestTime = RejectedPrefs.GetFloat(KEY_BESTTIME, -1.0f);
		_orbsFound = LoadOrbsFound();

		// Goes through the setter, so the unlocked flag is also written and saved on every Awake
		// of a start level.
		if (IsStartLevel) {
			HasBeenUnlocked = true;
		}
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Orbs are merged only for levels with orbs. Highscore only rises, while AllTimeScore adds
	/// every score: completing with 50 and then 30 leaves Highscore 50 and AllTimeScore 80.
	/// </summary>
	public void Completed(int withScore, OrbId[] orbsFound) {
		if (HasOrbs) {
			AddOrbsFound(orbsFound);
		}
		Highscore = withScore;
		AllTimeScore = AllTimeScore + withScore;
		HasBeenCompleted = true;
	}

	public void Completed(float levelTime) {
		// Example: a stored -1 and a 42-second run store 42; a later 50 is ignored.
		if (levelTime < BestTime || Mathf.Approximately(BestTime, 0.0f) || BestTime < 0.0f) {
			BestTime = levelTime;
		}
	}

	#region Keys

	/// <summary>
	/// Each key carries SceneName, so levels sharing a scene name share saved values.
	/// </summary>
	private string KEY_DIAMONDSFOUND                {get {return "KEY_DIAMONDSFOUND_" + SceneName;}}

	private string KEY_HIGHSCORE                    {get {return "KEY_HIGHSCORE_" + SceneName;}}
	private string KEY_LASTSCORE                    {get {return "KEY_LASTSCORE_" + SceneName;}}
	private string KEY_ORBSFOUND                    {get {return "KEY_ORBSFOUND_" + SceneName;}}
	private string KEY_HASBEENPLAYED                {get {return "KEY_HASBEENPLAYED_" + SceneName;}}
	private string KEY_HASBEENCOMPLETED             {get {return "KEY_HASBEENCOMPLETED_" + SceneName;}}
	private string KEY_HASBEENUNLOCKED              {get {return "KEY_HASBEENUNLOCKED_" + SceneName;}}
	private string KEY_BESTTIME						{get {return "KEY_BESTTIME_" + SceneName;}}
	#endregion

	#region Properties
	//====================================
	//	Properties
	//====================================
	public int Highscore {
		get { 
			return _highscore;
		} private set {
			if (value > _highscore) {
				_highscore = value;
				RejectedPrefs.SetInt (KEY_HIGHSCORE, _highscore);
				RejectedPrefs.Save ();
			}
		}
	}

	public int AllTimeScore {
		get {
			return _allTimeScore;
		} private set {
			_allTimeScore = value;
			RejectedPrefs.SetInt (KEY_LASTSCORE, _allTimeScore);
			RejectedPrefs.Save();
		}
	}

	public float BestTime {
		get {
			return _bestTime;
		} private set {
			_bestTime = value;
			RejectedPrefs.SetFloat (KEY_BESTTIME, _bestTime);
			RejectedPrefs.Save();
		}
	}

	public OrbId[] OrbsFound {
		get { 
			return _orbsFound.ToArray ();
		}
	}

	public bool HasOrbBeenFound(OrbId orb) {
		return _orbsFound.Contains (orb);
	}

	/// <summary>
	/// Adds only orbs not already found, then rewrites the whole stored list.
	/// </summary>
	private void AddOrbsFound(OrbId[] newOrbs) {
		for (int i = 0; i < newOrbs.Length; i++) {
			if (_orbsFound.Contains(newOrbs[i]) == false) {
				_orbsFound.Add(newOrbs[i]);
			}
		}

		SaveOrbsFound();
	}

	private void SaveOrbsFound () {
		string orbsFound = string.Empty;
		for (int i = 0; i < _orbsFound.Count; i++) {
			// Each enum name is followed by a comma, so the string ends in one; RemoveEmptyEntries
			// drops the empty piece on load.
			orbsFound += _orbsFound [i] + ",";
		}
		
		RejectedPrefs.SetString (KEY_ORBSFOUND, orbsFound);
		RejectedPrefs.Save ();
	}
	
	private List<OrbId> LoadOrbsFound () {
		string orbsFoundAsCSV = RejectedPrefs.GetString (KEY_ORBSFOUND, string.Empty);
		string[] split = orbsFoundAsCSV.Split (new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
		
		List<OrbId> orbsFoundList = new List<OrbId> ();
		for (int i = 0; i < split.Length; i++) {
			// Parsing ignores case and throws for a name that is not an OrbId member; repeated
			// names are kept once.
			OrbId orbId = (OrbId)System.Enum.Parse (typeof(OrbId), split[i], true);
			if (orbsFoundList.Contains (orbId) == false) {
				orbsFoundList.Add (orbId);
			}
		}
		
		return orbsFoundList;
	}

	public bool HasBeenPlayed {
		get { 
			return _hasBeenPlayed;
		} set {
			_hasBeenPlayed = value;
			RejectedPrefs.SetInt (KEY_HASBEENPLAYED, _hasBeenPlayed ? 1 : 0);
			RejectedPrefs.Save ();
		}
	}

	public bool HasBeenCompleted {
		get {
			return _hasBeenCompleted;
		} private set {
			_hasBeenCompleted = value;
			RejectedPrefs.SetInt (KEY_HASBEENCOMPLETED, _hasBeenCompleted ? 1 : 0);
			RejectedPrefs.Save ();
		}
	}

	public bool HasBeenUnlocked {
		get {
			return _hasBeenUnlocked;
		} set {
			_hasBeenUnlocked = value;
			RejectedPrefs.SetInt (KEY_HASBEENUNLOCKED, _hasBeenUnlocked ? 1 : 0);
			RejectedPrefs.Save ();
		}
	}
	//============================
	//	LinkProperties
	//============================
	public Level Parent {
		get {
			return _parent;
		}
		set {
			_parent = value;
		}
	}
	
	/// <summary>
	/// Setting Next also points the new neighbour's _previous back here. The old neighbour's links
	/// are left as they were, and null only clears this side.
	/// </summary>
	public Level Next {
		get {
			return _next;
		} set {
			_next = value;
			if (_next != null) {
				_next._previous = this;
			}
		}
	}
	
	/// <summary>
	/// Mirror of Next: the new neighbour's _next points back here.
	/// </summary>
	public Level Previous {
		get {
			return _previous;
		} set {
			_previous = value;
			if (_previous != null) {
				_previous._next = this;
			}
		}
	}
	
	/// <summary>
	/// Replacing a bonus returns the old one to the parent's child list after clearing its links;
	/// the new bonus gives its children after the first (placed after this level), and its own
	/// bonuses, to this level's parent before becoming attached here. A level without a parent
	/// keeps none of them.
	/// </summary>
	public Level LeftBonus {
		get {
			return _leftBonus;
		} set {
			if (_leftBonus != null) {
				_leftBonus.Reset ();
				if (Parent != null) {
					Parent.AddChildAsLast(_leftBonus);
				}
			}

			_leftBonus = value;

			if (_leftBonus != null) {
				// Loop stops at index 1, so the new bonus keeps its first child; going backwards, each
				// child is placed right after this level, so the moved children keep their order.
				for (int i = _leftBonus.ChildLevels.Length-1; i > 0; i--) {
					Level child = _leftBonus.ChildLevels[i];
					_leftBonus.RemoveChild(child);
					if (Parent != null) {
						Parent.AddChild(Index + 1, child);
					}
				}

				// The new bonus's Parent is first set to this level's parent, so clearing its own
				// bonus through the same setter hands that bonus to the parent as its last child.
				if (_leftBonus.HasLeftBonus) {
					_leftBonus.Parent = Parent;
					_leftBonus.LeftBonus = null;
				}
				if (_leftBonus.HasRightBonus) {
					_leftBonus.Parent = Parent;
					_leftBonus.RightBonus = null;
				}

				// Bonuses point to this level as Parent but are not in its child list, so their
				// Index is -1.
				_leftBonus.Parent = this;
			}
		}
	}
	
	/// <summary>
	/// Works the same way as LeftBonus for the right side.
	/// </summary>
	public Level RightBonus {
		get {
			return _rightBonus;
		} set {
			if (_rightBonus != null) {
				_rightBonus.Reset ();
				if (Parent != null) {
					Parent.AddChildAsLast(_rightBonus);
				}
			}

			_rightBonus = value;

			if (_rightBonus != null) {
				for (int i = _rightBonus.ChildLevels.Length-1; i > 0; i--) {
					Level child = _rightBonus.ChildLevels[i];
					_rightBonus.RemoveChild(child);
					if (Parent != null) {
						Parent.AddChild(Index + 1, child);
					}
				}
	
				if (_rightBonus.HasLeftBonus) {
					_rightBonus.Parent = Parent;
					_rightBonus.LeftBonus = null;
				}
				if (_rightBonus.HasRightBonus) {
					_rightBonus.Parent = Parent;
					_rightBonus.RightBonus = null;
				}

				_rightBonus.Parent = this;
			}
		}
	}
	
	/// <summary>
	/// Does nothing if child is already present. Example: children [A,B] and AddChild(1,C) give
	/// [A,C,B], with C.Next B and C.Previous A, and each setter also fixes the neighbour's
	/// back-link. An atIndex beyond Count makes Insert throw.
	/// </summary>
	public void AddChild(int atIndex, Level child) {
		if (_childLevels.Contains(child) == false) {
			_childLevels.Insert(atIndex, child);
			
			child._parent = this;
			
			if (atIndex + 1 < _childLevels.Count) {
				child.Next = _childLevels[atIndex +1];
			}
			
			if (atIndex -1 >= 0) {
				child.Previous = _childLevels[atIndex-1];
			}
			
			// At index 0 the branch above was skipped, so this only ensures _previous is empty.
			if (atIndex == 0) {
				child.Previous = null;
			}
		}
	}
	
	
	/// <summary>
	/// Joins the child's two neighbours to each other before clearing the child's own links, so the
	/// sibling chain stays unbroken.
	/// </summary>
	public void RemoveChild(Level child) {
		if (_childLevels.Contains (child)) {
			_childLevels.Remove(child);
			
			child._parent = null;
			
			Level next = child._next;

			if (child._next != null) {
				child._next._previous = child._previous;
			}
			
			if (child._previous != null) {
				child._previous._next = next;
			}
			
			
			child._next = null;
			child._previous = null;
		}
	}
	
	/// <summary>
	/// Appends the child, so no Next is set and Previous becomes the former last child.
	/// </summary>
	public void AddChildAsLast(Level child) {
		AddChild(_childLevels.Count, child);
	}
	
	/// <summary>
	/// Returns a copy, so editing the array does not change the tree.
	/// </summary>
	public Level[] ChildLevels {
		get {
			return _childLevels.ToArray();
		}
	}
	#endregion
	//	End of properties.



	public void Reset() {
		// Bonuses are cleared through their setters while Parent is still set, so each old bonus
		// is reset and appended to the parent's children before this level drops its parent. Next
		// and Previous set to null only clear this side.
		RightBonus = null;  LeftBonus = null;    Next = null;     Previous = null;   Parent = null;
		_childLevels.Clear();
	}

	public void HardReset() {
		//   I can use this to remove links completely to speed up serialisation.
		_rightBonus = null; _leftBonus = null;    _next = null;     _previous = null;   _parent = null;
		_childLevels.Clear();
	}

	/// <summary>
	/// Clears the field without the setter's reset and re-parenting.
	/// </summary>
	public void SetLeftBonusToNull() {
		_leftBonus = null;
	}
	
	public void SetRightBonusToNull() {
		_rightBonus = null;
	}
	
	/// <summary>
	/// Gets the index position of ourself within our parents child list.
	/// </summary>
	/// <value>The index.</value>
	public int Index {
		// Gives 0 for a root level and -1 for a level its parent holds only as a bonus.
		get {
			if (Parent != null) {
				return Parent._childLevels.IndexOf(this);
			} else {
				return 0;
			}
		}
	}

	public bool HasLeftBonus {
		get {
			return _leftBonus != null;
		}
	}

	public bool HasRightBonus {
		get {
			return _rightBonus != null;
		}
	}

	public bool IsBonusLevel {
		get {
			return Parent != null && (Parent.LeftBonus == this || Parent.RightBonus == this);
		}
	}

	/// <summary>
	/// Expects a Parent, since HasChild reads Parent even when IsBonusLevel is false. The bonus
	/// field is cleared directly, so a level that is only a bonus keeps its Parent link.
	/// </summary>
	public void Release() {
		if (IsBonusLevel) {
			if (Parent.LeftBonus == this) {
				Parent.SetLeftBonusToNull();
			}
			if (Parent.RightBonus == this) {
				Parent.SetRightBonusToNull ();
			}
		}

		if (Parent.HasChild (this)) {
			Parent.RemoveChild (this);
		}
	}

	private bool HasChild(Level level) {
		for (int i = 0; i < _childLevels.Count; i++) {
			if (_childLevels[i] == level) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks to the root, prepending each 1-based position and a dot. Example: the second child of
	/// the third child of a root gives "3.2.", trimmed to "3.2". Levels absent from their parent's
	/// child list, such as bonuses, add no number, and a root returns "0".
	/// </summary>
	public string FullIndex {
		get {
			string info = string.Empty;
			Level subject = this;

			while (subject.Parent != null) {
				int index = subject.Parent._childLevels.IndexOf(subject);

				if (index > -1) {
					info = (index + 1) + "." + info;
				}

				subject = subject.Parent;
			}

			if (info.Length > 0) {
				info = info.Remove(info.Length -1, 1);
			} else {
				info = "0";
			}

			return info;
		}
	}
}
