// The host's scene for the daily missions: the missions tab's list and its row prefab, and the
// double-reward pop.
using DailyMission;
using Emoji;
using RedPoint;
using UnityEngine;

public static partial class Layout
{
    /// <summary>
    /// Must be called after BuildClassroom has made the tabs. The list is added onto tab child 0,
    /// the "Missions" node.
    /// </summary>
    private static void BuildMissions(Pop_Mission mission)
    {
        var list = mission._MissionList = mission._Tabs.transform.GetChild(0).gameObject.AddComponent<DynamicInfinityList>();
        // Here the rows' content is the list object's own transform, with no separate Content
        // child.
        list._Content = list.transform;
        // The row prefab is registered as "prefabs/MissionRect". The row component, its render and
        // its red point all sit on the same object.
        var row = Prefab("MissionRect").AddComponent<MissionRect>();
        list._ItemPrefab = row;
        var render = row.gameObject.AddComponent<MissionRectRender>();
        var redPoint = row.gameObject.AddComponent<RedPointReceiverSimple>();
        redPoint._Badge = Label("RedPoint", row.transform, "!").transform;
        render._Icon = Picture("Icon", row.transform);
        render._Name = Label("Name", row.transform, "");
        render._TextProgress = Label("Progress", row.transform, "");
        render._FillProgress = Picture("Fill", row.transform);
        render._BonusRender = Bonus(row.transform);
        render._Button = Button("Button", row.transform, "");
        // The button's style switch has Collect (0) and Collected (1) as its children. The
        // "Disable" picture with its own text is a separate child of the button.
        render._Button_StyleSwitch = Node("Style", render._Button.transform).AddComponent<DisplayChildSwitchTool>();
        Label("Collect", render._Button_StyleSwitch.transform, "领取");
        Label("Collected", render._Button_StyleSwitch.transform, "已领取");
        render._Button_Disable = Picture("Disable", render._Button.transform);
        Label("Text", render._Button_Disable.transform, "未完成");

        // The double-reward pop reuses the same Bonus layout as a row, built under the pop
        // instead.
        var pop = Window<Pop_MissionBonusDouble>("Pop_MissionBonusDouble", "任务奖励");
        pop._MissionRect = Bonus(pop.transform);
        pop._DoubleButton = Button("Double", pop.transform, "看视频双倍领取");
    }

    /// <summary>
    /// Returns a plain object rather than a component. It points at the HP and Star rewards under a
    /// new "Bonus" node.
    /// </summary>
    private static MissionRectRender_Bonus Bonus(Transform parent)
    {
        var bonus = Node("Bonus", parent).transform;
        return new MissionRectRender_Bonus { _HP = Reward("HP", bonus), _Star = Reward("Star", bonus) };
    }

    /// <summary>
    /// Each reward is a node holding an Icon whose _Image is an Image on the Icon's own object,
    /// plus a text.
    /// </summary>
    private static MissionRectRender_Bonus_Single Reward(string name, Transform parent)
    {
        var node = Node(name, parent).transform;
        var icon = Node("Icon", node).AddComponent<Icon>();
        icon._Image = icon.gameObject.AddComponent<UnityEngine.UI.Image>();
        return new MissionRectRender_Bonus_Single { _RenderNode = node, _Icon = icon, _Text = Label("Text", node, "") };
    }
}
