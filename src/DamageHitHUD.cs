using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex.Battle.BattleUI
{
    /// <summary>
    /// Shows hit numbers where a blow lands, each for a moment; the texts are copies of HitText,
    /// reused once hidden.
    /// </summary>
    public class DamageHitHUD : BaseClass
    {
        static DamageHitHUD Instance;

        public Text HitText;
        public float ShowDuration = 1f;

        List<Text> HitTexts = new List<Text>();

        void Awake()
        {
            Instance = this;
            HitText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing in a scene without the HUD.
        /// </summary>
        public static void ShowHit(string _text, Vector3 _position)
        {
            if (Instance == null)
                return;

            Instance.Show(_text, _position);
        }

        void Show(string _text, Vector3 _position)
        {
            Text _hit = HitTexts.Find(t => !t.gameObject.activeSelf);
            if (_hit == null)
            {
                _hit = Instantiate(HitText, HitText.transform.parent);
                HitTexts.Add(_hit);
            }

            _hit.text = _text;
            _hit.transform.position = _position;
            _hit.gameObject.SetActive(true);
            StartCoroutine(Hide(_hit));
        }

        IEnumerator Hide(Text _hit)
        {
            yield return new WaitForSeconds(ShowDuration);
            _hit.gameObject.SetActive(false);
        }
    }
}
