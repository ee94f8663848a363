/*
 * Declares the student enums and interfaces, the saved classmate record, the class committee
 * patrol check, a tap handler that forwards to Student, and ReboundItem. ReboundItem gets a random
 * unit direction from Init, then on each Update moves inside its parent's rect, reflecting the
 * direction on the axis that left the rect and clamping the position back onto the edge.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using HangupGame;

/// <summary>
/// The child order of a student's style switch.
/// </summary>
public enum StudentStyle
{
    Normal,
    Fast,
    Sleep,
}

public enum StudentSex
{
    Boy,
    Girl,
}

[Serializable]
public class ClassmateData
{
    public int sex;
    public int nowBookNumber;
}

/// <summary>
/// The comparison is strict, so at the exact end second the patrol already counts as over.
/// </summary>
public static class ClassCommittee
{
    /// <summary>
    /// The saved patrol end time is still ahead.
    /// </summary>
    public static bool IsClassCommitteePatroling =>
        Singleton<LocalDataCtrl>.Instance._PlayState.ClassCommitteeEndStamp > TimeHelp.NowTimeStampTicks;
}

public interface IStudentNodeRender
{
    void ToggleStudentVisible(bool visible);
    void SwitchStudentStyle(StudentStyle style);
    void SetBookNumber(int number);
    void PlayWakeUp();
}

public interface IStudentDiaPop
{
}

public interface IClassroomAbilityRender
{
    void Init(ClassroomAbility hangUpGameItem);
    void UpdateLockState();
    void UpdateItemText();
    void PlayLevelUpEffect();
    void ClickLockedItem();
    void SetIconGrey(bool isGrey);
}

/// <summary>
/// A finger tap on a student.
/// </summary>
public class StudentFingerTrigger : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Needs a Student on the same object; without one GetComponent returns null and the call
        // throws.
        GetComponent<Student>().TriggerStudentByFinger();
    }
}

/// <summary>
/// Flies straight inside its parent's rect, bounces off the edges and turns by rotateBase; both
/// scale with moveScaleFactor.
/// </summary>
public class ReboundItem : MonoBehaviour
{
    public float moveSpeed;
    public float rotateBase;
    public float moveScaleFactor = 1;

    private Vector2 _Direction;

    public void Init()
    {
        // Cosine and sine of one angle give a unit vector, so moveSpeed is in local units per
        // second; before Init the direction is zero and the item does not move.
        double angle = UnityEngine.Random.Range(0f, 2 * (float)Math.PI);
        _Direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
    }

    private void Update()
    {
        // The parent must be a RectTransform or the cast throws; its rect is in the parent's local
        // space, the same space as localPosition.
        var area = ((RectTransform)transform.parent).rect;
        Vector2 position = (Vector2)transform.localPosition + _Direction * (moveSpeed * moveScaleFactor * Time.deltaTime);
        // With a rect from x = -100 to 100, a step to x = 103 flips the x direction and clamps x
        // to 100; the y axis is handled on its own the same way.
        if (position.x < area.x || position.x > area.x + area.width)
        {
            _Direction.x = -_Direction.x;
            position.x = Mathf.Clamp(position.x, area.x, area.x + area.width);
        }
        if (position.y < area.y || position.y > area.y + area.height)
        {
            _Direction.y = -_Direction.y;
            position.y = Mathf.Clamp(position.y, area.y, area.y + area.height);
        }
        transform.localPosition = position;
        // The spin uses the same scale factor as the movement, so slowing the movement also slows
        // the rotation.
        transform.localEulerAngles += new Vector3(0, 0, rotateBase * moveScaleFactor * Time.deltaTime);
    }
}
