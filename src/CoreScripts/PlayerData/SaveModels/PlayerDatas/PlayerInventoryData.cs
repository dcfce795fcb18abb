/*
 * The saved swords and, by its unique id, the selected one. A fresh save starts with an empty
 * list.
 */
using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.GameItems;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerInventoryData
    {
        public List<SwordData> SwordItemList = new List<SwordData>();
        public bool IsInventoryChecked;
        public uint CurrentSelectedSwordID;
    }
}
