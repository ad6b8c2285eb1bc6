/*
 * Shows one named accessory group per body slot of a figure, hides the rest, and then restores the
 * costumes saved as in use. Four inspector lists hold the named groups of GameObjects. OpenTatakan
 * picks the list for a slot, turns every object in it off, and turns on the group whose name
 * equals the given id. loadCostums first opens the "Default" group of GroupBadan. Then, for each
 * saved slot name, it finds the matching UI costume container, opens the group that container's
 * stats name, and passes those stats to DalangCostums.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
    public class CustomDalangTatakan : BaseClass
    {
        /// <summary>
        /// OpenTatakan searches each list by group name with Find, which takes the first match, so
        /// a later group with the same name in one list is only ever hidden.
        /// </summary>
        public List<DalangObjectGroup> GroupKepala;
        public List<DalangObjectGroup> GroupBadan;
        public List<DalangObjectGroup> GroupTangan;
        public List<DalangObjectGroup> GroupKaki;

        public  void Start()
        {
            loadCostums();
        }

        /// <summary>
        /// On first activation Unity calls OnEnable before Start, so loadCostums runs twice. The
        /// second pass shows the same groups, because OpenTatakan hides a whole list before showing
        /// one group.
        /// </summary>
        void OnEnable()
        {
            loadCostums();
        }

        public void loadCostums()
        {
            // This runs before the Data check, so a body group shows even with no save data.
            // GroupBadan must hold a group named "Default", and a saved costume whose TipeAtribut
            // is Badan replaces it below.
            OpenTatakan(AtributType.Badan, "Default"); 

            if (Data == null)
            {
                return;
            }

            // A slot whose saved name is null is skipped, and its list keeps whatever it showed
            // before.
            if (Data.SaveData.UsedCostums != null)
            {
                if (Data.SaveData.UsedCostums.Kepala != null)
                {
                    // The container is matched by name against the saved string. If none matches,
                    // Find returns null and the next line's member access throws, so every saved
                    // name must exist in CostumeUIContainer.
                    CostumeDataCountainer container = UI.DalangCostumUI.CostumeUIContainer.Find(f => f.name == Data.SaveData.UsedCostums.Kepala);
                    
                     // The slot passed on comes from the costume's own TipeAtribut, not from the
                     // Kepala field it was saved under, so the list that changes is the one its
                     // stats declare.
                     OpenTatakan(container.costumeItemUi.stats.TipeAtribut, container.costumeItemUi.stats.namaCostum);
                     DalangCostums.setKepala(container.costumeItemUi.stats);
                }


                if (Data.SaveData.UsedCostums.Badan != null)
                {
                    CostumeDataCountainer container = UI.DalangCostumUI.CostumeUIContainer.Find(f => f.name == Data.SaveData.UsedCostums.Badan);

                     OpenTatakan(container.costumeItemUi.stats.TipeAtribut, container.costumeItemUi.stats.namaCostum);
                     DalangCostums.setBadan(container.costumeItemUi.stats);
                }


                if (Data.SaveData.UsedCostums.Tangan != null)
                {
                    CostumeDataCountainer container = UI.DalangCostumUI.CostumeUIContainer.Find(f => f.name == Data.SaveData.UsedCostums.Tangan);
                    
                     OpenTatakan(container.costumeItemUi.stats.TipeAtribut, container.costumeItemUi.stats.namaCostum);
                     DalangCostums.setTangan(container.costumeItemUi.stats);
                }


                if (Data.SaveData.UsedCostums.Kaki != null)
                {
                    CostumeDataCountainer container = UI.DalangCostumUI.CostumeUIContainer.Find(f => f.name == Data.SaveData.UsedCostums.Kaki);
                    
                     OpenTatakan(container.costumeItemUi.stats.TipeAtribut, container.costumeItemUi.stats.namaCostum);
                     DalangCostums.setKaki(container.costumeItemUi.stats);
                }

            }
        }

        /// <summary>
        /// Hides every object of every group in all four lists and shows nothing afterwards,
        /// leaving no group visible.
        /// </summary>
        public void unloadAllTatakan()
        {
            for (int i = 0; i < GroupKepala.Count; i++)
            {
                for (int j = 0; j < GroupKepala[i].acceccory.Length; j++)
                {
                    GroupKepala[i].acceccory[j].SetActive(false);
                }
            }

            for (int i = 0; i < GroupBadan.Count; i++)
            {
                for (int j = 0; j < GroupBadan[i].acceccory.Length; j++)
                {
                    GroupBadan[i].acceccory[j].SetActive(false);
                }
            }

            for (int i = 0; i < GroupTangan.Count; i++)
            {
                for (int j = 0; j < GroupTangan[i].acceccory.Length; j++)
                {
                    GroupTangan[i].acceccory[j].SetActive(false);
                }
            }

            for (int i = 0; i < GroupKaki.Count; i++)
            {
                for (int j = 0; j < GroupKaki[i].acceccory.Length; j++)
                {
                    GroupKaki[i].acceccory[j].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Only the branch whose AtributType matches runs, and any other AtributType changes
        /// nothing. Example: OpenTatakan(AtributType.Kaki, "X") hides all of GroupKaki and then
        /// shows group "X". If no group is named "X", Find returns null and reading acceccory
        /// throws after the list is already hidden.
        /// </summary>
        public void OpenTatakan(AtributType itemPosId, string id)
        {
            if (itemPosId == AtributType.Kepala)
            {
                for (int i = 0; i < GroupKepala.Count; i++)
                {
                    for (int j = 0; j < GroupKepala[i].acceccory.Length; j++)
                    {
                        GroupKepala[i].acceccory[j].SetActive(false);
                    }
                }

                DalangObjectGroup groupKepala = GroupKepala.Find(c => c.name == id);

                for (int i = 0; i < groupKepala.acceccory.Length; i++)
                {
                    groupKepala.acceccory[i].SetActive(true);
                }
            }

            if (itemPosId == AtributType.Badan)
            {
                for (int i = 0; i < GroupBadan.Count; i++)
                {
                    for (int j = 0; j < GroupBadan[i].acceccory.Length; j++)
                    {
                        GroupBadan[i].acceccory[j].SetActive(false);
                    }
                }

                DalangObjectGroup groupBadan = GroupBadan.Find(c => c.name == id);

                for (int i = 0; i < groupBadan.acceccory.Length; i++)
                {
                    groupBadan.acceccory[i].SetActive(true);
                }
            }

            if (itemPosId == AtributType.Tangan)
            {
                for (int i = 0; i < GroupTangan.Count; i++)
                {
                    for (int j = 0; j < GroupTangan[i].acceccory.Length; j++)
                    {
                        GroupTangan[i].acceccory[j].SetActive(false);
                    }
                }

                DalangObjectGroup groupTangan = GroupTangan.Find(c => c.name == id);

                for (int i = 0; i < groupTangan.acceccory.Length; i++)
                {
                    groupTangan.acceccory[i].SetActive(true);
                }
            }

            if (itemPosId == AtributType.Kaki)
            {
                for (int i = 0; i < GroupKaki.Count; i++)
                {
                    for (int j = 0; j < GroupKaki[i].acceccory.Length; j++)
                    {
                        GroupKaki[i].acceccory[j].SetActive(false);
                    }
                }

                DalangObjectGroup groupKaki = GroupKaki.Find(c => c.name == id);

                for (int i = 0; i < groupKaki.acceccory.Length; i++)
                {
                    groupKaki.acceccory[i].SetActive(true);
                }
            }
        }

    }
}
