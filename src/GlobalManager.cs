/*
 * Holds the one scene object that owns every shared manager and sets them up in a fixed order.
 * Awake keeps the first instance, destroys later copies, and calls DoAwake on data, sound,
 * notifications and game services. Start then calls DoStart on the other managers, and Update
 * ticks notifications every frame. BaseClass properties reach the manager fields through Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quanenex
{
	public class GlobalManager : MonoBehaviour
	{
		public static GlobalManager Instance;
		public BuildType Build;

		public DataManager m_Data;
		public InAppManager m_InApp;
		public InventoryManager m_Inventory;
		public AnalyticsManager m_Analytics;
		public PVPManager m_PVP;
		public ResourceManager m_Resource;
		public ShopManager m_Shop;
		public StateManager m_State;
		public SoundManager m_SoundManager;
		public GameServiceManager m_GameService;
		public NotificationManager m_Notif;
		public FacebookManager m_FacebookManager;
		public AdsManager m_AdsManager;
        public admobInterstitial m_AdsInterstitial;
		public TutorialManager m_Tutorial;
		public LanguageManager m_LanguageManager;
		public VIPManager m_VIPManager;
		public LoadingRandomImage m_LoadingRandom;
		public StarterpackManager m_starterPack;
        public DalangCostumManager m_DalangCostum;

        public virtual void Awake()
		{
			// A later copy, for example one from reloading a scene, destroys itself before
			// touching any manager, so the first instance's managers are not set up twice.
			if (Instance != null)
			{
				DestroyImmediate(this.gameObject);
				return;
			}

			Instance = this;

			// Only an instance created in the scene named UI survives scene loads; one created in
			// any other scene goes away with its scene.
			if(SceneManager.GetActiveScene().name=="UI")
				DontDestroyOnLoad(this.gameObject);

			if(this.m_Data != null)
				m_Data.DoAwake();
			
			if(this.m_SoundManager != null)
				m_SoundManager.DoAwake();

			if(this.m_Notif != null)
				m_Notif.DoAwake();

			if(this.m_GameService != null)
				m_GameService.DoAwake();
		}

		public void Start()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 30;
			
			if(this.m_SoundManager != null)
				m_SoundManager.DoStart();
			
			if(this.m_GameService != null)
				m_GameService.DoStart();
			
			if(this.m_PVP != null)
				m_PVP.DoStart();

			if(this.m_AdsManager != null)
				m_AdsManager.DoStart();

			if(this.m_Tutorial != null)
				m_Tutorial.DoStart();

			if(this.m_Notif != null)
				m_Notif.DoStart();

			if(this.m_LanguageManager != null)
				m_LanguageManager.DoStart();

			// Unlike the other steps, m_InApp itself is not null-checked, so it must be assigned.
			if (this.m_InApp.IAS != null)
				m_InApp.IAS.DoStart();

			if (this.m_starterPack != null)
				m_starterPack.DoStart ();

            CrossPromotion.instance.OpenPromotion();
        }

        /// <summary>
        /// Clearing Instance first lets the next GlobalManager to wake become the instance instead
        /// of destroying itself.
        /// </summary>
        public void DestroyGameobject()
		{
			Instance = null;
			DestroyImmediate(this.gameObject);
		}

		public void Update()
		{
			if(this.m_Notif != null)
				m_Notif.DoUpdate();
		}
	}
}
