/*
 * Runs a loot chest: Appear pops it in and pulses it, and a click opens it. Opening grants a
 * random sword scaled to the current location and shows that sword. Two seconds later Close flies
 * the sword toward the inventory button and invokes the callback given to Appear. The opening flag
 * ignores further clicks until Appear runs again.
 */
using System;
using CoreScripts.PlayerData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Game.Battle
{
    public class LootChest : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private SpriteRenderer chestRenderer;
        [SerializeField] private SoundName chestAudio;
        [SerializeField] private Sprite[] chestSprites;
        [SerializeField] private Units.DataBaseOfUnits swordsDB;
        [SerializeField] private SpriteRenderer sword;
        [SerializeField] private Transform inventoryButton;

        private Vector3 targetScale = new Vector3(8, 8, 8);
        private bool opening;
        private Action onComplete;
        public bool Active { get; private set; }


        public void Appear(Action onComplete)
        {
            opening = false;
            this.onComplete = onComplete;
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(targetScale, 0.5f).SetEase(Ease.OutFlash);
            transform.DOScale(targetScale, 0.5f).SetEase(Ease.OutFlash);
            // After the 0.6 s pop-in, the chest pulses between scale 8 and 9.6 without end.
            transform.DOScale(targetScale * 1.2f, 1f).SetDelay(0.6f).SetEase(Ease.InOutFlash)
                .SetLoops(-1, LoopType.Yoyo);
            chestRenderer.sprite = chestSprites[0];
            Active = true;
        }

        public void Open()
        {
            opening = true;
            SoundController.Play2D(chestAudio, 0.43f);
            transform.DOPunchScale(Vector3.one, 0.5f, 10);
            chestRenderer.sprite = chestSprites[1];
            chestRenderer.transform.DOKill();

            chestRenderer.transform.DOScale(Vector3.zero, 0.4f).SetDelay(0.4f).SetEase(Ease.InElastic);

            // Example: location id 7 gives (7+1)/3 = 2, and Random.Range with ints excludes the
            // upper bound, so the level is 1 or 2; location 0 gives 0, Range yields -1 or 0, and
            // Math.Max raises that to 1.
            int lastPlayerGlobalLevel =
                ((int) PlayerData.DataBattle.GetIdActualLocation + 1) / 3;

            int averageLevelForLootChest = Math.Max(1,
                UnityEngine.Random.Range(lastPlayerGlobalLevel - 1, lastPlayerGlobalLevel + 1));
            // The sword goes into the inventory here, at click time, before any animation plays.
            CoreScripts.PlayerData.SaveModels.GameItems.SwordData newSwordData =
                PlayerData.DataInventory.AddRandomSwordToInventory(averageLevelForLootChest);
            sword.sprite = swordsDB.GetUnit(newSwordData.SpriteID);
            sword.transform.localScale = Vector3.zero;
            sword.transform.position = transform.position;
            sword.transform.localRotation = Quaternion.Euler(0, 0, 0);
            sword.transform
                .DOMove(Vector3.zero, 0.8f)
                .SetEase(Ease.InOutQuad);
            sword.transform
                .DOScale(Vector3.one * 7, 0.8f)
                .SetEase(Ease.InOutQuad);
            sword.transform
                .DOLocalRotate(new Vector3(360, 0, 0), 3, RotateMode.FastBeyond360)
                .SetLoops(-1, LoopType.Restart);
            DOVirtual.DelayedCall(2, Close);
            // Active goes false right away, while the sword still has two seconds on screen before
            // Close.
            Active = false;
        }

        public void Close()
        {
            sword.transform.DOMove(inventoryButton.transform.position, 0.8f).SetEase(Ease.InOutQuad);
            sword.transform.DOScale(Vector3.zero, 0.8f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                // Also stops the endless spin started in Open.
                sword.transform.DOKill();
            });

            // onComplete runs at once, without waiting for the 0.8 s fly-out.
            onComplete();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (opening)
                return;

            Open();
        }
    }
}
