using System;

namespace DravoRio.Tests
{
    static class Grid
    {
        /// <summary>
        /// A 1-based rows x cols array, as Excel gives a sheet's values, holding the given cells.
        /// </summary>
        public static object[,] Make(int rows, int cols, params (int row, int col, object value)[] cells)
        {
            var grid = (object[,])Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
            foreach (var cell in cells)
                grid[cell.row, cell.col] = cell.value;
            return grid;
        }
    }
}
