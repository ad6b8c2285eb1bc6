/*
 * Supplies the player's and the opponent's profile sprites. It downloads Facebook pictures when
 * the device has a network and falls back to the assigned default sprites otherwise. CheckMyPict
 * runs at Start, while CheckEnemyPict needs the opponent's username and user ID. Every path sets
 * MyFacebookPhoto or EnemyFacebookPhoto and then calls RefreshPhoto on each Photo object in the
 * scene, which is how a new sprite reaches the screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Quanenex
{
    public class ProfilePhoto : BaseClass
    {
        [Header("Source")]
        public Sprite MyFacebookPhoto;
        public Sprite EnemyFacebookPhoto;

        /// <summary>
        /// Fallback sprites, used when there is no network, no ID, or a failed download.
        /// </summary>
        public Sprite FotoSule;
        public Sprite FotoEnemy;

        // Use this for initialization
        void Start()
        {
            CheckMyPict();
        }

        public void CheckMyPict()
        {

            // Only reachability is checked here; if the network is reachable but the download
            // fails, the coroutine still ends on the fallback.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                StartCoroutine(CheckMyPhoto());
            }
            else
            {
                MyFacebookPhoto = FotoSule;
                Photo[] photos = FindObjectsOfType<Photo>();
              
                for (int i = 0; i < photos.Length; i++)
                {
                    photos[i].RefreshPhoto();
                }
            }

        }

        public void CheckEnemyPict(string username, string userid)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                StartCoroutine(CheckEnemyPhoto(username, userid));
            }
            else
            {
                EnemyFacebookPhoto = FotoEnemy;
                Photo[] photos = FindObjectsOfType<Photo>();
                for (int i = 0; i < photos.Length; i++)
                {
                    photos[i].RefreshPhoto();
                }
            }
        }


        IEnumerator CheckMyPhoto()
        {
            // An empty FacebookID skips the download and uses FotoSule.
            if (!string.IsNullOrEmpty(Data.SaveData.FacebookID))
            {
                // Start a download of the given URL
                string imageLink = "http://graph.facebook.com/" + Data.SaveData.FacebookID + "/picture?type=square";
                Texture2D texture = new Texture2D(0, 0);
                WWW www = new WWW(imageLink);
                yield return www;

                texture = www.texture;
                Sprite downloadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                
                MyFacebookPhoto = string.IsNullOrEmpty(www.error) ? downloadedSprite : FotoSule;
            }
            else
            {
                MyFacebookPhoto = FotoSule;
            }

            Photo[] photos = FindObjectsOfType<Photo>();
            for (int i = 0; i < photos.Length; i++)
            {
                photos[i].RefreshPhoto();
            }
        }

        IEnumerator CheckEnemyPhoto(string username, string userid)
        {
            string url = "http://game1.gameserver.example/jurway/FBPhoto.php";

            WWWForm form = new WWWForm();
            form.AddField("command", "getFB");
            form.AddField("username", username);
            form.AddField("userid", userid);

            WWW page = new WWW(url, form);
            yield return page;

            Debug.Log("Result = " + page.text);
            
            // A reply containing "empty", or one that is empty or made of one or two spaces, means
            // no Facebook ID is known for the opponent.
            if (!page.text.Contains("empty") && !string.IsNullOrEmpty(page.text) && page.text != " " && page.text != "  " && page.text != string.Empty)
            {
                Debug.Log("Dapet");
                // The trimmed reply text is taken as the opponent's Facebook ID.
                string fbid = page.text.Trim();

                Debug.Log("FB ID : " + fbid);
                // Start a download of the given URL
                string imageLink = "http://graph.facebook.com/" + fbid + "/picture?type=square";
                Texture2D texture = new Texture2D(0, 0);
                WWW www = new WWW(imageLink);
                yield return www;

                texture = www.texture;
                Sprite downloadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
              
                EnemyFacebookPhoto = string.IsNullOrEmpty(www.error) ? downloadedSprite : FotoEnemy;
            }
            else
            {
                Debug.Log("Ga Dapet");
                EnemyFacebookPhoto = FotoEnemy;
            }

            // Runs on every path, so each Photo gets RefreshPhoto even after a fallback.
            Photo[] photos = FindObjectsOfType<Photo>();
            for (int i = 0; i < photos.Length; i++)
            {
                photos[i].RefreshPhoto();
            }
        }
    }
}
