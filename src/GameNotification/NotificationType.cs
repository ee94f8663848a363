namespace GameNotification
{
    /// <summary>
    /// The reminders; each one's value is its notification ID.
    /// </summary>
    public enum NotificationType
    {
        HpRecoverFull = 1,
        OffLineBonusFull,
        Sign3,
        Sign7,
        OffLineTooLong24,
        Offline3Day,
        Offline7Day,
        OffLineTooLong48,
        TeacherLevelUpCDDone,
        TeacherPrepareCompleteAll,
    }
}
