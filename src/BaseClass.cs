/*
 * Gives game components one base class with shortcut properties to the shared managers. Most
 * properties read fields of GlobalManager.Instance; the camera ones read BattleManager.Instance
 * and the UI ones read UserInterface.Instance. Nothing is cached, so each access looks the object
 * up again at call time. A chained getter works only while its singleton exists and throws if that
 * Instance is null.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Quanenex
{
	public class BaseClass : MonoBehaviour
	{
		/// <summary>
		/// Data, SaveData and ChestReward reach through other properties, so each depends on
		/// GlobalManager or UserInterface being set up first.
		/// </summary>
		public DataManager Data
		{
			get
			{
				return GlobalManager.Instance.m_Data;
			}
		}

		/// <summary>
		/// Read through Data on every access, so it follows whatever SaveData the data manager
		/// holds at that moment.
		/// </summary>
		public SaveData SaveData
		{
			get
			{
				return Data.SaveData;
			}
		}

        public AnalyticsManager Analytic
        {
            get
            {
                return GlobalManager.Instance.m_Analytics;
            }
        }

        public InAppManager InApp
        {
            get
            {
                return GlobalManager.Instance.m_InApp;
            }
        }

		public InventoryManager Inventory
		{
			get
			{
				return GlobalManager.Instance.m_Inventory;
			}
		}

		public CameraChapterBoundary ChapterBoundary
		{
			get
			{
				return UserInterface.Instance.m_UIChapterCameraBoundary;
			}
		}

		public ProCamera2DPanAndZoom UICamera
		{
			get
			{
				return UserInterface.Instance.m_UICamera;
			}
		}

		/// <summary>
		/// The four camera properties throw when BattleManager.Instance is null, so they only work
		/// in a scene that has a BattleManager.
		/// </summary>
		public ProCamera2DShake CameraShake
		{
			get
			{
				return BattleManager.Instance.m_CameraShake;
			}
		}

		public ProCamera2DCinematics CameraCinematics
		{
			get
			{
				return BattleManager.Instance.m_CameraCinematics;
			}
		}

		public ProCamera2DPanAndZoom CameraPan
		{
			get
			{
				return BattleManager.Instance.m_CameraPan;
			}
		}

		public ProCamera2DNumericBoundaries CameraBundary
		{
			get
			{
				return BattleManager.Instance.m_CameraBoundary;
			}
		}

		public ResourceManager Resources
		{
			get
			{
				return GlobalManager.Instance.m_Resource;
			}
		}

		/// <summary>
		/// Battle, UI and Loading return the singleton itself, so a caller gets null rather than an
		/// exception when it is missing.
		/// </summary>
		public BattleManager Battle
		{
			get
			{
				return BattleManager.Instance;
			}
		}

		public UserInterface UI
		{
			get
			{
				return UserInterface.Instance;
			}
		}

		public ChestRewardUI ChestReward
		{
			get
			{
				return UI.ChestReward;
			}
		}

		public ShopManager Shop
		{
			get
			{
				return GlobalManager.Instance.m_Shop;
			}
		}

		public StateManager State
		{
			get
			{
				return GlobalManager.Instance.m_State;
			}
		}

		public SoundManager Sound
		{
			get
			{
				return GlobalManager.Instance.m_SoundManager;
			}
		}

		public GameServiceManager GameService
		{
			get
			{
				return GlobalManager.Instance.m_GameService;
			}
		}

		public NotificationManager Notif
		{
			get
			{
				return GlobalManager.Instance.m_Notif;
			}
		}


		public FacebookManager Socials
		{
			get
			{
				return GlobalManager.Instance.m_FacebookManager;
			}
		}

		public PVPManager PVP
		{
			get
			{
				return GlobalManager.Instance.m_PVP;
			}
		}

		public AdsManager Ads
		{
			get
			{
				return GlobalManager.Instance.m_AdsManager;
			}
		}

        public admobInterstitial AdsInterstitial
        {
            get
            {
                return GlobalManager.Instance.m_AdsInterstitial;
            }
        }

		public TutorialManager Tutorial
		{
			get
			{
				return GlobalManager.Instance.m_Tutorial;
			}
		}

		public LoadingManager Loading
		{
			get
			{
				return LoadingManager.Instance;
			}
		}

		public LanguageManager Language
		{
			get
			{
				return GlobalManager.Instance.m_LanguageManager;
			}
		}

		public VIPManager VIP
		{
			get
			{
				return GlobalManager.Instance.m_VIPManager;
			}
		}

		public LoadingRandomImage LoadingRandom
		{
			get
			{
				return GlobalManager.Instance.m_LoadingRandom;
			}
		}

		public DalangCostumManager DalangCostums
		{
			get
			{
				return GlobalManager.Instance.m_DalangCostum;
			}
		}
	}
}
