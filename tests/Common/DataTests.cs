/*
 * Checks that saves carry over between runs, together with the number, text and level helpers
 * behind them. The first test mixes a Host with direct calls. It points PERSISTENT_DATA_PATH at
 * the host's folder and saves through the live LocalDataCtrl. It then restores the variable and
 * the in-memory data, so that a later run of the host must read the files and write them again.
 * The other tests call PlayerDataCtrl, BigDecimal, the language lookup and RiddleCtrl directly,
 * and each one restores the singleton state it changed.
 */
using System;
using Xunit;

public class DataTests
{
    [Fact]
    public void WhatChangesInOneRun_IsThereInTheNext_AndANewFolderStartsANewGame()
    {
        using var fresh = new Host();
        // Quitting at once in a new folder writes the default save: zero learn points and empty
        // lists.
        fresh.Run("quit");
        Assert.Contains("\"LearnPoint\": \"0\"", fresh.ReadSave("save.json"));
        Assert.Contains("\"_List\": []", fresh.ReadSave("save.json"));

        TestGame.Start();
        using var host = new Host();
        var data = Singleton<LocalDataCtrl>.Instance;
        string folder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        string learnPoint = Singleton<PlayerDataCtrl>.Instance.LearnPoint;
        // Application.persistentDataPath reads this variable on each access, so the saves below
        // land in the host's folder; the old value is put back in finally.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", host.SaveFolder);
        try
        {
            // A 20-digit value, more than a long holds, shows that learn points are kept as text.
            Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint("98765432109876543210", false);
            data._PlayState.PlayRiddleStates.DataDic[1001] = new RiddleState { ID = 1001, ClearCount = 2 };
            data._GameSettings.Set("Music", "Off");
            data.SaveSettings();
            data.SavePlayState();
        }
        finally
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            // Only the in-memory state is reset; the files already written keep the changes for
            // the next run.
            data._PlayState.PlayRiddleStates.DataDic.Clear();
            data._PlayerData.LearnPoint = learnPoint;
        }

        // The next run sees the cleared level (classroom open, gift hint) and saves it all again.
        string output = host.Run("click EnterClassroomButton", "wait 1", "screen", "pause", "quit");
        Assert.Contains("GameView_HangUp", output);
        Assert.Contains("HintGift", output);
        string save = host.ReadSave("save.json");
        Assert.Contains("98765432109876543210", save);
        Assert.Contains("\"ClearCount\": 2", save);
        Assert.Contains("\"Value\": \"Off\"", host.ReadSave("settings.json"));
    }

    [Fact]
    public void LearnPoints_AreBigNumbers_AndNeverGoBelowZero()
    {
        TestGame.Start();
        var player = Singleton<PlayerDataCtrl>.Instance;
        string before = player.LearnPoint;
        try
        {
            player._PlayerData.LearnPoint = "0";
            // Adding long.MaxValue twice gives 18446744073709551614, beyond a long, so sums are
            // not limited to 64-bit signed values.
            Assert.True(player.AppendLearnPoint("9223372036854775807", false));
            Assert.True(player.AppendLearnPoint("9223372036854775807", false));
            Assert.Equal("18446744073709551614", player.LearnPoint);
            // 18446744073709551614 - 18446744073709551610 = 4. Taking 5 more would go below zero,
            // so that call is refused and the value stays 4; taking exactly 4 is allowed and
            // reaches 0.
            Assert.True(player.AppendLearnPoint("-18446744073709551610", false));
            Assert.Equal("4", player.LearnPoint);
            Assert.False(player.AppendLearnPoint("-5", false));
            Assert.Equal("4", player.LearnPoint);
            Assert.True(player.AppendLearnPoint("-4", false));
            Assert.Equal("0", player.LearnPoint);
        }
        finally
        {
            player._PlayerData.LearnPoint = before;
        }
    }

    [Fact]
    public void BigDecimal_Rules()
    {
        // Mul gives a whole number: the decimals are cut off, or rounded.
        Assert.Equal("60", BigDecimal.Mul("50", "1.2", false));
        // 1499 x 0.5 = 749.5, which false cuts to 749 and true rounds to 750.
        Assert.Equal("749", BigDecimal.Mul("1499", "0.5", false));
        Assert.Equal("750", BigDecimal.Mul("1499", "0.5", true));
        // Exponent notation is accepted as input and written out in full.
        Assert.Equal("150000000000000000000", BigDecimal.Mul("1.5E+20", "1", false));
        Assert.True(BigDecimal.IsBiggerOrEqualThan("100000000000000000000", "99999999999999999999.5"));
        Assert.True(BigDecimal.IsBiggerOrEqualThan("7", "7.0"));
        Assert.False(BigDecimal.IsBiggerOrEqualThan("-1", "0"));
        // Six digits stay as written; longer values become a mantissa with two decimals and an
        // exponent, even when the input is in E+ form.
        Assert.Equal("999999", BigDecimal.ToScientific("999999"));
        Assert.Equal("1.23e7", BigDecimal.ToScientific("12345678"));
        Assert.Equal("1.00e20", BigDecimal.ToScientific("1E+20"));
    }

    [Fact]
    public void Texts_AndSettings_ReadAsTheirKeysOrNull()
    {
        TestGame.Start();
        Assert.Equal("教室", "Function_Classroom".ToLanguage());
        // A key with no text comes back as the key itself.
        Assert.Equal("No.Such.Key", "No.Such.Key".ToLanguage());
        Assert.Null(new GameSettings().Get("unset"));
    }

    [Fact]
    public void Levels_TheFirstNotCleared_AndGifts()
    {
        TestGame.Start();
        var riddle = Singleton<GameView.RiddleCtrl>.Instance;
        var cleared = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic;
        try
        {
            cleared[1001] = new RiddleState { ID = 1001, ClearCount = 1 };
            cleared[1002] = new RiddleState { ID = 1002, ClearCount = 0 };
            // With 1001 cleared and 1002 not, 1002 is the first level not cleared; a gift is
            // reported for it but not for the cleared 1001.
            Assert.Equal(1002, riddle.GetLastUnlockLevelID());
            Assert.True(riddle.HasGift("1002"));
            Assert.False(riddle.HasGift("1001"));
            Assert.False(riddle.IsFullClearnLevel());
            for (int id = 1001; id <= 1010; id++)
                cleared[id] = new RiddleState { ID = id, ClearCount = 1 };
            // Once 1001 to 1010 are all cleared, the answer stays at 1010 and IsFullClearnLevel
            // turns true.
            Assert.Equal(1010, riddle.GetLastUnlockLevelID());
            Assert.True(riddle.IsFullClearnLevel());
        }
        finally
        {
            cleared.Clear();
        }
    }
}
