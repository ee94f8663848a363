using System.Linq;
using RedPoint;
using UnityEngine;

namespace Character
{
    /// <summary>
    /// Values match the config's integer UnlockType.
    /// </summary>
    public enum CharacterUnlockType
    {
        Level = 1,
        Sign = 2,
        Fragment = 3,
    }

    /// <summary>
    /// The exceptional students: their config, the player's claims and levels, their bonuses.
    /// </summary>
    public class CharacterCtrl : BaseCtrl<CharacterCtrl>
    {
        private CharacterConfigs _Configs;

        /// <summary>
        /// Loaded on first use, since the save's character state is built from it.
        /// </summary>
        public CharacterConfigs _CharacterConfigs => _Configs ?? (_Configs = LocalConfigsCtrl.Load<CharacterConfigs>("Characters"));

        public OwnCharacterState _PlayerCharacterData => Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState;

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public CharacterConfig FindConfig(string id)
        {
            return _CharacterConfigs.CharacterDic.TryGetDicValue(id);
        }

        public OwnCharacterData FindOwnCharacterData(string id)
        {
            return _PlayerCharacterData.GetCharacter(id);
        }

        public Sprite LoadCharIconSprite(string id)
        {
            return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, $"CharIcon_{id}");
        }

        public bool IsFuncUnlocked()
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.ClearedCount() >= Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockLevel_Character;
        }

        /// <summary>
        /// Some claimed character is below its max level.
        /// </summary>
        public bool HasSbLevelCanUp()
        {
            return _CharacterConfigs.characterConfigs.Any(x =>
            {
                int level = FindOwnCharacterData(x.ID).Level;
                return level > 0 && level < x.MaxLevel;
            });
        }

        /// <summary>
        /// Cleared levels still needed for the next level-up, not below 0.
        /// </summary>
        public int GetLevelUpRemainClearLv(CharacterConfig config)
        {
            var data = config.FindLevelUpData(FindOwnCharacterData(config.ID).Level);
            int cleared = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.ClearedCount();
            return Mathf.Max(0, (data?.LeveUpLimitValue).ToInt() - cleared);
        }

        /// <summary>
        /// The star points cover the current level row's Consume.
        /// </summary>
        public bool CheckCharacterLevelUpConsume(CharacterConfig config)
        {
            var data = config.FindLevelUpData(FindOwnCharacterData(config.ID).Level);
            return null != data && Singleton<PlayerDataCtrl>.Instance._PlayerData.StarPoint >= data.Consume.ToInt();
        }

        /// <summary>
        /// The claim (from level 0) or a level-up: pays the stars and saves; refused with a message.
        /// </summary>
        public bool CharacterLevelUp(CharacterConfig config)
        {
            var own = FindOwnCharacterData(config.ID);
            if (!own.IsUnlock)
                return false;
            if (own.Level >= config.MaxLevel)
            {
                UIRoot.Instance.ShowMessageCenter("Msg_Character_MaxLevel".ToLanguage());
                return false;
            }
            int remainClear = GetLevelUpRemainClearLv(config);
            if (remainClear > 0)
            {
                UIRoot.Instance.ShowMessageCenter(string.Format("ExStudent.1007".ToLanguage(), remainClear));
                return false;
            }
            if (!CheckCharacterLevelUpConsume(config))
            {
                UIRoot.Instance.ShowMessageCenter("Msg_Character_NeedStar".ToLanguage());
                return false;
            }

            bool isClaim = own.Level == 0;
            Singleton<PlayerDataCtrl>.Instance.AppendStarPoint(-config.FindLevelUpData(own.Level).Consume.ToInt());
            own.Level++;
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
            if (isClaim)
                Singleton<RedPointManager>.Instance._RedPointData.Check(RedPointType.NewCharacter, config.ID);
            EventCentre.Broadcast(GameEventType.OnCharacterLevelUp, new OnCharacterLevelUpArgs { characterConfig = config });
            if (isClaim)
                EventCentre.Broadcast(GameEventType.OnCharacterLevelUpFirst, new OnCharacterLevelUpFirstArgs());
            return true;
        }

        /// <summary>
        /// The owned level's Bonus when the character is claimed (Level above 0), else the default.
        /// </summary>
        public void GetCharacterBonus(int id, out float bonus, float defaultValue)
        {
            bonus = defaultValue;
            var config = FindConfig(id.ToString());
            int level = FindOwnCharacterData(id.ToString()).Level;
            var data = config?.FindLevelUpData(level);
            if (level > 0 && null != data)
                float.TryParse(data.Bonus, out bonus);
        }

        public void PopCharacterList()
        {
            var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExceptionalStudent>(PopWindowName.Pop_ExceptionalStudent);
            pop._List.SetDataProvider(_CharacterConfigs.characterConfigs.Select(x => FindOwnCharacterData(x.ID)).ToList());
        }

        /// <summary>
        /// A locked character whose unlock is met becomes claimable, with a red point and a message.
        /// Level: that level (1000 + UnlockValue) cleared; Sign: that many sign-in days. Other unlocks
        /// come from parts of the game not here.
        /// </summary>
        public void CheckUnmakesurePop()
        {
            foreach (var config in _CharacterConfigs.characterConfigs)
            {
                var own = FindOwnCharacterData(config.ID);
                if (own.IsUnlock || !IsUnlockMet(config._UnlockType, config.UnlockValue))
                    continue;
                own.IsUnlock = true;
                own.Level = 0;
                Singleton<LocalDataCtrl>.Instance.SavePlayState();
                Singleton<RedPointManager>.Instance._RedPointData.Add(RedPointType.NewCharacter, config.ID);
                UIRoot.Instance.ShowMessageCenter(string.Format("Msg_Character_Unlock".ToLanguage(), config.NameID.ToLanguage()));
            }
        }

        public static bool IsUnlockMet(CharacterUnlockType type, string unlockValue)
        {
            switch (type)
            {
                case CharacterUnlockType.Level:
                    var cleared = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic;
                    return cleared.TryGetValue(GameView.RiddleCtrl.LevelIDOffset + unlockValue.ToInt(), out var state) && state.ClearCount > 0;
                case CharacterUnlockType.Sign:
                    return Singleton<Sign.SignCtrl>.Instance.signRecord._SignData.Count >= unlockValue.ToInt();
                default:
                    return false;
            }
        }
    }
}

public class OnCharacterLevelUpArgs
{
    public Character.CharacterConfig characterConfig;
}

public class OnCharacterLevelUpFirstArgs
{
}

/// <summary>
/// The list of exceptional students.
/// </summary>
public class Pop_ExceptionalStudent : BasePopWindow
{
    public DynamicInfinityList _List;
}
