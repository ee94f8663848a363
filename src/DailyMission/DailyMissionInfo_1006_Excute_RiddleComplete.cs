/*
 * Mission 1006 adds one on each first riddle completion and is eligible only while
 * IsFullClearnLevel returns false.
 */
using DailyMission;
namespace DailyMission
{
    /// <summary>
    /// 谜题首次完成
    /// </summary>
    public class DailyMissionInfo_1006_Excute_RiddleComplete : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1006;

        public override bool IsConditionToActive => !Singleton<GameView.RiddleCtrl>.Instance.IsFullClearnLevel();

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnFirstCompleteRiddleGame_NoArgs, AdProgress);
        }
    }
}
