/*
 * Makes sure the tavern has twelve cells and lays them out as a grid of three columns by four rows
 * inside a region of the main camera's view, returning that region. Missing cells are instantiated
 * from the prefab into the list passed in. TavernController passes its own list, so it sees the
 * added cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tavern
{
    public class TavernInitializer
    {
        private TavernCell                prefabOfTavernCell;
        private Transform                 parentOfTavernCells;
        private List<TavernCell>          tavernCells;

        public TavernInitializer(TavernCell prefabOfTavernCell, Transform parentOfTavernCells, List<TavernCell> tavernCells)
        {
            this.prefabOfTavernCell  = prefabOfTavernCell;
            this.parentOfTavernCells = parentOfTavernCells;
            this.tavernCells         = tavernCells;
        }

        /// <summary>
        /// Return screen bounds
        /// </summary>
        public Bounds Init()
        {
            if (prefabOfTavernCell == null)
            {
                throw new UnityException("prefabOfTavernCell == null");
            }

            // Only a shortfall is repaired; a longer list keeps its extra cells, which this layout
            // does not position.
            if (tavernCells.Count < 12)
            {
                RepairNumberOfCells();
            }

            var camera = Camera.main;

            // The grid spans 10 to 90 percent of the view width and 11 to 55 percent of its
            // height.
            Vector2 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0.1f,  0.11f,   0));
            Vector2 topRight   = camera.ViewportToWorldPoint(new Vector3(0.9f,  0.55f,   0));
            
            var screenBounds = new Bounds((topRight + bottomLeft) / 2, topRight - bottomLeft);

            // The three columns and four rows share the region equally, and placement starts at
            // the centre of the top-left cell.
            var sizeCell = new Vector2(screenBounds.size.x / 3, screenBounds.size.y / 4);

            var startX = screenBounds.min.x + sizeCell.x / 2;
            var startY = screenBounds.max.y - sizeCell.y / 2;

            Debug.Log($"SizeCell: {sizeCell}");
            
            for (var i = 0; i < 4; i++)
            {
                for (int ii = 0; ii < 3; ii++)
                {
                    // Cells are numbered row by row from the top left, so row 1, column 2 is index
                    // 5.
                    var index = i * 3 + ii;
                    tavernCells[index].Init(index);
                    // Each row further down gets a z that is 0.4 lower.
                    tavernCells[index].SetVisualData(new Vector3(startX, startY, -i*0.4f), sizeCell);
                    startX += sizeCell.x;
                }

                startX =  screenBounds.min.x + sizeCell.x / 2;
                startY -= sizeCell.y;
            }

            return screenBounds;
        }

        private void RepairNumberOfCells()
        {
            var numberOfNeedCells = 12 - tavernCells.Count;
            for (int i = 0; i < numberOfNeedCells; i++)
            {
                tavernCells.Add(GameObject.Instantiate(prefabOfTavernCell, parentOfTavernCells));
            }
        }
    }
}
