/*
 * Checks the special-student list and character levelling in two ways: by driving a Host with text
 * commands over a hand-written save, and by calling the character controller directly. Save builds
 * the save JSON from the Saves helpers' cleared-level and owned-character entries, a star count
 * and sign-in records. The host prints screens and messages, and the tests search that text. The
 * last test works on the shared singletons started by TestGame, so its finally block puts back the
 * character, the stars and the cleared levels for the tests that follow.
 */
using System;
using Character;
using static Saves;
using Xunit;

public class CharacterTests
{
    /// <summary>
    /// Path prefix of one entry in the list; a test appends the entry's index, as in Item +
    /// "4/SwitchStyle/...", to reach that character's row.
    /// </summary>
    private const string Item = "Pop_ExceptionalStudent/Content/Character_";

    /// <summary>
    /// The cleared, owned and signs strings are spliced raw into JSON arrays, so each must already
    /// be comma-separated JSON elements; an empty string gives an empty list.
    /// </summary>
    private static string Save(string cleared, string owned, int stars, string signs = "") =>
        "{\"PlayState\":{\"PlayRiddleStates\":{\"_List\":[" + cleared + "]},\"OwnCharacterState\":{\"_List\":[" + owned +
        "]},\"SignRecord\":{\"_SignData\":[" + signs + "]}},\"PlayerData\":{\"StarPoint\":" + stars + "}}";

    [Fact]
    public void TheList_ShowsEachCharacterInItsStyle()
    {
        using var host = new Host();
        // Twelve stars is chosen to fall between the costs shown below: the claim cost of 5 is
        // affordable, while the level-up cost of 20 is not and shows red.
        host.WriteSave("save.json", Save(Cleared(2), $"{Own("1003", 0)},{Own("1004", 1)},{Own("1014", 2)},{Own("1017", 1)}", 12));
        string screen = host.Run("click OpenCharacterListButton", "screen");
        // Locked: half-alpha icon and the condition; only the level-locked one has a button.
        Assert.Contains(Item + "4/SwitchStyle/Locked/Introduction_3: text \"通关第6关解锁\"", screen);
        Assert.Contains(Item + "2/SwitchStyle/Locked/HeadIcon: image textures/CharIcon_1006 (alpha 0.5)", screen);
        Assert.Contains(Item + "2/SwitchStyle/Locked/Introduction_3: text \"集齐碎片解锁\"", screen);
        Assert.DoesNotContain(Item + "2/SwitchStyle/Locked/Button", screen);
        Assert.Contains(Item + "4/SwitchStyle/Locked/Button/Label", screen);
        // Claimable: the claim cost, not red with 12 stars.
        Assert.Contains(Item + "0/SwitchStyle/Unlocked/UnlockPayValue: text \"5\"\n", screen);
        // Level-up: bonuses, level, cost (red: 20 > 12), and the limit note while clears remain.
        Assert.Contains(Item + "8/SwitchStyle/LevelUp/Introduction_2: text \"当前：技能冷却60秒\"", screen);
        Assert.Contains(Item + "8/SwitchStyle/LevelUp/Introduction_3: text \"下一级：技能冷却45秒\"", screen);
        Assert.Contains(Item + "8/SwitchStyle/LevelUp/Level: text \"等级 1\"", screen);
        Assert.Contains(Item + "8/SwitchStyle/LevelUp/Pay/LevelUpPayValue: text \"20\" (red)", screen);
        Assert.Contains(Item + "1/SwitchStyle/LevelUp/Limit/LimitText: text \"还需通关2关才能升级\"", screen);
        // Max level: the max text, no button.
        Assert.Contains(Item + "7/SwitchStyle/LevelUp/Level: text \"已满级\"", screen);
        Assert.DoesNotContain(Item + "7/SwitchStyle/LevelUp/Button", screen);
    }

    [Fact]
    public void LockedByLevel_GoesToThatLevel_ThenClosesTheList()
    {
        using var host = new Host();
        string output = host.Run("click OpenCharacterListButton", $"click {Item}1/SwitchStyle/Locked/Button", "wait 1", "screen");
        // Only the text after the screen command is checked, so rows printed while the list was
        // still open do not count.
        var after = output.Split("> screen")[1];
        Assert.Contains("Window_ChooseLevel/Page: text \"第4关\"", after);
        Assert.DoesNotContain("Pop_ExceptionalStudent", after);
    }

    [Fact]
    public void ClaimAndLevelUp_PayStars_OrAreRefused()
    {
        using var host = new Host();
        // With 12 stars, claiming entry 0 costs 5 and leaves the 7 found in the save. Entry 8's
        // level-up costing 20 is then refused for stars, and entry 1's is refused for levels not
        // yet cleared.
        host.WriteSave("save.json", Save(Cleared(2), $"{Own("1003", 0)},{Own("1004", 1)},{Own("1017", 1)}", 12));
        string output = host.Run("click OpenCharacterListButton",
            $"click {Item}0/SwitchStyle/Unlocked/Button", "screen",
            $"click {Item}8/SwitchStyle/LevelUp/Button", $"click {Item}1/SwitchStyle/LevelUp/Button", "quit");
        Assert.Contains(Item + "0/SwitchStyle/LevelUp/Level: text \"等级 1\"", output);
        Assert.Contains("[MessageCenter] 星星不足", output);
        Assert.Contains("[MessageCenter] 还需通关2关才能升级", output);
        string save = host.ReadSave("save.json");
        Assert.Contains("\"StarPoint\": 7", save);
        Assert.Contains("\"ID\": \"1003\",\n          \"Level\": 1", save);
    }

    [Fact]
    public void NewCharactersAndTeachers_UnlockOnce_WithARedPoint()
    {
        using var host = new Host();
        host.WriteSave("save.json", Save(Cleared(3), "", 0, "\"2026-12-01\",\"2026-12-02\",\"2026-12-03\""));
        string output = host.Run("wait 0.5", "click OpenCharacterListButton", "screen");
        Assert.Contains("[MessageCenter] 新的特殊学生：节俭", output);
        Assert.Contains("[MessageCenter] 新的特殊学生：体育委员", output);
        Assert.Contains("[MessageCenter] 新的老师：王老师", output);
        Assert.Contains("[MessageCenter] 新的老师：李老师", output);
        Assert.Contains(Item + "3/RedPoint", output);
        Assert.Contains(Item + "3/SwitchStyle: switch shows 1 Unlocked", output);
        // A second run on the same folder must repeat none of the unlock messages, while the red
        // point is still shown.
        output = host.Run("wait 0.5", "click OpenCharacterListButton", "screen");
        Assert.DoesNotContain("[MessageCenter]", output);
        Assert.Contains(Item + "3/RedPoint", output);
    }

    [Fact]
    public void LevelUp_SendsItsEvents_AndBonusesFollowTheOwnedLevel()
    {
        // This test uses the live singletons rather than a Host, so every change below is undone
        // in the finally block.
        TestGame.Start();
        var ctrl = Singleton<CharacterCtrl>.Instance;
        var own = ctrl.FindOwnCharacterData("1011");
        var player = Singleton<PlayerDataCtrl>.Instance._PlayerData;
        int levelUps = 0, firsts = 0;
        // Level-up events count only for 1011, while first-level-up events count for any
        // character.
        Action<OnCharacterLevelUpArgs> onLevelUp = x => levelUps += x.characterConfig.ID == "1011" ? 1 : 0;
        Action<OnCharacterLevelUpFirstArgs> onFirst = x => firsts++;
        EventCentre.AddListener(GameEventType.OnCharacterLevelUp, onLevelUp);
        EventCentre.AddListener(GameEventType.OnCharacterLevelUpFirst, onFirst);
        try
        {
            own.IsUnlock = true;
            own.Level = 0;
            player.StarPoint = 100;
            // At level 0 the 1f passed in comes back unchanged; after one level-up the same call
            // gives 10.
            ctrl.GetCharacterBonus(1011, out float bonus, 1f);
            Assert.Equal(1f, bonus);
            Assert.True(ctrl.CharacterLevelUp(ctrl.FindConfig("1011")));
            // One level-up here takes 3 stars (100 becomes 97) and fires each event once.
            Assert.Equal((1, 1, 97), (levelUps, firsts, player.StarPoint));
            ctrl.GetCharacterBonus(1011, out bonus, 1f);
            Assert.Equal(10f, bonus);

            // Level 1 -> 2 needs 1 cleared level.
            Assert.False(ctrl.CharacterLevelUp(ctrl.FindConfig("1011")));
            Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic[1001] = new RiddleState { ID = 1001, ClearCount = 1 };
            // At level 3 the refusal comes from the max-level check, with its message, and no
            // stars or events are spent: the counts stay at (1, 1, 97).
            own.Level = 3;
            Assert.False(ctrl.CharacterLevelUp(ctrl.FindConfig("1011")));
            Assert.Equal("已经满级了", UIRoot.Instance._MessageCenter.text);
            Assert.Equal((1, 1, 97), (levelUps, firsts, player.StarPoint));
        }
        finally
        {
            EventCentre.RemoveListener(GameEventType.OnCharacterLevelUp, onLevelUp);
            EventCentre.RemoveListener(GameEventType.OnCharacterLevelUpFirst, onFirst);
            own.Init("1011");
            player.StarPoint = 0;
            Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic.Clear();
        }
    }
}
