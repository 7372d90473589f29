/*
 * Maps between integer cell coordinates and positions on an offset-row hexagonal grid, in which
 * odd rows are shifted right by half a cell. The static methods do the local-space math. The
 * instance methods wrap them with this object's transform, so the grid can be moved or scaled in
 * the scene.
 */
using UnityEngine;

namespace fenlevio
{
    public class HexGrid : MonoBehaviour
    {
        public const int NUM_COLUMNS = 11;

        public const float CELL_WIDTH = 1;

        /// <summary>
        /// Vertical distance between row centres, so rows are packed closer together than the cell
        /// width.
        /// </summary>
        public const float CELL_HEIGHT = 0.86602544593811035156f;

        protected const float X_OFFSET = CELL_WIDTH * 0.5f;

        public static Vector3 ToLocalPosition(IntVector2 gridPosition)
        {
            var x = gridPosition.x;

            var y = gridPosition.y;

            // Odd rows start half a cell further right, and this includes negative rows, where the
            // remainder is -1. Example: (0,0) maps to (0.5, 0.433) and (0,1) maps to (1.0, 1.299).
            if (y % 2 != 0)
            {
                return new Vector3(X_OFFSET + ((x + 0.5f) * CELL_WIDTH), (y + 0.5f) * CELL_HEIGHT, 0);
            }

            return new Vector3((x + 0.5f) * CELL_WIDTH, (y + 0.5f) * CELL_HEIGHT, 0);
        }

        public Vector3 ToWorldPosition(IntVector2 gridPosition)
        {
            return transform.TransformPoint(ToLocalPosition(gridPosition));
        }

        public IntVector2 ToGridPosition(Vector3 worldPosition)
        {
            var localPosition = transform.InverseTransformPoint(worldPosition);
            return ConvertLocalToGridPosition(localPosition);
        }

        public static IntVector2 ConvertLocalToGridPosition(Vector3 gridLocalPosition)
        {
            float x;
            // Inverts ToLocalPosition by rounding to the nearest row first, because the row's
            // parity decides the horizontal shift. Example: (1.0, 1.299) gives row round(0.866 /
            // 0.866) = 1, then x = round((1.0 - 1.0) / 1) = 0.
            float y = Mathf.RoundToInt(
                (gridLocalPosition.y - (CELL_HEIGHT * 0.5f)) / CELL_HEIGHT
            );

            if (y % 2 != 0)
            {
                var evenXOffset = X_OFFSET + (CELL_WIDTH * 0.5f);
                x = Mathf.RoundToInt((gridLocalPosition.x - evenXOffset) / CELL_WIDTH);
            }
            else
            {
                x = Mathf.RoundToInt((gridLocalPosition.x - X_OFFSET) / CELL_WIDTH);
            }

            return new IntVector2((int)x, (int)y);
        }

        public static bool IsValidPosition(int gridX, int gridY)
        {
            const int xLimit = NUM_COLUMNS;
            // Odd rows hold one cell fewer, so with 11 columns (10,0) is valid but (10,1) is not.
            // Rows have no upper limit.
            var xLimitOffset = (gridY % 2 == 0 ? 0 : 1);
            return
                gridX >= 0 && gridX < xLimit - xLimitOffset &&
                gridY >= 0;
        }


        public static bool AreNeighbors(IntVector2 gridPosition1, IntVector2 gridPosition2)
        {
            // The column shift of the diagonal neighbours depends on the row parity of
            // gridPosition1. For example, (0,1) and (1,0) are neighbours because 1 - 1 = 0.
            var oddOffset = gridPosition1.y % 2 != 0 ? -1 : +1;

            return gridPosition1 == new IntVector2(gridPosition2.x - 1, gridPosition2.y) ||
                   gridPosition1 == new IntVector2(gridPosition2.x + 1, gridPosition2.y) ||
                   gridPosition1 == new IntVector2(gridPosition2.x, gridPosition2.y - 1) ||
                   gridPosition1 == new IntVector2(gridPosition2.x, gridPosition2.y + 1) ||
                   gridPosition1 == new IntVector2(gridPosition2.x + oddOffset, gridPosition2.y - 1) ||
                   gridPosition1 == new IntVector2(gridPosition2.x + oddOffset, gridPosition2.y + 1);
        }

    }
}
