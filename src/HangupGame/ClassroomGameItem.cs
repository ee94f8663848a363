/*
 * Minigame element tied to one classroom item. On enable it reads the item's bonus values to set
 * its bouncing speed, rotation and collector delay, and reads them again when that item levels up.
 * Speed is also multiplied by character 1009's percentage bonus. Pausing sets the move scale to
 * zero. ClassroomAbility shows or hides it through ToggleVisible.
 */
using ObjectPool;
using System.Globalization;
using UnityEngine;

namespace HangupGame
{
	/// <summary>
	/// 生命周期得调用：放置于： HangupGameItem 的预制体上
	/// </summary>
	public class ClassroomGameItem : GameBase
	{
		public int ItemID;
		public ClassroomGameItemCollector _Collector;
		[SerializeField]
		private ReboundItem _Rebound;
		public ReboundItem Rebound { get { return _Rebound; } }

		protected override void OnAwake()
		{
			Rebound.Init();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateData();
			SetCondition();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			RemoveCondition();
		}

		protected virtual void SetCondition()
		{
			EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
		}
		protected virtual void RemoveCondition()
	    {
			EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
		}
		protected virtual void UpdateData()
		{
			float bonus;
			Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1009, out bonus, 0f);
			// A percentage bonus becomes a multiplier: a bonus of 20 gives 1.2.
			float charBonus = 1 + bonus * .01f;
			// Parsed with the invariant culture so "." is the decimal point in any locale. For
			// example, "2.5" times 1.2 gives a speed of 3.0.
			Rebound.moveSpeed = float.Parse(Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(ItemID).lastValue, CultureInfo.InvariantCulture) * charBonus;
			// The rotation base is kept at 0.1 or more.
			Rebound.rotateBase = Mathf.Max(0.1f, float.Parse(Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(ItemID).lastValue, CultureInfo.InvariantCulture));//不能0
			// The trigger delay is kept at least one frame's deltaTime.
			_Collector._TriggerDelay = Mathf.Max(Time.deltaTime, float.Parse(Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(ItemID).lastValue2, CultureInfo.InvariantCulture));
		}

	    private void OnLevelUp(OnItemLvUpArgs args)
	    {
			if (ItemID.ToString() != args.itemID)
				return;
			UpdateData();
		}

	    public void ToggleVisible(bool visible)
		{
			gameObject.SetActive(visible);
		}

		protected override void OnPauseToggle(bool pause)
		{
			base.OnPauseToggle(pause);
			// Pausing freezes the motion by scaling it to zero.
			Rebound.moveScaleFactor = pause ? 0 : 1;
		}
	}
}
