/*
 * Drives the hang-up game's side panel. A toggle slides it in and out through the animator's
 * "Appear" flag, and buttons open the achievement, sign-in, mission, setting and notification
 * pop-ups, each hiding the panel first. Listeners are added in OnEnable and removed in OnDisable,
 * so re-enabling does not stack them. The notification button shows only while local notifications
 * are not open, and a notice marker shows until the notification bonus flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using HangupGame.Classroom;
using GameNotification;

namespace HangupGame
{
	public class HangUpLeftPannel : MonoBehaviour
	{

		public UIToggle _Toggle;

		public Animator _PannelMoveAnim;

		public Button _Mask;

		public UIButton _Btn_Achieve;
		public UIButton _Btn_Sign;
		public UIButton _Btn_Mission;
		public UIButton _Btn_Setting;
		public UIButton _Btn_Notification;

		[Space]
		public Transform _NotificationNotice;

		void OnEnable()
		{
			_Toggle.onValueChanged.AddListener(OnToggleValueChanged);
			// Clicking the mask closes the panel.
			_Mask.onClick.AddListener(HidePannel);
			_Btn_Achieve.onClick.AddListener(OpenAchieve);
			_Btn_Sign.onClick.AddListener(OpenSign);
			_Btn_Mission.onClick.AddListener(OpenMission);
			_Btn_Setting.onClick.AddListener(OpenSetting);
			_Btn_Notification.onClick.AddListener(Notification);

			UpdateNotificationVisible();
		}

		void OnDisable()
		{
			_Toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
			_Mask.onClick.RemoveListener(HidePannel);
			_Btn_Achieve.onClick.RemoveListener(OpenAchieve);
			_Btn_Sign.onClick.RemoveListener(OpenSign);
			_Btn_Mission.onClick.RemoveListener(OpenMission);
			_Btn_Setting.onClick.RemoveListener(OpenSetting);
			_Btn_Notification.onClick.RemoveListener(Notification);
		}

		void OnToggleValueChanged(bool isOn)
		{
			_PannelMoveAnim.SetBool("Appear", isOn);
			// Refreshes the notification button and marker each time the panel opens or closes.
			UpdateNotificationVisible();
		}

		void ShowPannel()
		{
			_Toggle.Toggle(true);
		}

		void HidePannel()
		{
			_Toggle.Toggle(false);
		}

		void OpenAchieve()
		{
			HidePannel();
			// Achievements and missions share the Pop_Mission window, and the chained call picks
			// the tab.
			MonoSingleton<PopWindowManager>.Instance
				.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission)
				.OpenAchieve();
		}

		void OpenSign()
		{
			HidePannel();
			MonoSingleton<PopWindowManager>.Instance
				.OpenWindow<Pop_Sign>(PopWindowName.Pop_Sign);
		}

		void OpenMission()
		{
			HidePannel();
			MonoSingleton<PopWindowManager>.Instance
				.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission)
				.OpenMission();
		}

		void OpenSetting()
		{
			HidePannel();
			MonoSingleton<PopWindowManager>.Instance
				.OpenWindow<Pop_Setting>(PopWindowName.Pop_Setting);
		}

		void CheckNotificationBonus()
		{
			// The notice marker stays visible while the bonus flag is false.
			bool showNotice = !Singleton<LocalNotificationCtrl>.Instance.GetBonusFlag();
			_NotificationNotice.gameObject.SetActive(showNotice);
		}

		void UpdateNotificationVisible()
		{
			CheckNotificationBonus();
			bool isOpen = Singleton<LocalNotificationCtrl>.Instance.IsOpen();
			// Hides the button once local notifications report open.
			_Btn_Notification.gameObject.SetActive(!isOpen);
		}

		void Notification()
		{
			HidePannel();
			Singleton<LocalNotificationCtrl>.Instance.OpenNotificationPop(true);
		}
	}
}
