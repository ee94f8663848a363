// The host's scene, as the game's scene and prefabs would hold them: the start object, the UI root
// with its layers, the main screen and the window prefabs. Each part of this class adds what its
// screens show.
using Common.Button;
using HangupGame.Classroom;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
    /// <summary>
    /// GameEntry is created first, then the window prefabs are registered. UIRoot is built while
    /// inactive and is set active only at the end, once every field it holds has been filled.
    /// </summary>
    public static void Build()
    {
        new GameObject("GameEntry").AddComponent<GameEntry>();
        RegisterWindows();

        var root = new GameObject("UIRoot");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        var uiRoot = root.AddComponent<UIRoot>();
        // This is the sibling order under UIRoot: Layer_GameView, MainScreen, Layer_Window,
        // Layer_Pop, Layer_Top. `screen` prints in this order, and Find searches in it.
        uiRoot._LayerGameView = Node("Layer_GameView", root.transform).transform;
        var main = Node("MainScreen", root.transform).transform;
        uiRoot._LayerWindow = Node("Layer_Window", root.transform).transform;
        uiRoot._LayerPop = Node("Layer_Pop", root.transform).transform;
        var top = Node("Layer_Top", root.transform).transform;
        // The message center and the transition both sit in the top layer and start hidden.
        uiRoot._MessageCenter = Label("MessageCenter", top, "");
        uiRoot._MessageCenter.gameObject.SetActive(false);
        uiRoot._Transition = Node("Transition", top).transform;
        uiRoot._Transition.gameObject.AddComponent<Image>();
        uiRoot._Transition.gameObject.SetActive(false);

        // The GoOutToPatrol component goes on the button's own object, so GetComponent returns the
        // UIButton that Button created.
        var patrol = Button("GoOutToPatrol", main, "出去巡逻").gameObject.AddComponent<GoOutToPatrol>();
        patrol._GoOutPatrol = patrol.GetComponent<UIButton>();
        patrol._HintGift = Label("HintGift", patrol.transform, "礼物").transform;
        var classroom = Button("EnterClassroomButton", main, "进入教室").gameObject.AddComponent<EnterClassroomButton>();
        classroom._Button = classroom.GetComponent<UIButton>();
        // Needs the main transform, because the character list button and its listener are placed
        // there.
        BuildCharacters(main);

        root.SetActive(true);
    }

    /// <summary>
    /// Only registers prefabs. BuildClassroom fills the GameView_HangUp prefab and, through
    /// BuildMissions, the mission pop.
    /// </summary>
    private static void RegisterWindows()
    {
        Window<Window_TeacherOffice>("Window_TeacherOffice", "教师办公室");
        Window<GameView_Riddle>("GameView_Riddle", "出题");
        Window<GameView_Educate>("GameView_Educate", "开始游戏");
        BuildClassroom(Window<GameView_HangUp>("GameView_HangUp", "教室"));
        Window<Pop_Sign>("Pop_Sign", "签到");
        Window<Pop_Setting>("Pop_Setting", "设置");
        var notification = Window<GameNotification.Pop_LocalNotification>("Pop_LocalNotification", "开启通知");
        Label("Text", notification.transform, "开启通知，不错过任何奖励");
        notification._Button = Button("Open", notification.transform, "去开启");
        var chooseLevel = Window<Window_ChooseLevel>("Window_ChooseLevel", "选择关卡");
        chooseLevel._PageText = Label("Page", chooseLevel.transform, "");
    }

    /// <summary>A window prefab with its title, and its close button when it is a pop.</summary>
    private static T Window<T>(string name, string title) where T : Component
    {
        // Creates a prefab registered under "prefabs/" plus the name, with a "Title" label.
        var prefab = Prefab(name);
        var window = prefab.AddComponent<T>();
        Label("Title", prefab.transform, title);
        // Only components that derive from BasePopWindow get a "Close" button.
        // Pop_ExceptionalStudent is one of them.
        if (window is BasePopWindow pop)
            pop._CloseButton = Button("Close", prefab.transform, "关闭");
        return window;
    }

    private static GameObject Prefab(string name)
    {
        // Prefab("Character") is parented under EngineHost.PrefabRoot and registered as
        // "prefabs/Character".
        var prefab = new GameObject(name);
        prefab.transform.SetParent(EngineHost.PrefabRoot, false);
        EngineHost.RegisterPrefab($"prefabs/{name}", prefab);
        return prefab;
    }

    private static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name);
        // Passing false for worldPositionStays keeps the new object's local position as set,
        // relative to its parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        var label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent)
    {
        return Node(name, parent).AddComponent<Image>();
    }

    private static TMPro.TextMeshProUGUI Tmp(string name, Transform parent)
    {
        return Node(name, parent).AddComponent<TMPro.TextMeshProUGUI>();
    }

    private static UIButton Button(string name, Transform parent, string label)
    {
        var button = Node(name, parent).AddComponent<UIButton>();
        // The text sits on a "Label" child. Find can therefore reach it as "NAME/Label", and
        // `click NAME` finds the button's own object.
        Label("Label", button.transform, label);
        return button;
    }
}
