/// <summary>
/// The player's resources. Learning points are big-number strings.
/// </summary>
public class PlayerDataCtrl : BaseCtrl<PlayerDataCtrl>
{
    public PlayerData _PlayerData => Singleton<LocalDataCtrl>.Instance._PlayerData;

    public string LearnPoint => _PlayerData.LearnPoint;

    protected override void Initialize()
    {
    }

    protected override void OnGameStart()
    {
    }

    /// <summary>
    /// Adds the amount; a "-" amount spends. Refused (false, nothing changes) when the points would
    /// go below 0.
    /// </summary>
    public bool AppendLearnPoint(string amount, bool showMessage)
    {
        string result = BigDecimal.Add(LearnPoint, amount);
        if (!BigDecimal.IsBiggerOrEqualThan(result, "0"))
            return false;
        _PlayerData.LearnPoint = result;
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
        if (showMessage)
            UIRoot.Instance.ShowMessageCenter(string.Format("Msg_GetLearnPoint".ToLanguage(), BigDecimal.ToScientific(amount)));
        return true;
    }

    /// <summary>
    /// Seconds since the offline bonus was last taken.
    /// </summary>
    public float GetOutLineTimeSecond()
    {
        return TimeHelp.NowTimeStampTicks - _PlayerData.OffLineBonusStamp;
    }

    public void AppendHp(int hp)
    {
        _PlayerData.HP += hp;
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
    }

    public void AppendStarPoint(int starPoint)
    {
        _PlayerData.StarPoint += starPoint;
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
    }
}

public static class HPHelper
{
    /// <summary>
    /// Seconds until HP is full; 0 when it is.
    /// </summary>
    public static int GetFullHpNeedSecond()
    {
        var config = Singleton<LocalConfigsCtrl>.Instance._GameConfig;
        int missing = config.MaxHP - Singleton<PlayerDataCtrl>.Instance._PlayerData.HP;
        return System.Math.Max(0, missing) * config.HpRecoverSecond;
    }
}
