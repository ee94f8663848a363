/*
 * Shows one classroom ability: name, icon, level, cost, bonus description, lock overlay, a
 * grey-out when it cannot be afforded, a level-up pulse and a hand hint. ClassroomAbility calls
 * Init once with itself. After that, the render reads the ID, config and lock state back from that
 * ability and asks ClassroomAbilityCtrl for level, cost and bonus. Any character level-up also
 * rebuilds the texts.
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace HangupGame
{
	public class ClassroomAbilityRender : MonoBehaviour,IClassroomAbilityRender
	{
		#region ----- 组件他属性
		public TextMeshProUGUI txtName;
		public TextMeshProUGUI txtLv;
		public TextMeshProUGUI txtDescribe;
		public TextMeshProUGUI txtLearnPoint;

		public Image _Icon;

		public Text _LockText;
		public Transform _LockShow;
		public Animator _Handtips;
		[SerializeField]
		private Image[] _GreyThisNode;
		private Material _GreyMat;
		private Material _NormalMat;
		private string _IconTextureName;
		private Tween _LevelUpTextTween;
		/// <summary>
		/// 0 means no style applied yet, 1 normal, 2 grey.
		/// </summary>
		private int _localGreyStyle;
		#endregion

		public ClassroomAbility HangUpGameItem { get; private set; }
		/// <summary>
		/// Reads the lock flag from the owning ability, so the ability must be set before this is
		/// used.
		/// </summary>
		protected bool _IsLocked{ get { return HangUpGameItem._IsLocked; } }

		#region 接口
		/// <summary>
		/// 在beforeStart 时配置值
		/// </summary>
		public void Init(ClassroomAbility hangUpGameItem)
		{
			HangUpGameItem = hangUpGameItem;
			InitRender();//先显示元素，在赋值
			InitTweens();
			// The lock overlay follows the ability's _IsLocked value at this moment.
			UpdateLockState();
			UpdateItemText();
		}

		private void InitRender()
		{
			if (null == _GreyThisNode || _GreyThisNode.Length == 0)
			{
				_GreyThisNode = GetComponentsInChildren<Image>();
			}

			_GreyMat = MaterialManager.Instance.GetMaterial(MaterialType.ImageGrey);
			_NormalMat = MaterialManager.Instance.GetMaterial(MaterialType.UIDefault);

			// For example, item 1002 loads the sprite "TeacherItem_1002".
			_IconTextureName = $"TeacherItem_{HangUpGameItem._ItemID}";
			_Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
			_Icon.SetNativeSize();

			txtName.text = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageNameID);
		}

		private void InitTweens()
		{
			// A relative scale of +0.5 on each axis over 0.3 s, looped twice in yoyo mode, so a
			// scale of 1 grows to 1.5 and returns to 1.
			_LevelUpTextTween = txtLv.transform.DOScale(Vector3.one * .5f, 0.3f).
				SetRelative().
				SetLoops(2, LoopType.Yoyo);
			// Paused and kept alive so PlayLevelUpEffect can Restart the same tween on every
			// level-up.
			_LevelUpTextTween.Pause().SetAutoKill(false);
		}
		#endregion

		private void OnEnable()
		{
			EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
		}

		private void OnDisable()
		{
			EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
		}

		private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
		{
			UpdateItemText();
		}


		#region UI效果处理	- -- 灰掉
		public void SetIconGrey(bool isGrey)
		{
			// The first call always applies materials. Later calls return early when the style is
			// unchanged, so materials are not reassigned on every per-second check.
			int style = isGrey ? 2 : 1;
			switch (_localGreyStyle)//1=正常 2=灰色
			{
				case 0:
					_localGreyStyle = style;
					break;
				case 1:
				case 2:
					{
						if (_localGreyStyle == style) return;
						_localGreyStyle = style;
					}
					break;
			}

			for (int i = 0, c = _GreyThisNode.Length; i < c; i++)
			{
				_GreyThisNode[i].material = isGrey ? _GreyMat : _NormalMat;
			}
		}
		#endregion

		public virtual void UpdateLockState()
		{
			var point = Singleton<ClassroomAbilityCtrl>.Instance.ItemUnlockNeed(HangUpGameItem._ItemID);
			// The text shows how many more students are needed; only the overlay's visibility
			// depends on the lock.
			_LockText.text = $"还需{point}人解锁";
			_LockShow.gameObject.SetActive(_IsLocked);
		}

		public Sprite GetIcon()
		{
			return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
		}

		public void PlayLevelUpEffect()
		{
			if (null != _LevelUpTextTween)
				_LevelUpTextTween.Restart();
		}

		public void UpdateItemText()
		{
			var itemId = HangUpGameItem._ItemID;

			//更新数据
			string lv = Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(itemId).lv;
			string consume = Singleton<ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(itemId);
			
			//更新元素
			txtLv.text = string.Format("Lv.{0}", lv);
			txtLearnPoint.text = BigDecimal.ToScientific(consume);

			//编辑描述
			string bonusValue = BigDecimal.ToScientific(Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(itemId).lastValue);
			var multKeyWord = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageDescribeID);
			// The localized description is a format string whose {0} receives the bonus in
			// scientific notation.
			txtDescribe.text = string.Format(multKeyWord, bonusValue);
		}

		/// <summary>
		/// 没有解锁时点击要显示的内容，因为仅仅显示【解锁】文字
		/// </summary>
		public virtual void ClickLockedItem()
		{
			UIRoot.Instance.ShowMessageCenter(string.Format("关卡中寻找更多学生后解锁", HangUpGameItem._ItemID));
		}
		public void ShowHandtips(float time)
		{
			_Handtips.gameObject.SetActive(true);
			_Handtips.Play("Start", 0, 0f);
			// The timer name includes the item ID, so each item has its own hide timer.
			MonoSingleton<TimerManager>.Instance.AddTimer("ItemHandleTips" + HangUpGameItem._ItemID, time, () => 
			{
				_Handtips.gameObject.SetActive(false);
			});
		}
		public bool IsInViewport()
		{
			var scroll = GetComponentInParent<ScrollRect>();
			if(null != scroll)
	        {
				var viewPort = scroll.viewport;
				if(null != viewPort)
	            {
					// Tests the element's pivot position as a screen point against the parent
					// ScrollRect's viewport. Without a scroll rect or viewport the result is
					// false.
					return UnityEngine.RectTransformUtility.RectangleContainsScreenPoint(viewPort, transform.GetComponent<RectTransform>().position);
				}
			}
			return false;
		}
	}
}
