namespace GameNotification
{
    /// <summary>
    /// Asks the player to switch reminders on; its button opens the phone's setting.
    /// </summary>
    public class Pop_LocalNotification : BasePopWindow
    {
        public class Args
        {
            public bool popInitiativeOpen;
        }

        public Args _Args = new Args();
        public UIButton _Button;

        protected override void Awake()
        {
            base.Awake();
            _Button.onClick.AddListener(OnClickButton);
        }

        private void OnClickButton()
        {
            var ctrl = Singleton<LocalNotificationCtrl>.Instance;
            ctrl.OpenNotification();
            if (ctrl.IsOpen())
            {
                ctrl.SetBonusFlag();
                Close();
            }
        }
    }
}
