/*
 * Holds character configuration that Unity's serializer fills and builds lookup tables once
 * deserialization finishes. CharacterConfigs indexes its array by ID into CharacterDic. Each
 * CharacterConfig indexes its LevelData by Level, records the highest level seen and parses its
 * unlock type from text. The dictionaries are filled only in OnAfterDeserialize, so they stay null
 * until Unity has deserialized the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Character
{
	[Serializable]
	public class CharacterConfigs  : ISerializationCallbackReceiver
	{
		public CharacterConfig[] characterConfigs;

		public void OnAfterDeserialize()
		{
			CharacterDic = new Dictionary<string, CharacterConfig>();

			for (int i = 0, imax = characterConfigs.Length; i < imax; i++)
			{
				var config = characterConfigs[i];
				// When two configs share an ID, the later one in the array replaces the earlier
				// one.
				CharacterDic[config.ID] = config;
			}
		}

		public void OnBeforeSerialize()
		{
		}

		public Dictionary<string, CharacterConfig> CharacterDic;
	}

	[Serializable]
	public class CharacterConfig : ISerializationCallbackReceiver
	{
		public string ID;
		public string NameID;
		public string Introduce_1;
		public string Introduce_2;
		public string Introduce_3;
		public string UnlockType;
		public CharacterUnlockType _UnlockType;

		public string UnlockValue;

		public int MaxLevel { get; private set; }

		public LevelData[] LevelData;

		public LevelData FindLevelUpData(int characterLevel)
		{
			LevelData levelData;
			// Leaves levelData null when no entry has that level; callers use a null result to
			// detect the end of the level table.
			DicLevelData.TryGetValue(characterLevel, out levelData);
			return levelData;
		}

		public void OnBeforeSerialize()
		{
		}

		public void OnAfterDeserialize()
		{
			DicLevelData = new Dictionary<int, LevelData>();
			if (null == LevelData)
			{
				return;
			}

			int level = 0;
			int maxlevel = 0;
			for (int i = 0, imax = LevelData.Length; i < imax; i++)
			{
				level = LevelData[i].Level;
				// Levels may be listed in any order; for example entries with levels 2, 0, 1 still
				// give MaxLevel 2.
				maxlevel = Mathf.Max(level, maxlevel);
				DicLevelData[level] = LevelData[i];
			}
			MaxLevel = maxlevel;
			// Runs only after the null check above, and int.Parse throws if UnlockType is not an
			// integer.
			_UnlockType = (CharacterUnlockType)int.Parse(UnlockType);
		}


		public Dictionary<int, LevelData> DicLevelData;
	}

	[Serializable]
	public class LevelData
	{
		public string ID;
		public int Level;
		public string Consume;
		public string Bonus;
		public string LeveUpLimitValue;
	}


}
