/*
 * Shows one randomly chosen loading object and hides all the others.
 */
using UnityEngine;

namespace Quanenex
{
    public class LoadingRandomImage : BaseClass
    {
        public GameObject[] LoadingObject;

        public void SetLoadingImage()
        {
            // Integer Random.Range excludes Length, so every index is valid when the array has at
            // least one entry.
            loadLoadingObject(Random.Range(0, LoadingObject.Length));
        }

        public void loadLoadingObject(int id)
        {
            for (int i = 0; i < LoadingObject.Length; i++)
            {
                LoadingObject[i].SetActive(false);
            }

            LoadingObject[id].SetActive(true);
        }
    }
}
