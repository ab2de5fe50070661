/*
 * Keeps skin entries on an asset and looks them up by id through a dictionary, which LoadAllData
 * builds once and which must exist before GetSkinData is called. An unknown id returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CubeSkinData {
	public string id;
	public string remark;
	public GameObject skinPrefab;
	public Vector3 initAngles;
}

public class Database : ScriptableObject {
	public CubeSkinData[] skins;

	public void LoadAllData() {
		LoadSkinData();
	}

	public CubeSkinData GetSkinData(string id) {
		CubeSkinData skin;
		if (!_skinDict.TryGetValue(id, out skin)) {
			return null;
		}
		return skin;
	}

	private Dictionary<string, CubeSkinData> _skinDict;
	private void LoadSkinData() {
		if (_skinDict == null) {
			_skinDict = new Dictionary<string, CubeSkinData>();
            foreach (var skin in skins) {
				// A repeated id makes Dictionary.Add throw, so ids must be unique.
				_skinDict.Add(skin.id, skin);
            }
		}
	}
}
