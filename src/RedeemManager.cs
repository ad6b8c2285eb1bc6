/*
 * Redeems a code typed by the player. The button posts it to the game server, parses a reply
 * naming coins and gems, and credits them to the inventory. A second request then marks the code
 * as used. The button is disabled while a request is pending and turned back on when the exchange
 * ends, and the panel starts hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
    public class RedeemManager : BaseClass
    {
        private string code;
        public GameObject RedeemPanel;

        public Button executeRedeem;
        public InputField redeemInput;

        private WWW request;
        private WWWForm form;
        public string URL = "https://game1.gameserver.example/jurway/services.php";

        void Start()
        {
            RedeemPanel.SetActive(false);

            executeRedeem.onClick.AddListener(delegate { RedeemExecute(); });
        }

        #region REDEEM

        public void RedeemExecute()
        {
            code = redeemInput.text;

            // An empty input does nothing, and the button stays enabled.
            if (!String.IsNullOrEmpty(code))
            {
                executeRedeem.interactable = false;
                StartCoroutine(requestRedeem(code));
            }
        } 

        IEnumerator requestRedeem(string _code)
        {
            form = new WWWForm();
            form.AddField("command", "redeemBinary");
            form.AddField("code", _code);

            request = new WWW(URL, form);
            yield return request;

            Debug.Log("log : " + request.text);

            string result = request.text.Trim();

            // The trimmed reply is matched in order. "empty" and "noavail" must match exactly, and
            // "noavail" has to be tested before the Contains check because it also contains
            // "avail".
            if (result.Equals("empty"))
            {
                Notif.ShowNotification(Language.GetLocalizedText("emptyRedeem"), 3);
            }
            else if (result.Equals("noavail"))
            {
                Notif.ShowNotification(Language.GetLocalizedText("noavailRedeem"), 3);
            }
            else if (result.Contains("avail"))
            {
                // A grant reply is split on "|", with coins in part 1 and gems in part 2. For
                // example, "avail|100|5" gives 100 coins and 5 gems; a reply with fewer parts or
                // non-numeric parts throws.
                string[] parts = result.Split(new string[] { "|" }, StringSplitOptions.None);
                int coins = int.Parse(parts[1]);
                int gems = int.Parse(parts[2]);

                Inventory.AddCoins(coins, false);
                Inventory.AddGems(gems, false);

                StartCoroutine(ChangeStatus(_code));

                // Zero amounts are left out of the message. For example, 100 coins and 0 gems
                // shows "Bonus 100 Coins ".
                string notif = "Bonus ";
                if (coins != 0)
                {
                    notif += coins + " Coins ";
                }
                if (coins != 0 && gems != 0)
                {
                    notif += " & ";
                }
                if (gems != 0)
                {
                    notif += gems + " Gems ";
                }

                Notif.ShowNotification(notif, 3);
            }
            else
            {
                Notif.ShowNotification(Language.GetLocalizedText("error"), 3);
            }

            redeemInput.text = string.Empty;
            // A paid code keeps the button off until ChangeStatus has marked it used.
            executeRedeem.interactable = result.Equals("noavail") || !result.Contains("avail");
        }

      

        /// <summary>
        /// Marks the code as used. Whatever the reply, it then clears code, hides the panel and
        /// turns the button back on.
        /// </summary>
        IEnumerator ChangeStatus(string _code)
        {
            WWWForm statusForm = new WWWForm();
            statusForm.AddField("command", "redeemStatusBinary");
            statusForm.AddField("code", _code);

            WWW statusRequest = new WWW(URL, statusForm);
            yield return statusRequest;

            Debug.Log("log : " + statusRequest.text);
            code = string.Empty;
            RedeemPanel.SetActive(false);
            executeRedeem.interactable = true;
        }

        #endregion
    }
}
