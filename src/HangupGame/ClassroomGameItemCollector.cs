/*
 * Implements a trigger area that pulls books from students it touches, and a panel that looks up
 * classroom items by ID. A Student entering gives _GetBookPerTrigger books at once. While any
 * student stays in contact, Update advances one shared timer and OnTriggerStay2D pulls again each
 * time the timer reaches _TriggerDelay. Any collider exiting clears the timer and the flag.
 * ClassroomGameItemPanel keeps a static reference to the last enabled panel so that Find can
 * search its items.
 */
using System;
using System.Linq;
using UnityEngine;

namespace HangupGame
{
    public class ClassroomGameItemCollector:GameBase
    {
        public float _TriggerDelay = 0.1f;
        private float _TriggerStayTimer;


        private bool _TriggerStartFlag;
        public int _GetBookPerTrigger = 1;
        private Student currentTriggetTarget;

        protected override void OnAwake()
        {
        }


        private void OnTriggerEnter2D(Collider2D other)
        {
            // Only colliders whose name contains "student" in any letter case count. Others are
            // ignored here, though they still reset the timer on exit.
            if (!other.name.ToLower().Contains("student"))
            {
                return;
            }

            currentTriggetTarget = other.GetComponent<Student>();
            if (null != currentTriggetTarget)
            {
                _TriggerStartFlag = true;
                _TriggerStayTimer = 0;
                currentTriggetTarget.TryGetBook(_GetBookPerTrigger);
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (!other.name.ToLower().Contains("student"))
            {
                return;
            }

            // A negative delay turns off repeated pulls while staying. Entering still pulls once.
            if (_TriggerDelay < 0)
            {
                return;
            }

            // The timer only advances in Update while _TriggerStartFlag is set. Any student still
            // touching sets it again after another collider leaves. With a delay of 0.1 that is
            // about ten pulls a second.
            _TriggerStartFlag = true;
            // One timer serves every student in contact. The first stay call after the threshold
            // takes the pull and resets it, so several students share the same rate.
            if (_TriggerStayTimer >= _TriggerDelay)
            {
                _TriggerStayTimer = 0;
                currentTriggetTarget = other.GetComponent<Student>();
                if (null != currentTriggetTarget)
                {
                    currentTriggetTarget.TryGetBook(_GetBookPerTrigger);
                }
            }
        }


        private void OnTriggerExit2D(Collider2D other)
        {
            // This runs for any collider leaving, not only students, and stops the repeat timer
            // until the next stay of a student still touching.
            _TriggerStayTimer = 0;
            _TriggerStartFlag = false;
        }

        private void Update()
        {
            if (_TriggerStartFlag)
            {
                _TriggerStayTimer += Time.deltaTime;
            }
        }
    }

    public class ClassroomGameItemPanel:MonoBehaviour
    {
        public ClassroomGameItem[] _Items;
        public static ClassroomGameItemPanel AwakeInstance;

        private void OnValidate()
        {
            // In the editor, the array is filled from the children only while it is empty. Entries
            // set by hand are kept.
            if (_Items == null || _Items.Length == 0)
            {
                _Items = gameObject.GetComponentsInChildren<ClassroomGameItem>();
            }
        }

        private void Awake()
        {
        }


        private void OnEnable()
        {
            // The most recently enabled panel becomes the one that Find searches.
            AwakeInstance = this;
        }

        private void OnDisable()
        {
            // The reference is cleared only if it still points to this panel, so disabling an
            // older panel does not hide a newer one.
            if (AwakeInstance == this)
            {
                AwakeInstance = null;
            }
        }

        public static ClassroomGameItem Find(string itemID)
        {
            if (null == AwakeInstance || AwakeInstance._Items == null)
            {
                return null;
            }

            // A non-numeric ID parses to 0 and matches an item whose ItemID is 0, if there is one.
            var id = itemID.ToInt(0);
            return AwakeInstance._Items.FirstOrDefault(x => x.ItemID == id);
        }
    }
}
