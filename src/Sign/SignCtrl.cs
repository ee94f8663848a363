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

        /// <summary>
        /// Today is among the signed dates.
        /// </summary>
        public bool HasSign()
        {
            return signRecord._SignData.Contains(TimeHelp.NowDateTime.ToString("yyyy-MM-dd"));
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
