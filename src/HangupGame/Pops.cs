using HangupGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missions and achievements, one tab each.
/// </summary>
public class Pop_Mission : BasePopWindow
{
    public DisplayChildSwitchTool _Tabs;
    public DynamicInfinityList _MissionList;

    /// <summary>
    /// Today's missions.
    /// </summary>
    public void OpenMission()
    {
        _Tabs.Display(0);
        _MissionList.SetDataProvider(Singleton<DailyMission.DailyMissionCtrl>.Instance._ExcutingDailyMissions);
    }

    public void OpenAchieve()
    {
        _Tabs.Display(1);
    }
}

/// <summary>
/// Shown every tenth level of an ability.
/// </summary>
public class Pop_LvUpBonus : BasePopWindow
{
    public Image _Icon;
    public Text _Name;
    public Text _Level;

    public void UpdateField(ClassroomAbility ability)
    {
        _Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, $"TeacherItem_{ability._ItemID}");
        _Name.text = ability._ItemConfig.MultLanguageNameID.ToLanguage();
        _Level.text = string.Format("Lv.{0}", Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(ability._ItemID).lv);
    }
}

/// <summary>
/// The abilities reached the teacher rank's cap; its button goes to the teacher office.
/// </summary>
public class Pop_GotoTeacherOffice : BasePopWindow
{
    public UIButton _Goto;

    protected override void Awake()
    {
        base.Awake();
        _Goto.onClick.AddListener(() =>
        {
            Close();
            Utility.SceneUtility.GotoTeacherOffice();
        });
    }
}

public class Pop_StudentRetrieve : BasePopWindow
{
    public UIButton _Retrieve;
}
