/*
 * Keeps the player's per-character progress, keyed by ID in a dictionary and mirrored into a list
 * for Unity serialization. OnBeforeSerialize copies the dictionary values into _List, and
 * OnAfterDeserialize rebuilds the dictionary from it. The constructor creates an entry for every
 * configured character, so CharacterCtrl's configs must be loaded before an instance is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Character
{
    [Serializable]
    public class OwnCharacterState : ISerializationCallbackReceiver
    {
        public List<OwnCharacterData> _List = new List<OwnCharacterData>();

        public Dictionary<string, OwnCharacterData> _DicCharacters = new Dictionary<string, OwnCharacterData>();

        public OwnCharacterState()
        {
            foreach (var char_data in Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic)
            {
                GetCharacter(char_data.Value.ID);
            }
        }

        public OwnCharacterData GetCharacter(string characterID)
        {
            // An unknown ID gets a new record, so this never returns null but adds an entry as a
            // side effect.
            if (!_DicCharacters.ContainsKey(characterID))
            {
                var charData = new OwnCharacterData();
                charData.Init(characterID);
                _DicCharacters[characterID] = charData;
            }

            return _DicCharacters[characterID];
        }

        public int UnlockCount()
        {
            var unlockCount = 0;
            foreach (var char_data in _DicCharacters)
            {
                // Counts entries with Level 0 or more, so a character still at its initial -1 is
                // not counted; IsUnlock is not consulted.
                if (char_data.Value.Level >= 0)
                {
                    unlockCount++;
                }
            }
            return unlockCount;
        }

        public void OnBeforeSerialize()
        {
            _List = new List<OwnCharacterData>();
            foreach (var keyValue in _DicCharacters)
            {
                _List.Add(keyValue.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            _DicCharacters = new Dictionary<string, OwnCharacterData>();
            for (int i = 0, imax = _List.Count; i < imax; i++)
            {
                // When two saved records share an ID, the later one wins.
                _DicCharacters[_List[i].ID] = _List[i];
            }
        }

    }

    [Serializable]
    public class OwnCharacterData
    {
        public string ID;

        public int Level;

        public bool IsUnlock;

        public void Init(string ID)
        {
            this.ID = ID;
            // -1 means never levelled. UnlockCount skips it, and the item view treats 0 or below
            // as not yet levelled.
            Level = -1;
            IsUnlock = false;
        }

    }
}
