// The host's scene for the exceptional students: the character list button and the new-character
// listener on the main screen, the list pop and its item prefab.
using Character;
using RedPoint;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
    /// <summary>
    /// Runs from Build once MainScreen exists. It places the list button and the listener on the
    /// main screen. It also registers the list pop and its item prefab as prefabs. It does not
    /// place them in the UI root.
    /// </summary>
    private static void BuildCharacters(Transform main)
    {
        // The OpenCharacterListButton is added to the same object as the UIButton that Button
        // made. That is why GetComponent on the next line finds that UIButton.
        var open = Button("OpenCharacterListButton", main, "特殊学生").gameObject.AddComponent<OpenCharacterListButton>();
        open._Button = open.GetComponent<UIButton>();
        Node("NewCharacterPopListener", main).AddComponent<NewCharacterPopListener>();

        // Unlike the other pops, this list gets a separate "Content" child as its _Content. The
        // mission list uses its own transform instead.
        var pop = Window<Pop_ExceptionalStudent>("Pop_ExceptionalStudent", "特殊学生");
        pop._List = pop.gameObject.AddComponent<DynamicInfinityList>();
        pop._List._Content = Node("Content", pop.transform).transform;

        // The item becomes the prefab "prefabs/Character" under EngineHost.PrefabRoot. The list
        // keeps a reference to this object as _ItemPrefab.
        var item = Prefab("Character").AddComponent<ExceptionalStudentInfoRect>();
        pop._List._ItemPrefab = item;
        item._RedPoint = item.gameObject.AddComponent<RedPointReceiverMeet>();
        item._RedPoint._Badge = Label("RedPoint", item.transform, "!").transform;
        item._RedPoint._Type = RedPointType.NewCharacter;
        // The three panels are added under SwitchStyle in the order Locked, Unlocked, LevelUp. A
        // DisplayChildSwitchTool index of 0, 1 or 2 therefore picks them in that order. `screen`
        // prints the index with the child's name.
        item.SwitchStyle = Node("SwitchStyle", item.transform).AddComponent<DisplayChildSwitchTool>();
        item.LockedState = StatePanel<ExceptionalStudentInfoRect_Locked>("Locked", item.SwitchStyle.transform);
        item.UnlockedState = StatePanel<ExceptionalStudentInfoRect_Unlocked>("Unlocked", item.SwitchStyle.transform);
        // Button's parent is the panel node that StatePanel made, so UnlockPayValue sits beside
        // the button inside the "Unlocked" panel.
        item.UnlockedState.UnlockPayValue = Label("UnlockPayValue", item.UnlockedState.Button.transform.parent, "");
        item.LevelUpState = StatePanel<ExceptionalStudentInfoRect_LevelUp>("LevelUp", item.SwitchStyle.transform);
        var levelUp = item.LevelUpState;
        // The level-up extras (level, pay, limit, effect) share the "LevelUp" panel with the
        // common fields.
        var panel = levelUp.Button.transform.parent;
        levelUp.Level = Label("Level", panel, "");
        levelUp.Pay = Node("Pay", panel).transform;
        levelUp.LevelUpPayValue = Label("LevelUpPayValue", levelUp.Pay, "");
        levelUp.Limit = Node("Limit", panel).transform;
        levelUp.LimitText = Label("LimitText", levelUp.Limit, "");
        // The same node carries both the ParticleSystem and the Animator.
        var effect = Node("LevelUpEffect", panel);
        levelUp.LevelUpEffect = effect.AddComponent<ParticleSystem>();
        levelUp.LevelUpEffect_Anim = effect.AddComponent<Animator>();
    }

    /// <summary>
    /// Creates a panel node and a plain object T. T is made with new(), so it is not a component.
    /// Its common fields point at UI objects under that panel. The button text depends on name:
    /// "Unlocked" and "LevelUp" each get their own text, and any other name, such as "Locked", gets
    /// the third.
    /// </summary>
    private static T StatePanel<T>(string name, Transform parent) where T : ExceptionalStudentInfoRect_Common, new()
    {
        var panel = Node(name, parent).transform;
        return new T
        {
            HeadIcon = Picture("HeadIcon", panel),
            Name = Label("Name", panel, ""),
            Introduction = Label("Introduction", panel, ""),
            Introduction_2 = Label("Introduction_2", panel, ""),
            Introduction_3 = Label("Introduction_3", panel, ""),
            Button = Button("Button", panel, name == "Unlocked" ? "领取" : name == "LevelUp" ? "升级" : "去通关"),
        };
    }
}
