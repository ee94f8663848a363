// The host's scene for the classroom: the classroom view (36 seats, the abilities, the mini-game
// items, the 1017 skill and its bar, the side panel), the student skins, the papers and the
// classroom's pops.
using System.Linq;
using HangupGame;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
    /// <summary>
    /// A 6 by 6 grid with seats 100 units apart. The game items panel below is sized from these
    /// values to 600 by 600.
    /// </summary>
    public const int Rows = 6, Columns = 6, SeatSpacing = 100;

    /// <summary>
    /// Receives the GameView_HangUp window from RegisterWindows. Everything built here hangs under
    /// that prefab, and the mission and other pops are registered as prefabs of their own.
    /// </summary>
    private static void BuildClassroom(GameView_HangUp view)
    {
        var panel = Node("GameItems", view.transform).AddComponent<ClassroomGameItemPanel>();
        ((RectTransform)panel.transform).sizeDelta = new Vector2(Columns * SeatSpacing, Rows * SeatSpacing);
        // The item ids 1004 and 1005 are the same ids that the abilities 1004 and 1005 get below.
        // For id 1005, both the item and the ability use their cudgel subclasses.
        panel._Items = new[] { GameItem<ClassroomGameItem>(1004, "粉笔头", panel.transform), GameItem<ClassroomGameItem_Cudgel>(1005, "教鞭", panel.transform) };

        var seats = Node("Seats", view.transform).transform;
        // Both loops start at 1 because Seat's position and order arithmetic is 1-based. Seats are
        // added row by row, so each seat's index in _AllClassmateNode equals its seatOrder, from 0
        // to 35.
        for (int row = 1; row <= Rows; row++)
            for (int column = 1; column <= Columns; column++)
                view._AllClassmateNode.Add(Seat(row, column, seats));

        var abilities = Node("Abilities", view.transform).transform;
        Ability<ClassroomAbilityRender, ClassroomAbility>(1002, abilities);
        Ability<ClassroomAbilityRender, ClassroomAbility>(1003, abilities);
        Ability<ClassroomAbilityRender, ClassroomAbility>(1004, abilities);
        Ability<ClassroomAbilityRender_Cudgel, ClassroomAbility_Cudgel>(1005, abilities);

        // The effect child keeps a reference back to the classroom view and has its own Animator.
        var skill = Node("Char_1017_Skill", view.transform).AddComponent<Char_1017_Skill>();
        skill._Effect = Node("Effect", skill.transform).AddComponent<Char_1017_Skill_Effect>();
        skill._Effect._Classroom = view;
        skill._Effect._Animator = skill._Effect.gameObject.AddComponent<Animator>();
        // The cooldown bar's fill picture and text both sit under a "Render" node, which is stored
        // as _Render.
        var bar = Node("Char_1017_Skill_CDBar", view.transform).AddComponent<Char_1017_Skill_CDBar>();
        bar._Render = Node("Render", bar.transform).transform;
        bar._Fill = Picture("Fill", bar._Render);
        bar._Text = Label("Text", bar._Render, "");

        var left = Node("HangUpLeftPannel", view.transform).AddComponent<HangUpLeftPannel>();
        left._Toggle = Node("Toggle", left.transform).AddComponent<UIToggle>();
        left._NotificationNotice = Label("NotificationNotice", left._Toggle.transform, "!").transform;
        // This inner node carries the slide Animator. It also holds the side panel's buttons,
        // including a "Mask" button with an empty label.
        var pannel = Node("Pannel", left.transform).transform;
        left._PannelMoveAnim = pannel.gameObject.AddComponent<Animator>();
        left._Mask = Button("Mask", pannel, "");
        left._Btn_Achieve = Button("Achieve", pannel, "成就");
        left._Btn_Sign = Button("Sign", pannel, "签到");
        left._Btn_Mission = Button("Mission", pannel, "任务");
        left._Btn_Setting = Button("Setting", pannel, "设置");
        left._Btn_Notification = Button("Notification", pannel, "通知");

        // Each skin becomes a prefab named after its first argument, for example
        // "prefabs/Skin_Boy".
        Skin("Skin_Boy", "男生");
        Skin("Skin_Girl", "女生");
        Skin("Skin_1017", "雷神");
        // The papers prefab holds only a Text child named "Paper".
        Label("Paper", Prefab("Hangup_Papers").transform, "纸");

        var mission = Window<Pop_Mission>("Pop_Mission", "任务");
        // The tab order matters. "Missions" is child 0, and BuildMissions turns it into the list.
        // "Achievements" is child 1 and holds only a label.
        mission._Tabs = Node("Tabs", mission.transform).AddComponent<DisplayChildSwitchTool>();
        Node("Missions", mission._Tabs.transform);
        Label("Text", Node("Achievements", mission._Tabs.transform).transform, "成就");
        // Must run after the tabs above exist, since BuildMissions reads _Tabs.GetChild(0).
        BuildMissions(mission);
        var bonus = Window<Pop_LvUpBonus>("Pop_LvUpBonus", "升级奖励");
        bonus._Icon = Picture("Icon", bonus.transform);
        bonus._Name = Label("Name", bonus.transform, "");
        bonus._Level = Label("Level", bonus.transform, "");
        var office = Window<Pop_GotoTeacherOffice>("Pop_GotoTeacherOffice", "已达到当前职称的等级上限");
        office._Goto = Button("Goto", office.transform, "去办公室");
        var retrieve = Window<Pop_StudentRetrieve>("Pop_StudentRetrieve", "有学生走丢了");
        retrieve._Retrieve = Button("Retrieve", retrieve.transform, "找回学生");
    }

    /// <summary>
    /// Each item is a 60 by 60 trigger collider with a collector. _Rebound is a non-public field,
    /// so it is filled through SetSerialized rather than assigned directly.
    /// </summary>
    private static T GameItem<T>(int id, string name, Transform panel) where T : ClassroomGameItem
    {
        var go = Node($"Item_{id}", panel);
        var collider = go.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.size = new Vector2(60, 60);
        var item = go.AddComponent<T>();
        item.ItemID = id;
        item._Collector = go.AddComponent<ClassroomGameItemCollector>();
        SetSerialized(item, "_Rebound", go.AddComponent<ReboundItem>());
        Label("Name", go.transform, name);
        return item;
    }

    /// <summary>
    /// Position example: row 1, column 1 gives x = (1 - 3.5) * 100 = -250 and y = (3.5 - 1) * 100 =
    /// 250. Row 6, column 6 gives (250, -250). The grid is therefore centred on the Seats node with
    /// row 1 at the top. seatOrder for row 2, column 3 is (2 - 1) * 6 + 3 - 1 = 8. seatRowColumn
    /// stores column first, then row.
    /// </summary>
    private static Student Seat(int row, int column, Transform seats)
    {
        var go = Node($"student_{row}_{column}", seats);
        go.transform.localPosition = new Vector3((column - 3.5f) * SeatSpacing, (3.5f - row) * SeatSpacing, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
        go.AddComponent<StudentFingerTrigger>();
        var student = go.AddComponent<Student>();
        student.seatOrder = (row - 1) * Columns + column - 1;
        student.seatRowColumn = new Vector2(column, row);
        // Every seat starts with the empty-desk label. The "Render" node is where the student's
        // look is placed.
        student._DefaultDesk = Label("Desk", go.transform, "空座位").transform;
        student._RenderParent = Node("Render", go.transform).transform;
        var diaPop = go.AddComponent<StudentDiaPop>();
        diaPop._Student = student;
        diaPop._DialoguePop = Node("DialoguePop", go.transform).AddComponent<DialoguePop>();
        diaPop._DialoguePop._Text = Label("Text", diaPop._DialoguePop.transform, "");
        // The dialogue text starts inactive, so `screen` and `click` skip it until something
        // activates it.
        diaPop._DialoguePop._Text.gameObject.SetActive(false);
        student._StudentDiaPop = diaPop;
        return student;
    }

    /// <summary>
    /// Takes two type parameters so the cudgel ability gets both its render and ability subclasses.
    /// The UIButton is added before them on the same object, and the ability's _ItemID is set last.
    /// </summary>
    private static void Ability<TRender, TAbility>(int id, Transform parent) where TRender : ClassroomAbilityRender where TAbility : ClassroomAbility
    {
        var go = Node($"Ability_{id}", parent);
        go.AddComponent<UIButton>();
        var render = go.AddComponent<TRender>();
        render._Icon = Picture("Icon", go.transform);
        render.txtName = Tmp("Name", go.transform);
        render.txtLv = Tmp("Lv", go.transform);
        render.txtDescribe = Tmp("Describe", go.transform);
        render.txtLearnPoint = Tmp("Cost", go.transform);
        render._LockShow = Node("Lock", go.transform).transform;
        render._LockText = Label("LockText", render._LockShow, "");
        // The hand-tip animator starts inactive.
        render._Handtips = Node("Handtips", go.transform).AddComponent<Animator>();
        render._Handtips.gameObject.SetActive(false);
        go.AddComponent<TAbility>()._ItemID = id;
    }

    /// <summary>
    /// The style switch's children are Normal (0), Fast (1) and Sleep (2), in that order. That
    /// ordering is what an index into _SwitchStateStyle selects.
    /// </summary>
    private static void Skin(string name, string person)
    {
        var render = Prefab(name).AddComponent<StudentNodeRender>();
        render.peroson = Label("Person", render.transform, person).transform;
        var style = Node("Style", render.transform).AddComponent<DisplayChildSwitchTool>();
        Label("Normal", style.transform, "认真听讲");
        Label("Fast", style.transform, "奋笔疾书");
        Label("Sleep", style.transform, "睡着了");
        SetSerialized(render, "_SwitchStateStyle", style);
        render._BooksParent = Node("Books", render.transform).transform;
        // Ten book pictures, each given the "textures/Book" sprite from Resources. `screen` lists
        // each of them as an image because the sprite is set.
        for (int i = 0; i < 10; i++)
            Picture("Book", render._BooksParent).sprite = Resources.Load<Sprite>("textures/Book");
        render.wakeUpEffect = Node("WakeUp", render.transform).AddComponent<Animator>();
    }

    /// <summary>Fills a [SerializeField] private field, as the prefab would hold it.</summary>
    private static void SetSerialized(object target, string field, object value)
    {
        // Type.GetField with NonPublic does not return private fields declared on a base class. So
        // the loop walks up BaseType until some type declares the field itself. If no type
        // declares it, type becomes null and the next GetField call throws.
        var type = target.GetType();
        while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
