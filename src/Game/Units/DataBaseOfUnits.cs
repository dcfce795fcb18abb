/*
 * Sprite list indexed by unit id.
 */
using UnityEngine;

namespace Game.Units
{
    public class DataBaseOfUnits : MonoBehaviour
    {
        [SerializeField] private Sprite[] db = null;
        public Sprite GetUnit(int idUnit)
        {
            // Ids at or beyond the last index fall back to the last sprite: with 5 sprites, id 7
            // returns db[4] while id 2 returns db[2].
            return idUnit + 1 >= GetNumberOfUnits ? db[GetNumberOfUnits - 1]: db[idUnit];
        }

        public bool IsUnitExistInDataBase(int idUnit)
        {
            return idUnit >= 0 && idUnit < GetNumberOfUnits;
        }

        public int GetNumberOfUnits => db.Length;
    }
}
