using System;
using System.Collections.Generic;

namespace Sign
{
    /// <summary>
    /// The sign-in days (the sign-in itself is a part of the game not in this code).
    /// </summary>
    public class SignCtrl : BaseCtrl<SignCtrl>
    {
        public SignRecord signRecord => Singleton<LocalDataCtrl>.Instance._PlayState.SignRecord;

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }
    }

    [Serializable]
    public class SignRecord
    {
        /// <summary>
        /// The signed dates, "yyyy-MM-dd".
        /// </summary>
        public List<string> _SignData = new List<string>();
    }
}
