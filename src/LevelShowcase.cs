/*
 * Lays levels 1 to lastLevel side by side in one row, each with a number label 3 units below it.
 * It also reads a comma-separated list of level numbers that OnDrawGizmos outlines in red. That
 * list is filled only in Awake, so the outlines appear only in play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelShowcase : MonoBehaviour {
	public GameObject levelNoPrefab;
	public LevelList levelList;
	public int lastLevel;

	private Vector2 levelSize = new Vector2(5.5f, 9.777778f);
	
	public string importantLevelsCSV;
	private List<int> importantLevels = new List<int>();

	void Awake(){
		for (int i = 1; i <= lastLevel; i++) {
			var container = new GameObject("Level" + i);
			var levelData = levelList.GetLevelInfo(i).LevelData;
			LevelDeserializer.DeserializeLevelParented(levelData, container.transform);
			container.transform.position = GetLevelCenter(i);

			var levelNoTxt = Instantiate (levelNoPrefab);
			levelNoTxt.GetComponentInChildren<Text> ().text = "" + i;
			// Assigning parent keeps the world position, so localPosition is set afterwards to
			// place the label relative to its level.
			levelNoTxt.transform.parent = container.transform;
			levelNoTxt.transform.localPosition = Vector3.down * 3f;
		}
		
		// Each entry must parse as an integer, or int.Parse throws. Empty entries (an empty
		// field) are dropped and a 0 entry is skipped.
		var csv = importantLevelsCSV.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (var s in csv)
		{
			Debug.Log("Hey");
			var i = int.Parse(s);
			if (i != 0)
			{
				importantLevels.Add(i);
				Debug.Log("Holo");
			}
		}
	}

	private Vector2 GetLevelCenter(int levelNo)
	{
		// lastLevel / 2 is integer division. With lastLevel = 10, level 1 sits at x = -27.5 and
		// level 6 at 0, so level lastLevel/2 + 1 is centred on the origin.
		float x = (levelNo - lastLevel / 2 - 1) * levelSize.x;
		return new Vector2(x, 0);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		foreach (var importantLevel in importantLevels)
		{
			Gizmos.DrawWireCube(GetLevelCenter(importantLevel), levelSize);
		}
	}
}
