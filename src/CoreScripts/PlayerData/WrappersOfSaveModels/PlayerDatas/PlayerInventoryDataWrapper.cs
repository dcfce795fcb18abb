/*
 * Manages the saved sword inventory: it creates random swords, tracks the equipped sword by unique
 * id, and keeps a checked flag that each new sword clears. A sword's damage and critical chance
 * come from Balance for its level, while its sprite, effect text and name are rolled with
 * UnityEngine.Random, and its unique id comes from PlayerData.DataProgress. The constructor puts a
 * level-0 sword into an empty save and equips it. NewItemInInventoryEvent fires both when a sword
 * is added and when the inventory is marked checked, and OnCurrentSwordChanged fires on every
 * equip.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using System;
using System.Text;
using CoreScripts.PlayerData.SaveModels.GameItems;
using UnityEngine;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerInventoryDataWrapper : IDisposable
    {
        private PlayerInventoryData playerInventoryData;
        
        /// <summary>
        /// Pool that GenerateRandomName picks from uniformly on most rolls.
        /// </summary>
        private string[] randomNames = new [] { "Azurewrath", "Doomblade", "Suspension", "Storm", "The Light", "Gladius", "Willbreaker", "Morbid Will", "Tyrannical Sabre", "Dire Slicer", "Treachery", "Arondite", "Interrogator", "Extinction", "Spineripper", "Hellfire", "Night's Edge", "Silent Sculptor", "Last Words", "Soul Claymore", "Frail Protector", "Needle", "Silverlight", "Darkness", "Unholy Might", "Deathraze", "Heartseeker", "Toothpick", "Persuasion", "Piece Maker", "Extinction" };
        /// <summary>
        /// Effect labels carrying Unity rich-text color tags; one is chosen uniformly for each new
        /// sword.
        /// </summary>
        private string[] swordEffects = new [] { "No additional effects", "<color=#08FFED>Ice</color> damage", "<color=#FF6E00>Fire</color> damage", "<color=#6EB3FF>Water</color> damage", "<color=#FF6DA4>Arcane</color> damage", "<color=#FFF49E>Holy</color> damage" };

        public PlayerInventoryDataWrapper(PlayerInventoryData playerInventoryData)
        {
            this.playerInventoryData = playerInventoryData;
            // Runs when the save is new or empty, and gives it one level-0 sword that is equipped
            // right away. No handler can be attached yet, so neither event reaches anyone here.
            if (playerInventoryData.SwordItemList.Count == 0)
            {
                var newSwordData = AddRandomSwordToInventory(0);
                EquipSword(newSwordData.GetUniqueID());
            }
        }

        public event Action OnCurrentSwordChanged;
        public event Action NewItemInInventoryEvent;
        
        public int GetInventoryLength() => playerInventoryData.SwordItemList.Count;
        
        public SwordData AddRandomSwordToInventory(int level)
        {
            double damage = Balance.GetSwordDamage(level);
            float crit = Balance.GetSwordCriticalChance(level);
            // Range with int arguments excludes the upper bound, so sprite ids run from 0 to 19.
            int spriteId = UnityEngine.Random.Range(0, 20);
            string effect = swordEffects[UnityEngine.Random.Range(0, swordEffects.Length)];
            // Each read of GetNextUniqIndexItem increments the saved counter, so every sword gets
            // a new id.
            SwordData newSwordData = new SwordData(PlayerData.DataProgress.GetNextUniqIndexItem, level) { Name = GenerateRandomName(), SpriteID = spriteId, DamageModifier = damage, CriticalChance = crit, AdditionalEffect = effect };
            playerInventoryData.SwordItemList.Add(newSwordData);
            // Flags the inventory as holding unseen items until InventoryIsChecked is called.
            playerInventoryData.IsInventoryChecked = false;
            if (NewItemInInventoryEvent == null) return newSwordData;
            NewItemInInventoryEvent();
            return newSwordData;
        }

        public bool IsInventoryChecked => playerInventoryData.IsInventoryChecked;

        /// <summary>
        /// Raises the same event as adding a sword, so one listener can refresh its state after
        /// both.
        /// </summary>
        public void InventoryIsChecked()
        {
            playerInventoryData.IsInventoryChecked = true;
            if (NewItemInInventoryEvent == null) return;
            NewItemInInventoryEvent();
        }
        
        public uint GetCurrentEquippedSwordID() => playerInventoryData.CurrentSelectedSwordID;

        /// <summary>
        /// Searches the list by unique id and returns null when no sword matches the stored id, for
        /// example after the equipped sword was removed.
        /// </summary>
        public SwordData GetCurrentEquippedSword()
        {
            for (int i = 0; i < GetInventoryLength(); i++)
            {
                if (playerInventoryData.SwordItemList[i].GetUniqueID() == playerInventoryData.CurrentSelectedSwordID)
                {
                    return playerInventoryData.SwordItemList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the given id as is, without looking it up in the list, and then raises
        /// OnCurrentSwordChanged.
        /// </summary>
        public void EquipSword(uint uid)
        {
            playerInventoryData.CurrentSelectedSwordID = uid;
            if(OnCurrentSwordChanged==null)return;
            OnCurrentSwordChanged();
        }

        /// <summary>
        /// Removes only the first sword with that id and raises no event. If that sword was the
        /// equipped one, CurrentSelectedSwordID keeps its id and GetCurrentEquippedSword then
        /// returns null.
        /// </summary>
        public void RemoveSword(uint uid)
        {
            for (int i = 0; i < GetInventoryLength(); i++)
            {
                if (playerInventoryData.SwordItemList[i].GetUniqueID() == uid)
                {
                    playerInventoryData.SwordItemList.RemoveAt(i);
                    break;
                }
            }
        }
        /// <summary>
        /// A roll of 0 to 84 (85 in 100) returns a name from randomNames. Any other roll builds
        /// four consonant-plus-vowel pairs and capitalises the result: for example "sh"+"ae",
        /// "l"+"", "r"+"o", "n"+"i" gives "Shaelroni".
        /// </summary>
        private string GenerateRandomName()
        {
            int dice = UnityEngine.Random.Range(0, 100);
            if (dice < 85)
            {
                return randomNames[UnityEngine.Random.Range(0, randomNames.Length)];
            }

            // The empty entries let a pair drop a sound, so a built name is 0 to 16 characters
            // long (four pairs of at most 2+2).
            string[] consonants = new[] { "b", "c", "d", "f", "g", "h", "sh", "s", "l", "r", "n"  , "" };
            string[] vowels = new[] { "a", "e", "o", "u", "ae", "i", "eu", "" };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 4; i++)
            {
                sb.Append(consonants[UnityEngine.Random.Range(0, consonants.Length)]);
                sb.Append(vowels[UnityEngine.Random.Range(0, vowels.Length)]);
            }

            string str = sb.ToString();
            // All eight picks can land on the empty entries; such a name is drawn again.
            return str.Length == 0 ? GenerateRandomName() : char.ToUpper(str[0]) + str.Substring(1);
        }

        /// <summary>
        /// The id is a list position, not a unique id; a position outside the list throws.
        /// </summary>
        public SwordData GetInventoryItem(int id) => playerInventoryData.SwordItemList[id];

        /// <summary>
        /// Clears only OnCurrentSwordChanged; handlers on NewItemInInventoryEvent stay attached.
        /// </summary>
        public void Dispose()
        {
            playerInventoryData = null;
            OnCurrentSwordChanged = null;
        }
    }
}
