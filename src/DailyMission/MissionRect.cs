/*
 * A list item that, whenever the infinite list renders it or it is enabled again, takes its bound
 * data as a BaseDailyMissionInfo and hands it to the MissionRectRender on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DetestTime;
using GameEventSystem;
using Utility;

namespace DailyMission
{
    public class MissionRect : DynamicInfinityItem
    {
        private BaseDailyMissionInfo _CurRenderInfo;

        protected override void OnRenderer()
        {
            base.OnRenderer();
            this.RenderObject();
        }
        /// <summary>
        /// 已经实质渲染
        /// </summary>
        private void RenderObject()
        {
            //#Data Serach
            object data = GetData();

            //#Data Check
            if (data == null)
                return;

            //#Cast
            _CurRenderInfo = (BaseDailyMissionInfo)data;

            //#Inner Check
            if (_CurRenderInfo == null)
                return;

            // A non-null item of another type makes the cast above throw rather than yield null.
            base.GetComponent<MissionRectRender>().Render(_CurRenderInfo);
        }
        private void OnEnable()
        {
            this.RenderObject();
        }
    }
}
