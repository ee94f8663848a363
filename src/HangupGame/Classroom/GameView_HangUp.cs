using System.Collections.Generic;
using System.Linq;
using HangupGame;
using UnityEngine;

/// <summary>
/// The classroom: 36 seats, 6 rows of 6. On open the students take their seats and the owned
/// characters that sit in class wear their skins.
/// </summary>
public class GameView_HangUp : BaseGameView
{
    public List<Student> _AllClassmateNode = new List<Student>();

    private bool _Seated;

    private void OnEnable()
    {
        Singleton<StudentCtrl>.Instance.OnEnterClassroom();
        EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, OnGetStudent);
        _Seated = false;
    }

    private void OnDisable()
    {
        EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, OnGetStudent);
        Singleton<StudentCtrl>.Instance.OnExitClassroom();
    }

    /// <summary>
    /// Seats on the first frame, once every seat has woken.
    /// </summary>
    private void Update()
    {
        if (_Seated)
            return;
        _Seated = true;
        var students = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal;
        for (int i = 0; i < _AllClassmateNode.Count; i++)
            _AllClassmateNode[i].SetData(i < students.Count ? students[i] : null);

        int seat = 0;
        var characters = Singleton<Character.CharacterCtrl>.Instance;
        foreach (var config in characters._CharacterConfigs.characterConfigs)
        {
            bool sitsInClass = null != MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, $"Skin_{config.ID}");
            if (sitsInClass && characters.FindOwnCharacterData(config.ID).Level > 0 && seat < students.Count)
                _AllClassmateNode[seat++].ReplaceSkinByID(config.ID);
        }

        foreach (var student in GetActiveStudents())
            student.ActiveStudent();
        Singleton<StudentCtrl>.Instance.FindLoseStudent();
    }

    /// <summary>
    /// A student gained while the classroom is open takes the next seat.
    /// </summary>
    private void OnGetStudent()
    {
        if (!_Seated)
            return;
        var students = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal;
        for (int i = 0; i < _AllClassmateNode.Count && i < students.Count; i++)
        {
            if (null != _AllClassmateNode[i]._Data)
                continue;
            _AllClassmateNode[i].SetData(students[i]);
            _AllClassmateNode[i].ActiveStudent();
        }
    }

    public List<Student> GetActiveStudents()
    {
        return _AllClassmateNode.Where(x => null != x._Data).ToList();
    }
}
