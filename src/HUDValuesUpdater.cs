/*
 * Registers itself with ScoreManager as its HUD updater while enabled and stores the latest pickup
 * values for PlayMaker FSMs to read through the reference_ properties. PickupCollected records the
 * counts, converts the pickup's world position into HUD space, and sends NotifyPickupRefresh to
 * this object's FSM and, once, to the collected bag's FSM. On enable it also records the level
 * type and sends NotifyLevelTypeSet.
 */
#define NT_NOT_GOLDMASTER

using UnityEngine;


    public class HUDValuesUpdater : MonoBehaviour
    {
        private int m_BonusXPCount = 0;
        public int reference_BonusXPCount { get { return m_BonusXPCount; } }
        /// <summary>
        /// The display count is always one above the stored count.
        /// </summary>
        public int reference_DisplayBonusXPCount { get { return m_BonusXPCount + 1; } }

        private int m_BonusCashTotal = 0;
        public int reference_BonusCashTotal { get { return m_BonusCashTotal; } }

        private int m_LastCashBagAmount = 0;
        public int reference_LastCashBagAmount { get { return m_LastCashBagAmount; } }

        private Vector3 m_LastCashBagPosition = new Vector3();
        public Vector3 reference_LastCashBagPosition { get { return m_LastCashBagPosition; } }

        public GameObject storage_LastBag
        {
            set
            {
                // A bag without an FSM only logs a warning; the notify flag is still set, but
                // NotifyPickupRefresh skips the bag while storedBag is null.
                storedBag = value.GetComponent<PlayMakerFSM>();
                if (storedBag == null)
                {
                    "Stored bag has no FSM component!".LogWarningTime();
                }

                needsToNotifyStoredBag = true;
            }
        }

        private int m_LevelType = 0;
        public int reference_LevelType { get { return m_LevelType; } }

        public PlayMakerFSM fsm;
        public Camera hudCamera;
        private float cameraIsScaledByX;
        private float cameraIsScaledByY;

        private Camera mainCamera;
        private PlayMakerFSM storedBag;
        private bool needsToNotifyStoredBag = false;

        private void Start ()
        {
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            hudCamera = GameObject.Find("Camera_HUD").GetComponent<Camera>();
            // PickupCollected applies the ratio of the HUD camera's local scale to its parent's
            // scale, and it uses mainCamera, so it relies on Start having run.
            cameraIsScaledByX = hudCamera.transform.localScale.x / hudCamera.transform.parent.localScale.x;
            cameraIsScaledByY = hudCamera.transform.localScale.y / hudCamera.transform.parent.localScale.y;
        }

        private void Update ()
        {
        }

        private void OnEnable ()
        {
            ScoreManager scoreMan = SingletonBehaviour<ScoreManager>.Instance;
            scoreMan.hudUpdater = this;

            // Main maps to 0 and Endless to 1; any other level type leaves the previous value.
            if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Main)
            {
                m_LevelType = 0;
            }
            else if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
            {
                m_LevelType = 1;
            }
            
            NotifyLevelTypeSet();
        }

        private void OnDestroy ()
        {
            if ( SingletonBehaviour<ScoreManager>.Instance != null )
            {
                SingletonBehaviour<ScoreManager>.Instance.hudUpdater = null;
            }
        }

        public void PickupCollected ( int xpCount, int cashTotal, int lastCashAmount, GameObject pickup )
        {
            storage_LastBag = pickup;

            m_BonusXPCount = xpCount;
            m_BonusCashTotal = cashTotal;
            m_LastCashBagAmount = lastCashAmount;

            // The pickup's world position is projected through the main camera to screen space,
            // unprojected through the HUD camera, then scaled by the ratios computed in Start.
            m_LastCashBagPosition = mainCamera.WorldToScreenPoint( pickup.transform.position );
            m_LastCashBagPosition = hudCamera.ScreenToWorldPoint( m_LastCashBagPosition );
            m_LastCashBagPosition.x = m_LastCashBagPosition.x * cameraIsScaledByX;
            m_LastCashBagPosition.y = m_LastCashBagPosition.y * cameraIsScaledByY;

            NotifyPickupRefresh();
        }

        private void NotifyPickupRefresh ()
        {
            if ( fsm != null )
            {
                fsm.Fsm.Event( "NotifyPickupRefresh" );
            }

            // The bag is notified once per assignment; clearing the flag stops later refreshes
            // from resending to the same bag.
            if ( storedBag != null && needsToNotifyStoredBag )
            {
                storedBag.Fsm.Event( "NotifyPickupRefresh" );
                needsToNotifyStoredBag = false;
            }
        }

        private void NotifyLevelTypeSet ()
        {
            if ( fsm != null )
            {
                fsm.Fsm.Event( "NotifyLevelTypeSet" );
            }
        }
    }
