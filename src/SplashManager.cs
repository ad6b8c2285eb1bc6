/*
 * Shows the splash screen: picks a logo for the build type and a random localized tip. After timer
 * seconds it loads the UI scene if a save file exists, or the Tutorial scene if none does. The
 * splash object survives the load, and its canvas fades out over four seconds before the object
 * destroys itself.
 */
using System.Collections;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Quanenex {
    public class SplashManager : MonoBehaviour {
        public BuildType Build;
        private string SceneName;

        public CanvasGroup TheCanvas;

        [TextArea(0, 160)]
        public string[] TipsList;

        public Text TipsText;

        public float timer = 0;
        public LanguageManager Language;

        public SpriteRenderer gameLogo;
        public Sprite LogoInternational;
        public Sprite LogoIndo;
        public Sprite LogoThailand;
        public Sprite LogoChina;

        public int CurrentTipsIndex = -1;

        /// <summary>
        /// Full path of the save file under Application.persistentDataPath; only whether it exists
        /// is checked here.
        /// </summary>
        private string SaveDataPath {
            get {
                return Application.persistentDataPath + "/SaveData.dat";
            }

        }

        public bool SaveDataCreated {
            get {
                return File.Exists(SaveDataPath);
            }
        }

        // Use this for initialization
        void Start() {
            // Any existing GlobalManager has its object destroyed before the splash continues.
            if (GlobalManager.Instance != null) {
                GlobalManager.Instance.DestroyGameobject();
            }

            if (Build == BuildType.International) {
                gameLogo.sprite = LogoInternational;
            }
            else if (Build == BuildType.Indonesia) {
                gameLogo.sprite = LogoIndo;
            }
            else if (Build == BuildType.Thailand) {
                gameLogo.sprite = LogoThailand;
            }
            else if (Build == BuildType.China) {
                gameLogo.sprite = LogoChina;
            }
            else
            {
                // Build types with no matching logo fall back to the international one.
                gameLogo.sprite = LogoInternational;
            }

            if (SaveDataCreated) {
                SceneName = "UI";
            }
            else {
                SceneName = "Tutorial";
            }

            SetRandomTips();
            // Kept through the scene switch, so the fade below can run over the next scene.
            DontDestroyOnLoad(gameObject);
            StartCoroutine(StartLoadingGameplay());
        }

        void SetRandomTips() {
            int randomIndex = GenerateRandomTipsIndex();
            CurrentTipsIndex = randomIndex;
            TipsText.text = Language.GetLocalizedText(TipsList[randomIndex]);
        }

        /// <summary>
        /// Draws again until the index differs from CurrentTipsIndex. That starts at -1, so the
        /// first draw is always kept. TipsList must not be empty, since the drawn index is read
        /// from it.
        /// </summary>
        int GenerateRandomTipsIndex() {
            int randomIndex = Random.Range(0, TipsList.Length);
            if (CurrentTipsIndex == randomIndex) {
                return GenerateRandomTipsIndex();
            }
            else {
                return randomIndex;
            }
        }

        IEnumerator StartLoadingGameplay() {
            yield return new WaitForSeconds(timer);

            // Waits until the async load completes before starting the fade.
            yield return SceneManager.LoadSceneAsync(SceneName);

            TheCanvas.DOFade(0, 4f).OnComplete(() => {
                Destroy(gameObject);
            });
        }
    }
}
