/*
 * Shows the tower as three stacked floors inside one container and scrolls it up one floor when
 * the battle location changes. Floors sit at multiples of -shiftStep, and each move slides the
 * container by +shiftStep, fades the next floor in and lowers the clouds. When the slide ends, the
 * top floor is rotated to the end of the list and placed below the last one. It is then rebuilt
 * from tower data, and every floor number is refreshed.
 */
using CoreScripts.PlayerData;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tower
{
    public class TowerController : MonoBehaviour
    {
        [SerializeField] private TowerFloor floorPrefab = null;
        [SerializeField] private Transform floorsCotainer = null;
        [SerializeField] private Vector3 shiftStep = default;

        [SerializeField] private TowerFloorDesigner floorDesigner = null;

        [SerializeField] private SkyObjects.PoolOfSkyObjects clouds = null;

        private List<TowerFloor> floors = new List<TowerFloor>();

        public void Initialize()
        {
            clouds.Init();

            LoadFloors();

            PlayerData.DataBattle.LocationChangedEvent += MoveToNextFloor;
        }

        private void MoveToNextFloor()
        {
            float duration = 1.15f;

            // Needs at least two floors; LoadFloors creates three.
            TowerFloor nextFloor = floors[1];

            floorsCotainer.DOLocalMove(GetFloorShift(), duration)
                .SetEase(Ease.InOutSine)
                .OnComplete(OnFinishMoving);

            DOVirtual.Float(0.0f, 1.0f, duration, (value) => { nextFloor.SetVisible(value); })
                .SetEase(Ease.InOutSine);

            clouds.transform.DOLocalMoveY(clouds.transform.localPosition.y - 1.5f, duration)
                .SetEase(Ease.InOutSine);
        }

        private void OnFinishMoving()
        {
            PlayerData.DataTower.GoNextFloor();

            TowerFloor stepTower = null;

            // Successive swaps carry the first element to the end: [A,B,C] becomes [B,A,C], then
            // [B,C,A].
            for (int i = 0; i < floors.Count - 1; i++)
            {
                stepTower = floors[i];
                floors[i] = floors[i + 1];
                floors[i + 1] = stepTower;
            }

            var movedFloor = floors[floors.Count - 1];
            var lastFloor = floors[floors.Count - 2];

            // Puts the recycled floor one step below the current lowest floor, keeping the
            // -shiftStep spacing.
            movedFloor.transform.localPosition = lastFloor.transform.localPosition - shiftStep;

            var floorData = PlayerData.DataTower.GetFloorData(floors.Count - 1);

            // Starts hidden under its full shadow until a later move fades it in.
            movedFloor.SetVisible(0.0f);

            for (int i = 0; i < floors.Count; i++)
            {
                floors[i].RefreshFloorNumber((int)PlayerData.DataBattle.GetIdActualLocation + i);
            }

            floorDesigner.BuildFloor(movedFloor, floorData);
        }

        private Vector3 GetFloorShift()
        {
            return floorsCotainer.localPosition + shiftStep;
        }

        private void LoadFloors()
        {
            // Floor i is placed at -i*shiftStep, so the third floor sits at -2*shiftStep.
            for (int i = 0; i < 3; i++)
            {
                var floorData = PlayerData.DataTower.GetFloorData(i);

                var floor = Instantiate(floorPrefab, floorsCotainer);

                floor.transform.localPosition = -i * shiftStep;

                floorDesigner.BuildFloor(floor, floorData);

                floor.RefreshFloorNumber((int)PlayerData.DataBattle.GetIdActualLocation + i);

                floors.Add(floor);
            }

            floors[0].SetVisible(1.0f);
        }
    }
}
